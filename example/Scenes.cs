// The host's part: builds each scene's objects, with the components and inspector fields that the
// game's scripts use, as Unity's scene files would.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Pairs each scene name with its builder below; Program.Main calls this before Engine.Run, so
	/// TitleMenu is registered before the loop starts from it.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("TitleMenu", TitleMenu);
		Engine.AddScene("Loading", Loading);
		Engine.AddScene("GameMenu", GameMenu);
		Engine.AddScene("Preload", Preload);
		Engine.AddScene("MainGame", MainGame);
		Engine.AddScene("GameResult", GameResult);
		Engine.AddScene("Ranking", Ranking);
	}

	/// <summary>
	/// Parents the new object when parent is given, then sets its active flag; active false builds
	/// an object that starts hidden, and Program.Show skips it along with all its children.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform);
		}
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Names run from 1, not 0: Objs("GameScene", 5) gives GameScene1 to GameScene5 at indexes 0 to
	/// 4, and a count of 0 gives an empty array.
	/// </summary>
	static GameObject[] Objs(string name, int count, GameObject parent = null, bool active = true)
	{
		GameObject[] objs = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			objs[i] = Obj(name + (i + 1), parent, active);
		}
		return objs;
	}

	/// <summary>
	/// Digit rows start inactive, each with a SpriteRenderer and no sprite: Digits("Score_", 6)
	/// gives Score_1 to Score_6, which Program.Show skips while they are inactive.
	/// </summary>
	static GameObject[] Digits(string name, int count, GameObject parent = null)
	{
		GameObject[] digits = Objs(name, count, parent, false);
		foreach (GameObject digit in digits)
		{
			digit.AddComponent<SpriteRenderer>();
		}
		return digits;
	}

	static Sprite Blank(string name)
	{
		return new Sprite { name = name };
	}

	static GameObject Prefab(string name)
	{
		GameObject template = new GameObject(name);
		Engine.Prefab(template);
		return template;
	}

	// Every scene: the sound player and the camera.
	static AudioSource Common()
	{
		// The camera also carries Camera_Range, and VoiceProcess carries both the AudioSource and
		// Sound; MainGame hands the returned source to MainGameControl as m_Audio.
		Add<Camera>("Main Camera").gameObject.AddComponent<Camera_Range>();
		GameObject voice = Obj("VoiceProcess");
		AudioSource source = voice.AddComponent<AudioSource>();
		voice.AddComponent<Sound>();
		return source;
	}

	// Every scene after Loading: the box that SocketNetwork and the store show messages in.
	static GameObject MessageBox()
	{
		// All of ErrMsg's fields point into this box: the hidden background holds the error text
		// and the check button, so Program.Show lists neither until the background is activated.
		GameObject box = Obj("MessageBox");
		ErrMsg errMsg = box.AddComponent<ErrMsg>();
		errMsg.MessageBoxBackground = Obj("MessageBoxBackground", box, false);
		errMsg.Text_Error = Add<Text>("Text_Error", errMsg.MessageBoxBackground);
		errMsg.CheckButton = Add<Button>("Button_Check", errMsg.MessageBoxBackground).gameObject;
		return box;
	}

	static void TitleMenu()
	{
		Common();
		// The offline box comes first: its Start hides it before TitleMenuControl.Start may open it.
		Game_MessageBox offline = Add<Game_MessageBox>("MainGameControl");
		offline.MessageBoxBackground = Obj("MessageBoxBackground", offline.gameObject);
		offline.Label_ErrorText = Add<Text>("Label_ErrorText", offline.MessageBoxBackground);
		offline.Label_ErrorText.text = "無網路連線";
		// TitleMenuControl, Unity_Facebook and UI_Facebook share this object, and Unity_Facebook
		// finds both TitleMenuControl and UI_Facebook on the object named TitleMenuControl, so
		// that name must stay.
		GameObject control = Obj("TitleMenuControl");
		TitleMenuControl title = control.AddComponent<TitleMenuControl>();
		control.AddComponent<Unity_Facebook>();
		UI_Facebook facebook = control.AddComponent<UI_Facebook>();
		// Both login buttons and the mode button start hidden; by their names, Buttons[0] is the
		// Facebook login and Buttons[1] the fast login.
		title.Buttons = new GameObject[] { Add<Button>("Button_Login_Facebook", null, false).gameObject, Add<Button>("Button_Login_Fast", null, false).gameObject };
		title.Button_Mode = new GameObject[] { Obj("Button_Mode", null, false) };
		title.FBMessage = Obj("FBMessage", null, false);
		title.Text_FBMessage = Add<Text>("Text_FBMessage", title.FBMessage);
		Add<Button>("Button_Check", title.FBMessage);
		title.MessageBox = Obj("MessageBox", null, false);
		title.Text_MessageBox = Add<Text>("Text_MessageBox", title.MessageBox);
		Add<Button>("Button_Check", title.MessageBox);
		facebook.MessageBox_Facebook = Obj("MessageBox_Facebook", null, false);
		facebook.Label_FacebookMSGText = Add<Text>("Label_FacebookMSGText", facebook.MessageBox_Facebook);

		Add<Unity_Facebook>("UnityFacebook");

		Button_StartGame start = Add<Button_StartGame>("Button_StartGame");
		start.Button_Start_off = Obj("Button_Start_off", start.gameObject);
		start.Button_Start_on = Obj("Button_Start_on", start.gameObject, false);
		Button_Exit exit = Add<Button_Exit>("Button_Exit");
		exit.Button_Exit_off = Obj("Button_Exit_off", exit.gameObject);
		exit.Button_Exit_on = Obj("Button_Exit_on", exit.gameObject, false);
	}

	static void Loading()
	{
		Common();
		// Client_APPStore finds SocketNetwork through the object name GameLoading when a purchase
		// is paid, so this name must stay.
		Add<SocketNetwork>("GameLoading");
		GameObject box = MessageBox();
		// Game_MessageBox is pointed at ErrMsg's own background and text on the same MessageBox
		// object, so both scripts show their messages in one box.
		Game_MessageBox gameBox = box.AddComponent<Game_MessageBox>();
		ErrMsg errMsg = box.GetComponent<ErrMsg>();
		gameBox.MessageBoxBackground = errMsg.MessageBoxBackground;
		gameBox.Label_ErrorText = errMsg.Text_Error;
		LoadingProc proc = Add<LoadingProc>("LoadingProc");
		proc.G_CreatNamePanel = Obj("CreatNamePanel", proc.gameObject, false);
		proc.T_RandName = Add<Text>("Text_RandName", proc.G_CreatNamePanel);
		Add<Loading>("Loading");
		Add<Text>("Label_Loading");
	}

	static void GameMenu()
	{
		Common();
		MessageBox();
		// When a purchase is not paid, Client_APPStore closes the box through the object named
		// MessageBox that was built just above.
		Add<Client_APPStore>("ClientAppStore");
		GameObject musicUI = Obj("Music_UI");
		Add<Button_SelectMenu>("Button_SelectMenu");

		GameObject menu = Obj("GameMenu");
		menu.AddComponent<Animation>();
		GameMenu gameMenu = menu.AddComponent<GameMenu>();
		// The camera is found by name, so Common must have run first; Main Camera is the only
		// object of that name that this method builds.
		gameMenu.GameCamera = GameObject.Find("Main Camera");
		gameMenu.Music_UI = musicUI;
		string[] panels = { "Panel_Song", "Panel_Difficult", "Panel_Store", "Panel_TVStore", "Panel_Buy" };
		string[] buttons = { "Button_Song", "Button_Difficult", "Button_Store", "Button_Left", "Button_Right" };
		// G_Panel[i] gets panels[i], built hidden, and G_Button[i] gets buttons[i], built active;
		// Panel_Buy, the fifth panel, holds the Text_Buy that is set below.
		gameMenu.G_Panel = new GameObject[5];
		gameMenu.G_Button = new Button[5];
		for (int i = 0; i < 5; i++)
		{
			gameMenu.G_Panel[i] = Obj(panels[i], null, false);
			gameMenu.G_Button[i] = Add<Button>(buttons[i]);
		}
		gameMenu.Grid = Add<GridLayoutGroup>("Grid", gameMenu.G_Panel[0]);
		gameMenu.S_Menu = new Sprite[] { Blank("Menu_Lock"), Blank("Menu_Open") };
		// Thirty song buttons, Button_Song01 to Button_Song30 through the "00" format, each
		// showing S_Menu[1] (Menu_Open) and holding a hidden Lock child.
		gameMenu.Button_SongMenu = new Button[30];
		for (int i = 0; i < 30; i++)
		{
			Button song = Add<Button>("Button_Song" + (i + 1).ToString("00"), gameMenu.Grid.gameObject);
			song.gameObject.AddComponent<Image>().sprite = gameMenu.S_Menu[1];
			Obj("Lock", song.gameObject, false);
			gameMenu.Button_SongMenu[i] = song;
		}
		for (int i = 1; i <= 4; i++)
		{
			Button_Difficult difficult = Add<Button_Difficult>("Button_Difficult" + i, gameMenu.G_Panel[1]);
			difficult.Difficult = i;
			difficult.Select = new GameObject[] { Obj("Select_off", difficult.gameObject), Obj("Select_on", difficult.gameObject, false) };
		}
		// Each of the store's counters is two images with no sprite yet, so Program.Show lists
		// them by name only.
		gameMenu.g_MusicMax = new Image[] { Add<Image>("MusicMax_1", gameMenu.G_Panel[2]), Add<Image>("MusicMax_2", gameMenu.G_Panel[2]) };
		gameMenu.g_PlayerMusicNum = new Image[] { Add<Image>("PlayerMusicNum_1", gameMenu.G_Panel[2]), Add<Image>("PlayerMusicNum_2", gameMenu.G_Panel[2]) };
		gameMenu.Botton_BuySong = new Button[] { Add<Button>("Button_BuySong", gameMenu.G_Panel[2]) };
		Add<Text>("Text_Buy", gameMenu.G_Panel[4]).text = "確定購買?";

		GameObject uiMain = Obj("UIMain");
		Add<Button>("Button_SongNum01", uiMain);
		uiMain.AddComponent<UIMain>();
		TEST2 list = Add<TEST2>("List");
		list.m_scrollView = Add<Scrollbar>("Scrollbar");
		Objs("Item", 3, list.gameObject);
	}

	static void Preload()
	{
		Common();
		MessageBox();
		Add<ReadTempoFile>("ReadTempoFile");
	}

	static void MainGame()
	{
		AudioSource music = Common();
		MessageBox();
		Add<Text>("AI_Mode_Text").text = "AUTO";
		// HitPos, EndPos and StartPos differ only in x (-6, -10 and 12) and are looked up by name
		// when GameControl's fields are set below, so they must be built first.
		Add<Animator>("HitPos").transform.position = new Vector3(-6, 0, 0);
		Obj("EndPos").transform.position = new Vector3(-10, 0, 0);
		Obj("StartPos").transform.position = new Vector3(12, 0, 0);

		DancerControl dancers = Add<DancerControl>("DancerControl");
		dancers.MainDancer = Add<Animator>("MainDancer", dancers.gameObject);
		dancers.Dancer = new Animator[4];
		for (int i = 0; i < 4; i++)
		{
			dancers.Dancer[i] = Add<Animator>("Dancer" + (i + 1), dancers.gameObject);
		}
		dancers.DanceTeam = new GameObject[] { Obj("DanceTeam_Back", dancers.gameObject, false), Obj("DanceTeam_Front", dancers.gameObject, false) };

		GameObject control = Obj("GameControl");
		MainGameControl game = control.AddComponent<MainGameControl>();
		// Player_Control shares this object with MainGameControl, so its taps go to
		// MainGameControl and not to MultiGameControl.
		control.AddComponent<Player_Control>();
		game.StartPos = GameObject.Find("StartPos");
		game.HitPos = GameObject.Find("HitPos");
		game.EndPos = GameObject.Find("EndPos");
		game.m_Audio = music;
		// These are all hidden and numbered from 1, though the arrays index from 0: GameScene[0]
		// is GameScene1 and SceneEffect[5] is SceneEffect6.
		game.GameScene = Objs("GameScene", 5, null, false);
		game.SceneEffect = Objs("SceneEffect", 6, null, false);
		game.Hit_Event = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			game.Hit_Event[i] = Prefab("Hit_Event" + i);
		}
		// The note's hit animation stops it scoring (TempoMove state 3) as it flies on.
		AnimationClip tempoHit = new AnimationClip();
		// The curve holds 3 from time 0 to 0.3; MoveStatus must name a public field of TempoMove,
		// since the clip finds the field by that name.
		tempoHit.SetCurve("", typeof(TempoMove), "MoveStatus", AnimationCurve.Constant(0f, 0.3f, 3f));
		game.hit_ball_Type = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject note = Prefab("Tempo" + i);
			note.AddComponent<TempoMove>();
			note.AddComponent<Animation>().AddClip(tempoHit, "TempoHit");
			Add<SpriteRenderer>("Skin", note);
			game.hit_ball_Type[i] = note;
		}
		game.hit_ball_Skin = new Sprite[] { Blank("Tempo_Skin"), Blank("Tempo_Skin_Hard") };
		game.Appraisal = new GameObject[] { Prefab("Appraisal_PERFECT"), Prefab("Appraisal_GREAT"), Prefab("Appraisal_GOOD") };
		game.Hit_ef = new GameObject[] { Prefab("Hit_ef1"), Prefab("Hit_ef2") };
		game.I_ButtonSkin = new Image[4];
		// The tap images follow the order of Player_Control's kinds 1 to 4 (small red, small blue,
		// big red, big blue), so by name I_ButtonSkin[k - 1] is the image for kind k.
		string[] taps = { "Button_SmallRed", "Button_SmallBlue", "Button_BigRed", "Button_BigBlue" };
		for (int i = 0; i < 4; i++)
		{
			game.I_ButtonSkin[i] = Add<Image>(taps[i]);
		}
		game.S_ButtonSkin = new Sprite[] { Blank("ButtonSkin"), Blank("ButtonSkin_Hard") };
		game.Panel_PauseMenu = Obj("Panel_PauseMenu", null, false);
		game.ComboBackground = Obj("ComboBackground", null, false);
		game.g_Combo = Digits("Combo_", 6);
		game.g_WinScore = Digits("Score_", 6);
		game.ComboMarkBackground = new GameObject[] { Prefab("ComboMark"), Prefab("ComboMark100") };
		foreach (GameObject mark in game.ComboMarkBackground)
		{
			Digits("Number_", 3, mark);
		}
		game.GetScore = Prefab("GetScore");
		Digits("Number_", 6, game.GetScore);
		game.paper_cut = Add<Animator>("paper_cut");
		game.EnergeMask = Add<RectTransform>("EnergeMask");
	}

	static void GameResult()
	{
		Common();
		MessageBox();
		Add<Slider>("Slider");
		GameReslutControl result = Add<GameReslutControl>("GameResult");
		result.G_Button = Add<Button>("Button_ResultCheck");
		result.GameBackGround = new GameObject[] { Obj("Background_Win", null, false), Obj("Background_Lose", null, false) };
		result.g_WinScore = Digits("Score_", 6);
		result.g_HighestCombo = Digits("HighestCombo_", 4);
		result.g_HitPercent = Digits("HitPercent_", 4);
		result.g_HitPercent_Rank = Add<SpriteRenderer>("HitPercent_Rank").gameObject;
		result.s_HitPercent_Rank = new Sprite[5];
		for (int i = 0; i < 5; i++)
		{
			result.s_HitPercent_Rank[i] = Blank("HitPercent_Rank" + i);
		}
	}

	static void Ranking()
	{
		Common();
		MessageBox();
		GameRankControl rank = Add<GameRankControl>("Ranking");
		rank.RankNo = new Text[5];
		rank.RankName = new Text[5];
		rank.RankTotalScore = new Text[5];
		rank.RankPlane = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Every row, Rank1 to Rank5, holds texts with the same three names, so the arrays,
			// filled at index i for row i + 1, are how a script tells the rows apart; RankPlane
			// starts hidden.
			GameObject row = Obj("Rank" + (i + 1));
			rank.RankNo[i] = Add<Text>("RankNo", row);
			rank.RankName[i] = Add<Text>("RankName", row);
			rank.RankTotalScore[i] = Add<Text>("RankTotalScore", row);
			rank.RankPlane[i] = Obj("RankPlane", row, false);
		}
		// RankTop1 holds the title, name and total score in that order; only the title gets its
		// text here.
		rank.RankTop1 = new Text[] { Add<Text>("Top1Title"), Add<Text>("Top1Name"), Add<Text>("Top1TotalScore") };
		rank.RankTop1[0].text = "Top 1";
	}
}
