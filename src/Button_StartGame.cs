/*
 * Drives the start button on the title screen. Hovering plays a sound and swaps the off and on
 * images, and leaving swaps them back. Releasing plays the enter sound and loads the Loading
 * scene.
 */
using UnityEngine;

public class Button_StartGame : MonoBehaviour {

	private bool StartGameFlag;

	private Sound Sound;


	public GameObject Button_Start_off;
	public GameObject Button_Start_on;

	Vector2 m_screenPos;
	// Use this for initialization
	void Awake()
	{
		Sound=GameObject.Find("VoiceProcess").GetComponent<Sound>();
	}
	void Start () 
	{

	}
		
	// Update is called once per frame
	void Update () 
	{	

	}

	void OnMouseOver()
	{
	}

	void OnMouseEnter()
	{
		Sound.PlaySound(WAVE.SE_M_MenuSelect,1f,0f);
		Button_Start_off.SetActive(false);
		Button_Start_on.SetActive(true);
		
	}
	
	void OnMouseExit()
	{
		Button_Start_off.SetActive(true);
		Button_Start_on.SetActive(false);
		
	}

	void OnMouseUp()
	{
		Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
		Debug.Log("Loading");
		// OnMouseUp fires even if the pointer has left the button, so this load does not depend on
		// the hover images.
		Application.LoadLevel("Loading");

	}
}
