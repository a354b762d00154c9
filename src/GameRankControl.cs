/*
 * Fills a five-row ranking table from the shared SQL_PlayerInfo singleton when the scene starts.
 * It highlights the row whose rank number equals the user's rank and shows the top-1 player's name
 * and score. Awake loads the background music and Start plays it, while the buttons play a confirm
 * sound and load another scene by name. Sort_SameTotalScore builds, in two private SQL_PlayerInfo
 * objects, a reordered list that puts the user ahead of the other entries that share the user's
 * total score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameRankControl : MonoBehaviour
{
    private Sound Sound;

    public SQL_PlayerInfo mPlayerInfo;

    public Text[] RankNo;
    public Text[] RankName;
    public Text[] RankTotalScore;
    public GameObject[] RankPlane;
    public Text[] RankTop1;

    /// <summary>
    /// mPlayerInfo2 holds the user followed by the tied entries, and mPlayerInfo3 holds a copy of
    /// the five ranked rows that gets overwritten by matching mPlayerInfo2 entries.
    /// </summary>
    private SQL_PlayerInfo mPlayerInfo2 = new SQL_PlayerInfo();
    private SQL_PlayerInfo mPlayerInfo3 = new SQL_PlayerInfo();

    private bool isButtonPress = false;

    /// <summary>
    /// Counts the entries written into mPlayerInfo2. Sort_SameTotalScore never resets it, so a
    /// second call appends after the previous entries.
    /// </summary>
    private int changeCount = 0;

    private string beforeScene = null;

    private bool sortRankFlag = false;
    // Use this for initialization

    void Awake()
    {
        mPlayerInfo = SQL_PlayerInfo.GetInstance();
        Sound = GameObject.Find("VoiceProcess").GetComponent<Sound>();
        Sound.LoadMuisc((int)MUSIC.M_Music08);
    }
    void Start()
    {
        Sound.ChangeBGMusic(MUSIC.M_Music08, true, 1f);

        // Clears all five rows first so rows beyond RankPackageCount stay blank. Each Text array
        // must therefore hold at least five elements.
        for (int i = 0; i < 5; i++)
        {
            // 初始化設定
            RankName[i].text = " ";
            RankNo[i].text = "";
            RankTotalScore[i].text = "";
        }
        // RankPackageCount must not exceed the lengths of the rank arrays, or the indexing throws.
        for (int i = 0; i < mPlayerInfo.RankPackageCount; i++)
        {
            RankName[i].text = " ";
            RankNo[i].text = "";
            RankTotalScore[i].text = "";

            RankPrintNumber(i);
            RankPrintName(i);
            RankPrintTotal(i);

            // On a match the user's total is replaced by that row's score and the row's highlight
            // plane is shown. If several rows share the user's rank number, every one is
            // highlighted and the last sets the score.
            if (mPlayerInfo.RankNumber[i] == mPlayerInfo.UserRank)
            {
                // 更新本次evaluate結果和top1
                mPlayerInfo.UserTotalScore = mPlayerInfo.RankTotalScore[i];
                RankChangeColor(i);
            }
        }
        PrintNo1RankInfo();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Sort_SameTotalScore()
    {
        // The user is entered first with their own rank, and each tied player after that gets the
        // previous entry's rank plus one. For example, a user at rank 3 with two other players on
        // the same score produces ranks 3, 4 and 5.
        mPlayerInfo2.RankNumber[changeCount] = mPlayerInfo.UserRank;
        mPlayerInfo2.RankPlayer[changeCount] = mPlayerInfo.NickName;
        mPlayerInfo2.RankTotalScore[changeCount] = mPlayerInfo.UserTotalScore;
        changeCount += 1;

        for (int i = 0; i < 5; i++)
        {
            // The RankSN check skips the user's own row so the user is not added a second time.
            if ((mPlayerInfo.RankTotalScore[i] == mPlayerInfo.UserTotalScore) && (mPlayerInfo.RankSN[i] != mPlayerInfo.UserSN))
            {
                mPlayerInfo2.RankNumber[changeCount] = mPlayerInfo2.RankNumber[changeCount - 1] + 1;
                mPlayerInfo2.RankPlayer[changeCount] = mPlayerInfo.RankPlayer[i];
                mPlayerInfo2.RankTotalScore[changeCount] = mPlayerInfo.RankTotalScore[i];
                sortRankFlag = true;
                changeCount += 1;
            }
        }

        for (int i = 0; i < 5; i++)   // copy mData
        {
            mPlayerInfo3.RankNumber[i] = mPlayerInfo.RankNumber[i];
            mPlayerInfo3.RankPlayer[i] = mPlayerInfo.RankPlayer[i];
            mPlayerInfo3.RankTotalScore[i] = mPlayerInfo.RankTotalScore[i];
        }

        // For each of the five rows, any mPlayerInfo2 entry with the same rank number overwrites
        // the player and score. The RankNumber assignment leaves the value unchanged because it
        // already matched.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < changeCount; j++)
            {
                if (mPlayerInfo3.RankNumber[i] == mPlayerInfo2.RankNumber[j])
                {
                    mPlayerInfo3.RankNumber[i] = mPlayerInfo2.RankNumber[j];
                    mPlayerInfo3.RankPlayer[i] = mPlayerInfo2.RankPlayer[j];
                    mPlayerInfo3.RankTotalScore[i] = mPlayerInfo2.RankTotalScore[j];
                }
            }
        }

    }

    void RankPrintNumber(int no)
    {
        RankNo[no].text = mPlayerInfo.RankNumber[no].ToString();
    }

    void RankPrintName(int no)
    {
        RankName[no].text = mPlayerInfo.RankPlayer[no];
    }
    void RankPrintTotal(int no)
    {
        RankTotalScore[no].text = mPlayerInfo.RankTotalScore[no].ToString();
    }

    void RankChangeColor(int no)
    {
        RankPlane[no].SetActive(true);
    }

    void User_SelfRankInfo(int no)
    {
        RankNo[no].text = mPlayerInfo.UserRank.ToString();
        RankName[no].text = mPlayerInfo.NickName;
        RankTotalScore[no].text = mPlayerInfo.UserTotalScore.ToString();
    }

    void PrintNo1RankInfo()
    {
        // Uses indexes 1 and 2, so RankTop1 needs at least three elements.
        RankTop1[1].text = mPlayerInfo.Top1Player;
        RankTop1[2].text = mPlayerInfo.Top1TotalScore.ToString();
    }

    // For Button Call
    public void BackMenu()
    {
        if (!isButtonPress)
        {
            Debug.Log("[Scene=>BeforeScene]");

            isButtonPress = true;

            if (beforeScene == "SettlementGame")
            {
                GameObject SettlementGame = GameObject.Find("Settlement_GameControl");
            }
            else if (beforeScene == "MenuScene")
            {
                GameObject MenuScene = GameObject.Find("ChangeScene");
            }
        }
    }
    public void EndGame()
    {
        Application.LoadLevel("MenuScene");
        Application.Quit();
    }

    IEnumerator Scene_MenuScene()
    {
        // Waits 0.4 seconds of scaled game time before loading the menu scene.
        yield return new WaitForSeconds(0.4f);
        Application.LoadLevel("MenuScene");
    }

    public void Button_RankCheck()
    {
        Sound.PlaySound(WAVE.SE_M_Enter, 1f, 0f);
        Debug.Log("Go GameMenu");
        // Loads by scene name, so GameMenu must be included in the build's scene list.
        Application.LoadLevel("GameMenu");
    }



}
