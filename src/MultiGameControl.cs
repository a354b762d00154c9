/*
 * Runs one three-lane rhythm round. Awake pre-builds an inactive ball for each nonzero chart step.
 * Update then moves a phase machine through a countdown, the music start, play, the score upload
 * and the result scene. During play, ProcessTempoEvent reads one chart step per lane on a fixed
 * clock and MakeTempo shows the next ball. CheckHitTempo judges each press against the oldest
 * unjudged ball and adds a score that grows with the combo. TempoNum counts the balls shown in
 * each lane, and GameData.HitControlCount counts the ones judged.
 */
using UnityEngine;

public class MultiGameControl : MonoBehaviour
{
	GameData GameData;
	SQL_PlayerInfo SQL_PlayerInfo;
	Sound Sound;
	Player_Control m_Player_Control;
	public GameObject[] hit_ball_Type;//生成的龍珠預置物
	public GameObject[] StartPos;//龍珠生成點
	public GameObject[] HitPos;//戳的部位
	public GameObject[] EndPos;//龍珠銷毀點
	/// <summary>
	/// Each lane is filled from index 0 with one entry per nonzero step, in chart order. Slots past
	/// those stay null.
	/// </summary>
	TEMPO[][] Tempo = new TEMPO[3][];//[0]左[1]中[2]右
	int[] TempoNum = new int[3];//目前正在跑的count
	int[] TotalTempoNum = new int[3];//共有幾個
	bool AI_Mode_Flag = false;
	int MissCombo;
	float Control_Delay;
    float DelayCount = 0f;
	/// <summary>
	/// Update phase: 0 and 1 run the countdown, 2 starts the music, 3 is play, 4 and 5 upload, and
	/// 9 loads the result scene.
	/// </summary>
	int DumpGame_Status;

	void Awake ()
	{
		GameData = GameData.GetInstance ();
		SQL_PlayerInfo = SQL_PlayerInfo.GetInstance ();
		Sound = GameObject.Find ("VoiceProcess").GetComponent<Sound> ();
		this.m_Player_Control = GameObject.Find ("GameControl").GetComponent<Player_Control>();
		Sound.LoadMuisc (SQL_PlayerInfo.Select_SongNum);//載入資料

		for (int x = 0; x < 3; x++) {
			Tempo [x] =new TEMPO[GameData.SongDataMax[x]];
		}

		for (int x = 0; x < 3; x++) {
			int num = 0;
			// y walks every chart step, but num counts only nonzero ones. ControlNo is therefore
			// the ball's rank in the lane, while its name keeps the step index y.
			for (int y = 0; y < Tempo[x].GetLength(0); y++) {
				if (GameData.SongData [x, y] != 0) {
					Tempo [x][num] = new TEMPO ();
				
					Tempo [x][num].hit_ball = Instantiate (hit_ball_Type [GameData.SongData [x, y]], StartPos [x].transform.position, StartPos [x].transform.rotation) as GameObject;//把節奏點按照需求生成
			
					if (GameData.Difficult == 4) {
						Tempo [x][num].hit_ball.transform.FindChild ("Skin").name = "Skin_" + y;
					}
				
					Tempo [x][num].hit_ball_A = Tempo [x][num].hit_ball.GetComponent<Animation> ();
					Tempo [x][num].hit_ball.GetComponent<TempoMove> ().PlayerNo = x;
					Tempo [x][num].hit_ball.GetComponent<TempoMove> ().ControlNo = num;
					// For example, ball 25 moves 0.25 units along its local z.
					Tempo [x][num].hit_ball.transform.Translate(0, 0, (float)num/100);//少許的位移，使的後面生成的龍珠會在前面
					Tempo [x][num].hit_ball.name = "TEMPO_" + x + "_" + y;
					Tempo [x][num].hit_ball.SetActive (false);//會在該開始生成的時後再作歸來
					num++;
					// HitMax is incremented rather than set, so it counts on from what GameData
					// already held.
					GameData.HitMax[x]++;
				}
			}
		}
	}

	void Start ()
	{
	}
	
