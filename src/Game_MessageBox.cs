/*
 * Keeps a message panel hidden at start and lets callers set its text and open it as separate
 * steps; it can also quit the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_MessageBox : MonoBehaviour
{
    public GameObject MessageBoxBackground;

    public Text Label_ErrorText;

    // Use this for initialization
    void Start()
    {
        MessageBoxBackground.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void Open_MessageBox()
    {
        if (!MessageBoxBackground.activeSelf)
        {
            MessageBoxBackground.SetActive(true);
        }

    }

    /// <summary>
    /// Only sets the text and does not show the panel, so Open_MessageBox must be called as well.
    /// </summary>
    public void ErrorMsgShow(string ErrMsg)
    {
        Debug.Log("ErrMsg : ErrorMsgShow=" + ErrMsg);
        Label_ErrorText.text = ErrMsg;
    }


    public void EndGame()
    {
        Application.Quit();
    }




}
