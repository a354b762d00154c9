/*
 * Turns the song wheel Music_UI one slot at a time. Start precomputes thirty slot angles 12
 * degrees apart. Each press wraps GameMenu.SelectCount, so 29 goes to 0 and 0 goes to 29, then
 * snaps the wheel to that slot's angle.
 */
using UnityEngine;

public class Button_SelectMenu : MonoBehaviour {

	private GameData GameData;
	private GameObject m_GameMenu;

	//===========
	private float[] m_Menu_Pos=new float[30];
	// Use this for initialization
	void Awake () 
	{
		m_GameMenu=GameObject.Find("Music_UI");

	}
	void Start () 
	{
		for(int i=0;i<30;i++)
		{
			m_Menu_Pos[i]=12*i;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Button_Right()
	{
		GameMenu.SelectCount++;
		
		if(GameMenu.SelectCount>29)
		{
			GameMenu.SelectCount=0;
		}
		m_GameMenu.transform.rotation=Quaternion.Euler(0,m_Menu_Pos[GameMenu.SelectCount],0);
	}

	public void Button_Left()
	{
		GameMenu.SelectCount--;
		if(GameMenu.SelectCount<0)
		{
			GameMenu.SelectCount=29;
		}
		m_GameMenu.transform.rotation=Quaternion.Euler(0,m_Menu_Pos[GameMenu.SelectCount],0);
	}
}