	void Update ()
	{
        if (AI_Mode_Flag)
        {
            for (int x = 0; x < 3; x++)
            {
                AI_Mode(x);
            }
        }


	    DelayCount += Time.deltaTime;
        // Keys are read only after DelayCount passes Control_Delay. DelayCount is reset on every
        // check, whether or not a key was pressed.
        if (DelayCount > Control_Delay)
        {
		    // At most one key is handled per check. The drum keys act on lane 0 only, and A turns
		    // the automatic player on or off.
		    if (Input.GetKeyDown (KeyCode.K))
		    {
                m_Player_Control.Button_BigRed(0);
		    }
		    else if (Input.GetKeyDown (KeyCode.J))
		    {
			    m_Player_Control.Button_SmallRed(0);
		    }
		    else if (Input.GetKeyDown(KeyCode.F))
		    {
			    m_Player_Control.Button_SmallBlue(0);
		    }
		    else if (Input.GetKeyDown (KeyCode.D))
		    {
                m_Player_Control.Button_BigBlue(0);
		    }
		    else if (Input.GetKeyDown (KeyCode.A))
		    {
			    AI_Mode_Flag = !AI_Mode_Flag;
		    }
            DelayCount = 0f;
        }

		// Shared timer that grows every frame before the switch. Phases 0 and 1 reset it to zero
		// when they hand over.
		GameData.StartGameDelay += Time.deltaTime;
		
		switch (DumpGame_Status) {
		case 0://剛進來的狀態，開始倒數
			DumpGame_Status = 1;
			GameData.StartGameDelay = 0;
			break;
		case 1://顯示3.2.1.go畫面
			if (GameData.StartGameDelay >= 2f) {
				DumpGame_Status = 2;
				GameData.StartGameDelay = 0;
			}
			break;
		case 2:
			// This phase lasts one frame. It starts the chosen song and zeroes the per-lane
			// counters before play begins.
			Sound.ChangeBGMusic ((MUSIC)SQL_PlayerInfo.Select_SongNum, false, 0.8f);

			GameData.Song_Status = 1;
			GameData.Song_Tempo_Status = 1;
			for (int x = 0; x < 3; x++) {
				GameData.HitControlCount [x] = 0;
				TempoNum [x] = 0;
				TotalTempoNum [x] = 0;
			}
			DumpGame_Status = 3;
			break;
		case 3://遊戲進行中~~~
			ProcessTempoEvent (Time.deltaTime);
			// When the music stops, the song ends even if chart steps remain. Status 2 then runs
			// the 0.8 s tail in ProcessTempoEvent, and phase 4 starts only after that tail sets
			// status 3.
			if (GameData.Song_Status == 1 && !Sound.IsPlaying ()) {//歌曲結束
				Debug.Log ("GameOver");
				GameData.Song_Status = 2;
				GameData.Song_Tempo_Status = 2;
			}
            if (GameData.Song_Status == 2)
			{
                if (GameData.Song_Tempo_Status == 3)
                {
                    DumpGame_Status = 4;
                }
			}
			break;
		case 4:
			// The score is copied before the settlement request. Moving to phase 5 right away
			// means the request is sent once.
			DataMove ();
            Debug.Log("==============資料上傳中==============");
            GameObject SocketNetworkLoading = GameObject.Find("GameLoading");
            SocketNetworkLoading.GetComponent<SocketNetwork>().SendMessage_AskSettle();
            DumpGame_Status = 5;
			break;
        case 5:
            if (SQL_PlayerInfo.GetReslutDataFlag == true)
            {
                Debug.Log("==============資料上傳完成==============");
                // Clearing the flag means a later round waits for its own reply.
                SQL_PlayerInfo.GetReslutDataFlag = false;
                DumpGame_Status = 9;
            }
            break;
        case 9:
            //切換到結算場景
            Debug.Log("Go Result");
            Application.LoadLevel("GameResult");
            break;
		}
	}

	void DataMove ()	//移動資料到Local
	{
		SQL_PlayerInfo.LocalScore = GameData.PlayerScore;
        Debug.Log("LocalScore=" + SQL_PlayerInfo.LocalScore);
		Debug.Log ("PlayerScore=" + GameData.PlayerScore);
	}

