/*
 * Animates a loading label and enforces a connection timeout. Every 0.2 seconds it shows the
 * download percentage once LoadingProc reaches END, and otherwise cycles a dotted text. While
 * LoadingProc stays in INIT it times the wait and shows a quitting ErrMsg after 20 seconds if
 * SocketNetwork.IsOTPDone is set, or after 60 seconds if it is not.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    private bool FatalErrorHappen = false;
    private int LoadingCount;
    private float LoadingDelay;

    private GameObject label;

    private float LoginWaitDelay;

    private int LoadingNameNum;
    // Use this for initialization
    void Start()
    {
        Debug.Log("*** [Loading] ***");
        
        LoadingCount = 0;
        LoadingDelay = 0;

        label = GameObject.Find("Label_Loading");
    }

    // Update is called once per frame
    void Update()
    {

        // 讀取Loading動畫
        LoadingDelay += Time.deltaTime;

        if (LoadingDelay > 0.2f)
        {
            // The timer resets to zero instead of subtracting 0.2, so any overshoot from a long
            // frame is dropped.
            LoadingDelay = 0;

            if (LoadingProc.Loading_Status == LOADING_STATUS.END)
            {
                ShowText("Loading " + (int)(LoadingProc.m_loadingProgress * 100) + "%");
            }
            else
            {
                LoadingCount++;

                // The counter runs from 0 to 4, and step 4 has no case, so the three-dot text
                // stays for one extra tick.
                if (LoadingCount > 4)
                    LoadingCount = 0;

                switch (LoadingCount)
                {
                    case 0:
                        ShowText("連線中.");
                        break;

                    case 1:
                        ShowText("連線中..");
                        break;

                    case 2:
                        ShowText("連線中...");
                        break;

                    case 3:
                        ShowText("連線中....");
                        break;
                }
            }
        }

        // FatalErrorHappen lets the timeout fire only once. LoginWaitDelay keeps counting when
        // IsOTPDone changes, so if it becomes true at 30 seconds the 20-second limit has already
        // passed and the error shows on that frame.
        if ((FatalErrorHappen == false) && (LoadingProc.Loading_Status == LOADING_STATUS.INIT))
        {
            LoginWaitDelay += Time.deltaTime;
            if (SocketNetwork.IsOTPDone)
            {
                if (LoginWaitDelay > 20f)
                {
                    FatalErrorHappen = true;

                    // Needs an object named MessageBox with an ErrMsg component, and that
                    // component then quits after its own 5-second delay.
                    GameObject go = GameObject.Find("MessageBox");
                    go.GetComponent<ErrMsg>().ErrorMsgShow("連線太久沒有反應，將自動結束!", true, ErrMsg.ErrorState.QUIT_GAME);
                }
            }
            else
            {
                if (LoginWaitDelay > 60f)
                {
                    FatalErrorHappen = true;

                    GameObject go = GameObject.Find("MessageBox");
                    go.GetComponent<ErrMsg>().ErrorMsgShow("連線太久沒有反應，將自動結束!", true, ErrMsg.ErrorState.QUIT_GAME);
                }
            }
        }
    }

    private void ShowText(string str)
    {
        label.GetComponent<Text>().text = str;
    }



}
