/*
 * Drives the exit button on the title screen. Hovering plays a sound and shows Button_Exit_on in
 * place of Button_Exit_off, and leaving swaps them back. Pressing plays the enter sound and quits.
 */
using UnityEngine;

public class Button_Exit : MonoBehaviour {
	public GameObject Button_Exit_off;
	public GameObject Button_Exit_on;

	private bool StartGameFlag;

	private float Delay;
	private float DelayCount;

	private Sound Sound;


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


	void OnMouseEnter()
	{
		Sound.PlaySound(WAVE.SE_M_MenuSelect,1f,0f);
		Button_Exit_off.SetActive(false);
		Button_Exit_on.SetActive(true);
		
	}
	
	void OnMouseExit()
	{
		Button_Exit_off.SetActive(true);
		Button_Exit_on.SetActive(false);
	}
	
	void OnMouseDown()
	{
        Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
        // Quitting happens on press, not on release, and the Unity editor ignores it.
        Application.Quit();
		
	}
}
