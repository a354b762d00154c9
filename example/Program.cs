// The host's part: registers the scenes, runs the loop from TitleMenu and takes typed commands, one a line:
//   NAME.Method [argument]   send that message to the object named NAME
//   key K                    press key K for one frame
//   wait SECONDS             let the game run before the next command
//   show                     print the active scene's active objects
//   quit                     quit the game (so does the end of the input)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double waitUntil;

	public static void Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server")
			{
				JFSocket.ServerURL = args[i + 1];
			}
		}
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				commands.Add(line.Trim());
			}
			commands.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();
		Scenes.Register();
		Engine.Run("TitleMenu", NextCommands);
	}

	static void NextCommands()
	{
		string command;
		while (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out command))
		{
			if (command.Length > 0)
			{
				Console.WriteLine("> " + command);
				try
				{
					Execute(command);
				}
				catch (Exception e)
				{
					Console.WriteLine("can't do " + command + ": " + e.Message);
				}
			}
		}
	}

	public static void Execute(string command)
	{
		string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "quit":
				Application.Quit();
				return;
			case "show":
				Show();
				return;
			case "wait":
				waitUntil = clock.Elapsed.TotalSeconds + double.Parse(words[1]);
				return;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
				return;
		}
		int dot = words[0].LastIndexOf('.');
		GameObject target = dot > 0 ? GameObject.Find(words[0].Substring(0, dot)) : null;
		if (target == null)
		{
			Console.WriteLine("no such object: " + command);
			return;
		}
		target.SendMessage(words[0].Substring(dot + 1), words.Length > 1 ? words[1] : null);
	}

	// The renderer's stand-in: each active object with its Text, sprite and Button state.
	public static void Show()
	{
		Console.WriteLine("== scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			Show(root.transform, 1);
		}
	}

	static void Show(Transform item, int depth)
	{
		GameObject go = item.gameObject;
		if (!go.activeSelf)
		{
			return;
		}
		string line = new string(' ', depth * 2) + go.name;
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled)
		{
			line += " \"" + text.text.Replace("\0", "") + "\"";
		}
		Image image = go.GetComponent<Image>();
		if (image != null && image.sprite != null)
		{
			line += " [" + image.sprite.name + "]";
		}
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.sprite != null)
		{
			line += " [" + sprite.sprite.name + "]";
		}
		Button button = go.GetComponent<Button>();
		if (button != null)
		{
			line += button.interactable ? " (button)" : " (button, off)";
		}
		Slider slider = go.GetComponent<Slider>();
		if (slider != null)
		{
			line += " (slider " + slider.value.ToString("0.00") + ")";
		}
		Console.WriteLine(line);
		for (int i = 0; i < item.childCount; i++)
		{
			Show(item.GetChild(i), depth + 1);
		}
	}
}