	/// <summary>
	/// Spawns chart steps on a fixed clock and times the wait after the chart ends. Update calls it
	/// each frame of phase 3.
	/// </summary>
	void ProcessTempoEvent (float dt)
	{
		if (GameData.Song_Tempo_Status == 1)
		{
			if (GameData.Song_Status == 1) {
				//tempo 產生
				GameData.ShowDelay += dt;
				if (GameData.ShowDelay >= GameData.Tempo_Make_Delay) {
					// Subtracting the interval keeps the leftover time, so steps stay on the grid.
					// For example, with a delay of 0.25 and ShowDelay at 0.27, the next step
					// counts from 0.02. At most one step is taken per frame.
					GameData.ShowDelay -= GameData.Tempo_Make_Delay;
					for (int player = 0; player < 3; player++) {
						// Each lane reads its own cursor. Steps 1 to 4 spawn a ball of that type,
						// while 0 and 5 to 8 spawn nothing, but the cursor still moves on.
						switch (GameData.SongData [player, GameData.HitCountNow [player]]) {

						case 0:
							break;
						case 1:
							MakeTempo (player, 1);
							break;
						case 2:
							MakeTempo (player, 2);
							break;
						case 3:
							MakeTempo (player, 3);
							break;
						case 4:
							MakeTempo (player, 4);
							break;
						case 5:
							break;
						case 6:
							break;
						case 7:
							break;
						case 8:
							break;
						}
						GameData.HitCountNow [player]++;
					}
					
					// The chart ends only when all three cursors reach their lane lengths.
					if (GameData.HitCountNow [0] >= GameData.SongDataMax [0] && GameData.HitCountNow [1] >= GameData.SongDataMax [1] && GameData.HitCountNow [2] >= GameData.SongDataMax [2]) {
						Debug.Log ("===============節奏點結束================");
						GameData.HitCountNow [0] = 0;
						GameData.Song_Tempo_Status = 2;
						GameData.EndGameDelay = 0f;
					}
				}
			}
		}
		if (GameData.Song_Tempo_Status == 2) {
			GameData.EndGameDelay += dt;
			if (GameData.EndGameDelay >= 0.8f) {
				GameData.Song_Tempo_Status = 3;
			}
		}
		
	}

	/// <summary>
	/// Shows the lane's next pre-built ball and gives it the step's type. If that ball's
	/// TempoStatus is already nonzero, nothing happens and TempoNum stays put.
	/// </summary>
	void MakeTempo (int Player, int type)
	{
		if (Tempo [Player][TempoNum [Player]].TempoStatus == 0) {
			Debug.Log ("TempoNum["+Player+"]=" + TempoNum [Player]);
			Tempo [Player][TempoNum [Player]].hit_ball.SetActive (true);
			Tempo [Player][TempoNum [Player]].type = type;
			Tempo [Player][TempoNum [Player]].TempoStatus = 1;
			TempoNum [Player]++;
		}
	}

