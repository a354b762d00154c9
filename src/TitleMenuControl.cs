/*
 * Drives the title screen. At start it plays the title music, checks network reachability, and
 * then either starts Facebook initialisation or shows an offline message box. buttonFlag guards
 * the login buttons, so only one login runs at a time. Quick login and a finished Facebook login
 * both store the login kind and user ID in SQL_PlayerInfo, then start a delayed async load of the
 * Loading scene. On the Facebook path, a successful login requests the user's details, and the
 * name callback stores the name and changes scene. A cancelled login clears the guard and shows a
 * message through UI_Facebook.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TitleMenuControl : MonoBehaviour {
    //--------------------------------------------
    //場景連線狀態的測試
    public const int NotReachable = 0;  // 未連線狀態
    public const int ReachableViaLocalAreaNetwork = 1; // 使用Wifi或區域網路
    public const int ReachableViaCarrierDataNetwork = 2; // 使用2G/3G/UTMS
    private int nStatus = 0; // 用來記錄連線狀態


    //--------------------------------------------
    //變數區
    private GameData GameData;
    private SQL_PlayerInfo SQL_PlayerInfo;
    private Sound Sound;
    
    public string VersionCode;
    public Text Text_Version;

    public GameObject[] Buttons;
    public GameObject[] Button_Mode;

    public GameObject FBMessage;
    public Text Text_FBMessage;

    //跳出視窗
    public GameObject MessageBox;
    public Text Text_MessageBox;

    private enum LOGIN_STATE
    {
        NOTHING,
        WAITSTATE,
        LOGIN_FACEBOOK,
        LOGIN_FAST
    }

    private LOGIN_STATE loginState = LOGIN_STATE.NOTHING;

    /// <summary>
    /// Set when a login starts and cleared only by Login_Cancelled, so after a quick or successful
    /// login the login buttons do nothing.
    /// </summary>
    public bool buttonFlag = false;
    /// <summary>
    /// Guards loadLoadingScene so that only one async scene load is started, even if several of
    /// these coroutines are running.
    /// </summary>
    private bool isChangeScene = false;
    private bool isGetDMString = false;
    private AsyncOperation async = null; // When changing scenes asynchronously

    //音效
    public AudioClip[] wave;

    //============================================
    private void Awake()
    {
        Sound = GameObject.Find("VoiceProcess").GetComponent<Sound>();
        Sound.LoadMuisc((int)MUSIC.M_Music024);
        Debug.Log("[LoginScene]");
        GameData = GameData.GetInstance();
        SQL_PlayerInfo = SQL_PlayerInfo.GetInstance();


    }

	// Use this for initialization
	void Start () {
        // 播放背景音樂
        Sound.ChangeBGMusic(MUSIC.M_Music024, true, 1);
        // Button_Mode must have at least one element; an empty array throws here.
        Button_Mode[0].SetActive(true);

        nStatus = ConnectionStatus();// 取得連線狀態
        Debug.Log("ConnectionStatus : " + nStatus);

        // Only 1 and 2 count as online. The -1 fallback from ConnectionStatus is treated like no
        // connection.
        if (nStatus > 0)
        {
            Debug.Log("有網路連線狀態");
            GameObject TitleMenuControl = GameObject.Find("TitleMenuControl");
            TitleMenuControl.GetComponent<Unity_Facebook>().CallFBInit();

        }
        else
        {
            Debug.Log("無網路連線狀態");
            GameObject TitleMenuControl = GameObject.Find("MainGameControl");
            TitleMenuControl.GetComponent<Game_MessageBox>().Open_MessageBox();
        }



	}
	
	// Update is called once per frame
	void Update () {
        switch (loginState)
        {
            case LOGIN_STATE.NOTHING:  
                break;

            case LOGIN_STATE.WAITSTATE:
                break;

            case LOGIN_STATE.LOGIN_FACEBOOK:
                break;

            case LOGIN_STATE.LOGIN_FAST:
                break;

        }
	}

    public void Facebook_InitComplete()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            // The login buttons are made visible here or by Init_Loading, which does the same
            // thing.
            Buttons[i].SetActive(true);
        }
    }

    public void Init_Loading() { //MainGameControl 呼叫
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(true);
        }
    }

    public void Button_Login_Facebook()
    {
        if (!buttonFlag)
        {
            Sound.PlaySound(WAVE.SE_M_Enter, 1, 0);
            Debug.Log("Button_Login_Facebook");
            FBMessage.SetActive(true);
            Text_FBMessage.text = "Facebook登入中";
            buttonFlag = true;

            GameObject TitleMenuControl = GameObject.Find("TitleMenuControl");
            gameObject.GetComponent<Unity_Facebook>().CallFBLogin();
        }
    }

    // 快速登入
    public void Button_Login_Fast()
    {
        if (!buttonFlag)
        {
            Sound.PlaySound(WAVE.SE_M_Enter, 1, 0);
            Debug.Log("Button_Login_Cancellen");
            MessageBox.SetActive(true);
            // Hiding the confirm button leaves the player no way to close the box while the scene
            // load is pending.
            MessageBox.transform.FindChild("Button_Check").gameObject.SetActive(false);
            Text_MessageBox.text = "快速登入中";
            buttonFlag = true;
            SQL_PlayerInfo.Facebook_UserID = "";
            SQL_PlayerInfo.LoginFunction = LOGIN_FUNCTION.GUEST; // 快速登入
            StartCoroutine(loadLoadingScene());
        }
    }

    public void Login_Cancelled()
    {
        buttonFlag = false;
        // Brings back the confirm button so the player can close the box after the failure
        // message.
        FBMessage.transform.FindChild("Button_Check").gameObject.SetActive(true);
        string showText = "無法使用Facebook登入";
        FacebookBox_ShowText(showText);

    }

    public void Facebook_Login_Successful()
    {
        Debug.Log("Login_Facebook_Successful");
        // Stores the SDK user ID and the login kind before requesting the user's details.
        // ChangeScene_Login_Facebook writes the same two values again later.
        SQL_PlayerInfo.Facebook_UserID = FB.UserId;
        SQL_PlayerInfo.LoginFunction = 1; // Facebook登入
        GameObject TitleMenuControl = GameObject.Find("TitleMenuControl");
        TitleMenuControl.GetComponent<Unity_Facebook>().CallFBAPIGetUserMSG();
    }

    //更換用戶名字
    public void Facebook_Change_UserName(string name)
    {
        FBMessage.transform.FindChild("Button_Check").gameObject.SetActive(false);
        Debug.Log("Facebook_Change_UserName");
        SQL_PlayerInfo.Facebook_UserName = name;
        Debug.Log("Facebook_UserName:" + name);
        GameObject TitleMenuControl = GameObject.Find("TitleMenuControl");
        ChangeScene_Login_Facebook();
    }

    public void Facebook_Open_FacebookButton()
    {
        Debug.Log("Facebook_Open_PageButton");
        GameObject TitleMenuControl = GameObject.Find("TitleMenuControl");
    }



    public void FacebookBox_ShowText(string text)
    {
        Debug.Log("FacebookBox_ChangeText");
        GameObject TitleMenuControl = GameObject.Find("TitleMenuControl");
        TitleMenuControl.GetComponent<UI_Facebook>().Open_MessageBox_Facebook();
        TitleMenuControl.GetComponent<UI_Facebook>().Change_FB_MSG_Text(text);
    }

  
    public void ChangeScene_Login_Facebook()
    {
        Debug.Log("ChangeScene_Login_Facebook");
        SQL_PlayerInfo.Facebook_UserID = FB.UserId;
        SQL_PlayerInfo.LoginFunction = 1; // Facebook登入
        StartCoroutine(loadLoadingScene());
    }

    //取得連線狀態
    public static int ConnectionStatus()
    {
        int result;
        // Maps Unity's NetworkReachability to this class's integer constants. Any value other than
        // the three known ones gives -1.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            result = NotReachable;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            result = ReachableViaLocalAreaNetwork;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            result = ReachableViaCarrierDataNetwork;
        }
        else
        {
            result = -1;
        }

        return result;
    }

    private IEnumerator loadLoadingScene()
    {
        
        // The load starts one second after the call. The flag is checked after the wait, so two
        // calls within that second still load the scene only once.
        yield return new WaitForSeconds(1);
        if (!isChangeScene)
        {
            isChangeScene = true;
            Debug.Log("[Change_LoadingScene]");
            async = Application.LoadLevelAsync("Loading");
            // Yielding the AsyncOperation suspends the coroutine until the Loading scene has
            // finished loading.
            yield return async;
        }

    }

    private IEnumerator loadDMString()
    {
        Debug.Log("=============[loadDMString]==============");
        WWW w = new WWW("http://www.studio.example/EveryBodyHit/DM.txt");
        yield return w;
        string test = w.text;
        // VoteActivityTime and isGetDMString change only when the download returned at least one
        // byte. An empty response just logs.
        if (w.bytes.Length > 0)
        {
            isGetDMString = true;
            SQL_PlayerInfo.VoteActivityTime = test;
        }
        else
        {
            Debug.Log("=============[w.bytes.Length<=0]==============");
        }
    }

}
