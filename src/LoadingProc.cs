/*
 * Drives the loading scene through a state machine held in the static Loading_Status, which
 * Loading also reads. DONE moves to PLAYERSELECT, and after 1.5 seconds that moves to END and sets
 * m_loadingFlag. From then on, while SQL_PlayerInfo.isLoadUseFlag is set, it reports GameMenu
 * stream progress and loads that scene once it can. NEW waits for isLoadUseFlag: guests go
 * straight to GameMenu, and other players get a name panel that shows the nickname and is
 * refreshed whenever GetNewRandNameFlag is raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingProc : MonoBehaviour
{
    public float LoadingDelay;
    private SQL_PlayerInfo mPlayerInfo;

    private Sound Sound;
    public GameObject G_CreatNamePanel;
    public Text T_RandName;
    public bool GetNewRandNameFlag;

    private bool m_loadingFlag = false;
    /// <summary>
    /// Static so Loading can read it; GetStreamProgressForLevel reports it as a value from 0 to 1.
    /// </summary>
    public static float m_loadingProgress;

    public static LOADING_STATUS Loading_Status = LOADING_STATUS.INIT;

    // Use this for initialization
    void Awake()
    {
        mPlayerInfo = SQL_PlayerInfo.GetInstance();
        Sound = GameObject.Find("VoiceProcess").GetComponent<Sound>();
    }
    void Start()
    {
        Debug.Log("*** [LoadingProc] ***");
        // Reset in Start because static fields keep their values when a scene reloads.
        Loading_Status = LOADING_STATUS.INIT;
        LoadingDelay = 0;
    }

    // Update is called once per frame
    void Update()
    {
        switch (Loading_Status)
        {
            case LOADING_STATUS.DONE:
                Loading_Status = LOADING_STATUS.PLAYERSELECT;
                LoadingDelay = 0;
                Debug.Log("LOADING_STATUS.PROC");
                break;

            case LOADING_STATUS.PLAYERSELECT:
                LoadingDelay += Time.deltaTime;
                if (LoadingDelay > 1.5f)
                {
                    Loading_Status = LOADING_STATUS.END;
                    LoadingDelay = 0;
                    Debug.Log("LOADING_STATUS.END");
                    Loading_Start_Game();
                }
                break;

            case LOADING_STATUS.NEW:
                if (mPlayerInfo.isLoadUseFlag == true)
                {
                    Debug.Log("LOADING_STATUS.NEW");
                    // Clearing the flag here makes this branch run only once each time the flag is
                    // set.
                    mPlayerInfo.isLoadUseFlag = false;
                    LoadingDelay = 0;
                    if (mPlayerInfo.LoginFunction == LOGIN_FUNCTION.GUEST)
                    {
                        Debug.Log("LOADING_STATUS.END");
                        Loading_Status = LOADING_STATUS.END;
                        Application.LoadLevel("GameMenu");
                    }
                    else
                    {
                        G_CreatNamePanel.SetActive(true);
                        T_RandName.text = mPlayerInfo.NickName;

                        Loading_Status = LOADING_STATUS.CREATNAME;
                    }
                }
                break;
            case LOADING_STATUS.CREATNAME:
                // Whoever updates NickName and sets this flag gets the label refreshed on the next
                // frame, and the flag is then cleared here.
                if (GetNewRandNameFlag)
                {
                    T_RandName.text = mPlayerInfo.NickName;
                    GetNewRandNameFlag = false;
                }
                break;
        }
        // Progress is updated only while isLoadUseFlag is true, so the shown percentage freezes
        // whenever that flag is false.
        if (m_loadingFlag && mPlayerInfo.isLoadUseFlag)
        {
            m_loadingProgress = Application.GetStreamProgressForLevel("GameMenu");


            if (Application.CanStreamedLevelBeLoaded("GameMenu"))
            {
                // Both flags are cleared before the load so the load is not requested again on
                // later frames.
                mPlayerInfo.isLoadUseFlag = false;
                m_loadingFlag = false;
                Application.LoadLevel("GameMenu");
            }
        }
    }


    public void Loading_Start_Game()
    {
        Debug.Log("Loading_Start_Game");
        m_loadingFlag = true;
    }

    public void Button_Rename()
    {
        Sound.PlaySound(WAVE.SE_M_Enter, 1f, 0f);
        GameObject go = GameObject.Find("GameLoading");
        go.GetComponent<SocketNetwork>().SendMessage_AskRandomName();
    }
    public void Button_Decide()
    {
        Sound.PlaySound(WAVE.SE_M_Enter, 1f, 0f);
        GameObject go = GameObject.Find("GameLoading");
        go.GetComponent<SocketNetwork>().SendMessage_AskRandomName_Sure();
        // Moves to END right after sending the request, without waiting for a reply, so Loading
        // switches to showing the percentage.
        Loading_Status = LOADING_STATUS.END;
    }

}