	/// <summary>
	/// Every press plays the lane's sound. Judging is skipped while a message box is open or before
	/// the lane has shown any ball.
	/// </summary>
	public void CheckHitTempo (int Player, int TouchType)
	{
		switch (Player) 
		{

		case 0:
			Sound.PlaySound (WAVE.SE_B_Player1, 1, 0);
			break;
		case 1:
			Sound.PlaySound (WAVE.SE_B_Player2, 1, 0);
			break;
		case 2:
			Sound.PlaySound (WAVE.SE_B_Player3, 1, 0);
			break;
		}

		if (!SQL_PlayerInfo.MessageBoxWorkFlag)
		{
			if (TempoNum [Player] > 0)
			{
				bool AddCombo_Flag = false;
				int Hp_Val = 0;
				int distance_temp = 0;
				// A destroyed Unity object compares equal to null, so a ball that was already
				// removed is not judged.
				if (GameData.HitMax [Player] > GameData.HitControlCount [Player] && Tempo [Player][GameData.HitControlCount [Player]].hit_ball != null)
				{
					distance_temp = Tempo [Player][GameData.HitControlCount [Player]].hit_ball.GetComponent<TempoMove> ().CheckTempoDistance (0);
					// CheckTempoDistance gives a grade from 1 up when the ball is in reach. A
					// grade of zero or less ignores the press and leaves the ball pending.
					if (distance_temp > 0) {
						if (Tempo[Player][GameData.HitControlCount [Player]].type == TouchType) //按到正確的動作
						{
							AddCombo_Flag = true;
							// The table is indexed by difficulty, grade and touch type, each
							// shifted down by one.
							Hp_Val = MainGameControl.TempoScore [GameData.Difficult - 1, distance_temp - 1, TouchType - 1];
							// Only grades 1 and 2 remove the ball. Higher grades still count as
							// hits and advance the judge index.
							if (distance_temp < 3)//PERFECT
							{
								Tempo [Player][GameData.HitControlCount [Player]].hit_ball_A.Play ("TempoHit");	//正在接近的龍珠播放被接住的動畫
								Destroy (Tempo [Player][GameData.HitControlCount [Player]].hit_ball);
							}
							GameData.PlayerHit++;
							GameData.HitControlCount [Player]++;
						} else {//5按錯,	6沒拍到
							int Control = GameData.HitControlCount [Player];
							PlayFail (Player, Control);
							Destroy (Tempo [Player][Control].hit_ball);
						}
					}

					if (AddCombo_Flag)
					{
						// Combo and max combo change only on a positive table score. A zero score
						// is still added below.
						if (Hp_Val > 0)
						{
							float Hp_Count = Hp_Val;
							int combo_Count = 0;
							MissCombo = 0;
							GameData.PlayerCombo++;
				
							// From combo 5 up, base times a factor is added on top, with the
							// factor rising from 1.2 to 5 at combo 100. For example, base 100 at
							// combo 35 takes the 1.5 branch, so Hp_Count is 150 and Hp_Val becomes
							// 250.
							if (GameData.PlayerCombo >= 5) {
								combo_Count++;
								if (GameData.PlayerCombo >= 10) {
									if (GameData.PlayerCombo >= 15) {
										combo_Count++;
										if (GameData.PlayerCombo >= 20) {
											if (GameData.PlayerCombo >= 30) {
												combo_Count++;
												if (GameData.PlayerCombo >= 40) {
													if (GameData.PlayerCombo >= 50) {
														combo_Count++;
														if (GameData.PlayerCombo >= 60) {
															if (GameData.PlayerCombo >= 70) {
																if (GameData.PlayerCombo >= 80) {
																	if (GameData.PlayerCombo >= 90) {
																		if (GameData.PlayerCombo >= 100) {
																			Hp_Count *= 5;
																		} else {
																			Hp_Count *= 4;
																		}
																	} else {
																		Hp_Count *= 3;
																	}
																} else {
																	Hp_Count *= 2.5f;
																}
															} else {
																Hp_Count *= 2f;
															}
														} else {
															Hp_Count *= 1.8f;
														}
													} else {
														Hp_Count *= 1.6f;
													}
												} else {
													Hp_Count *= 1.5f;
												}
											} else {
												Hp_Count *= 1.4f;
											}
										} else {
											Hp_Count *= 1.3f;
										}
									} else {
										Hp_Count *= 1.3f;
									}
								} else {
									Hp_Count *= 1.2f;	//Combo系數
								}
								Hp_Val += (int)Hp_Count;
							}
				
							if (GameData.PlayerCombo > GameData.PlayerCombo_Max) {
								GameData.PlayerCombo_Max = GameData.PlayerCombo;
							}
						}

						GameData.PlayerScore += Hp_Val;
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the combo and raises the miss counts. The judge index moves only if Control is still
	/// the pending ball, so a second call for a ball already judged skips nothing.
	/// </summary>
	public void PlayFail (int Player, int Control)
	{
		GameData.PlayerCombo = 0;

		MissCombo++;
		GameData.PlayerMiss++;
		if (Control == GameData.HitControlCount [Player]) {
			GameData.HitControlCount [Player]++;
		}
	}

    /// <summary>
    /// Acts on the lane's pending ball once its x minus HitPos x drops below 0.02, and presses the
    /// button that matches the ball's type. Because the distance is signed, any ball on the lower-x
    /// side also qualifies.
    /// </summary>
    void AI_Mode(int Player)
    {
        if (GameData.HitMax[Player] > GameData.HitControlCount[Player])
        {
            if (Tempo[Player][GameData.HitControlCount[Player]].hit_ball != null)
            {
                float distance_temp = (Tempo[Player][GameData.HitControlCount[Player]].hit_ball.transform.position.x - HitPos[Player].transform.position.x);
                if (distance_temp < 0.02f)
                {
                    if (Tempo[Player][GameData.HitControlCount[Player]].type == 1)
                    {
                        m_Player_Control.Button_SmallRed(Player);
                    }
                    else if (Tempo[Player][GameData.HitControlCount[Player]].type == 2)
                    {
                        m_Player_Control.Button_SmallBlue(Player);
                    }
                    else if (Tempo[Player][GameData.HitControlCount[Player]].type == 3)
                    {
                        m_Player_Control.Button_BigRed(Player);
                    }
                    else if (Tempo[Player][GameData.HitControlCount[Player]].type == 4)
                    {
                        m_Player_Control.Button_BigBlue(Player);
                    }
                }
            }


        }
    }
}
