/*
 * Runs the song-select scene as a state machine on the static GameMenu_Status. Button handlers
 * only set the next state, and FixedUpdate applies each state's panel and button changes and then
 * advances it. State -1 resets to the song panel and 0 waits for a song. States 1 and 2 show
 * difficulty, and 3 goes back. States 4 and 5 open the store, and 6 closes it. States 7, 8 and 9
 * run the purchase box on a separate branch while SQL_PlayerInfo.MessageBoxWorkFlag is set. Start
 * locks or unlocks the 30 song buttons from the player's paid list.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour {
	private GameData GameData;
	private SQL_PlayerInfo SQL_PlayerInfo;
	private Sound Sound;
	/// <summary>
	/// Values index G_Panel and G_Button. Max is a count, not a panel. FixedUpdate also uses
	/// G_Button indices 3 and 4 directly as the left and right scroll arrows.
	/// </summary>
	public enum Panel{

		Song,
		Difficult,
		Android_Store,
		TV_Store,
		MessageBox,

		Max
	};
	public GameObject GameCamera;
	
	public GameObject[] G_Panel;
	public Button[] G_Button;
	
	private float VoiceDelay;
	private float VoiceDelayCount;
	private bool TouchFlag;
	/// <summary>
	/// Only ever set to 0 in this class. MobileInput accepts drags only while it is 0.
	/// </summary>
	private int TrunFlag;
	private float Smooth_x;

	//==========================
	public GameObject Music_UI;
	public GameObject Music_Difficult;
	public GridLayoutGroup Grid;
	public Button[] Button_Menu;
	
	//Selete Song Status
	public static int GameMenu_Status;
	private int GameMenu_Status_Last;
	/// <summary>
	/// Index 0 to 29 of the chosen wheel slot. MenuCenter, Button_SelectMenu and DeskopOut all read
	/// or set it.
	/// </summary>
	public static int SelectCount;
	//=========
	public float[] Menu_Pos;
	private int NowCount;
	private int productID;

	//Music Store
	public Image[] g_MusicMax;
	public Image[] g_PlayerMusicNum;
	public Button[] Botton_BuySong;
	private Sprite[] s_Number;

	public Button[] Button_SongMenu;
	public Sprite[] S_Menu=new Sprite[2];


	void Awake()
	{
		GameData=GameData.GetInstance();
		SQL_PlayerInfo=SQL_PlayerInfo.GetInstance();
		Sound=GameObject.Find("VoiceProcess").GetComponent<Sound>();
		Sound.LoadMuisc((int)MUSIC.M_Music010);
		// -1 makes the first FixedUpdate show the song panel and restore the saved scroll offset.
		GameMenu_Status=-1;
		GameMenu_Status_Last=0;
		productID=0;
		//Data Pragram Setting
		Menu_Pos=new float[30];
		for(int i=0;i<30;i++)
		{
			Menu_Pos[i]=12*i;
		}

		// Digit sprites that NumberChange indexes directly by digit value 0 to 9.
		s_Number=Resources.LoadAll<Sprite>("Number/number05");
	}
	// Use this for initialization
	void Start () 
	{
		Debug.Log("==========START MENU=============");
		SelectCount=0;
		NowCount=0;
		TouchFlag=false;
		VoiceDelay=0.15f;
		VoiceDelayCount=0;
		// Reset here because the loop below counts the unlocked songs into it.
		SQL_PlayerInfo.PlayerMusicNum=0;
		Input.multiTouchEnabled=true;
		Sound.ChangeBGMusic(MUSIC.M_Music010,true,1f);

		G_Panel[(int)Panel.Song].SetActive(true);
		G_Button[(int)Panel.Song].interactable=false;
		G_Button[(int)Panel.Difficult].interactable=false;
		G_Button[(int)Panel.Android_Store].interactable=false;

		GameObject m_temp=GameObject.Find("GameLoading");
		// FixedUpdate enables the Android_Store button once SQL_PlayerInfo.GetRankDataFlag becomes
		// true.
		m_temp.GetComponent<SocketNetwork>().SendMessage_AskRankinfo();
		
		//BackUp
		for(int i=0;i<30;i++)
		{
			// A zero marks a locked song. Its button shows the Lock child and S_Menu[0], and
			// SongLockFlag makes Button_SongNum refuse it.
			if(SQL_PlayerInfo.Player_PaySong[i]==0)
			{
				GameObject m_temp_Lock=Button_SongMenu[i].transform.FindChild("Lock").gameObject;
				m_temp_Lock.SetActive(true);
				Button_SongMenu[i].GetComponent<Image>().sprite=S_Menu[0];
				GameData.SongLockFlag[i]=true;

			}
			else
			{
				SQL_PlayerInfo.PlayerMusicNum++;

				GameData.SongLockFlag[i]=false;
			}
		}
	}
	/// <summary>
	/// Restores the horizontal grid offset that SaveMenuPos stored in SQL_PlayerInfo, which
	/// survives scene loads.
	/// </summary>
	void SetMenuPos()
	{
		Vector3 m_temp=new Vector3(SQL_PlayerInfo.Select_SongPos,0,0);
		Grid.gameObject.transform.localPosition=m_temp;
	}
	/// <summary>
	/// Called before leaving for Ranking or Preload, so the list reopens at the same place.
	/// </summary>
	void SaveMenuPos()
	{
		SQL_PlayerInfo.Select_SongPos=Grid.gameObject.transform.localPosition.x;
	}
	void FixedUpdate()
	{
		//Get Rank Data
		if(SQL_PlayerInfo.GetRankDataFlag)
		{
			// The flag is cleared only when the button actually changes. If the button is already
			// enabled, the flag stays set.
			if(!G_Button[(int)Panel.Android_Store].interactable)
			{
				G_Button[(int)Panel.Android_Store].interactable=true;
				SQL_PlayerInfo.GetRankDataFlag=false;
			}
		}
		//Left and Right  Button Status
		if(Grid.gameObject.transform.localPosition.x>=1328 )//left
		{
			if(G_Button[3].interactable)
			{
				G_Button[3].interactable=false;
				G_Button[4].interactable=true;
			}
		}
		else if(Grid.gameObject.transform.localPosition.x<=-1328 ) //right
		{
			if(G_Button[4].interactable)
			{
				G_Button[3].interactable=true;
				G_Button[4].interactable=false;
			}
		}
		else
		{
			if(!G_Button[3].interactable || !G_Button[4].interactable)
			{
				G_Button[3].interactable=true;
				G_Button[4].interactable=true;
			}
		}

		//UI Division
		if(!SQL_PlayerInfo.MessageBoxWorkFlag)
		{
			//Start
			switch (GameMenu_Status) {
			// Reached at scene start and after states 3 and 6, so the saved scroll offset is
			// reapplied each time.
			case (-1):
			{
				G_Button[(int)Panel.Song].interactable=false;
				G_Panel[(int)Panel.Song].SetActive(true);
				SetMenuPos( );
				GameMenu_Status=0;	
				break;
			}
				
			//---------		
			case 0:
			{
				//Select Music
				break;
			}
				
			// Set by Button_SongNum for songs 1 to 10. It runs once and moves to 2, the only state
			// in which difficulty buttons accept input.
			case 1:
			{
				//Next
				G_Button[(int)Panel.Song].interactable=true;
				GetComponent<Animation>().Play("Select_Difficult");
				G_Panel[(int)Panel.Song].SetActive(false);
				G_Panel[(int)Panel.Difficult].SetActive(true);
		
				GameMenu_Status=2;
				
				
				break;		
			}
			case 2:
			{
				//SelectDiffculty
				break;
			}	
				
			// Set by Button_MenuRetrun from state 2. It also re-enables GameCamera, which the
			// message-box branch turns off.
			case 3:
			{
				if(!GameCamera.activeSelf)
				{
					GameCamera.SetActive(true);
				}
				//Back
				GetComponent<Animation>().Play("Select_Music");
				G_Panel[(int)Panel.Song].SetActive(true);
				G_Panel[(int)Panel.Difficult].SetActive(false);
		
		
				GameMenu_Status=-1;
				break;
			}
			//Store
			case 4:
			{
				G_Button[(int)Panel.Song].interactable=true;
				G_Button[(int)Panel.Difficult].interactable=false;
				G_Panel[(int)Panel.Song].SetActive(false);
				G_Panel[(int)Panel.Difficult].SetActive(false);
				G_Panel[(int)Panel.Android_Store].SetActive(true);

				GetSongNumData();

		
				GameMenu_Status=5;
				break;
			}
			case 5:
			{
				//MusicStore

		
				break;
		
			}
			// Set by Button_MenuRetrun from state 5. Going through -1 shows the song panel again.
			case 6:
			{
		
				G_Button[(int)Panel.Difficult].interactable=true;
				G_Panel[(int)Panel.Android_Store].SetActive(false);

		
				GameMenu_Status=-1;
		
				break;
			}
		
			// Set by Button_No after it clears MessageBoxWorkFlag, which is why this normal branch
			// can run. It hides the box, turns GameCamera back on and returns to the store.
			case 9:
			{
				G_Panel[(int)Panel.MessageBox].SetActive(false);
				GameCamera.SetActive(true);
				GameMenu_Status=5;
				break;
			}

			}
		}
		else
		{
			if(GameCamera.activeSelf)
			{
				GameCamera.SetActive(false);
			}
			switch(GameMenu_Status)
			{

			case 7:{
					G_Panel[(int)Panel.MessageBox].SetActive(true);
					GameMenu_Status=8;
					break;
				}
			
			case 8:{
				// After a successful purchase the flags are cleared and the scene reloads, so
				// Start rereads the paid list and relocks or unlocks the buttons.
				if(SQL_PlayerInfo.isBuySuccess)
				{
					SQL_PlayerInfo.MessageBoxWorkFlag=false;
					SQL_PlayerInfo.isBuySuccess=false;

					Application.LoadLevel("GameMenu");
					GameMenu_Status=-1;
				}
				break;
				}
			
			}
		}
	}

	public void GetProduct()
	{
		G_Button[(int)Panel.Difficult].interactable=true;
	}
	private void DeskopInput()
	{
		float m_x=Input.GetAxis("Mouse X");
		// Integer division before conversion: a width of 1920 gives 96.
		float roatespeed=Screen.width/20;
		if(Input.GetMouseButton(0))
		{
			if(Mathf.Abs(m_x)>0.1f)
			{
				VoiceDelayCount+=Time.deltaTime;
				if(VoiceDelayCount>VoiceDelay)
				{
					VoiceDelayCount=0;
				}

				TouchFlag=true;
				// The wheel turns by the mouse delta times frame time times speed, then MenuCenter
				// picks the nearest slot.
				Music_UI.transform.Rotate(new Vector3(0,-m_x*Time.deltaTime*roatespeed,0));

				MenuCenter();
			}

		}

		else
		{
			// On release after a drag, the wheel snaps to the chosen slot.
			if(TouchFlag)
			{
				DeskopOut();
				TouchFlag=false;
			}

		}
	}

	private void DeskopOut()
	{
		Music_UI.transform.rotation=Quaternion.Euler(0,Menu_Pos[SelectCount],0);
	}
	private void MobileInput()
	{
		float m_x=Input.GetAxis("Mouse X");
		// Half the desktop speed, so a width of 1920 gives 48.
		float roatespeed=Screen.width/40;
		if(Input.touchCount >= 1)
		{
			if((TrunFlag==0) && (Mathf.Abs(m_x)>0.1f &&  Input.touchCount >0)) 
			{
				
				if(Input.GetTouch(0).phase==TouchPhase.Moved)
				{
					// The last drag delta is kept so the wheel coasts after the finger lifts.
					Smooth_x=m_x;
					VoiceDelayCount+=Time.deltaTime;
					if(VoiceDelayCount>VoiceDelay)
					{
						VoiceDelayCount=0;
					}
					TouchFlag=true;
					Music_UI.transform.Rotate(new Vector3(0,-m_x*Time.deltaTime*roatespeed,0));
					MenuCenter();
				}
				

			}
		}
		else
		{
			if(Input.touchCount ==0)
			{
				//Smooth
				if(Mathf.Abs(Smooth_x)>=1)
				{
					// Each frame the coast shrinks by 5 times deltaTime of itself, about 8% at 60
					// fps. Once it falls below 1 the wheel snaps.
					Smooth_x-=5*Smooth_x*Time.deltaTime;
					Music_UI.transform.Rotate(new Vector3(0,-Smooth_x*Time.deltaTime*roatespeed,0));
					MenuCenter();	
				}
				else if(TouchFlag)
				{
					DeskopOut();
					TouchFlag=false;
				}
			}


		}
	}

	public void MenuCenter()
	{
		// Scans all slots for the angle closest to the wheel's y rotation. The i=30 pass compares
		// against 360 and maps to slot 0, so a y of 355 with no slot angle within 5 degrees
		// selects slot 0. Because of <=, ties go to the later index.
		float roa=0;
		float judge_value=360;
		for(int i=0;i<31;i++)
		{
			if(i==30)
			{
				roa=Mathf.Abs(Music_UI.gameObject.transform.localEulerAngles.y-360);
			}
			else
			{
				roa=Mathf.Abs(Music_UI.gameObject.transform.localEulerAngles.y-Menu_Pos[i]);
			}
			if(roa<=judge_value)
			{
				judge_value=roa;
				if(i==30)
				{
					SelectCount=0;
				}
				else
				{
					SelectCount=i;
				}
			}
		}
	}
	/// <summary>
	/// Turns the wheel by a step proportional to the remaining angle, taking the shorter way when
	/// the difference is over 180, so it slows near the target. Within 1 degree it records
	/// NowCount, clears TrunFlag and snaps. The speed is an integer, so a width of 1920 gives 10.
	/// </summary>
	private void MenuRoation_Right(float time)
	{
		float roadiff=0;
		roadiff=Music_UI.gameObject.transform.localEulerAngles.y-Menu_Pos[SelectCount];
		roadiff=Mathf.Abs(roadiff);
		if(roadiff>180)
		{
			roadiff=360-roadiff;
		}

		float roatespeed=Screen.width/180;
		Debug.Log("RoaSpeed R="+roatespeed);
		if(roadiff>1)
		{
			Music_UI.transform.Rotate(new Vector3(0,roadiff*time*roatespeed,0));
		}
		else
		{
			NowCount=SelectCount;
			TrunFlag=0;
			DeskopOut();
		}
	}
	
	/// <summary>
	/// Mirrors MenuRoation_Right but rotates negatively, and the speed is Screen.width/200.
	/// </summary>
	private void MenuRoation_Left(float time)
	{
		float roadiff=0;
		
		roadiff=Music_UI.gameObject.transform.localEulerAngles.y-Menu_Pos[SelectCount];
		float roatespeed=Screen.width/200;
		Debug.Log("RoaSpeed L="+roatespeed);
		roadiff=Mathf.Abs(roadiff);
		if(roadiff>180)
		{
			roadiff=360-roadiff;
		}
		if(roadiff>1)
		{
			Music_UI.transform.Rotate(new Vector3(0,-roadiff*time*roatespeed,0));
		}
		else
		{
			NowCount=SelectCount;
			TrunFlag=0;
			DeskopOut();
		}
		
	}
	/// <summary>
	/// Shows 30 and the unlocked count as digit sprites. Botton_BuySong[0] is disabled when fewer
	/// than 20 songs remain locked.
	/// </summary>
	private void GetSongNumData()
	{
		NumberChange(0,NumberAnalysis(30));
		NumberChange(1,NumberAnalysis(SQL_PlayerInfo.PlayerMusicNum));
		
		int m_temp=30-SQL_PlayerInfo.PlayerMusicNum;
		if(m_temp<20)
		{
			Botton_BuySong[0].interactable=false;
		}
		
	}

	/// <summary>
	/// Splits a non-negative number into digits, least significant first. Digit i is (n mod
	/// 10^(i+1)) / 10^i, so 30 gives [0,3].
	/// </summary>
	private int[] NumberAnalysis(int Number)
	{
		int[] m_num=new int[Number.ToString().Length];
		
		for(int i=0;i<Number.ToString().Length;i++)
		{
			m_num[i]=Number%(int)Mathf.Pow(10,i+1)/(int)Mathf.Pow(10,i);	
		}
		return m_num;
		
	}
	/// <summary>
	/// Writes digit i to image i, so image 0 shows the ones digit. The image array needs at least
	/// as many entries as there are digits.
	/// </summary>
	private void NumberChange(int type,int[] DivNumber)
	{
		switch(type)
		{
		case 0:
			{
				for(int i=0;i<DivNumber.Length;i++)
				{
					g_MusicMax[i].GetComponent<Image>().sprite=s_Number[DivNumber[i]];
				}
				break;
			}
		case 1:
			{
				for(int i=0;i<DivNumber.Length;i++)
				{
					g_PlayerMusicNum[i].GetComponent<Image>().sprite=s_Number[DivNumber[i]];
				}
				break;
			}
		}
		
	}

	//===========================================
	
	public void Button_Store()
	{
		if(!SQL_PlayerInfo.MessageBoxWorkFlag)
		{
			Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
		
			GameMenu_Status=4;
		}
		
	}
	public void Button_Ranking()
	{
		SaveMenuPos();
		Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);

		Application.LoadLevel("Ranking");
		GameMenu_Status=-1;
	}
	
	//=Menu
	public void Button_MenuRetrun()
	{
		if(!SQL_PlayerInfo.MessageBoxWorkFlag)
		{
		Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
		Debug.Log("Go GameMenu");
		// Back depends on the state. State 0 leaves for TitleMenu, 2 becomes 3 (back to songs) and
		// 5 becomes 6 (close the store). Other states ignore it.
		switch (GameMenu_Status)
			{
			case 0:
				{
					Application.LoadLevel("TitleMenu");
					break;
				}

			case 2:
			{
				GameMenu_Status=3;
				break;
			}

			case 5:
			{
				GameMenu_Status=6;
				break;
			}

			}
		}
	}
	//=====Button System
	//======Select Music Button


	public void Button_SongNum(int Num)
	{
		if(GameMenu_Status==0)
		{
			SaveMenuPos();

			// Num is 1-based and SongLockFlag is 0-based, so song 1 checks index 0.
			if(!GameData.SongLockFlag[Num-1])
			{
				Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
				Debug.Log("Song_Num="+Num);
				// Songs 1 to 10 go to the difficulty panel. Songs 11 to 30 skip it, take a fixed
				// difficulty from SpecialSongDiffcult and load Preload at once.
				if(Num<=10)
				{
					SQL_PlayerInfo.Select_SongNum=Num;
					GameMenu_Status=1;
				}
				else
				{
					SQL_PlayerInfo.Select_SongNum=Num;
					SpecialSongDiffcult(Num);
					Application.LoadLevel("Preload");
				}
			}
			else
			{
				Sound.PlaySound(WAVE.SE_M_Error,1f,0f);
				Debug.Log("Lock");

			}
		}
	}


	public void Button_product(int m_productID)
	{
		if(!SQL_PlayerInfo.MessageBoxWorkFlag)
		{
			Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
			// Setting the flag moves FixedUpdate to the message-box branch, where state 7 opens
			// the box. productID is kept for Button_Yes.
			SQL_PlayerInfo.MessageBoxWorkFlag=true;
			productID=m_productID;
			GameMenu_Status=7;
		}
		
	}
	public void Button_Yes()
	{
		Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
		GameObject m_temp=GameObject.Find("ClientAppStore");
		// The flow continues in state 8 once SQL_PlayerInfo.isBuySuccess becomes true.
		m_temp.GetComponent<Client_APPStore>().Button_PurchaseTEST(productID);
		
		
		GameObject m_temp2=GameObject.Find("MessageBox");
		m_temp2.GetComponent<ErrMsg>().ErrorMsgShow("資料處理中...",false,ErrMsg.ErrorState.QUIT_GAME);

	}
	public void Button_No()
	{
		Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
		// Clearing the flag first is what lets the normal branch run state 9.
		SQL_PlayerInfo.MessageBoxWorkFlag=false;
		GameMenu_Status=9;
		
	}
	//======Button Select_Difficult

	public void Button_Diffcult(int Difficult)
	{
		if(GameMenu_Status==2)
		{
			Sound.PlaySound(WAVE.SE_M_Enter,1f,0f);
			GameData.Difficult=Difficult;
			Application.LoadLevel("Preload");
		}
		
	}

	/// <summary>
	/// Sets every Player_PaySong entry to 1, which Start treats as unlocked.
	/// </summary>
	void TestGame()
	{
		Debug.Log("================TestGame===============");
		//Testing Game
		for(int i=0;i<30;i++)
		{
			SQL_PlayerInfo.Player_PaySong[i]=1;
		}
	}

	//Support Class
	public class ClickTrigger : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
	{
		/// <summary>
		/// Only logs each click. It needs an EventSystem and a raycast target on the object to be
		/// called.
		/// </summary>
		public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
		{
			Debug.Log("click");
		}
	}

	/// <summary>
	/// Fixed difficulty for each of songs 11 to 30, on the scale Button_Difficult uses from 1 to 4.
	/// For example, 19 sets 4 and 18 sets 3. Any other number leaves GameData.Difficult unchanged.
	/// </summary>
	void SpecialSongDiffcult(int SongNum)
	{

		switch(SongNum)
		{
		case 11:
		{
			GameData.Difficult=2;
			break;
		}
		case 12:
		{
			GameData.Difficult=2;
			break;
		}
		case 13:
		{
			GameData.Difficult=1;
			break;
		}
		case 14:
		{
			GameData.Difficult=1;
			break;
		}
		case 15:
		{
			GameData.Difficult=2;
			break;
		}
		case 16:
		{
			GameData.Difficult=1;
			break;
		}
		case 17:
		{
			GameData.Difficult=1;
			break;
		}
		case 18:
		{
			GameData.Difficult=3;
			break;
		}
		case 19:
		{
			GameData.Difficult=4;
			break;
		}
		case 20:
		{
			GameData.Difficult=2;
			break;
		}
		case 21:
		{
			GameData.Difficult=1;
			break;
		}
		case 22:
		{
			GameData.Difficult=2;
			break;
		}
		case 23:
		{
			GameData.Difficult=1;
			break;
		}
		case 24:
		{
			GameData.Difficult=1;
			break;
		}
		case 25:
		{
			GameData.Difficult=2;
			break;
		}
		case 26:
		{
			GameData.Difficult=1;
			break;
		}
		case 27:
		{
			GameData.Difficult=1;
			break;
		}
		case 28:
		{
			GameData.Difficult=1;
			break;
		}
		case 29:
		{
			GameData.Difficult=1;
			break;
		}
		case 30:
		{
			GameData.Difficult=1;
			break;
		}
		}
	}
}
