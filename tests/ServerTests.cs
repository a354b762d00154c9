using System;
using System.IO;
using System.Linq;
using System.Net;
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
		Assert.Equal(Enumerable.Range(0, 30).Select(i => i < 10 ? 1 : 0), SQL_PlayerInfo.GetInstance().Player_PaySong);
		Assert.True(Game.RunUntil(() => GameData.GetInstance().SongLockFlag[10]));
		Assert.False(GameData.GetInstance().SongLockFlag[9]);
		int sn = SQL_PlayerInfo.GetInstance().SN;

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
		byte[] login = new byte[532];
		BitConverter.GetBytes(524).CopyTo(login, 4);
		BitConverter.GetBytes(4).CopyTo(login, 8);
		Encoding.Unicode.GetBytes("2002").CopyTo(login, 8 + 400);
		first.GetStream().Write(login);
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
		Assert.Equal(2, SQL_PlayerInfo.GetInstance().RankPackageCount);
		Text[] names = GameObject.Find("Ranking").GetComponent<GameRankControl>().RankName;
		Assert.Equal("MyNickName", names[0].text.TrimEnd('\0'));
		Assert.Equal("Name2004", names[1].text.TrimEnd('\0'));
		Assert.False(GameObject.Find("Ranking").GetComponent<GameRankControl>().RankPlane[0].activeSelf);
		Assert.True(GameObject.Find("Ranking").GetComponent<GameRankControl>().RankPlane[1].activeSelf);
	}
}

// JFSocket splits what it reads into messages: a message split across reads, and two in one read.
public class FramingTests
{
	[Fact]
	public void SplitAndJoinedMessagesArriveWhole()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 10116);
		listener.Start();
		try
		{
			JFSocket.ServerURL = "127.0.0.1";
			Game.Start("TitleMenu");
			JFSocket socket = JFSocket.GetInstance();
			NetworkStream stream = listener.AcceptTcpClient().GetStream();
			byte[] setId = Message(3, 7);
			stream.Write(setId, 0, 5);
			stream.Flush();
			Thread.Sleep(100);
			stream.Write(setId, 5, setId.Length - 5);
			Thread.Sleep(100);
			stream.Write(Message(35, 1).Concat(Message(412, 2, 3)).ToArray());
			Thread.Sleep(200);
			Assert.Equal(3, socket.ReadBufGameNo);
			Assert.Equal(new byte[] { 3, 0, 0, 0, 7, 0, 0, 0 }, socket.ReadBufGame[0]);
			Assert.Equal(35, BitConverter.ToInt32(socket.ReadBufGame[1], 0));
			Assert.Equal(new byte[] { 156, 1, 0, 0, 2, 0, 0, 0, 3, 0, 0, 0 }, socket.ReadBufGame[2]);
		}
		finally
		{
			listener.Stop();
		}
	}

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
