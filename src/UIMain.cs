/*
 * Finds the child Button_SongNum01 at start and sends its clicks through EventTriggerListener to
 * OnButtonClick, which logs only when the click came from that button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMain : MonoBehaviour {


    Button button;
    Image image;

    // Use this for initialization
    void Start () {
        button = transform.Find("Button_SongNum01").GetComponent<Button>();
        // 後面的button參數是指 button.gameObject
        EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
    }

    //在 Button 上 Click 時
    private void OnButtonClick(GameObject go)
    {
        if (go == button.gameObject)
        {
            Debug.Log("DoSomeThings");
        }
    }

}
