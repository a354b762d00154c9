/*
 * Runs the login, menu, store, play, result and ranking flows against a GameServer on port 10116,
 * with JFSocket pointed at 127.0.0.1. Login sets the login mode and Facebook fields on
 * SQL_PlayerInfo and loads the Loading scene. ToMenu and Menu build on Login to reach the menu and
 * press its buttons by message. FramingTests runs its own TcpListener on the same port and feeds
 * JFSocket hand-built frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test gets a new game server stand-in on the game's port.
public class ServerTests : IDisposable
{
	readonly GameServer server;

	public ServerTests()
	{
		server = new GameServer(10116);
		// xUnit builds a new instance for each test, so each test starts its own server.
		// IsBackground stops a Serve loop that never returns from keeping the process open.
		new Thread(server.Serve) { IsBackground = true }.Start();
		JFSocket.ServerURL = "127.0.0.1";
	}

	public void Dispose()
	{
		Game.Start("TitleMenu");
		server.Stop();
	}

	public static void Login(string facebookUser)
	{
		Game.Start("TitleMenu");
		// -1 selects quick login and 1 selects Facebook login. With no user, the ID is empty and
		// the name is plain "Name".
		SQL_PlayerInfo.GetInstance().LoginFunction = facebookUser == null ? -1 : 1;
		SQL_PlayerInfo.GetInstance().Facebook_UserID = facebookUser ?? "";
		SQL_PlayerInfo.GetInstance().Facebook_UserName = "Name" + facebookUser;
		Application.LoadLevel("Loading");
	}

	[Fact]
	public void QuickLoginReachesTheMenuAndTheSameDeviceIsTheSamePlayer()
	{
		Login(null);
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu"));
		Assert.True(SQL_PlayerInfo.GetInstance().IsNewUserFlag);
		// A new quick-login player owns the first 10 of 30 songs, so song index 10 is locked and
		// index 9 is not.
		Assert.Equal(Enumerable.Range(0, 30).Select(i => i < 10 ? 1 : 0), SQL_PlayerInfo.GetInstance().Player_PaySong);
		Assert.True(Game.RunUntil(() => GameData.GetInstance().SongLockFlag[10]));
		Assert.False(GameData.GetInstance().SongLockFlag[9]);
		int sn = SQL_PlayerInfo.GetInstance().SN;

		// Logging in again from the same device gets the same SN and the name the server holds.
		// Names are compared after trailing NUL characters are trimmed.
		Login(null);
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu"));
		Assert.False(SQL_PlayerInfo.GetInstance().IsNewUserFlag);
		Assert.Equal(sn, SQL_PlayerInfo.GetInstance().SN);
		Assert.Equal("MyNickName", SQL_PlayerInfo.GetInstance().NickName.TrimEnd('\0'));
	}

	[Fact]
	public void NewFacebookPlayerPicksANameThenReachesTheMenu()
	{
		Login("2001");
		// A new Facebook player is offered the Facebook name, Rename swaps it for another, and
		// Decide keeps whatever is shown.
		Assert.True(Game.RunUntil(() => Game.Find<Text>("Text_RandName") != null));
		Assert.Equal("Name2001", Game.Find<Text>("Text_RandName").text.TrimEnd('\0'));
		GameObject.Find("LoadingProc").SendMessage("Button_Rename");
		Assert.True(Game.RunUntil(() => Game.Find<Text>("Text_RandName").text.TrimEnd('\0') != "Name2001"));
		string name = Game.Find<Text>("Text_RandName").text;
		GameObject.Find("LoadingProc").SendMessage("Button_Decide");
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu"));
		Assert.Equal(name, SQL_PlayerInfo.GetInstance().NickName);
	}

	[Fact]
	public void ASecondLoginOfTheSameAccountGetsTheBox()
	{
		TcpClient first = new TcpClient("127.0.0.1", 10116);
		// A hand-built 532-byte frame. The int at offset 4 is 524, the byte count after the 8-byte
		// header as in FramingTests.Message. The first body int is 4, and "2002" sits in UTF-16 at
		// offset 408.
		byte[] login = new byte[532];
		BitConverter.GetBytes(524).CopyTo(login, 4);
		BitConverter.GetBytes(4).CopyTo(login, 8);
		Encoding.Unicode.GetBytes("2002").CopyTo(login, 8 + 400);
		first.GetStream().Write(login);
		// The pause gives the server time to record the first session before the game logs in with
		// the same ID and gets the error box.
		Thread.Sleep(200);
		Login("2002");
		Assert.True(Game.RunUntil(() => Game.Find<Text>("Text_Error") != null));
		Assert.Equal("此帳號已在別處登入！", Game.Find<Text>("Text_Error").text);
		first.Close();
	}

	[Fact]
	public void RankingDataEnablesTheStoreAndTheRankingListsThePlayers()
	{
		Login(null);
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu"));
		Game.Run(0.02f);
		// The store button starts disabled in the menu and turns on once ranking data has arrived,
		// which ToMenu waits for.
		Assert.False(Game.Find<Button>("Button_Store").interactable);
		Assert.True(Game.RunUntil(() => Game.Find<Button>("Button_Store").interactable));
		Login("2004");
		Assert.True(Game.RunUntil(() => GameObject.Find("CreatNamePanel") != null));
		GameObject.Find("LoadingProc").SendMessage("Button_Decide");
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu"));
		Assert.True(Game.RunUntil(() => Game.Find<Button>("Button_Store").interactable));
		GameObject.Find("GameMenu").SendMessage("Button_Ranking");
		Assert.True(Game.RunUntil(() => Game.Scene == "Ranking"));
		Game.Run(0.02f);
		// By now two accounts exist, the quick-login one and 2004, and only the second row, the
		// logged-in 2004, shows its plane.
		Assert.Equal(2, SQL_PlayerInfo.GetInstance().RankPackageCount);
		Text[] names = GameObject.Find("Ranking").GetComponent<GameRankControl>().RankName;
		Assert.Equal("MyNickName", names[0].text.TrimEnd('\0'));
		Assert.Equal("Name2004", names[1].text.TrimEnd('\0'));
		Assert.False(GameObject.Find("Ranking").GetComponent<GameRankControl>().RankPlane[0].activeSelf);
		Assert.True(GameObject.Find("Ranking").GetComponent<GameRankControl>().RankPlane[1].activeSelf);
	}

	/// <summary>
	/// Sends the message to the GameMenu object and gives it 0.1 of run time to react.
	/// </summary>
	static void Menu(string message, object value = null)
	{
		GameObject.Find("GameMenu").SendMessage(message, value);
		Game.Run(0.1f);
	}

	static void ToMenu()
	{
		Login(null);
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu"));
		Assert.True(Game.RunUntil(() => Game.Find<Button>("Button_Store").interactable));
	}

	[Fact]
	public void SongSelectLeadsToPreload()
	{
		ToMenu();
		Menu("Button_SongNum", 11);
		// Song 11 is refused with the error sound, and the menu stays at status 0.
		Assert.Equal("SE_M_Error", Game.Find<AudioSource>("Once Audio").clip.name);
		Assert.Equal(0, GameMenu.GameMenu_Status);
		Menu("Button_SongNum", 2);
		Assert.NotNull(GameObject.Find("Panel_Difficult"));
		Menu("Button_MenuRetrun");
		Assert.Null(GameObject.Find("Panel_Difficult"));
		Assert.NotNull(GameObject.Find("Panel_Song"));
		Menu("Button_SongNum", 2);
		Menu("Button_Diffcult", 3);
		Assert.True(Game.RunUntil(() => Game.Scene == "MainGame"));
		Assert.Equal("Song 2", GameData.GetInstance().SongName);
		Assert.Equal(3, GameData.GetInstance().Difficult);
	}

	[Fact]
	public void TheStoreShowsTheSongsAndAnUnpaidPurchaseCloses()
	{
		ToMenu();
		Menu("Button_Store");
		// Each count is two digits with _1 as the ones digit, so the store shows 30 songs and 10
		// owned.
		Assert.Equal(new[] { "number05_0", "number05_3", "number05_0", "number05_1" }, new[] { "MusicMax_1", "MusicMax_2", "PlayerMusicNum_1", "PlayerMusicNum_2" }.Select(n => Game.Find<Image>(n).sprite.name));
		Menu("Button_product", 0);
		Assert.NotNull(GameObject.Find("Panel_Buy"));
		// With Billing's paid field left false, Yes hides the background and the camera. No brings
		// them back with the store still open at status 5.
		Menu("Button_Yes");
		Assert.Null(GameObject.Find("MessageBoxBackground"));
		Assert.Null(GameObject.Find("Main Camera"));
		Menu("Button_No");
		Assert.Null(GameObject.Find("Panel_Buy"));
		Assert.NotNull(GameObject.Find("Main Camera"));
		Assert.NotNull(GameObject.Find("Panel_Store"));
		Assert.Equal(5, GameMenu.GameMenu_Status);
	}

	[Fact]
	public void APaidPurchaseOpensTwentyMoreSongs()
	{
		FieldInfo paid = typeof(Billing).GetField("paid", BindingFlags.NonPublic | BindingFlags.Static);
		// Reflection is used because the field is private and static. The finally block sets it
		// back so later tests see false.
		paid.SetValue(null, true);
		try
		{
			ToMenu();
			Menu("Button_Store");
			Menu("Button_product", 0);
			Menu("Button_Yes");
			Assert.True(Game.RunUntil(() => SQL_PlayerInfo.GetInstance().Player_PaySong.All(p => p == 1)));
			Assert.True(Game.RunUntil(() => !GameData.GetInstance().SongLockFlag[29]));
			Game.Run(0.1f);
			// Song 19 goes straight to MainGame with no Button_Diffcult message, and Difficult
			// reads 4 there.
			Menu("Button_SongNum", 19);
			Assert.True(Game.RunUntil(() => Game.Scene == "MainGame"));
			Assert.Equal(4, GameData.GetInstance().Difficult);
		}
		finally
		{
			paid.SetValue(null, false);
		}
	}

	[Fact]
	public void AutoPlayReachesTheResultAndTheRankingAndASecondSongStartsFresh()
	{
		ToMenu();
		Menu("Button_SongNum", 3);
		Menu("Button_Diffcult", 2);
		Assert.True(Game.RunUntil(() => Game.Scene == "MainGame"));
		Assert.Equal(3, GameData.GetInstance().SongData[0, 15]);
		Game.Run(0.1f);
		// After one A press, the song runs on to GameResult with no more input.
		Input.PressKey(KeyCode.A);
		Assert.True(Game.RunUntil(() => Game.Scene == "GameResult"));
		Assert.Equal(6, GameData.GetInstance().PlayerHit);
		Assert.Equal(6, GameData.GetInstance().PlayerCombo_Max);
		// Six hits give 357, shown with Score_1 as the ones digit: 7, 5, 3.
		Assert.Equal(357, SQL_PlayerInfo.GetInstance().TotalScore);
		Assert.True(Game.RunUntil(() => Game.Find<Button>("Button_ResultCheck").interactable));
		Assert.Equal(new[] { "number04_7", "number04_5", "number04_3" }, new[] { "Score_1", "Score_2", "Score_3" }.Select(n => Game.Find<SpriteRenderer>(n).sprite.name));
		Assert.Equal("number02_6", Game.Find<SpriteRenderer>("HighestCombo_1").sprite.name);
		Assert.Equal("number02_1", Game.Find<SpriteRenderer>("HitPercent_4").sprite.name);
		Assert.Equal("HitPercent_Rank4", Game.Find<SpriteRenderer>("HitPercent_Rank").sprite.name);
		Assert.Equal(1f, Game.Find<Slider>("Slider").value);
		GameObject.Find("GameResult").SendMessage("Button_ResultCheck");
		Assert.True(Game.RunUntil(() => Game.Scene == "Ranking"));
		Game.Run(0.02f);
		GameRankControl rank = GameObject.Find("Ranking").GetComponent<GameRankControl>();
		// The settled 357 heads the ranking, on the player's own row.
		Assert.Equal("357", rank.RankTotalScore[0].text);
		Assert.True(rank.RankPlane[0].activeSelf);
		GameObject.Find("Ranking").SendMessage("Button_RankCheck");
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu"));
		Game.Run(0.1f);
		Menu("Button_SongNum", 1);
		Menu("Button_Diffcult", 1);
		Assert.True(Game.RunUntil(() => Game.Scene == "MainGame"));
		// The next song starts from score 0, and HitMax[0] reads 4 for song 1 on difficulty 1.
		Assert.Equal(0, GameData.GetInstance().PlayerScore);
		Assert.Equal(4, GameData.GetInstance().HitMax[0]);
	}

	[Fact]
	public void TheSendsNoScreenCallsKeepTheStreamInStep()
	{
		ToMenu();
		SocketNetwork network = Game.Find<SocketNetwork>("GameLoading");
		// Waiting for the rank and settle replies after these six sends checks that the stream
		// still lines up for the replies.
		network.SendMessage_Vote(2);
		network.SendMessage_AskVote();
		network.SendMessage_FB_Page_Like(true);
		network.SendMessage_PayCashBuyGold(30, 100, 0);
		network.SendMessage_Receipt(4);
		network.SendMessage_BuyWeapon(1);
		SQL_PlayerInfo.GetInstance().GetRankDataFlag = false;
		network.SendMessage_AskRankinfo();
		Assert.True(Game.RunUntil(() => SQL_PlayerInfo.GetInstance().GetRankDataFlag));
		network.SendMessage_AskNeedScore();
		SQL_PlayerInfo.GetInstance().LocalScore = 7;
		network.SendMessage_AskSettle();
		Assert.True(Game.RunUntil(() => SQL_PlayerInfo.GetInstance().GetReslutDataFlag));
		Assert.Equal(7, SQL_PlayerInfo.GetInstance().TotalScore);
	}

	[Fact]
	public void TheWheelWrapsAndSnapsToTheNearestSlot()
	{
		ToMenu();
		GameObject wheel = GameObject.Find("Music_UI");
		GameMenu.SelectCount = 29;
		GameObject.Find("Button_SelectMenu").SendMessage("Button_Right");
		Assert.Equal(0, GameMenu.SelectCount);
		GameObject.Find("Button_SelectMenu").SendMessage("Button_Left");
		Assert.Equal(29, GameMenu.SelectCount);
		// The 30 slots are 12 degrees apart, so slot 29 sits at 29 * 12 = 348.
		Assert.Equal(348f, wheel.transform.localEulerAngles.y);
		GameMenu menu = GameObject.Find("GameMenu").GetComponent<GameMenu>();
		float[] angles = { 17f, 18f, 355f, 100f };
		// MenuCenter snaps to the nearest slot. 17 / 12 ≈ 1.42 gives 1, 18 / 12 = 1.5 rounds up to
		// 2, 355 is nearer 360 and wraps to 0, and 100 gives 8.
		int[] slots = { 1, 2, 0, 8 };
		for (int i = 0; i < angles.Length; i++)
		{
			wheel.transform.rotation = Quaternion.Euler(0, angles[i], 0);
			menu.MenuCenter();
			Assert.Equal(slots[i], GameMenu.SelectCount);
		}
	}

	[Fact]
	public void TheListAndTheClickListener()
	{
		ToMenu();
		GameObject list = GameObject.Find("List");
		Assert.NotNull(Game.Find<Button>("Item3"));
		list.SendMessage("UpdateListItem", 3);
		// After UpdateListItem with 3, the first three children are named 0, 1 and 2.
		Assert.Equal(new[] { "0", "1", "2" }, Enumerable.Range(0, 3).Select(i => list.transform.GetChild(i).name));
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		GameObject.Find("Button_SongNum01").SendMessage("OnPointerClick");
		Console.SetOut(console);
		Assert.Contains("DoSomeThings", log.ToString());
	}
}

// JFSocket splits what it reads into messages: a message split across reads, and two in one read.
public class FramingTests
{
	[Fact]
	public void SplitAndJoinedMessagesArriveWhole()
	{
		// Listens on the game port itself in place of GameServer, so the test controls exactly
		// which bytes arrive.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 10116);
		listener.Start();
		try
		{
			JFSocket.ServerURL = "127.0.0.1";
			Game.Start("TitleMenu");
			JFSocket socket = JFSocket.GetInstance();
			NetworkStream stream = listener.AcceptTcpClient().GetStream();
			byte[] setId = Message(3, 7);
			// The first write stops inside the length field at bytes 4 to 7, so the header is
			// split across reads.
			stream.Write(setId, 0, 5);
			stream.Flush();
			Thread.Sleep(100);
			stream.Write(setId, 5, setId.Length - 5);
			Thread.Sleep(100);
			// Two messages in one write must still come out as two.
			stream.Write(Message(35, 1).Concat(Message(412, 2, 3)).ToArray());
			Thread.Sleep(200);
			Assert.Equal(3, socket.ReadBufGameNo);
			Assert.Equal(new byte[] { 3, 0, 0, 0, 7, 0, 0, 0 }, socket.ReadBufGame[0]);
			Assert.Equal(35, BitConverter.ToInt32(socket.ReadBufGame[1], 0));
			// Each stored message is its body without the 8-byte header, and 412 reads back
			// little-endian as 156 + 1 * 256.
			Assert.Equal(new byte[] { 156, 1, 0, 0, 2, 0, 0, 0, 3, 0, 0, 0 }, socket.ReadBufGame[2]);
		}
		finally
		{
			listener.Stop();
		}
	}

	/// <summary>
	/// Builds a frame as int 0, the body length in bytes, then the ints, all little-endian.
	/// Message(3, 7) gives 0, 8, 3, 7 in 16 bytes.
	/// </summary>
	static byte[] Message(params int[] payload)
	{
		MemoryStream message = new MemoryStream();
		BinaryWriter w = new BinaryWriter(message);
		w.Write(0);
		w.Write(payload.Length * 4);
		foreach (int value in payload)
		{
			w.Write(value);
		}
		return message.ToArray();
	}
}
