// Stand-in for the Unity engine: input, screen and device information.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Space, Return, Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	// No mouse or touch screen here: keys come from the host, one frame each.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool multiTouchEnabled;

		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class SystemInfo
	{
		// Stable on one machine: a hash of its machine id, or of its name where it has none.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string machine = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(machine))).ToLowerInvariant();
			}
		}
	}

	public class WWW
	{
		public readonly byte[] bytes;

		public WWW(string url)
		{
			try
			{
				bytes = new HttpClient().GetByteArrayAsync(url).Result;
			}
			catch (Exception)
			{
				bytes = new byte[0];
			}
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}
}
