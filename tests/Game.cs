// Test helper: starts a scene of the example host with fresh game state and runs frames.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static void Start(string scene)
	{
		Application.Quit();
		Engine.Frame(0f);
		GameData.InitData();
		typeof(SQL_PlayerInfo).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		FieldInfo socket = typeof(JFSocket).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		if (socket.GetValue(null) != null)
		{
			((JFSocket)socket.GetValue(null)).Closed();
			socket.SetValue(null, null);
			Thread.Sleep(100);
		}
		Scenes.Register();
		Engine.Start(scene);
	}

	public static string Scene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	// Runs frames of 1/60 s until the condition holds after one; with sockets in play each frame also waits a little real time.
	public static bool RunUntil(Func<bool> condition, float seconds = 30f)
	{
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			Engine.Frame(1f / 60f);
			if (JFSocketOpen)
			{
				Thread.Sleep(2);
			}
			if (condition())
			{
				return true;
			}
		}
		return false;
	}

	public static void Run(float seconds)
	{
		RunUntil(() => false, seconds);
	}

	static bool JFSocketOpen
	{
		get { return typeof(JFSocket).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) != null; }
	}

	public static T Find<T>(string name) where T : class
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}
}
