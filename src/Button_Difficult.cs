/*
 * Lets a difficulty button work only while GameMenu.GameMenu_Status is 2. Hovering swaps the two
 * Select objects and plays a sound. Releasing stores Difficult in the shared GameData and loads
 * Preload.
 */
using UnityEngine;

public class Button_Difficult : MonoBehaviour {

	private Sound Sound;

	//=================
	public int Difficult;//0=None,1=easy,2=normal,3=hard,4=cruz
	private GameData GameData;

	//Press
	public GameObject[] Select=new GameObject[2];
	// Use this for initialization
	void Awake () 
	{
		Sound=GameObject.Find("VoiceProcess").GetComponent<Sound>();
		GameData=GameData.GetInstance();

	}
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	
	}

	void OnMouseEnter()
	{
		if(GameMenu.GameMenu_Status==2)
		{
			Sound.PlaySound(WAVE.SE_M_MenuSelect,1f,0f);
			Select[0].SetActive(false);
			Select[1].SetActive(true);

		}
	}

	void OnMouseExit()
	{
		if(GameMenu.GameMenu_Status==2)
		{
			Select[0].SetActive(true);
			Select[1].SetActive(false);
		}

	}

	void OnMouseDown()
	{
	}

	void OnMouseUp()
	{
		if(GameMenu.GameMenu_Status==2 )
		{
			// OnMouseUp fires even when the release happens away from the button, so the active
			// Select[1] confirms the pointer is still over it.
			if(Select[1].activeSelf==true)
			{
				GameData.Difficult=Difficult;
				Application.LoadLevel("Preload");
			}
		}

	}
}
