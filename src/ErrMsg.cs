/*
 * Shows a modal error box with a message and an optional confirm button, and the stored ErrorState
 * decides what that button does. When a QUIT_GAME error is shown with its button, Update counts
 * seconds and quits the application once more than 5 seconds have passed, even if the button is
 * never pressed. Showing the box also sets the shared MessageBoxWorkFlag on the SQL_PlayerInfo
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrMsg : MonoBehaviour
{
    private SQL_PlayerInfo SQL_PlayerInfo;

    public GameObject MessageBoxBackground;
    public GameObject CheckButton;

    public Text Text_Error;

    private Sound Sound;

    public enum ErrorState
    {
        QUIT_GAME,
        ACCEPT
    };

    /// <summary>
    /// Read by Button_Check and replaced on every ErrorMsgShow call that actually opens the box.
    /// </summary>
    private ErrorState ButtonCase = ErrorState.QUIT_GAME;

    /// <summary>
    /// Set only by ErrorMsgShow and cleared only in Start.
    /// </summary>
    private bool FatalErrorHappen;
    private float LoadingEndGameDelay;

    private GameObject label_Error;
    // Use this for initialization

    void Awake()
    {
        SQL_PlayerInfo = SQL_PlayerInfo.GetInstance();
        Sound = GameObject.Find("VoiceProcess").GetComponent<Sound>();
    }
    void Start()
    {
        FatalErrorHappen = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (FatalErrorHappen == true)
        {
            Debug.Log("ErrMsg : LoadingEndGameDelay=" + LoadingEndGameDelay);
            LoadingEndGameDelay += Time.deltaTime;
            // The counter starts from zero, reset in ErrorMsgShow. At 60 fps this quits after
            // about 300 frames, and EndGame is called again on every frame after that until the
            // application exits.
            if (LoadingEndGameDelay > 5f)
            {
                EndGame();
            }
        }
    }


    public void Open_MessageBox()
    {

    }

    public void ErrorMsgShow(string ErrMsg, bool Bottonflag = true, ErrorState setCase = ErrorState.QUIT_GAME)
    {
        // A call made while the box is already visible is ignored, so the first message, its
        // button state and its ButtonCase stay in place.
        if (!MessageBoxBackground.activeSelf)
        {
            Debug.Log("ErrMsg : ErrorMsgShow=" + ErrMsg);
            SQL_PlayerInfo.MessageBoxWorkFlag = true;
            LoadingEndGameDelay = 0;

            MessageBoxBackground.SetActive(true);
            ButtonCase = setCase;

            if (Text_Error.text != null)
            {
                Text_Error.text = ErrMsg;
            }

            if (Bottonflag == true)
            {
                CheckButton.SetActive(true);
            }
            else
            {
                CheckButton.SetActive(false);
            }

            // The auto-quit timer starts only for QUIT_GAME with a visible button. A QUIT_GAME
            // message without a button stays open with no timer.
            if ((Bottonflag == true) && (setCase == ErrorState.QUIT_GAME))
            {
                FatalErrorHappen = true;
            }
        }
    }


    public void ErrorMsgClose()
    {
        MessageBoxBackground.SetActive(false);
    }


    public void Button_Check()
    {
        switch (ButtonCase)
        {
            case ErrorState.QUIT_GAME:
                Sound.PlaySound(WAVE.SE_M_Enter, 1f, 0f);
                EndGame();
                break;

            case ErrorState.ACCEPT:
                ErrorMsgClose();
                break;

        }
    }


    public void EndGame()
    {
        Debug.Log("End Game");
        Application.Quit();
    }




}
