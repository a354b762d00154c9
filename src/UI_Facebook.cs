/*
 * Controls the Facebook message box and fan-page flow on the title screen. It shows or hides the
 * box and its text, opens the fan page in the external browser, asks Unity_Facebook whether the
 * player likes the page, and records the answer. Each button and check method acts once per
 * instance behind its lock flag. Pause and resume events are tracked so that a return to the app
 * after leaving it can be noticed.
 */
using UnityEngine;

public class UI_Facebook : MonoBehaviour {

    //參閱網址:http://developers.facebook.com/docs/reference/dialogs/feed/
    //=================================
    //============變數區================
    //=================================

    //音聲
    private Sound Sound;

    private GameData GameData;
    
    

    //其它面板
    public GameObject MessageBox_Facebook;

    //Label
    public UnityEngine.UI.Text Label_FacebookMSGText;

    private enum FACEBOOKSTATE
    {
        NOTHING,
        FIRST_CHECK_USER_PAGE_LIKE, //初次確認粉絲頁面流程
        CHECK_USER_PAGE_LIKE,  //玩家在跳出視窗後鍵入的流程

        GO_FACEBOOK_PAGE,
        FEEDBACK_GO_FACEBOOK_PAGE_CHECK_USER_PAGE_LIKE,
        SERVER_CHECK_USER_PAGE_LIKE,
        GO_SERVER_CHECK_USER_PAGE_LIKE,

        NEW_CHECK_USER_PAGE_LIKE,
        NEW_SERVER_CHECK_USER_PAGE_LIKE
    }

    //=======================
    private FACEBOOKSTATE facebookState = FACEBOOKSTATE.NOTHING;

    
    /// <summary>
    /// Set on the first Check_FB_Page_Like call and never cleared in this class, so the like query
    /// is sent at most once per instance.
    /// </summary>
    private bool isCheckFBPageLike = false;
    private bool isApplicationPause = false;
    private bool isApplicationPauseBack = false;
    private bool isButtonLock = false;
    private bool isButtonLockNew = false;
    private bool isFans = false;//是否為粉絲
    private bool isUnityFBFeedBack = false;//是否有Feedback

	// Use this for initialization
	void Awake () {
        GameData = GameData.GetInstance();
        Sound = GameObject.Find("VoiceProcess").GetComponent<Sound>();
	}
	
    void Start()
    {

        
    }


	// Update is called once per frame
	void Update () {}

    // 打開整個警告對畫
    public void Open_MessageBox_Facebook()
    {
        MessageBox_Facebook.SetActive(true);
    }

    public void Button_Facebook_Page()
    {
        if (!isButtonLock)
        {
            Debug.Log("Check_Facebook_Page_Start");
            isButtonLock = true;
            // Only the first press has an effect, because isButtonLock is not released anywhere in
            // this class.
            facebookState = FACEBOOKSTATE.FIRST_CHECK_USER_PAGE_LIKE;
        }
    }

    //專頁按下後
    public void Button_New_Facebook_Page()
    {
        if (!isButtonLockNew)
        {
            Debug.Log("Check_Facebook_Page_Start");
            isButtonLockNew = true;
            // Clearing the resume flag before the page opens means that a later true value comes
            // from a resume after this visit.
            isApplicationPauseBack = false;
            facebookState = FACEBOOKSTATE.NEW_CHECK_USER_PAGE_LIKE;
            Go_Facebook_Page();
        }
    }


    public void Button_OK()
    {
        Sound.PlaySound(WAVE.SE_M_Enter, 1, 0);
        Debug.Log("Facebook Button_OK");
        MessageBox_Facebook.SetActive(false);
    }

    public void Change_FB_MSG_Text(string text)
    {
        Label_FacebookMSGText.text = text;
    }

    //確認是否為Facebook專頁的粉絲
    public void Check_FB_Page_Like() {

        if (!isCheckFBPageLike)
        {
            isCheckFBPageLike = true;
            isApplicationPauseBack = false;
            GameObject TitleMenuControl = GameObject.Find("UnityFacebook");
            // The query goes to the Unity_Facebook component on the object named UnityFacebook,
            // which must exist in the scene.
            TitleMenuControl.GetComponent<Unity_Facebook>().CallFBAPICheckUserIsLikePage();
        }

    }

    //取得TRUE FALSE 是否為粉絲
    public void FeedBack_FB_LikeCheck(bool Fans) {
        // Receives the like result. isUnityFBFeedBack records that an answer has arrived, whether
        // true or false.
        isFans = Fans;
        isUnityFBFeedBack = true;
    }

    //打開Facebook專頁
    public void Go_Facebook_Page()
    {
        Debug.Log("Go_Facebook_Page");
        Application.OpenURL("https://www.facebook.com/examplepage");
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause:" + pauseStatus);
        if (pauseStatus)
        {
            isApplicationPause = true;
        }

        // A resume counts only after a pause has been seen. A pause sets isApplicationPause, and
        // the next resume sets isApplicationPauseBack and clears the pause flag, so a resume with
        // no pause before it changes nothing.
        if (isApplicationPause && !pauseStatus)
        {
            isApplicationPauseBack = true;
            isApplicationPause = false;
        }
        Debug.Log("isApplicationPause:" + isApplicationPause + "isApplicationPause:" + isApplicationPause);
    }

}
