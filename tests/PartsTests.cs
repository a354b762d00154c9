/*
 * Exercises, without a scene to start them, the UDP parts (the doll's g-sensor feed and the remote
 * app's pairing), the query-string parser, camera letterboxing and several small components.
 * Socket tests send real datagrams on the loopback address and poll with WaitFor, because the
 * parts read on their own threads. Close tears a part down and proves its ports were released, so
 * a later test can call GetInstance again. Scene tests rely on Game.Start to reset the shared
 * engine and static game state first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Parts that no scene starts, and the small components.
public class PartsTests
{
	/// <summary>
	/// Debug.Log in the stubs writes with Console.WriteLine, so swapping Console.Out captures the
	/// log; the finally block restores the real writer even when the action throws.
	/// </summary>
	static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	static void WaitFor(Func<bool> done)
	{
		// Polls at most 100 times, 20 ms apart, about 2 s in all; on timeout it returns quietly
		// and the assertion that follows reports the failure.
		for (int i = 0; i < 100 && !done(); i++)
		{
			System.Threading.Thread.Sleep(20);
		}
	}

	static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	// Closes the part's sockets, checks that its ports are free, and drops the instance.
	static void Close<T>(T part, params int[] ports)
	{
		typeof(T).GetMethod("Closed").Invoke(part, null);
		System.Threading.Thread.Sleep(100);
		foreach (int port in ports)
		{
			// Constructing a UdpClient on a port binds it and throws a SocketException if the port
			// is still held, so this fails the test when Closed left a socket open.
			new UdpClient(port).Close();
		}
		// Clearing the static singleton makes the next GetInstance build new sockets instead of
		// returning the closed part.
		typeof(T).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void TheDollsGsensorLinesMoveDollVector()
	{
		JFSocket_UDP doll = JFSocket_UDP.GetInstance();
		using (UdpClient device = new UdpClient())
		{
			byte[] line = Encoding.ASCII.GetBytes("gsensor 1 0.1 1.000 -2.000 0 0");
			device.Send(line, line.Length, "127.0.0.1", 11000);
			WaitFor(() => doll.DollVector.x != 0);
			Assert.Equal(new Vector3(15, 30, 0), doll.DollVector);
			Assert.True(doll.DollVector_Flag);
			byte[] two = Encoding.ASCII.GetBytes("gsensor 1 0.1 1.000 -2.000 0 0 gsensor 1 0.1 3.000 -4.000 0 0");
			device.Send(two, two.Length, "127.0.0.1", 11000);
			// The second datagram holds two gsensor lines; the expected (45, 60, 0) fits the later
			// reading, not the earlier one.
			WaitFor(() => doll.DollVector.x == 45);
		}
		Assert.Equal(new Vector3(45, 60, 0), doll.DollVector);
		Close(doll, 11000);
	}

	[Fact]
	public void TheRemoteAppPairsThenMovesMoveVector()
	{
		JFSocket_Remote remote = JFSocket_Remote.GetInstance();
		// DefaultThreadCurrentCulture applies to threads with no culture of their own, so the part
		// parses its data under a culture whose decimal separator is a comma.
		CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
		using (UdpClient app = new UdpClient())
		{
			app.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			// The answers come back to this address and port; ReuseAddress lets the test bind it
			// again in later runs.
			app.Client.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 12341));
			// With a 3000 ms timeout, Receive throws if an answer never comes instead of hanging
			// the test run.
			app.Client.ReceiveTimeout = 3000;
			IPEndPoint from = null;
			// Each message pairs, by index, with the answer expected back, in this order: search,
			// remote, check.
			string[] says = { "D2_Search:app", "D2_Remote:app", "D2_Check:app" };
			string[] answers = { "D2_Server:打小人", "D2_Accepte:1", "D2_Link:1:2" };
			for (int i = 0; i < 3; i++)
			{
				System.Threading.Thread.Sleep(50);
				byte[] say = Encoding.ASCII.GetBytes(says[i]);
				app.Send(say, say.Length, "127.0.0.1", 12340);
				Assert.Equal(answers[i], Encoding.UTF8.GetString(app.Receive(ref from)));
			}
			System.Threading.Thread.Sleep(50);
			byte[] data = Encoding.ASCII.GetBytes("D2_Data:1:2:3:4.5:6");
			app.Send(data, data.Length, "127.0.0.1", 12340);
			WaitFor(() => remote.moveVector.y != 0);
		}
		// Reset to null so later tests run under the process's own culture.
		CultureInfo.DefaultThreadCurrentCulture = null;
		Assert.Equal(new Vector3(1.5f, 6, 0), remote.moveVector);
		Assert.True(remote.moveVector_Flag);
		Close(remote, 12340, 12341);
	}

	[Fact]
	public void TheRemoteStillReadsWhenItsSendPortIsTaken()
	{
		// Frees both ports from any earlier instance before this test holds 12341 itself.
		Close(JFSocket_Remote.GetInstance(), 12340, 12341);
		// With 12341 held, the part cannot bind its send port, yet it should still receive on
		// 12340.
		using (UdpClient taken = new UdpClient(12341))
		using (UdpClient app = new UdpClient())
		{
			JFSocket_Remote remote = JFSocket_Remote.GetInstance();
			foreach (string say in new[] { "D2_Search:app", "D2_Check:app" })
			{
				// Set to 9 before each message; the part's reset to 0 on receipt is what WaitFor
				// polls for.
				SocketNetwork.RemoteDataDelay = 9f;
				byte[] bytes = Encoding.ASCII.GetBytes(say);
				app.Send(bytes, bytes.Length, "127.0.0.1", 12340);
				WaitFor(() => SocketNetwork.RemoteDataDelay == 0f);
				Assert.Equal(0f, SocketNetwork.RemoteDataDelay);
			}
			Close(remote, 12340);
		}
	}

	[Fact]
	public void ParseQueryStringUnescapesThePairs()
	{
		// Expected: %20 decodes to a space, and so does +.
		var pairs = SocketNetwork.ParseQueryString("http://game.example/pay?order=A%2012&user=Amy+Lee");
		Assert.Equal("A 12", pairs["order"]);
		Assert.Equal("Amy Lee", pairs["user"]);
	}

	[Fact]
	public void TheCameraIsLetterboxedForWideAndNarrowScreens()
	{
		try
		{
			// 1600x1200 is 4:3; the expected height is 0.75 = (4/3)/(16/9), and y = 0.125 centres
			// that band; both values fit a 16:9 target.
			Screen.width = 1600;
			Screen.height = 1200;
			Game.Start("TitleMenu");
			Game.Run(0.02f);
			Rect narrow = Game.Find<Camera>("Main Camera").rect;
			Assert.Equal(new[] { 0f, 0.125f, 1f, 0.75f }, new[] { narrow.x, narrow.y, narrow.width, narrow.height });
			// 2560x1080 is about 2.370:1, so the width becomes (16/9)/2.370 = 0.75 and x = 0.125
			// centres it.
			Screen.width = 2560;
			Screen.height = 1080;
			Game.Start("TitleMenu");
			Game.Run(0.02f);
			Rect wide = Game.Find<Camera>("Main Camera").rect;
			Assert.Equal(0.75f, wide.width, 3);
			Assert.Equal(0.125f, wide.x, 3);
			Assert.Equal(1f, wide.height);
		}
		finally
		{
			// Restores the stub's default screen so that other tests see 1920x1080.
			Screen.width = 1920;
			Screen.height = 1080;
		}
	}

	[Fact]
	public void AnimaActiveDestroysItsObjectAfterTheTimeSent()
	{
		Game.Start("TitleMenu");
		GameObject effect = new GameObject("Effect");
		effect.AddComponent<Anima_Active>();
		// SendMessage converts 0.5 to the receiver's parameter type; the object should still exist
		// at 0.4 s and be gone by 0.6 s.
		effect.SendMessage("Destroy", 0.5f);
		Game.Run(0.4f);
		// The overloaded == makes a destroyed object equal null, so these asserts see the
		// destruction.
		Assert.True(effect != null);
		Game.Run(0.2f);
		Assert.True(effect == null);
	}

	[Fact]
	public void AnAcceptBoxClosesOnItsCheckButton()
	{
		Game.Start("Preload");
		GameObject box = GameObject.Find("MessageBox");
		box.GetComponent<ErrMsg>().ErrorMsgShow("OK?", true, ErrMsg.ErrorState.ACCEPT);
		Assert.Equal("OK?", Game.Find<Text>("Text_Error").text);
		// Six seconds pass to check that an ACCEPT box neither closes nor quits the game by
		// itself.
		Game.Run(6f);
		Assert.True(Engine.IsRunning);
		box.SendMessage("Button_Check");
		Assert.Null(GameObject.Find("MessageBoxBackground"));
	}

	[Fact]
	public void TheGameMessageBoxShowsItsTextAndEndsTheGame()
	{
		Game.Start("TitleMenu");
		Game.Run(0.02f);
		Game_MessageBox box = Game.Find<Game_MessageBox>("MainGameControl");
		Assert.Null(GameObject.Find("Label_ErrorText"));
		box.Open_MessageBox();
		box.ErrorMsgShow("無法連線");
		Assert.Equal("無法連線", Game.Find<Text>("Label_ErrorText").text);
		box.EndGame();
		// The quit request is only acted on at the end of a frame, so one frame has to run before
		// IsRunning turns false.
		Game.Run(0.02f);
		Assert.False(Engine.IsRunning);
	}

	[Fact]
	public void TheRankingsEndGameQuitsAndKeepsTheSceneItCannotLeave()
	{
		Game.Start("Ranking");
		Game.Run(0.02f);
		GameObject.Find("Ranking").SendMessage("EndGame");
		Assert.True(Engine.IsRunning);
		// One frame: the quit takes effect at the frame's end and no scene change happens, so the
		// active scene stays Ranking.
		Engine.Frame(1f / 60f);
		Assert.False(Engine.IsRunning);
		Assert.Equal("Ranking", Game.Scene);
	}

	[Fact]
	public void TheFacebookBoxPageAndLikeAnswer()
	{
		// Cleared in the finally block, so other tests run without it.
		Environment.SetEnvironmentVariable("FB_USER", "1001:Amy");
		try
		{
			Game.Start("TitleMenu");
			Game.Run(0.02f);
			GameObject title = GameObject.Find("TitleMenuControl");
			UI_Facebook facebook = title.GetComponent<UI_Facebook>();
			title.SendMessage("Open_MessageBox_Facebook");
			Assert.NotNull(GameObject.Find("MessageBox_Facebook"));
			title.SendMessage("Button_OK");
			Assert.Null(GameObject.Find("MessageBox_Facebook"));
			Assert.Contains("https://www.facebook.com/examplepage", Log(() => title.SendMessage("Button_New_Facebook_Page")));
			title.SendMessage("OnApplicationPause", true);
			title.SendMessage("OnApplicationPause", false);
			// Field reads private instance flags through reflection, since the component does not
			// expose them.
			Assert.True((bool)Field(facebook, "isApplicationPauseBack"));
			title.SendMessage("Button_Login_Facebook");
			title.SendMessage("Check_FB_Page_Like");
			Assert.True((bool)Field(facebook, "isUnityFBFeedBack"));
			Assert.False((bool)Field(facebook, "isFans"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("FB_USER", null);
		}
	}
}
