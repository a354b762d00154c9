/*
 * Checks the title scene's start state, the offline box shown when network reachability is off,
 * and quick login with nothing listening at 127.0.0.1. It also checks Facebook login driven by the
 * FB_USER variable, and the start and exit buttons. Reachability and FB_USER are put back in
 * finally blocks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleStartsWithMusicAndLoginButtons()
	{
		Game.Start("TitleMenu");
		Game.Run(0.1f);
		Assert.True(GameObject.Find("VoiceProcess").GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(GameObject.Find("Button_Login_Fast"));
		Assert.NotNull(GameObject.Find("Button_Login_Facebook"));
		Assert.Null(GameObject.Find("MessageBoxBackground"));
	}

	[Fact]
	public void TitleWithNoNetworkShowsTheOfflineBoxAndNoLogin()
	{
		NetworkReachability machine = Application.internetReachability;
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			Game.Start("TitleMenu");
			Game.Run(0.1f);
			Assert.NotNull(GameObject.Find("MessageBoxBackground"));
			Assert.Equal("無網路連線", Game.Find<Text>("Label_ErrorText").text);
			Assert.Null(GameObject.Find("Button_Login_Fast"));
			Assert.Null(GameObject.Find("Button_Login_Facebook"));
		}
		finally
		{
			Application.internetReachability = machine;
		}
	}

	[Fact]
	public void QuickLoginWithNoServerShowsTheBoxAndQuits()
	{
		// Nothing is started on this address here, so the connection attempt made from Loading is
		// expected to fail.
		JFSocket.ServerURL = "127.0.0.1";
		Game.Start("TitleMenu");
		Game.Run(0.1f);
		GameObject.Find("TitleMenuControl").SendMessage("Button_Login_Fast");
		Assert.True(Game.RunUntil(() => Game.Scene == "Loading", 3f));
		Assert.Equal(-1, SQL_PlayerInfo.GetInstance().LoginFunction);
		Assert.True(Game.RunUntil(() => Game.Find<Text>("Text_Error") != null, 3f));
		Assert.Equal("網路中斷，無法繼續遊戲！", Game.Find<Text>("Text_Error").text);
		// The loading label keeps its loading text behind the error box.
		Assert.StartsWith("連線中", Game.Find<Text>("Label_Loading").text);
		Game.Run(4f);
		Assert.True(Engine.IsRunning);
		// The game is still running 4 after the error and quits by itself within the next 2.
		Assert.True(Game.RunUntil(() => !Engine.IsRunning, 2f));
	}

	[Fact]
	public void FacebookLoginFetchesTheNameThenLoads()
	{
		// Read as ID:name, as the asserts below show.
		Environment.SetEnvironmentVariable("FB_USER", "1001:Amy");
		try
		{
			Game.Start("TitleMenu");
			Game.Run(0.1f);
			GameObject.Find("TitleMenuControl").SendMessage("Button_Login_Facebook");
			// Checked right after the message, before any frame runs.
			Assert.Equal("Amy", SQL_PlayerInfo.GetInstance().Facebook_UserName);
			Assert.Equal("1001", SQL_PlayerInfo.GetInstance().Facebook_UserID);
			Assert.Equal(1, SQL_PlayerInfo.GetInstance().LoginFunction);
			Assert.True(Game.RunUntil(() => Game.Scene == "Loading", 3f));
		}
		finally
		{
			Environment.SetEnvironmentVariable("FB_USER", null);
		}
	}

	[Fact]
	public void FacebookLoginWithoutAUserSaysItCannot()
	{
		Game.Start("TitleMenu");
		Game.Run(0.1f);
		GameObject.Find("TitleMenuControl").SendMessage("Button_Login_Facebook");
		Assert.Equal("無法使用Facebook登入", Game.Find<Text>("Label_FacebookMSGText").text);
		// Without FB_USER the login is refused, buttonFlag is cleared and the title scene stays.
		Assert.False(GameObject.Find("TitleMenuControl").GetComponent<TitleMenuControl>().buttonFlag);
		Game.Run(2f);
		Assert.Equal("TitleMenu", Game.Scene);
	}

	[Fact]
	public void ExitQuitsAndStartGoesToLoading()
	{
		Game.Start("TitleMenu");
		Game.Run(0.1f);
		// StartGame reacts on mouse up, and Exit on mouse down.
		GameObject.Find("Button_StartGame").SendMessage("OnMouseUp");
		Assert.True(Game.RunUntil(() => Game.Scene == "Loading", 0.1f));
		Game.Start("TitleMenu");
		Game.Run(0.1f);
		GameObject.Find("Button_Exit").SendMessage("OnMouseDown");
		Game.Run(0.05f);
		Assert.False(Engine.IsRunning);
	}
}
