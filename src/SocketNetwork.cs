/*
 * Keeps one persistent component that drives the client side of a binary socket protocol. It
 * builds request packets and sends them through the JFSocket singleton. Every 0.1 seconds it takes
 * at most one received packet from JFSocket's 1000-slot ring buffer and decodes it into the
 * SQL_PlayerInfo and ServerWork singletons. The static ServerLoginStatus acts as the shared state
 * machine: MSG_SET_ID (while Major_Status is 1) sets it to 1, the idle tick then sends the login
 * request (2), an accepted login reply selects a lobby (3), MSG_LOBBY_READY leads to 4 or 7, and 7
 * becomes 8 once a GameControl object exists. Each send writes a zero, a payload size, the message
 * number and the payload with BinaryWriter; a failed send is only logged and the caller carries
 * on. Quitting or disabling sends MSG_LOGOUT, and destroying the component closes the socket and
 * quits the application.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine.SceneManagement;



/// <summary>
/// Runs on one GameObject that is kept across scene loads, so its Update keeps polling the socket
/// after SceneManager.LoadScene switches to GameMenu.
/// </summary>
public class SocketNetwork : MonoBehaviour {
	


    private const int UserPlatform_Android = 5;
	private const int UserPlatform_IOS = 5;

	
	/// <summary>
	/// ByValTStr with SizeConst only sets a fixed character length when the field is marshaled
	/// through interop; the BinaryWriter packets in this class do not use these attributes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=40)]
	public string sRegisterToken = "Token";
	
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
	public string sAccountID = "ANDROID_ACCOUNT";
    
	public string sLang = "Lang";

	private string sOTPString = "Default OTP";

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
	public string sTableSerialCode = "Table";
	
	public uint uOpenWithDrawBT = 1;
	
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
	public string sGameTableID = "GameTable";
	
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
	public string sGameSerialNo = "GameSerial";

	/// <summary>
	/// Reassigned from JFSocket.GetInstance() on every 0.1 s tick; the send methods call
	/// GetInstance directly instead of reading this field.
	/// </summary>
	public JFSocket mJFsorket;	// 封包處理
	
	public ServerWork mServerWork;
	
	/// <summary>
	/// Shared player record: login, rank, settle, user-message and purchase replies write into it,
	/// and most requests read ID_Lobby and SN from it.
	/// </summary>
	private SQL_PlayerInfo mPlayerInfo;
	
	private Argument mArgument;

	private GameData GameData;

	public int FallMoney_GameType = 0;
	public int FightAreaStstus = 0;

	public int Channel_Login_Status_Game = 0;
	public int FirstTimeSelLobby = 1;
	public uint uCurrency;	// 貨幣單位，0:guest  1:cash
	
	public int iGameRuleID;	// 遊戲規則 ID
	
	public uint uIsReplay;	// 回放用

	public static bool IsOTPDone = false;
	public bool GetGameAwakeDataFalg = true;


    /// <summary>
    /// Seconds since the last processing tick; MarsUpdate_SourceCode adds each frame's delta and
    /// resets it to zero once it passes 0.1.
    /// </summary>
    private float mSynchronous;

    /// <summary>
    /// Login and flow state shared with other classes: 0 after Awake, 1 means send login, 2 means
    /// login sent, 3 means lobby selected, 4 or 7 after lobby data arrives, 8 once the battle scene
    /// exists; send methods also set 5 or 6. The idle tick acts only on 1, 5 and 7.
    /// </summary>
    public static int ServerLoginStatus = 0;

	/// <summary>
	/// Gates MSG_SET_ID and MSG_LOGIN_FEEDBACK handling; within this class it is set only to 1, on
	/// an accepted login.
	/// </summary>
	public static int Major_Status;
	
	/// <summary>
	/// The first tick that finds the socket disconnected only sets this flag and logs; the next
	/// disconnected tick, about 0.1 s later, shows the quit dialog. This class does not clear it
	/// again.
	/// </summary>
	private bool FatalErrorFlag = false;

	private float WaitOTPDelay = 0;
	private float WaitAWakeDelay = 0;
	
	/// <summary>
	/// Static timers that every frame advances; this class never resets or reads them.
	/// </summary>
	public static float RemoteSyncDelay = 0;
	public static float RemoteDataDelay = 0;

	
	void Awake()
	{

		Debug.Log ("SocketNetwork Awake()");

		// Fetched in Awake so the player record is already available to Start, the tick handler
		// and the logout sends in OnDisable.
		mPlayerInfo = SQL_PlayerInfo.GetInstance ();
		
		// Static fields outlive scene reloads, so the state machine and OTP flag are put back to
		// their starting values whenever a new instance wakes.
		ServerLoginStatus = 0;
		
		IsOTPDone = false;

		// Keeps Update, and so the socket polling, running while the application is not focused.
		Application.runInBackground = true;
	
		// Passing the component marks its GameObject to survive scene loads such as the GameMenu
		// load after a confirmed random name.
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// Unity calls Reset only when the component is reset in the editor; here it just logs.
	/// </summary>
	void Reset()
	{
		Debug.Log ("<<< Reset >>>");
	}
	void Start()
	{
		Debug.Log ("SocketNetwork Start!!");

		// The device identifier is later written into the 100-byte MAC field of MSG_LOGIN, which
		// holds at most 50 UTF-16 code units.
		string DeviceMAC = GetDeviceUniqueIdentifier ();

		// -1 marks the IDs as unassigned; MSG_SET_ID accepts a lobby ID only while ID_Lobby is
		// still -1, and the receipt checks below reject any reply while it stays negative.
		mPlayerInfo.ID_Lobby = -1;	
		mPlayerInfo.ID_Game = -1;
		mPlayerInfo.SN = -1;
		mPlayerInfo.AI_Computer = false;	// 是不是機器人

	
		mArgument = Argument.GetInstance ();

		// LoginFunction 1 uses the Facebook user name as nickname; MSG_LOGIN truncates it to 42
		// bytes, that is 21 UTF-16 code units.
		if (mPlayerInfo.LoginFunction == 1) {
			mArgument.ARG_UserNickName = mPlayerInfo.Facebook_UserName;
		} else {
			mArgument.ARG_UserNickName = "MyNickName";
		}
		
		// The user ID, password and Facebook user ID are copied into 42-byte fields of MSG_LOGIN,
		// so each must encode to at most 21 UTF-16 code units or Array.Copy throws there.
		mArgument.ARG_UserID = "ANDROID_ACCOUNT";

		mArgument.ARG_UserPassword = "<PASSWORD>";

		mArgument.ARG_MacAddress = DeviceMAC;

		mArgument.ARG_DeviceID = string.Empty;

		mArgument.ARG_Facebook_UserID = mPlayerInfo.Facebook_UserID;

		// Sel_Game and Sel_GameNo are sent in MSG_LOGIN; Sel_GameNo is also the first payload
		// field of both cash purchases and of MSG_VOTE.
		mArgument.Sel_Game = 510;	// 歌手養成計劃
		mArgument.Sel_GameNo = 2600;	//  新手村村民歌謠祭
		mArgument.Sel_Area = 5;	// 測試 0(基礎)        5(練習)       30(VIP)  
		// Sel_Area, Sel_Channel and Sel_Lobby are the three selection values written by
		// SendMessage_Sel_Lobby.
		mArgument.Sel_Channel = 10;
		

		mArgument.Sel_Lobby = 0;	// 指定 Lobby ID
		
		mServerWork = ServerWork.GetInstance();
		
		// Sent as the last field of the first MSG_SEL_LOBBY and cleared only after a successful
		// send, so later selections send 0.
		FirstTimeSelLobby = 1;
		GetGameAwakeDataFalg = true;	// 是否已經取得 GameAwake 資料

		// Fetched here as well, so the field is set even before the first tick refreshes it.
		mJFsorket = JFSocket.GetInstance();	// 封包處理
	}

	/// <summary>
	/// Unity calls OnDestroy after OnDisable, so the logout packet from OnDisable is handed to the
	/// socket before Closed() runs.
	/// </summary>
	void OnDestroy()
	{
		JFSocket.GetInstance ().Closed ();

		EndGame ();
	}

	/// <summary>
	/// Application.Quit has no effect in the editor play mode; in a built player it ends the
	/// application.
	/// </summary>
	public void EndGame()
	{
		Application.Quit ();
	}


	/// <summary>
	/// Turns the part after the first '?' into unescaped key/value pairs, for example
	/// "page?a=1&amp;b=%41" gives a→"1" and b→"A".
	/// </summary>
	public static Dictionary<string, string> ParseQueryString(string query)
	{
		string[] split1 = query.Split('?');

		Dictionary<string, string> queryPairs = new Dictionary<string, string>();

		// Text after a second '?' is ignored, and a string with no '?' has no element 1, so this
		// line throws IndexOutOfRangeException.
		string[] queryStringKeyValues = split1[1].Split('&');

		for (int i = 0; i < queryStringKeyValues.Length; i++) {
			// Only the text before a second '=' is kept as the value ("a=1=2" yields "1"), and a
			// pair without '=' throws IndexOutOfRangeException on the value index.
			string[] queryStringKeyValue = queryStringKeyValues[i].Split('=');
			string key = WWW.UnEscapeURL(queryStringKeyValue[0]);
			string value = WWW.UnEscapeURL(queryStringKeyValue[1]);
			// Dictionary.Add throws ArgumentException when a key appears twice.
			queryPairs.Add(key, value);
		}
		
		return queryPairs;
	}


	/// <summary>
	/// All per-frame work is delegated to MarsUpdate_SourceCode.
	/// </summary>
	void Update()
	{

		/////////////////
		MarsUpdate_SourceCode ();
		/////////////////
	}

	/// <summary>
	/// Accumulates frame time and, once more than 0.1 s has passed, either reports a lost
	/// connection, runs one idle state step, or decodes exactly one queued packet.
	/// </summary>
	private void MarsUpdate_SourceCode()
	{
		mSynchronous += Time.deltaTime;	// 檢查時間累加
		
		RemoteSyncDelay += Time.deltaTime;	// timer 定時器, 偵測有沒新的資料要處理, 如: 遠端直播等  
		RemoteDataDelay += Time.deltaTime;	// timer 定時器, 偵測有沒新的資料要處理, 如: 遠端直播等  
		
		// With 60 fps frames of about 0.0167 s, the sum first exceeds 0.1 on the seventh frame
		// (about 0.117), so at most roughly 8 to 9 packets are decoded per second.
		if (mSynchronous > 0.1f) // 0.1 秒 做一次
		{
			mJFsorket = JFSocket.GetInstance ();
			
			// A dropped connection takes precedence over both the state steps and any queued
			// packets.
			if (mJFsorket.SocketConnectFlag == false)
			{
				if (FatalErrorFlag == false)
				{
					FatalErrorFlag = true;
					Debug.Log("Socket connect lose !");
				}
				else
				{
					Debug.Log ("網路中斷，無法繼續遊戲！");
					
					// Requires a GameObject named MessageBox with an ErrMsg component in the
					// loaded scene; Find returns null otherwise and the next call throws.
					GameObject mErrMsg = GameObject.Find ("MessageBox");
					mErrMsg.GetComponent<ErrMsg> ().ErrorMsgShow ("網路中斷，無法繼續遊戲！", 
					                                              true, ErrMsg.ErrorState.QUIT_GAME);
				}
			}
			else
			{
				// JFSocket advances ReadBufGameNo as packets arrive and this class advances
				// ProcBufGameNo, so equal indexes mean every stored packet has been handled.
				int ReadBufGameNo = mJFsorket.ReadBufGameNo;
				if (ReadBufGameNo == mJFsorket.ProcBufGameNo)
				{
					// The state steps only run when no packet is waiting, so replies are always
					// drained before the machine advances.
					switch (ServerLoginStatus)
					{
						case 1: // 開始讀取 Lobby 資料


							if (GetGameAwakeDataFalg == true)
							{
								// Moving to state 2 right after the send makes the login request
								// go out once rather than on every tick.
								SendMessage_Login_Lobby ();
						
								ServerLoginStatus = 2;
							}
							else 
							{
								// The error below is shown on every tick once the accumulated
								// delay reaches 60, and the state stays at 1.
								WaitAWakeDelay += Time.deltaTime;
								if (WaitAWakeDelay >= 60)
								{
									GameObject mErrMsg = GameObject.Find ("MessageBox");
									mErrMsg.GetComponent<ErrMsg> ().ErrorMsgShow ("無法正確取得Awake資料，無法進行遊戲！",
									                                              true, ErrMsg.ErrorState.QUIT_GAME);
								}
							}
							
							break;

						case 5:	// 讀取中
							break;
							
						case 7:	// 準備切換戰鬥場景
							
							// The battle scene counts as ready once an object named GameControl
							// can be found; until then state 7 is re-checked each idle tick.
							GameObject GameControl = GameObject.Find ("GameControl");
							if (GameControl != null)	// 確定戰鬥場景已經建立就跳轉到 8
							{
								ServerLoginStatus = 8;
							}
							
							break;
					}
				}
				else
				{
					// The packet is copied into a buffer 64 bytes longer whose tail is zero, so
					// reads that run past the stored packet return zeros instead of throwing
					// EndOfStreamException.
					int sSize = mJFsorket.ReadBufGame [mJFsorket.ProcBufGameNo].Length;
					byte[] pt = new byte[sSize + 64]; 
					Array.Copy (mJFsorket.ReadBufGame [mJFsorket.ProcBufGameNo], 0, pt, 0, sSize);
					MemoryStream memStream = new MemoryStream (pt);
					BinaryReader Br = new BinaryReader (memStream);
					memStream.Position = 0;
					// Stored packets begin with the 4-byte message number; each case below reads
					// its own payload from this position in the order the server wrote it.
					int type = Br.ReadInt32 ();
					

					switch (type)
					{
						case (int)SocketDefine.MESSAGE_LIST.MSG_SET_ID:
							
							Debug.Log ("[R] MSG_SET_ID Major_Status=" + Major_Status);
							// Outside Major_Status 1 the ID packet is logged and dropped without
							// reading its payload.
							if (Major_Status == 1)
							{
								if (mPlayerInfo.ID_Lobby == -1)
								{
									mPlayerInfo.ID_Lobby = Br.ReadInt32 ();	// 登入大廳後才有

									// A negative ID leaves ID_Lobby at -1 and the state unchanged,
									// so a later MSG_SET_ID can still assign it.
									if (mPlayerInfo.ID_Lobby >= 0)
									{
										Debug.Log("ID_Lobby=" + mPlayerInfo.ID_Lobby);

										ServerLoginStatus = 1;
									}
								}
								else
								{
									// A second MSG_SET_ID after the ID is set is treated as a
									// login failure and offers only the quit dialog.
									GameObject mErrMsg = GameObject.Find ("MessageBox");
									mErrMsg.GetComponent<ErrMsg> ().ErrorMsgShow ("登入失敗ID，無法繼續遊戲！",
									                                              true, ErrMsg.ErrorState.QUIT_GAME);
								}
							}
							break;
							
						case (int)SocketDefine.MESSAGE_LIST.MSG_LOGIN_FEEDBACK:

							// The reply is decoded only in Major_Status 1; in any other status the
							// player is told they cannot enter and must quit.
							if (Major_Status == 1)
							{
								ReceMessage_Login_FeedBack_Lobby (Br);
							}
							else
							{
								Debug.LogError ("[R] MSG_LOGIN_FEEDBACK Major_Status=" + Major_Status);

								GameObject mErrMsg = GameObject.Find ("MessageBox");
								mErrMsg.GetComponent<ErrMsg> ().ErrorMsgShow ("玩家Major_Status錯誤，無法進入本廳！",
								                                              true, ErrMsg.ErrorState.QUIT_GAME);
							}
							break;


						case (int)SocketDefine.MESSAGE_LIST.MSG_FRUIT_WINMONEY_TOP_ONE:
							
							Debug.Log ("[R] MSG_FRUIT_WINMONEY_TOP_ONE");
							
							break;


						case (int)SocketDefine.MESSAGE_LIST.MSG_LOBBY_READY:
							
							Debug.Log ("[R] MSG_LOBBY_READY Major_Status=" + Major_Status);
							
							int LobbyReadyStatus = Br.ReadInt32 ();

							
							// This send sets ServerLoginStatus to 5, but the branch below
							// overwrites it straight away with 4 or 7.
							SendMessage_AskUserGameMSG ();

					
							// IsNewUserFlag comes from the login reply (RET_ACCEPT_NEW_ACCOUNT);
							// new users stay at 4 while existing users go to 7 and wait for the
							// battle scene.
							if (mPlayerInfo.IsNewUserFlag == true)
							{
								LoadingProc.Loading_Status = LOADING_STATUS.NEW;
								ServerLoginStatus = 4;
							}
							else
							{
								LoadingProc.Loading_Status = LOADING_STATUS.DONE;
								ServerLoginStatus = 7;
							}
							
							break;
							
							
						case (int)SocketDefine.MESSAGE_LIST.MSG_FRUIT_OUT_GAME:
							Debug.Log ("[R] MSG_FRUIT_OUT_GAME");
							
							int TableNo,SerialNo,TableGameMode;
							TableNo = Br.ReadInt32 ();
							SerialNo = Br.ReadInt32 ();
							TableGameMode = Br.ReadInt32 ();
							
							
							if (TableNo >= 0
							    &&
							    TableNo == Argument.GetInstance ().Sel_Desk
							    &&
							    SerialNo >= 0)
							{	// 是否為本號碼桌
								
							}
							
							break;


						case (int)SocketDefine.MESSAGE_LIST.MSG_NEW_RANDOM_NAME:	// 回傳玩家隨機名字 and 更新畫面
							// Each reply below starts with the lobby ID it is for; replies for
							// another ID, or arriving while the local ID is still -1, are skipped
							// apart from the log line.
							int Receipt_Lobby_Id = Br.ReadInt32 ();
							if (Receipt_Lobby_Id >= 0 
							    && Receipt_Lobby_Id == mPlayerInfo.ID_Lobby)
							{
								mPlayerInfo.NickName.Remove (0);
								byte[] pName = new byte[42];
								// The name is a fixed 42-byte UTF-16 field (21 code units);
								// GetString keeps any zero padding as '\0' characters, and the
								// following 2 bytes bring the 4+42 bytes up to 48, a multiple of
								// 4.
								pName = Br.ReadBytes (42);
								mPlayerInfo.NickName = Encoding.Unicode.GetString (pName);
								Br.ReadBytes (2);
								
								GameObject PlayerName = GameObject.Find("TextName");
								
								// Tells the loading screen a new name has arrived; a GameObject
								// named LoadingProc with a LoadingProc component must exist at
								// this point.
								GameObject mLoadingProc = GameObject.Find ("LoadingProc");
								mLoadingProc.GetComponent<LoadingProc>().GetNewRandNameFlag = true;
								ServerLoginStatus = 4;
							}
							
							Debug.Log ("*** [R] MSG_NEW_RANDOM_NAME ***" + mPlayerInfo.NickName);
							
							break;

						case (int)SocketDefine.MESSAGE_LIST.MSG_NEW_RANDOM_NAME_SURE:
							
							Debug.Log ("[R] MSG_NEW_RANDOM_NAME_SURE");
							int Receipt_Id = Br.ReadInt32 ();
							if (Receipt_Id >= 0 
							    && Receipt_Id == mPlayerInfo.ID_Lobby)
							{
								// The confirmation carries the serial number before the name, and
								// the confirmed name replaces the local one.
								mPlayerInfo.SN = Br.ReadInt32 ();
								mPlayerInfo.NickName.Remove (0);
								byte[] Nick = new byte[42];
								Nick = Br.ReadBytes (42);
								mPlayerInfo.NickName = Encoding.Unicode.GetString (Nick);
								Br.ReadBytes (2);
								
								ServerLoginStatus = 7;
								
								// Moving to state 7 before the load means the idle tick waits for
								// GameControl in the new scene; this component itself survives the
								// load.
								SceneManager.LoadScene ("GameMenu");
							}
							
							break;
						case (int)SocketDefine.MESSAGE_LIST.MSG_FFTG_RET_RANK_INFO:
							
							Debug.Log ("[R] MSG_FFTG_RET_RANK_INFO");
							int HaveRankInfo = Br.ReadInt32();
							if(HaveRankInfo >= 0
							   &&
							   HaveRankInfo == mPlayerInfo.ID_Lobby)
							{
								mPlayerInfo.isGoRankFlag = true;
								// Zeroed before the fields are read and then set from the packet
								// below, with isGoRankFlag already raised.
								mPlayerInfo.RankPackageCount = 0;
								
								// Layout: five 42-byte names, 2 padding bytes, five total scores,
								// five rank numbers, the user's rank, the package count, the
								// top-one name with 2 padding bytes and the top-one score.
								for (int i = 0 ; i < 5 ; i++)
								{
									byte[] pName = new byte[42];
									pName = Br.ReadBytes (42);
									mPlayerInfo.RankPlayer [i] = Encoding.Unicode.GetString (pName);
								
								}
								
								// 5 × 42 = 210 name bytes; the 2 extra bytes make 212, a multiple
								// of 4, before the Int32 scores.
								Br.ReadBytes (2);
								
							    for (int i = 0 ; i < 5 ; i++)
								{
									mPlayerInfo.RankTotalScore [i] = Br.ReadInt32();
								}
								for (int i=0;i<5;i++)
								{
									mPlayerInfo.RankNumber [i] = Br.ReadInt32();
								}
								
								
								mPlayerInfo.UserRank = Br.ReadInt32();
								
								mPlayerInfo.RankPackageCount = Br.ReadInt32();
								byte[] tpName = new byte[42];
								tpName = Br.ReadBytes (42);
								mPlayerInfo.Top1Player = Encoding.Unicode.GetString (tpName);
								
								Br.ReadBytes (2);
								
								mPlayerInfo.Top1TotalScore = Br.ReadInt32();
								
								// Raised only after every rank field has been stored, so readers
								// of the flag see a complete set.
								mPlayerInfo.GetRankDataFlag = true;
								
								for (int i=0;i<5;i++)
								{
									Debug.Log ("mPlayerInfo.RankNumber[" + i + "]:" + mPlayerInfo.RankNumber[i] + " mPlayerInfo.RankTotalScore [" + i + "]:" 
									           + mPlayerInfo.RankTotalScore [i] + " mPlayerInfo.RankPlayer [" + i + "]:"
									           + mPlayerInfo.RankPlayer[i]) ;

								}
								
								
							}
							
							
							
							break;
						case (int)SocketDefine.MESSAGE_LIST.MSG_FFTG_RET_SETTLE:
							
							Debug.Log ("[R] MSG_FFTG_RET_SETTLE");
							int HaveTotalScore = Br.ReadInt32 ();
							// Settle replies for another lobby ID are ignored; the int that
							// follows the ID is read only to reach TotalScore.
							if (HaveTotalScore >= 0 && HaveTotalScore == mPlayerInfo.ID_Lobby)
							{
								mPlayerInfo.isSettleMentFlag = true;
								int deleteScoreData = Br.ReadInt32 ();
								
								mPlayerInfo.TotalScore = Br.ReadInt32 ();
								Debug.Log ("TotalScore:" + mPlayerInfo.TotalScore);
								mPlayerInfo.GetReslutDataFlag = true;							

								// Returning to 4 also replaces the 6 that SendMessage_AskSettle
								// set while waiting.
								ServerLoginStatus = 4;
							}
							
							break;
						case (int)SocketDefine.MESSAGE_LIST.MSG_FFTG_RET_USER_GAMEMSG:
							
							Debug.Log ("[R]MSG_FFTG_RET_USER_GAMEMSG");
							mPlayerInfo.isLoadUseFlag = true;
							// Unlike the other replies, this one carries no lobby ID and is
							// applied as soon as it arrives.
							mPlayerInfo.TotalScore = Br.ReadInt32();
							mPlayerInfo.RankNo = Br.ReadInt32();
							
							Debug.Log("*** [MSG_RET_USER_GAMEMSG] *** TotalScore:" + mPlayerInfo.TotalScore);
							
							Debug.Log("*** [MSG_RET_USER_GAMEMSG] *** RankNo:" + mPlayerInfo.RankNo);
							// Thirty Int32 entries, 120 bytes, one per song slot of
							// Player_PaySong.
							for(int i=0;i<30;i++)
							{
								mPlayerInfo.Player_PaySong[i] = Br.ReadInt32(); ;
							}
							
							ServerLoginStatus = 4;
							
							break;
							
						case (int)SocketDefine.MESSAGE_LIST.MSG_FFTG_PAY_CASH_BUY_SONG_SUCCESS:
							
							Debug.Log ("[R] MSG_FFTG_PAY_CASH_BUY_SONG_SUCCESS");
							Debug.Log ("購買完成");
							
							
							
							// The purchase reply carries the full thirty-slot song list, so local
							// ownership is overwritten rather than updated.
							for (int i = 0; i < 30; i++)
							{
								mPlayerInfo.Player_PaySong [i] = Br.ReadInt32 ();
								Debug.Log ("SONG = " + i + " === " + mPlayerInfo.Player_PaySong [i]);
							}
							      
						    // The ErrMsg dialog on MessageBox is closed before the result flag is
						    // read.
						    GameObject mErrMsg2 = GameObject.Find ("MessageBox");
							mErrMsg2.GetComponent<ErrMsg> ().ErrorMsgClose ();
						
							// The one-byte boolean is followed by 3 padding bytes, ending the
							// payload on a 4-byte boundary.
							mPlayerInfo.isBuySuccess = Br.ReadBoolean();
							Debug.Log("@@@@=" + mPlayerInfo.isBuySuccess);
							Br.ReadBytes(3);
							break;
					}
	
					
					// Every packet, including unknown message numbers, consumes its slot; e.g.
					// after slot 999 the index becomes 1000 and wraps to 0, matching the 1000-slot
					// buffer.
					mJFsorket.ProcBufGameNo++;	// 增加 1
					if (mJFsorket.ProcBufGameNo == 1000)
					{
						mJFsorket.ProcBufGameNo = 0;	// 到最尾端換到最前面
					}
				}
				
			}
			
			// Any time over 0.1 s is dropped, so ticks stay at least 0.1 s apart rather than
			// catching up after a long frame.
			mSynchronous = 0.0f;
		} 
	}

	/// <summary>
	/// Requests a lobby with the area, channel and lobby number from Argument and the first-time
	/// flag.
	/// </summary>
	private void SendMessage_Sel_Lobby()	// 選大廳
	{
		Debug.Log ("SendMessage_Sel_Lobby");
		
		// The size counts only bytes after the leading zero and itself: message number, lobby ID
		// and four selection values, six 4-byte ints, 24 bytes.
		int PacketSize = 24;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_SEL_LOBBY);
		Bw.Write (mPlayerInfo.ID_Lobby);

		Bw.Write (mArgument.Sel_Area);
		Bw.Write (mArgument.Sel_Channel);
		Bw.Write (mArgument.Sel_Lobby);
		Bw.Write (FirstTimeSelLobby);
		
		memStream.Flush ();
		
		
		byte[] Buff = memStream.ToArray ();
		
		// On failure FirstTimeSelLobby stays 1, so a later selection is still sent as the first
		// one.
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			FirstTimeSelLobby = 0;
		}
		else
		{
			
			Debug.Log (">>> [S] MSG_SEL_LOBBY Failed!");
			return;
		}
		
	}
	
	/// <summary>
	/// Sends a bare packet whose message number is given by the caller, followed by the lobby ID; 8
	/// bytes are the two ints after the size.
	/// </summary>
	public void SendMessage_Receipt (int dwType)
	{
		Debug.Log ("SendMessage_Receipt");
		
		int PacketSize = 8;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		Bw.Write (dwType);
		Bw.Write (mPlayerInfo.ID_Lobby);
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_RECEIPT Sel_Desk_No=");
			return;
		}
		else
		{
			Debug.Log (">>> [S] MSG_RECEIPT Failed!");
			return;
		}
		
	}
	
	/// <summary>
	/// Asks for the player's score, rank number and purchased songs, answered by
	/// MSG_FFTG_RET_USER_GAMEMSG, which sets the state to 4.
	/// </summary>
	public void SendMessage_AskUserGameMSG ()
	{
		Debug.Log ("SendMessage_AskUserGameMSG");
		Debug.Log ("SendMessage_AskUserGameMSG=" + (int)SocketDefine.MESSAGE_LIST.MSG_FFTG_ASK_USER_GAMEMSG);
		
		int PacketSize = 8;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_FFTG_ASK_USER_GAMEMSG);
		Bw.Write (mPlayerInfo.ID_Lobby);
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_ASK_USER_GAMEMSG Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_ASK_USER_GAMEMSG Failed!");
		}
		
		// State 5 is set whether or not the send succeeded; the idle tick does nothing in state 5.
		ServerLoginStatus = 5;
	}
	
	/// <summary>
	/// Asks the server for a random nickname; the MSG_NEW_RANDOM_NAME reply stores it and moves the
	/// state back to 4.
	/// </summary>
	public void SendMessage_AskRandomName ()	// 取隨機玩家
	{
		Debug.Log ("SendMessage_AskRandomName");
		
		int PacketSize = 8;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_NEW_RANDOM_NAME);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_NEW_RANDOM_NAME Index_No=" + mPlayerInfo.ID_Lobby);
		}
		else
		{
			Debug.Log (">>> [S] MSG_NEW_RANDOM_NAME Failed!");
		}
		
		ServerLoginStatus = 5;
		
	}

	
	/// <summary>
	/// Confirms the current nickname with the lobby ID and SN; the reply stores SN and name, sets
	/// state 7 and loads GameMenu.
	/// </summary>
	public void SendMessage_AskRandomName_Sure ()	// 取隨機玩家
	{
		Debug.Log ("SendMessage_AskRandomName_Sure");
		
		// Message number, lobby ID and SN (12 bytes) plus the 42-byte name and 2 padding bytes
		// give 56.
		int PacketSize = 56;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_NEW_RANDOM_NAME_SURE);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		Bw.Write (mPlayerInfo.SN);
		
		byte[] RandomName = new byte[42];
		byte[] tmpName = Encoding.Unicode.GetBytes(mPlayerInfo.NickName);
		// The name is zero-padded to 42 bytes; a nickname encoding to more than 42 bytes makes
		// Array.Copy throw before anything is sent.
		Array.Copy (tmpName, 0, RandomName, 0, tmpName.Length);
		Bw.Write (RandomName);
		Bw.Write ((short)0);
		
		
		memStream.Flush ();
		
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_NEW_RANDOM_NAME_SURE Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_NEW_RANDOM_NAME_SURE Failed!");
		}
		
		ServerLoginStatus = 6;
		
	}

	/// <summary>
	/// Asks for the ranking with the player's current nickname; the reply is
	/// MSG_FFTG_RET_RANK_INFO, and this method leaves the state unchanged.
	/// </summary>
	public void SendMessage_AskRankinfo()
	{
		Debug.Log ("Send Message_Rankinfo");
		// Message number and lobby ID (8 bytes) plus the 42-byte name and 2 padding bytes give 52.
		int PacketSize = 52;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_FFTG_ASK_RANK_INFO);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		
		
		byte[] RandomName = new byte[42];
		byte[] tmpName = Encoding.Unicode.GetBytes(mPlayerInfo.NickName);
		Array.Copy (tmpName, 0, RandomName, 0, tmpName.Length);
		Bw.Write (RandomName);
		Bw.Write ((short)0);
		
		memStream.Flush ();
		
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] SendMessage_Rankinfo");
			return;
		}
		else
		{
			Debug.Log (">>> [S] SendMessage_Rankinfo Failed!");
			return;
		}
		
	}
	
	/// <summary>
	/// Sends the lobby ID, SN and the isNew value, followed by a zero byte and a zero short as
	/// padding, declared as 16 payload bytes.
	/// </summary>
	public void SendMessage_AskNeedScore()
    {
		Debug.Log ("Send Message_NeedScore");
		int PacketSize = 16;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_ASK_NEED_SCORE);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		Bw.Write (mPlayerInfo.SN);
		Bw.Write (mPlayerInfo.isNew);
		Bw.Write ((byte)0);
		Bw.Write ((short)0);
		
		memStream.Flush ();
		
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log("[S] MSG_NEED_SCORE");
			return;
		}
		else
		{
			Debug.Log(">>> [S] MSG_NEED_SCORE Message_NeedScore()  Failed!");
			return;
		}
    }


	/// <summary>
	/// Reports LocalScore for settlement; the MSG_FFTG_RET_SETTLE reply stores the returned
	/// TotalScore and sets state 4.
	/// </summary>
	public void SendMessage_AskSettle()
	{
		Debug.Log ("SendMessage_AskRankInfo");
		int PacketSize = 16;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_FFTG_ASK_SETTLE);

		Bw.Write (mPlayerInfo.ID_Lobby);
		Bw.Write (mPlayerInfo.SN);
		Bw.Write (mPlayerInfo.LocalScore);
		
		
		memStream.Flush ();
		Debug.Log ("*** [ Cline->Server AskSettle] *** mPlayerInfo.PlayerScore:" + mPlayerInfo.LocalScore);
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_FFTG_ASK_SETTLE Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_FFTG_ASK_SETTLE Failed!");
		}
		
		ServerLoginStatus = 6;
	}


	
	/// <summary>
	/// Sends the lobby ID, SN and the chosen weapon number, four 4-byte fields after the size,
	/// declared as 16.
	/// </summary>
	public void SendMessage_BuyWeapon(int WeaponNo)
	{
		Debug.Log ("SendMessage_BuyWeapon");
		int PacketSize = 16;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_BUY_WEAPON);

		Bw.Write (mPlayerInfo.ID_Lobby);
		Bw.Write (mPlayerInfo.SN);
		Bw.Write (WeaponNo);
		
		
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_BUY_WEAPON WeaponNo=" + WeaponNo);
		}
		else
		{
			Debug.Log (">>> [S] MSG_BUY_WEAPON Failed!");
		}
		
		ServerLoginStatus = 6;
	}

	/// <summary>
	/// The payload starts with Sel_GameNo instead of the lobby ID; nine 4-byte fields after the
	/// size give 36.
	/// </summary>
	public void SendMessage_PayCashBuyGold(int paycash, int buygold, int buysilver)
	{
		int PacketSize = 36;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);

		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_PAY_CASH_BUY_GOLD);

		Bw.Write (mArgument.Sel_GameNo);
		Bw.Write (mPlayerInfo.SN);
		Bw.Write (5);		// platform
		Bw.Write (11);		// from
		Bw.Write (paycash);
		Bw.Write (buygold);
		Bw.Write (buysilver);
		Bw.Write (0);		// flags
		
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_PAY_CASH_BUY_GOLD Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_PAY_CASH_BUY_GOLD Failed!");
		}
		
		ServerLoginStatus = 6;
	}

	/// <summary>
	/// Seven 4-byte fields after the size give 28; success comes back as
	/// MSG_FFTG_PAY_CASH_BUY_SONG_SUCCESS with the updated song list.
	/// </summary>
	public void SendMessage_PayCashBuySong(int paycash, int BuySongNum)
	{
		int PacketSize = 28;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_FFTG_PAY_CASH_BUY_SONG);
		
		Bw.Write (mArgument.Sel_GameNo);
		Bw.Write (mPlayerInfo.SN);
		Bw.Write (5);		        // platform
		Bw.Write (11);		      // from
		Bw.Write (paycash);
		Bw.Write (BuySongNum);
		
    memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_FFTG_PAY_CASH_BUY_SONG Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_FFTG_PAY_CASH_BUY_SONG Failed!");
		}
		
		ServerLoginStatus = 6;
	}
	
	/// <summary>
	/// Carries no player ID: the message number, a one-byte boolean and three padding bytes make up
	/// the 8 declared bytes.
	/// </summary>
	public void SendMessage_FB_Page_Like(bool isLike)
	{
		Debug.Log ("SendMessage_FB_Page_Like");

		int PacketSize = 8;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_ASK_FACEBOOK_PAGE_LIKE);
		
		Bw.Write (isLike);

		Bw.Write ((byte)0);
		Bw.Write ((short)0);
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_FB_PAGE_LIKE Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_FB_PAGE_LIKE  Failed!");
		}
		
		ServerLoginStatus = 6;

	}

	/// <summary>
	/// Sends only the message number and lobby ID (8 bytes) and sets state 5 whatever the send
	/// result.
	/// </summary>
	public void SendMessage_AskVote()
	{
		Debug.Log ("SendMessage_AskVote");
		int PacketSize = 8;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_ASK_VOTE);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_ASK_VOTE Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_ASK_VOTE Failed!");
		}
		
		ServerLoginStatus = 5;
	}

	/// <summary>
	/// Sends the selected player and Sel_GameNo after the message number, 12 bytes in total.
	/// </summary>
	public void SendMessage_Vote(int SelectPlayer)
	{
		Debug.Log ("SendMessage_Vote");
		int PacketSize = 12;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write((int)SocketDefine.MESSAGE_LIST.MSG_VOTE);
		
		Bw.Write (SelectPlayer);
		Bw.Write (mArgument.Sel_GameNo);
		
		
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_VOTE Sel_Desk_No=");
		}
		else
		{
			Debug.Log (">>> [S] MSG_VOTE Failed!");
		}
		
		ServerLoginStatus = 5;
	}

	/// <summary>
	/// Called from the idle tick in state 1; the accepted reply leads on to the lobby selection.
	/// </summary>
	public void SendMessage_Login_Lobby ()	// 登入
	{
		Debug.Log ("SendMessage_Login_Lobby");
		// 16 bytes of ints, 428 bytes of fixed strings and padding, LoginFunction and four ints
		// (20), two booleans (2), the 42-byte nickname and four ints (16) add up to 524.
		int PacketSize = 524;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_LOGIN);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		Bw.Write (mArgument.Sel_Game);
		Bw.Write (mArgument.Sel_GameNo);
		
		// Each string is UTF-16 in a zero-filled fixed-width field; Array.Copy throws if the
		// encoded text is longer than the field, so only the nickname below is truncated.
		byte[] sID = new byte[42];
		byte[] tmp1 = Encoding.Unicode.GetBytes (mArgument.ARG_UserID);
		Array.Copy (tmp1, 0, sID, 0, tmp1.Length);
		Bw.Write (sID);
		
		byte[] sPW = new byte[42];
		byte[] tmp2 = Encoding.Unicode.GetBytes (mArgument.ARG_UserPassword);
		Array.Copy (tmp2, 0, sPW, 0, tmp2.Length);
		Bw.Write (sPW);
		
		byte[] sMAC = new byte[100];
		byte[] tmp3 = Encoding.Unicode.GetBytes (mArgument.ARG_MacAddress);
		Array.Copy (tmp3, 0, sMAC, 0, tmp3.Length);
		Bw.Write (sMAC);

		byte[] sDVID = new byte[200];
		byte[] tmp7 = Encoding.Unicode.GetBytes (mArgument.ARG_DeviceID);
		Array.Copy (tmp7, 0, sDVID, 0, tmp7.Length);
		Bw.Write (sDVID);
		
		byte[] sFBID = new byte[42];
		byte[] tmp8 = Encoding.Unicode.GetBytes (mArgument.ARG_Facebook_UserID);
		Array.Copy (tmp8, 0, sFBID, 0, tmp8.Length);
		Bw.Write (sFBID);
		// 16 + 42 + 42 + 100 + 200 + 42 = 442 bytes; this short makes 444, a multiple of 4, before
		// the following ints.
		Bw.Write ((short)0);
		
		Bw.Write (mPlayerInfo.LoginFunction); // 姆大版本 Android_Id [ 裝置 ]
		
		Bw.Write (319);		  // IP 由 Server 端取得
		Bw.Write (3);		    // platform IOS
		Bw.Write (0);			  // Language
		Bw.Write (5);		// flags
		Bw.Write (false);
		Bw.Write (false);
		
		byte[] sNickName = new byte[42];
		byte[] tmp10 = Encoding.Unicode.GetBytes (mArgument.ARG_UserNickName);
		// Math.Min cuts a long nickname to its first 42 bytes instead of throwing.
		Array.Copy (tmp10, 0, sNickName, 0, Math.Min (tmp10.Length, sNickName.Length));
		Bw.Write (sNickName);
		
		Bw.Write (0);		// 幾年
		Bw.Write (0);		// 月
		Bw.Write (11);		// 日,       Interface
		Bw.Write (0);		// x
 			
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();

		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_LOGIN Sel_Desk_No=" + Argument.GetInstance ().Sel_Desk);
			return;
		}
		else
		{
			Debug.Log (">>> [S] MSG_LOGIN Failed!");
			return;
		}
		
	}

	/// <summary>
	/// Reads the result code; the error codes open dialogs, an accepted code decodes the player
	/// record and selects a lobby, and any other code changes nothing, leaving the state at 2.
	/// </summary>
	public void ReceMessage_Login_FeedBack_Lobby (BinaryReader Br)	// 登入
	{
		Debug.Log ("ReceMessage_Login_FeedBack_Lobby");
		
		int retu = Br.ReadInt32 ();
		
		Debug.Log ("[R] MSG_LOGIN_FEEDBACK result=" + retu);
		
		byte[] sSNName = new byte[42];
		
		// Receives the second ROLE_MAX × DRESS_MAX block of the reply; reading it keeps the stream
		// positioned for the mission fields that follow.
		int[,] tmpDressStatus = new int[SocketDefine.ROLE_MAX,SocketDefine.DRESS_MAX];
		
		switch (retu)
		{
			case (int)SocketDefine.RETURN_LIST_LOBBY.RET_STATUS_ERROR:
			Debug.LogError ("[R] MSG_LOGIN_FEEDBACK RET_STATUS_ERROR");
			
			GameObject mErrMsg = GameObject.Find ("MessageBox");
			mErrMsg.GetComponent<ErrMsg> ().ErrorMsgShow ("登入失敗[RET_STATUS_ERROR]，無法繼續遊戲！",
			                                              true, ErrMsg.ErrorState.QUIT_GAME);
			
			break;


	
		case (int)SocketDefine.RETURN_LIST_LOBBY.RET_MEMBER_LOCK:
			Debug.LogError ("[R] MSG_LOGIN_FEEDBACK RET_MEMBER_LOCK");

			GameObject mErrMsg2 = GameObject.Find ("MessageBox");
			mErrMsg2.GetComponent<ErrMsg>().ErrorMsgShow("此帳號目前無法進行遊戲，請連絡客服人員！", true, ErrMsg.ErrorState.QUIT_GAME);
			break;
		// The version error opens two dialogs, one through ErrMsg and one through Game_MessageBox,
		// so MessageBox must carry both components.
		case (int)SocketDefine.RETURN_LIST_LOBBY.RET_VERSION_ERROR:
			Debug.LogError("[R] MSG_LOGIN_FEEDBACK RET_VERSION_ERROR");
			
			GameObject mErrMsg3 = GameObject.Find ("MessageBox");
			mErrMsg3.GetComponent<ErrMsg> ().ErrorMsgShow ("版本不符無法進行遊戲", true, ErrMsg.ErrorState.QUIT_GAME);
			
			GameObject mErrMsg4 = GameObject.Find ("MessageBox");
			mErrMsg4.GetComponent<Game_MessageBox>().Open_MessageBox();
			mErrMsg4.GetComponent<Game_MessageBox>().ErrorMsgShow("版本不符無法進行遊戲， 請更新到最新版本！");
			break;
			
		case (int)SocketDefine.RETURN_LIST_LOBBY.RET_ACCOUNT_LOGIN_ALREADY:	// 此帳號已在別處登入
			GameObject mErrMsg5 = GameObject.Find ("MessageBox");
			
			mErrMsg5.GetComponent<Game_MessageBox>().Open_MessageBox();
			mErrMsg5.GetComponent<Game_MessageBox>().ErrorMsgShow("此帳號已在別處登入！");

			break;
		case (int)SocketDefine.RETURN_LIST_LOBBY.RET_ACCEPT:
		case (int)SocketDefine.RETURN_LIST_LOBBY.RET_ACCEPT_NEW_ACCOUNT:
			
			// Both accept codes share the decoding below; only this flag differs, and
			// MSG_LOBBY_READY later uses it to choose state 4 or 7.
			if (retu == (int)SocketDefine.RETURN_LIST_LOBBY.RET_ACCEPT_NEW_ACCOUNT)
			{
				mPlayerInfo.IsNewUserFlag = true;
			}
			else
			{
				mPlayerInfo.IsNewUserFlag = false;
			}
			
			mPlayerInfo.TestUserNo = Br.ReadInt32();
			
			mPlayerInfo.SN = Br.ReadInt32 ();	// serial number
			sSNName = Br.ReadBytes (42);
			mPlayerInfo.NickName = Encoding.Unicode.GetString (sSNName);
			Debug.Log ("[R] MSG_LOGIN_FEEDBACK (Lobby) : RET_ACCEPT SN=[" + mPlayerInfo.SN + "] NickName=[" + mPlayerInfo.NickName + "]");
			
	 		// Padding after the 42-byte name so the following Int32 fields start on a 4-byte
	 		// boundary.
	 		Br.ReadBytes (2);
			
			mPlayerInfo.ConstellationNo = Br.ReadInt32 (); // 星座種類
			mPlayerInfo.Sex = Br.ReadInt32 ();							// 	性別
			mPlayerInfo.Stage_Level = Br.ReadInt32 (); // 段位
			mPlayerInfo.Level = Br.ReadInt32 ();		// 等級
			mPlayerInfo.Exp = Br.ReadInt32 ();		// 經驗值																	
			mPlayerInfo.Role_No = Br.ReadInt32 ();	// 選擇角色																	
			mPlayerInfo.Dress_No = Br.ReadInt32 ();	// 選擇服裝																	
																
			mPlayerInfo.G_money = Br.ReadInt64 ();		// 金幣																	
			mPlayerInfo.S_money = Br.ReadInt64 (); // 消费币	
			mPlayerInfo.money = Br.ReadInt64 ();	// 消费币			
			mPlayerInfo.BonusPoint = Br.ReadInt32 ();// 禮劵
			
			// One signed byte followed by 3 padding bytes keeps the next Int32 aligned.
			mPlayerInfo.Recognize = Br.ReadSByte ();	// 知名度																	
			Br.ReadBytes (3);													  // memory alignment
			mServerWork.GameLobbyNum = Br.ReadInt32 ();	// 	目前遊戲人數	
			
			mPlayerInfo.Game_Play = Br.ReadInt32 ();	// 	已玩場次																 
			mPlayerInfo.Game_Win = Br.ReadInt32 ();	// 	資獲勝場次																
			mPlayerInfo.Game_Lose = Br.ReadInt32 ();	// 	失敗場次															
			 
			mPlayerInfo.Fans_Club_No = Br.ReadInt32();// 我的後援會,　０：沒有							
			mPlayerInfo.Fans_Club_Job	= Br.ReadInt32();// 職務
			mPlayerInfo.Fans_Support_Val = Br.ReadInt32 ();// 支援值															
			
			// Reads one signed byte per role and dress, then one padding byte, before the Int32
			// grid of the same size.
			for (int i = 0;i < SocketDefine.ROLE_MAX;i++)
			{
				for (int j = 0;j < SocketDefine.DRESS_MAX;j++)
				{
					mPlayerInfo.RoleDressStatus [i,j] = Br.ReadSByte ();
				}
			}
			Br.ReadSByte ();					// memory alignment
			
			for (int i = 0;i < SocketDefine.ROLE_MAX;i++)
			{
				for (int j = 0;j < SocketDefine.DRESS_MAX;j++)
				{
					tmpDressStatus [i,j] = Br.ReadInt32 ();
				}
			}
			

			// MissionStatus and MissionFinishTime each take MISSION_MAX single bytes, read in the
			// order the server sends them.
			for (int i = 0;i < SocketDefine.MISSION_MAX;i++) {
				mPlayerInfo.MissionStatus [i] = Br.ReadSByte ();
			}
			mPlayerInfo.JoinMissionNow = Br.ReadInt32 ();
			mPlayerInfo.JoinMissionYear = Br.ReadInt32 ();
			mPlayerInfo.JoinMissionMonth = Br.ReadInt32 ();
			mPlayerInfo.JoinMissionDay = Br.ReadInt32 ();

			mPlayerInfo.CompleteMissionTime = Br.ReadInt32 ();	//該帳號之成就任務完成數量

			for (int i = 0;i < SocketDefine.MISSION_MAX;i++) {
				mPlayerInfo.MissionFinishTime [i] = Br.ReadSByte ();
			}
			mPlayerInfo.GetMissionYear = Br.ReadInt32 ();	// 上一次刷新(成就)日期:西元年
			mPlayerInfo.GetMissionMonth = Br.ReadInt32 ();
			mPlayerInfo.GetMissionDay = Br.ReadInt32 ();
			
			for (int i = 0;i < 4;i++) {
				mPlayerInfo.Day_Mission [i] = Br.ReadSByte ();
			}
			
			for (int i = 0;i < SocketDefine.BADGE_MAX;i++) {
				mPlayerInfo.BadgeNum [i] = Br.ReadSByte ();	// 紀錄各章已領取徽章數量
			}
			
			Br.ReadSByte ();					   // memory alignment
			mServerWork.MachangTAINum = Br.ReadInt16 ();	// 麻將抬編西國數量
			Br.ReadInt16 ();				   // memory alignment
			
			mPlayerInfo.FreeAddMoney_This = Br.ReadInt32 ();	
			mPlayerInfo.FreeAddMoney_Total = Br.ReadInt32 ();
			mServerWork.FreeAddUnderMoney = Br.ReadInt32 ();	// 下限金額
			mServerWork.FreeAddDiaryTotal = Br.ReadInt32 ();
			mServerWork.FreeAddEachTime = Br.ReadInt32 ();
			mServerWork.FreeAddNeedSupportVal = Br.ReadInt32 ();		// 支援點為
			mServerWork.SupportVal_To_GamePoint = Br.ReadInt32 ();		// 支援點換遊戲點
			mServerWork.MiniGameTicket_Cost = Br.ReadInt32 ();
			
			Br.ReadInt16 ();	 								// memory alignment
			Br.ReadInt16 ();	 
			Br.ReadInt16 ();	 
			Br.ReadBytes (2);	// memory alignment
			
			mPlayerInfo.OnLineTime = Br.ReadInt32 ();	// 線上時間
			Br.ReadInt16 ();									// memory alignment
			mPlayerInfo.BorrowDeskChannel = Br.ReadSByte ();// 借位房间號
			mPlayerInfo.BorrowDeskLobbyNo = Br.ReadSByte ();
			mPlayerInfo.BorrowDeskNo = Br.ReadSByte ();
			Br.ReadSByte ();				// memory alignment
			
			
			// The short and the 4 bytes after it are read only to reach the end of the reply.
			short size = Br.ReadInt16 ();
			Br.ReadBytes (4);
			
			
			// Major_Status 1 is what the MSG_SET_ID and MSG_LOGIN_FEEDBACK handlers require.
			Major_Status = 1;

			Channel_Login_Status_Game = 11;
			// The lobby selection goes out before the state moves to 3; state 3 has no idle step,
			// so the flow continues only when MSG_LOBBY_READY arrives.
			SendMessage_Sel_Lobby();
			
			ServerLoginStatus = 3;	// 繼續讀取 Lobby 資料
			break;
		}
	}
	
	/// <summary>
	/// Returns Unity's SystemInfo.deviceUniqueIdentifier, which Start stores as the MAC address
	/// argument for MSG_LOGIN.
	/// </summary>
	public string GetDeviceUniqueIdentifier()
	{
		Debug.Log ("GetDeviceUniqueIdentifier");
		
		string DeviceID = string.Empty;
		
		DeviceID = SystemInfo.deviceUniqueIdentifier;
		
		return DeviceID;
	}

	/// <summary>
	/// Unity calls OnApplicationQuit before OnDisable and OnDestroy, so this logout is queued while
	/// the socket is still open.
	/// </summary>
	void OnApplicationQuit()
	{
		Debug.Log("SendMessage_Logout");
		
		int PacketSize = 8;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_LOGOUT);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_LOGOUT Sel_Desk_No=");
			return;
		}
		else
		{
			Debug.Log (">>> [S] MSG_LOGOUT  Failed!");
			return;
		}
		
	}

	/// <summary>
	/// Also runs whenever the component is disabled, not only on quit, and sends the same
	/// MSG_LOGOUT packet with the current lobby ID.
	/// </summary>
	void OnDisable()
	{
		Debug.Log("OnDisable");
		
		int PacketSize = 8;
		
		MemoryStream memStream = new MemoryStream ();
		BinaryWriter Bw = new BinaryWriter (memStream);
		
		// MakeHeader (int size,int funcID,int receiptID)
		
		Bw.Write (0);
		Bw.Write (PacketSize);
		
		Bw.Write ((int)SocketDefine.MESSAGE_LIST.MSG_LOGOUT);
		
		Bw.Write (mPlayerInfo.ID_Lobby);
		
		memStream.Flush ();
		
		byte[] Buff = memStream.ToArray ();
		
		if (JFSocket.GetInstance ().SendMessage (Buff))
		{
			Debug.Log ("[S] MSG_LOGOUT Sel_Desk_No=");
			return;
		}
		else
		{
			Debug.Log (">>> [S] MSG_LOGOUT  Failed!");
			return;
		}
	}
}
