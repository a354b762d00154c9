/*
 * Runs one rhythm round. Awake builds a pool of inactive note objects from GameData.SongData, and
 * Update steps a numbered state machine: a two-second lead-in, music start, note spawning, end
 * detection, score upload and the switch to the GameResult scene. Spawned notes are activated in
 * pool order through TempoNum. Presses from keys, AI mode or the Button_ methods reach
 * CheckHitTempo, which judges the note at GameData.HitControlCount[0]: a matching press adds base
 * score plus a combo bonus and raises energy, while a wrong press goes through PlayFail, which
 * clears the combo and drains energy. Energy drives the bar mask, the puppet animator and the
 * scene effect, and running out ends the round early.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainGameControl : MonoBehaviour {

	private	GameData			GameData;
	private	SQL_PlayerInfo		SQL_PlayerInfo;
	private	Sound				Sound;
	private	Player_Control		m_Player_Control;

	public GameObject[]			GameScene;														//遊戲場景檢查區
	/// <summary>
	/// Pool of note objects; Awake fills the first slots with instantiated notes in chart order and
	/// leaves later slots without one.
	/// </summary>
	private	TEMPO[]				Tempo =new TEMPO[2000];											//最高物件計數
	
	public	GameObject			StartPos;       												//節奏點起始點
	public	GameObject			HitPos;       													//節奏點判定區
	public	GameObject			EndPos;       													//節奏點結束點
	
	/// <summary>
	/// Only element 0 is used: the index of the next pooled note MakeTempo will activate, reset to
	/// 0 when play starts.
	/// </summary>
	private	int[]				TempoNum =new int[3];                   				        //節奏點最高生成位置編號
	/// <summary>
	/// This class indexes it as [Difficult-1, appraisal-1, note type-1], i.e. 4 blocks of 3 rows by
	/// 4 columns; Difficult 2, appraisal 1 and note type 3 give block 1, row 0, column 2, which is
	/// 40.
	/// </summary>
	public static int[,,]		TempoScore =new int[,,]                                         //判定點分數表[模式][難度][判定編號]
													{ 
														{
															{10, 15, 30,  40},	// 0. 簡單1
															{ 5, 10, 20,  25},	// 1. 簡單2
															{ 1,  2,  3,   4},	// 2. 簡單3
														},
														{
															{15, 22, 40,  60},	// 3. 普通1
															{ 7, 15, 30,  40},	// 4. 普通2
															{ 1,  3,  4,   6},	// 5. 普通3
														},
														{
															{20, 30, 60,  80},	// 6. 困難1
															{10, 20, 40,  50},	// 7. 困難2
															{ 1,  3,  5,   8},	// 8. 困難3
														},
														{
															{25, 45, 75, 100},	// 9. 超難1
															{12, 25, 50,  75},	// 10.超難2
															{ 2,  4,  8,  10},	// 11.超難3
														}
													};         

	public GameObject[]			Appraisal;														//評價表
	public GameObject[]			Hit_ef;	       													//判定特效
	public	GameObject[]		Hit_Event;														//判定事件

	public GameObject[]			Background;														//背景
	public	GameObject[]		hit_ball_Type;													//節奏點外型
	public  Sprite[]			hit_ball_Skin;													//節奏點皮膚
	private	Text				AI_MODE_TEXT;	
	public	Image[]				I_ButtonSkin;													//按鈕特效
	public	Sprite[]			S_ButtonSkin;													//按鈕樣式

	public	AudioSource			m_Audio;                                                        //BGM播放組件
	public	GameObject			Panel_PauseMenu;                                                //檢查面板_暫停選單
	
	/// <summary>
	/// Toggled by the A key; when set, Update presses the matching button itself once the current
	/// note is close enough to HitPos on x.
	/// </summary>
	private bool				AI_Mode_Flag;													//AI操作模式

	/// <summary>
	/// Minimum time between keyboard checks; Start sets it to 0.002 seconds.
	/// </summary>
	private float				Control_Delay;													//操作延遲
	private	float				DelayCount;														//延遲計數器

	/// <summary>
	/// Interval between encouragement voices in SupportVoice; Start sets it to 6 seconds.
	/// </summary>
	private	float				Sup_Delay;                                                      //輔助計數器時間
	private	float				Sup_DelayCount;                                                 //輔助延遲計數器
	
	/// <summary>
	/// Update state: 0 start, 1 lead-in wait, 2 music start, 3 playing, 4 upload request, 5 waiting
	/// for the settlement reply, 9 loading the result scene.
	/// </summary>
	private	int					DumpGame_Status =0;												//遊戲狀態檢查
	/// <summary>
	/// Consecutive misses since the last scoring hit; each miss drains energy in proportion to it.
	/// </summary>
	private	int					MissCombo;														//連續Miss計數

	/// <summary>
	/// Set while paused so the music-stopped check in Update does not end the round.
	/// </summary>
	private	bool				GamePauseflag;													//檢查是否遊戲中斷中
	
	public 	GameObject[]		g_Combo;														//Combo分數
	public 	GameObject			ComboBackground;												//Combo背景
	public 	GameObject[]		ComboMarkBackground;											//Combo大小分數標記背景
	public 	GameObject[]		g_WinScore;														//贏分
	public 	GameObject[]		g_GetScore;														//獲得分數
	public 	GameObject			GetScore;														//獲得分數重組物件
	
	public 	Animator			paper_cut;														//手指娃娃檢查動畫
	public 	GameObject[]		SceneEffect;													//高分情況切換場景背景
	
	public 	RectTransform		EnergeMask;														//能量顯示遮罩
	
	/// <summary>
	/// Indexed by the combo tier ComboEffect (0 to 4) computed in CheckHitTempo.
	/// </summary>
	private	float[]				EnergeComboBouns= {1.0f,2.0f,3.0f,4.0f,5.0f};                     //不同combo造成增加/減少量
	/// <summary>
	/// Indexed by appraisal minus one, so appraisal 1 gains twice the base energy and appraisal 3
	/// half.
	/// </summary>
	private	float[]				EnergeAppraisalBouns= {2.0f,1.0f,0.5f};                          //不同評價造成增加/減少量
	
	/// <summary>
	/// Four digit sprite sets; the set index equals the NumberChange type, so combo, combo mark,
	/// total score and hit score each use their own set.
	/// </summary>
	private	Sprite[][]			s_Number =new Sprite[4][];										//分數重組物件
	
	void Awake() {
		// The objects VoiceProcess, GameControl and AI_Mode_Text must exist in the scene or these
		// lookups fail.
		GameData	=	GameData.GetInstance();
		SQL_PlayerInfo	=	SQL_PlayerInfo.GetInstance();
		Sound		=	GameObject.Find ("VoiceProcess").GetComponent<Sound>();
		m_Player_Control	=	GameObject.Find ("GameControl").GetComponent<Player_Control>();
		
		AI_MODE_TEXT	=	GameObject.Find ("AI_Mode_Text").GetComponent<Text>();

		Sound.LoadMuisc(SQL_PlayerInfo.Select_SongNum);//load 伴奏
		
		// Every slot gets a TEMPO, so fields such as TempoStatus can be read at any index, even
		// past the notes created below.
		for(int i=0;i<Tempo.Length;i++) {
			Tempo[i]	=	new TEMPO();
		}
		// j counts created notes while k walks the chart, so notes are packed densely: a chart of
		// 0,1,0,2 yields Tempo[0] from entry 1 and Tempo[1] from entry 3.
		int j=0;
		for (int k = 0; k < Tempo.Length; k++)
		{
			// Any nonzero chart value creates a note, and that value picks the prefab from
			// hit_ball_Type.
			if (GameData.SongData[0, k]  != 0)
			{
				Tempo[j].hit_ball	= Instantiate (hit_ball_Type[GameData.SongData[0,k]], StartPos.transform.position, StartPos.transform.rotation) as GameObject;
				// At difficulty 4 the Skin child is renamed with the chart index so the next
				// lookup finds this note's own child and gives it the second skin.
				if(GameData.Difficult==4) {
					Tempo[j].hit_ball.transform.FindChild("Skin").name	="Skin_"+k;
					Tempo[j].hit_ball.transform.FindChild("Skin_"+k).GetComponent<SpriteRenderer>().sprite	=	hit_ball_Skin[1];
				}
				Tempo[j].hit_ball_A	=	Tempo[j].hit_ball.GetComponent<Animation>();
				Tempo[j].hit_ball.GetComponent<TempoMove>().PlayerNo	=	0;
				Tempo[j].hit_ball.GetComponent<TempoMove>().ControlNo	=	j;
				// Gives each note its own depth: the 101st note sits 1.0 further along z than the
				// first.
				Tempo[j].hit_ball.transform.Translate(0,0,j/100.0f);
				Tempo[j].hit_ball.name						= 	"TEMPO_"+k;
				// Notes wait inactive at StartPos until MakeTempo activates them; HitMax[0] grows
				// by one per note created.
				Tempo[j].hit_ball.SetActive (false);
				j++;
				GameData.HitMax[0] ++;
			}
		}
	
		// Loads number01 to number04 into s_Number[0] to s_Number[3].
		for (int i = 0; i < 4; i++) {
			s_Number[i] = Resources.LoadAll <Sprite>("Number/number0"+(i+1));
		}
		
		// Positions the bar for the current GameData.Energe without changing it.
		ShowEnergyBar (0);
	}
	
	void Start () {
		Control_Delay		= 0.002f;
		DelayCount			=	0;
		Sup_Delay		=	6;
		Sup_DelayCount	=	0;

		// SongScene is used one-based here, so scene 1 activates GameScene[0].
		GameScene[GameData.SongScene-1].SetActive (true);
		AI_MODE_TEXT.text=" "; AI_MODE_TEXT.enabled	= AI_Mode_Flag;       

		// Spreads 50 energy over the chart length: a 500-entry chart gives a unit of 0.1, which
		// ShowEnergyBar scales by combo and appraisal.
		GameData.EnergeAddUnit	=	50.0f/GameData.SongDataMax[0];			//能量增加/減少單位量

		GameData.Song_Status	= 	0;
		GameData.Song_Tempo_Status	= 0;
		MissCombo				=	0;
		
		// Difficulty 4 also swaps all four button images to the second style, matching the note
		// skin chosen in Awake.
		if(GameData.Difficult == 4) {															//超難難度
			for (int i = 0; i < 4; i++) {
				I_ButtonSkin[i].sprite	=	S_ButtonSkin[1];
			}
		}
	}
	
	void Update () 
	{
		// Presses when the note's x minus HitPos x is below 0.02, which includes any negative
		// offset.
		if(AI_Mode_Flag && Tempo[GameData.HitControlCount[0]].hit_ball != null) {				//AI操作判定
			float DisCheck	 =	Tempo[GameData.HitControlCount[0]].hit_ball.transform.position.x -HitPos.transform.position.x;
			if(DisCheck<0.02f) {
				if(Tempo[GameData.HitControlCount[0]].type ==1) {m_Player_Control.Button_SmallRed(0);}
				else if(Tempo[GameData.HitControlCount[0]].type ==2) {m_Player_Control.Button_SmallBlue(0);}
				else if(Tempo[GameData.HitControlCount[0]].type ==3) {m_Player_Control.Button_BigRed(0);}
				else if(Tempo[GameData.HitControlCount[0]].type ==4) {m_Player_Control.Button_BigBlue(0);}
			}
		}
	
	
		// Keys are polled only after Control_Delay has passed, the else-if chain handles at most
		// one key per check, and the counter resets whether or not a key was pressed.
		DelayCount	+= Time.deltaTime;
		if(DelayCount > Control_Delay) {
			if (Input.GetKeyDown(KeyCode.K)) {														//模擬鈕操作
				m_Player_Control.Button_BigRed(0);
			} else if (Input.GetKeyDown(KeyCode.J)) {
				m_Player_Control.Button_SmallRed(0);            
			} else if (Input.GetKeyDown(KeyCode.F)) {
				m_Player_Control.Button_SmallBlue(0);                    
			} else if (Input.GetKeyDown(KeyCode.D)) {
				m_Player_Control.Button_BigBlue(0);
			}else if (Input.GetKeyDown(KeyCode.A)) {
				AI_Mode_Flag	=	!AI_Mode_Flag;
				AI_MODE_TEXT.enabled	= AI_Mode_Flag;
			}
			DelayCount	=	0;
		}
		
		GameData.StartGameDelay +=	Time.deltaTime;
		switch(DumpGame_Status) {
			case 0:                           
				// The first frame only resets the lead-in timer.
				DumpGame_Status	=	1;
				GameData.StartGameDelay = 0;
				break;
			case 1:
				// Waits two seconds of scaled time before starting the song.
				if( GameData.StartGameDelay >= 2) {//準備時間
                	DumpGame_Status = 2;
                	GameData.StartGameDelay = 0;
                }
                break;
			case 2:
				Sound.ChangeBGMusic( (MUSIC)(SQL_PlayerInfo.Select_SongNum),false,0.8f);	//遊戲開始音樂
				
				// Resets the six total-score digits to the zero sprite of set 2 before scoring
				// begins.
				for (int i = 0; i < 6; i++) {											//清空分數數字物件
					g_WinScore[i].GetComponent<SpriteRenderer>().sprite =	s_Number[2][0];
				}
		
				// Status 1 on both flags enables spawning in ProcessTempoEvent; the hit pointer
				// and spawn pointer restart at the first pooled note.
				GameData.Song_Status = 1;
				GameData.Song_Tempo_Status = 1;
				GameData.HitControlCount[0] =0;
				TempoNum[0]	=	0;
				
				DumpGame_Status = 3;
			break;
			case 3:
				ProcessTempoEvent(Time.deltaTime);
				SupportVoice(Time.deltaTime);                                               //輔助語音
				// The round ends when the song audio stops while not paused; spawning is forced to
				// its ending status 2 as well.
				if(GameData.Song_Status==1 &&	!Sound.IsPlaying()&&!GamePauseflag) {
					Debug.Log("GameOver");
					GameData.Song_Status=2;
					GameData.Song_Tempo_Status = 2;
				}
				// Play ends only once the music has stopped and the post-chart delay has reached
				// status 3; running out of energy in ShowEnergyBar sets both at once.
				if(GameData.Song_Status==2 && GameData.Song_Tempo_Status==3) {
					DumpGame_Status = 4;
				}
				break;
			case 4:	// 準備進入結算頁面
				// Copies the score out before asking for settlement; state 5 then waits for the
				// reply flag.
				DataMove();
				Debug.Log("==============資料上傳中==============");
				GameObject	GetNetwork	=	GameObject.Find("GameLoading");
				GetNetwork.GetComponent<SocketNetwork>().SendMessage_AskSettle();
				DumpGame_Status=5;
			break;
			case 5:
				if (SQL_PlayerInfo.GetReslutDataFlag) {
					Debug.Log("==============資料上傳完成==============");
					// Cleared so the flag is not read as a fresh reply later.
					SQL_PlayerInfo.GetReslutDataFlag = false;
					DumpGame_Status = 9;
				}
				break;
			case 9:
				Debug.Log("Go Result");
				Application.LoadLevel("GameResult");
				break;
		}
	}
	
	void PlayWave(WAVE waveNo) {
		// Uses the Sound component on GameControl, not the cached one found on VoiceProcess.
		GameObject GameControl	=	GameObject.Find("GameControl");
		GameControl.GetComponent<Sound>().PlaySound(waveNo, 1.0f, 0.0f);
	}							//發出聲音
	
	void ProcessTempoEvent(float dt) {
		// 當前狀態為進行中，須檢查是否要發出節奏點
		if(GameData.Song_Tempo_Status ==1&&GameData.Song_Status ==1 &&GameData.ShowDelay >= GameData.Tempo_Make_Delay) {
			GameData.ShowDelay-=GameData.Tempo_Make_Delay;
			
			// 依據節奏點 & 簡單度，畫出必要的節奏點
			switch(GameData.SongData[0,GameData.HitCountNow[0]]) {
				case 0:	break;
				case 1:	MakeTempo(1);	break;
				case 2:	MakeTempo(2);	break;
				case 3:	MakeTempo(3);	break;
				case 4:	MakeTempo(4);	break;
				case 5:	break;
				case 6:	break;
				case 7:	break;
				case 8:	break;
			}
			GameData.HitCountNow[0]++;
			// After the last of SongDataMax[0] steps, spawning stops and the 0.8-second end timer
			// starts.
			if(GameData.HitCountNow[0]>=GameData.SongDataMax[0]) {
				Debug.Log("節奏點結束");
				GameData.HitCountNow[0]=0;
				GameData.Song_Tempo_Status=2;																				//節奏點過程結束
				GameData.EndGameDelay		=	0;																						//遊戲時間結束
			}
		}
		// End Game....
		if (GameData.Song_Tempo_Status	== 2) {
			// Status 3 gives the last notes 0.8 seconds to finish; Update also needs Song_Status 2
			// to leave play.
			GameData.EndGameDelay	+= dt;
			if(GameData.EndGameDelay>= 0.8f) {
				GameData.Song_Tempo_Status = 3;
			}
		}
	}
	
	void MakeTempo(int type) {
		if (Tempo[GameData.HitCountNow[0]].TempoStatus == 0) {
			// Activates the pooled note at TempoNum[0], gives it the type used for judging and
			// advances the pointer, so the n-th spawn uses the n-th pooled note.
			Tempo[TempoNum[0]].hit_ball.SetActive(true);										//節奏點出現
			Tempo[TempoNum[0]].type		= type;													//生成不同類型節奏點
			Tempo[TempoNum[0]].TempoStatus = 1;													//啟動節奏點
			++TempoNum[0];
		}
	}
// 檢查節奏點位置
	public void CheckHitTempo(int player,int TouchType) {
		// The animation and the sound for the pressed type play on every press, even when no note
		// is judged.
		HitPos.GetComponent<Animator>().PlayInFixedTime("TouchActive");							//節奏點判定位置顯示點擊特效動畫
		switch(TouchType) {
			case 1: Sound.PlaySound(WAVE.SE_B_1, 1.0f, 0.0f); break;
			case 2: Sound.PlaySound(WAVE.SE_B_2, 1.0f, 0.0f); break;
			case 3: Sound.PlaySound(WAVE.SE_B_3, 1.0f, 0.0f); break;
			case 4: Sound.PlaySound(WAVE.SE_B_4, 1.0f, 0.0f); break;
		}								//發出聲音
		// Nothing is judged while a message box is open or before any note has spawned.
		if (!SQL_PlayerInfo.MessageBoxWorkFlag) {
			if (TempoNum[0] > 0) {
				bool flag = false;
				int hitscore = 0;
				int	Appraisal_value	=	0;
				
				if(Tempo[GameData.HitControlCount[0]].hit_ball!=null) {
					// An appraisal of 0 or less means the note is out of range, and the press is
					// ignored without a miss; a positive value selects Appraisal[value-1] and
					// TempoScore row value-1.
					Appraisal_value = Tempo[GameData.HitControlCount[0]].hit_ball.GetComponent<TempoMove> ().CheckTempoDistance(0);//取得評價(與Hit座標的偏移量)
					if (Appraisal_value > 0) {

						// A matching type scores and moves the pointer to the next note; only
						// appraisals 1 and 2 also play the hit effect and scene event.
						if (Tempo[GameData.HitControlCount[0]].type == TouchType) { //按鈕與節奏點類型相同
							flag = true;																				//獲得評分
							Instantiate (Appraisal[Appraisal_value-1], HitPos.transform.position, HitPos.transform.rotation);
							if(Appraisal_value <3) {
								Instantiate (Hit_ef[Appraisal_value-1],HitPos.transform.position, HitPos.transform.rotation);
								Tempo[GameData.HitControlCount[0]].hit_ball_A.Play ("TempoHit");
								Instantiate (Hit_Event[GameData.SongScene]);
							}
							hitscore = TempoScore[GameData.Difficult-1,Appraisal_value-1,Tempo[GameData.HitControlCount[0]].type-1];
							
							GameData.PlayerHit++;
							GameData.HitControlCount[0]++;

						} else {//不符合顯示Miss
							//判定失敗
							hitscore = TempoScore[GameData.Difficult-1,Appraisal_value-1,Tempo[GameData.HitControlCount[0]].type-1];
							// A wrong button with the note in range is a miss: flag stays false so
							// the score computed above is not added, and PlayFail moves past the
							// note.
							PlayFail(GameData.HitControlCount[0]);                      //Miss時計數器
							
							// A wrong press shows the third appraisal display.
							Instantiate (Appraisal[2], HitPos.transform.position, HitPos.transform.rotation);
						}
					}
					
				}
				// Every TempoScore entry is positive, so any matching press reaches this block.
				if(flag && hitscore >0)	{
					float	ComboCountValue = (float)hitscore;
					int		ComboEffect = 0;

					// A scoring hit ends the miss streak, so the next miss drains only one unit.
					MissCombo = 0;

					GameData.PlayerCombo++;
					// From combo 10, every fifth combo (10, 15, 20 and so on) spawns a floating
					// combo mark.
					if(GameData.PlayerCombo >=10 && GameData.PlayerCombo %5 ==0) {			//combo大於10出現文字顯示
						int[] ComboMarkNumber = NumberAnalysis(GameData.PlayerCombo);
						NumberChange(1,ComboMarkNumber);
					}
					
					// From combo 5 the counter is shown and a bonus is added; ComboEffect becomes
					// the energy tier: 1 for combo 5-14, 2 for 15-29, 3 for 30-49 and 4 from 50.
					if(GameData.PlayerCombo >=5) {

						if(!ComboBackground.activeSelf)			//combo顯示背景若沒有顯示時
							ComboBackground.SetActive(true);
		
						int[] ComboNumberToInt = NumberAnalysis(GameData.PlayerCombo);
						NumberChange(0,ComboNumberToInt);			//combo數字化
						ComboEffect++;

						// Bonus multipliers by combo: 5-9 x1.2, 10-19 x1.3, 20-29 x1.4, 30-39
						// x1.5, 40-49 x1.6, 50-59 x1.8, 60-69 x2.0, 70-79 x2.5, 80-89 x3.0, 90-99
						// x4.0, 100 and up x5.0.
						if (GameData.PlayerCombo >= 10) {
							if(GameData.PlayerCombo >=15) {
								ComboEffect++;								
								if(GameData.PlayerCombo >=20) {
									if(GameData.PlayerCombo >=30) {
										ComboEffect++;										
										if(GameData.PlayerCombo >=40) {
											if(GameData.PlayerCombo >=50) {
												ComboEffect++;												
												if(GameData.PlayerCombo >=60) {
													if(GameData.PlayerCombo >=70) {
														if(GameData.PlayerCombo >=80) {
															if(GameData.PlayerCombo >=90) {
																if(GameData.PlayerCombo >=100) {
																	ComboCountValue*=5.0f;																	
																}else {ComboCountValue*=4.0f;}
															}else { ComboCountValue*=3.0f;}
														}else { ComboCountValue*=2.5f;}
													}else { ComboCountValue*=2.0f;}
												}else { ComboCountValue*=1.8f;}
											}else {ComboCountValue*=1.6f;}
										}else {ComboCountValue*=1.5f;}
									}else {ComboCountValue*=1.4f;}					
								}else { ComboCountValue*=1.3f;}
							}else { ComboCountValue*=1.3f;}						
						}else { ComboCountValue*=1.2f;}
						// The bonus is truncated and added on top: base 40 at combo 25 gives 40 +
						// (int)(40*1.4) = 96.
						hitscore	=	hitscore + (int)ComboCountValue;
					}
					// Below combo 5 ComboEffect stays 0, so the energy gain uses the smallest
					// combo factor.
					ShowEnergyBar(1,ComboEffect,Appraisal_value-1);				//增加能量
					
					int[] GetScoreNumberToInt = NumberAnalysis(hitscore);			//得分數字
					NumberChange(3,GetScoreNumberToInt);							//獲得分數物件重組
					
					if (GameData.PlayerCombo > GameData.PlayerCombo_Max) {			//記錄最高COMBO
						GameData.PlayerCombo_Max = GameData.PlayerCombo;
					}

					GameData.PlayerScore	+=	hitscore;							//統計總分
					
					int[] ScoreNumberToInt = NumberAnalysis(GameData.PlayerScore);	//分數數字
					NumberChange(2,ScoreNumberToInt);								//分數圖案
					
				}
            }
        }
    }
	
	/// <summary>
	/// Control is the index of the missed note; the hit pointer advances only if it still points
	/// there, so a repeated call for the same note does not skip the next one.
	/// </summary>
	public	void PlayFail(int Control)                                               //Miss
	{
		GameData.PlayerCombo	=	0;	//歸零
		MissCombo ++;
		// MissCombo is raised first, so the first miss in a row drains one unit, the second two.
		ShowEnergyBar (2);
		
		// Resets and hides all six combo digits.
		for (int i = 0; i < 6; i++) {											//清空combo數字物件
			g_Combo[i].GetComponent<SpriteRenderer>().sprite =	s_Number[0][0];
			g_Combo[i].SetActive(false);
		}
		
		ComboBackground.SetActive(false);
		
		GameData.PlayerMiss++;
		
		if(Control == GameData.HitControlCount[0]) {
			GameData.HitControlCount[0]++;
		}
	}
	
	/// <summary>
	/// Splits a non-negative number into decimal digits, least significant first, with digit j =
	/// Number mod 10^(j+1) divided by 10^j: 345 gives {5, 4, 3} and 0 gives {0}.
	/// </summary>
	int [] NumberAnalysis(int Number) {												//數字分布與儲存
		
		int [] DecNumber = new int[Number.ToString().Length];
		
		for(int j=0;j<Number.ToString().Length;j++) {
			DecNumber[j]	=	Number%(int)Mathf.Pow(10,j+1)/(int)Mathf.Pow(10,j);
		}
		return DecNumber;
	}
	
	/// <summary>
	/// Digit j goes to the j-th object or to the child Number_(j+1), so index 0 shows the ones
	/// digit; types 0 and 2 update persistent objects, while 1 and 3 instantiate a new prefab on
	/// each call.
	/// </summary>
	void NumberChange(int type, int[] DivNumber) {											//數學
		switch (type) {                                                                     //combo
			case 0:
				for(int j= 0; j<DivNumber.Length;j++) {
					if (!g_Combo[j].activeSelf)
						g_Combo[j].SetActive (true);
					g_Combo[j].GetComponent<SpriteRenderer>().sprite =	s_Number[type][DivNumber[j]];
				}
			break;
			case 1:
				GameObject ComboMark;
				// Combos of 100 or more use the second mark background.
				if(GameData.PlayerCombo<100) {
					ComboMark	=	Instantiate(ComboMarkBackground[0]) as GameObject;
				}else {
					ComboMark	=	Instantiate(ComboMarkBackground[1]) as GameObject;
				}
				
				GameObject ComboMarkNumber;
				
				for(int j=0; j< DivNumber.Length;j++) {
					ComboMarkNumber	=	ComboMark.transform.FindChild("Number_"+(j+1)).gameObject;
					ComboMarkNumber.SetActive(true);
					ComboMarkNumber.GetComponent<SpriteRenderer>().sprite	=	s_Number[type][DivNumber[j]];
				}
			break;
			case 2:																											//得分
				for(int j=0;j<DivNumber.Length;j++) {
					if(!g_WinScore[j].activeSelf)
						g_WinScore[j].SetActive(true);
						g_WinScore[j].GetComponent<SpriteRenderer>().sprite =s_Number[type][DivNumber[j]];
				}
			break;
			case 3:                                                                                                         //獲得分數
				GameObject g_show_GetScore	=	Instantiate(GetScore) as GameObject;
				GameObject g_NumberItem;
				for(int j=0;j<DivNumber.Length;j++) {
					g_NumberItem	=	g_show_GetScore.transform.FindChild("Number_"+(j+1)).gameObject;
					g_NumberItem.SetActive(true);
					g_NumberItem.GetComponent<SpriteRenderer>().sprite =s_Number[type][DivNumber[j]];
				}
			break;
		}
	}
	
	/// <summary>
	/// status 0 only redraws, 1 adds energy for a hit, and 2 removes it for a miss; ComboRank and
	/// Appraisaltype index the two bonus tables.
	/// </summary>
	void ShowEnergyBar(int status,int ComboRank=0,int Appraisaltype=0) 										//能量條顯示控制
	{
		float EnergeShow=0;                                                                                         //能量顯示
		switch(status)
		{
			case 0: break;                                                                                          //保持不動
			case 1: 							                                                                                //增加(combo基本值(依照combo階級)，評價基本值(依照當前評價))
				// With a 0.1 unit, combo tier 2 and appraisal 1 this adds 0.1 * 3 * 2 = 0.6,
				// capped at 50.
				GameData.Energe+=(GameData.EnergeAddUnit* EnergeComboBouns[ComboRank]* EnergeAppraisalBouns[Appraisaltype]);	//一般加法
				if(GameData.Energe>50000.0f/1000.0f)														//能量條最高值(0 -50 => 50000/1000)
					GameData.Energe=50000.0f/1000.0f;

				break;
			case 2:																								//MISS時扣分
				GameData.Energe-=(GameData.EnergeAddUnit *MissCombo);											//miss越多連續就加扣越重
				// Running out clamps energy to 0 and ends the round at once by setting both
				// statuses to their final values.
				if(GameData.Energe<0) {                                                                         //限制最高與最低值
					GameData.Energe=0;
					GameData.Song_Status	=	2;
					GameData.Song_Tempo_Status = 3;
				}
				break;
		}
		// Maps energy 0-50 onto mask x from -600 to 0, so 25 gives -300.
		EnergeShow	= GameData.Energe * 12.0f	- 600.0f;															//能量條移動(最大控制值)
		EnergeMask.anchoredPosition3D	=	new Vector3(EnergeShow,0,0);										//更新能量條長度
		// Each energy change also updates the puppet and the scene effect.
		SupportPeople();
	}
	
	void SupportPeople() {
		// The animator's Status bool serves as the state, so each sound plays only when energy
		// crosses 32 upward or downward.
		if (GameData.Energe >= 32) {                                                 				//能量較高時，手指娃娃出現
			if (! paper_cut.GetBool("Status")) {
				Sound.PlaySound(WAVE.SE_G_Happy2, 1.0f, 0.0f);
				paper_cut.SetBool ("Status", true);
			}
		} else {                                                                                        //反向動畫
			if(paper_cut.GetBool("Status")) {
				Sound.PlaySound(WAVE.SE_G_UnHappy1, 1.0f, 0.0f);
				paper_cut.SetBool("Status",false);
			}
		}
		
		// At 45 or more energy the current scene's SceneEffect is shown, below that hidden.
		if(GameData.Energe >= 45)													        //超高分時，顯示場景背景
		{
			if(!SceneEffect[GameData.SongScene].activeSelf)
			{
				SceneEffect[GameData.SongScene].SetActive(true);
			}
		}else
		{
			if(SceneEffect[GameData.SongScene].activeSelf)
			{
				SceneEffect[GameData.SongScene].SetActive(false);
			}
		}
	}
	
	void SupportVoice(float Time)                                                           //鼓勵特殊語音
	{
		// The counter keeps its value while the puppet is hidden instead of resetting, so the
		// first voice after it reappears may come early.
		if(paper_cut.GetBool("Status"))														//聲音只會出現在手指娃娃出現時
		{
			Sup_DelayCount	+=Time;
			if(Sup_DelayCount>=Sup_Delay)
			{
				Sound.PlaySound(WAVE.SE_G_Happy5, 0.5f, 0.0f);
				Sup_DelayCount=0;
			}
		}
	}
	
	void DataMove()                                                                         //資料上傳至資料庫
	{
		
		// Only copies the total score; the settlement request follows in Update.
		SQL_PlayerInfo.LocalScore	=	GameData.PlayerScore;                                       //成績記錄上傳
		Debug.Log("LocalScore="+SQL_PlayerInfo.LocalScore);
		Debug.Log("PlayerScore="+GameData.PlayerScore);
	}
	
	/// <summary>
	/// These map UI buttons to the note types 1 to 4 that MakeTempo assigns, always as player 0.
	/// </summary>
	public void Button_SmallRed()                                                                   //輕(手部)
	{                                            
		CheckHitTempo (0, 1);
	}
	public void Button_SmallBlue()                                                                  //輕(心)
	{      
		CheckHitTempo (0, 2);
	}
	public void Button_BigRed()                                                                     //重(手部)
	{       
		CheckHitTempo (0, 3);
	}
	public void Button_BigBlue()                                                                    //重(心)
	{             
		CheckHitTempo (0, 4);
	}
	
	public	void Button_Pause()                                                                     //遊戲暫停
	{
		// A timeScale of 0 makes Time.deltaTime zero, which freezes the timers this class
		// accumulates.
		GamePauseflag=true;
		//1.檢查視窗
		Panel_PauseMenu.SetActive (true);
		//2.靜音
		m_Audio.Pause();
		//3.暫停時間
		Time.timeScale = 0;
	}
	
	public	void Button_Resume()                                                                    //遊戲繼續
	{
		// Clearing GamePauseflag lets the music-stopped check end the round again.
		GamePauseflag=false;
		//1.恢復時間
		Time.timeScale = 1;
		//2.關閉視窗
		Panel_PauseMenu.SetActive (false);
		//3.播放音樂
		m_Audio.Play();
	}
	
	public	void Button_Escape()                                                                    //遊戲返回主菜單
	{
		GamePauseflag=false;                                                                        //遊戲繼續
		// timeScale persists across scene loads, so it is restored before GameData is reset and
		// the menu loads.
		Time.timeScale = 1;
		GameData.InitData();
		Application.LoadLevel("GameMenu");
	}
	
	void AI_Mode(int Player) {                                                                      //AI操自動作
		// Same automatic press as in Update for any player index, but it first checks
		// HitControlCount is below HitMax so it never reads past the created notes.
		if (GameData.HitMax[Player]> GameData.HitControlCount[Player] && Tempo[GameData.HitControlCount[Player]].hit_ball != null) {

			float DisCheck	 =	Tempo[GameData.HitControlCount[Player]].hit_ball.transform.position.x -HitPos.transform.position.x;

			if(DisCheck<0.02f) {
				if(Tempo[GameData.HitControlCount[Player]].type ==1) {m_Player_Control.Button_SmallRed(Player);}
				else if(Tempo[GameData.HitControlCount[Player]].type ==2) {m_Player_Control.Button_SmallBlue(Player);}
				else if(Tempo[GameData.HitControlCount[Player]].type ==3) {m_Player_Control.Button_BigRed(Player);}
				else if(Tempo[GameData.HitControlCount[Player]].type ==4) {m_Player_Control.Button_BigBlue(Player);}
			}
		}
	}
}
