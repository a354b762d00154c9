/*
 * Displays the end-of-round results: score, highest combo and hit percentage drawn as digit
 * sprites, plus a slider and a grade sprite for the hit ratio. A ratio above 0.7 shows a happy
 * background and sound, and anything else shows an unhappy one. Start then asks for ranking data
 * through the SocketNetwork on GameLoading. Update waits for SQL_PlayerInfo.GetRankDataFlag, then
 * enables the continue button, clears the flag and resets GameData, and pressing that button loads
 * the Ranking scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameReslutControl : MonoBehaviour
{

    private Sound Sound;
    private GameData GameData;

    private SQL_PlayerInfo SQL_PlayerInfo;

    public Button G_Button;

    public GameObject[] GameBackGround;

    public GameObject[] g_WinScore;
    public GameObject[] g_HighestCombo;
    public GameObject[] g_HitPercent;
    public GameObject g_HitPercent_Rank;

    public Sprite[] s_HitPercent_Rank;
    /// <summary>
    /// Only the first two slots are loaded. Sheet 0 supplies combo and percentage digits, sheet 1
    /// supplies score digits, and each sheet is indexed by digit value from 0 to 9.
    /// </summary>
    Sprite[][] s_Number = new Sprite[4][];

    private int GameReslutStatus;
    private float HitPercent_Count;
    private int HitPercent_temp;

    private Slider Slider;

    // Use this for initialization
    void Awake()
    {
        GameData = GameData.GetInstance();
        SQL_PlayerInfo = SQL_PlayerInfo.GetInstance();

        Sound = GameObject.Find("VoiceProcess").GetComponent<Sound>();
        Sound.LoadMuisc((int)MUSIC.M_Music06);


        s_Number[0] = Resources.LoadAll<Sprite>("Number/number02");
        s_Number[1] = Resources.LoadAll<Sprite>("Number/number04");

        Slider = GameObject.Find("Slider").GetComponent<Slider>();
    }

    // Use this for initialization
    void Start()
    {
        G_Button.interactable = false;

        // The ratio of hits to HitMax[0]; for example, 45 hits out of 60 gives 0.75. Float
        // division by a zero HitMax[0] yields infinity or NaN instead of throwing.
        HitPercent_Count = (float)GameData.PlayerHit / (float)GameData.HitMax[0];

        // Turns the ratio into a percentage with one decimal place kept as digits, so 0.75 becomes
        // 750 and is drawn as three digits.
        HitPercent_temp = (int)(HitPercent_Count * 1000f);

        int[] SC = NumberAnalysis(GameData.PlayerScore);
        NumberChange(0, SC);

        int[] HC = NumberAnalysis(GameData.PlayerCombo_Max);
        NumberChange(1, HC);

        int[] P = NumberAnalysis(HitPercent_temp);
        NumberChange(2, P);

        Slider.value = HitPercent_Count;


        // A ratio of 0.75 takes the 0.7 to 0.8 branch and grade sprite 2. Exactly 0.7 fails this
        // strict test and gets sprite 0.
        if (HitPercent_Count > 0.7f)
        {
            if (HitPercent_Count >= 0.9f)
            {
                g_HitPercent_Rank.GetComponent<SpriteRenderer>().sprite = s_HitPercent_Rank[4];
            }
            else if ((HitPercent_Count >= 0.8f) && (HitPercent_Count < 0.9f))
            {
                g_HitPercent_Rank.GetComponent<SpriteRenderer>().sprite = s_HitPercent_Rank[3];
            }
            else if ((HitPercent_Count >= 0.7f) && (HitPercent_Count < 0.8f))
            {
                g_HitPercent_Rank.GetComponent<SpriteRenderer>().sprite = s_HitPercent_Rank[2];
            }
            else
            {
                g_HitPercent_Rank.GetComponent<SpriteRenderer>().sprite = s_HitPercent_Rank[1];
            }

            GameBackGround[0].SetActive(true);

            Sound.PlaySound(WAVE.SE_G_Happy2, 1f, 0);
            Sound.ChangeBGMusic(MUSIC.M_Music06, true, 1f);
        }
        else
        {
            g_HitPercent_Rank.GetComponent<SpriteRenderer>().sprite = s_HitPercent_Rank[0];
            Sound.PlaySound(WAVE.SE_G_UnHappy1, 1f, 0);
            GameBackGround[1].SetActive(true);
        }

        // Sent once in Start. The button stays locked until Update sees GetRankDataFlag become
        // true.
        GameObject go = GameObject.Find("GameLoading");
        go.GetComponent<SocketNetwork>().SendMessage_AskRankinfo();

    }

    private void GameInit()
    {
        GameData.InitData();
    }

    // Update is called once per frame
    void Update()
    {

        if (SQL_PlayerInfo.GetRankDataFlag)
        {
            // Checking interactable makes the unlock and the GameData reset run only once.
            if (G_Button.interactable == false)
            {
                G_Button.interactable = true;
                SQL_PlayerInfo.GetRankDataFlag = false;
                GameInit();
            }

        }

    }

    /// <summary>
    /// Splits a non-negative number into digits, least significant first: index i takes (n mod
    /// 10^(i+1)) / 10^i, so 750 gives [0, 5, 7]. Zero gives [0] because "0" has length one.
    /// </summary>
    int[] NumberAnalysis(int Number)
    {
        int[] num = new int[Number.ToString().Length];

        for (int i = 0; i < Number.ToString().Length; i++)
        {
            num[i] = (Number % (int)Mathf.Pow(10, i + 1)) / (int)Mathf.Pow(10, i);
        }
        return num;
    }

    /// <summary>
    /// Type 0 draws score digits, 1 combo digits and 2 hit-percentage digits. Digit i goes to
    /// object i, so the objects must run from the ones place upward and there must be at least as
    /// many objects as digits. Positions past the number's length are never touched.
    /// </summary>
    void NumberChange(int type, int[] DivNumber)
    {
        switch (type)
        {
            case 0:
                for (int i = 0; i < DivNumber.Length; i++)
                {
                    if (!g_WinScore[i].activeSelf)
                    {
                        g_WinScore[i].SetActive(true);
                    }
                    g_WinScore[i].GetComponent<SpriteRenderer>().sprite = s_Number[1][DivNumber[i]];

                }

                break;
            case 1:
                for (int i = 0; i < DivNumber.Length; i++)
                {
                    if (!g_HighestCombo[i].activeSelf)
                    {
                        g_HighestCombo[i].SetActive(true);
                    }
                    g_HighestCombo[i].GetComponent<SpriteRenderer>().sprite = s_Number[0][DivNumber[i]];
                }
                break;
            case 2:
                for (int i = 0; i < DivNumber.Length; i++)
                {
                    if (!g_HitPercent[i].activeSelf)
                    {
                        g_HitPercent[i].SetActive(true);
                    }
                    g_HitPercent[i].GetComponent<SpriteRenderer>().sprite = s_Number[0][DivNumber[i]];

                }
                break;


        }

    }

    public void Button_ResultCheck()
    {
        Sound.PlaySound(WAVE.SE_M_Enter, 1f, 0f);
        Debug.Log("Go Rank");
        Application.LoadLevel("Ranking");
    }

}
