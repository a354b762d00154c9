// Stand-in for the Unity engine: assets from Assets/Resources and asset bundles, sound, animation and sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Application.dataPath, "Resources", path);
			foreach (string file in Files(Path.GetDirectoryName(full)))
			{
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
				{
					Object asset = Asset(file);
					return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
				}
			}
			return null;
		}

		// A folder path loads every asset in it, in name order.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> assets = new List<T>();
			foreach (string file in Files(Path.Combine(Application.dataPath, "Resources", path)))
			{
				if (Asset(file) is T asset)
				{
					assets.Add(asset);
				}
			}
			return assets.ToArray();
		}

		private static string[] Files(string folder)
		{
			if (!Directory.Exists(folder))
			{
				return new string[0];
			}
			string[] files = Directory.GetFiles(folder);
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}

		internal static Object Asset(string file)
		{
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
					asset = new TextAsset { text = File.ReadAllText(file) };
					break;
				case ".wav":
					asset = new AudioClip { length = WaveLength(file) };
					break;
				case ".png":
					asset = new Sprite();
					break;
				default:
					return null;
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		// The length of a PCM WAV file: its data size over the bytes it plays a second.
		private static float WaveLength(string file)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
			{
				reader.ReadBytes(12);
				int bytesPerSecond = 0;
				while (reader.BaseStream.Position < reader.BaseStream.Length)
				{
					string chunk = new string(reader.ReadChars(4));
					int size = reader.ReadInt32();
					if (chunk == "fmt ")
					{
						reader.ReadBytes(8);
						bytesPerSecond = reader.ReadInt32();
						reader.ReadBytes(size - 12);
					}
					else if (chunk == "data")
					{
						return (float)size / bytesPerSecond;
					}
					else
					{
						reader.ReadBytes(size);
					}
				}
				return 0f;
			}
		}
	}

	// A bundle is a folder of assets.
	public class AssetBundle : Object
	{
		private string folder;

		public static AssetBundle LoadFromFile(string path)
		{
			return Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null;
		}

		public Object LoadAsset(string name)
		{
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Path.GetFileNameWithoutExtension(file) == name)
				{
					return Resources.Asset(file);
				}
			}
			return null;
		}
	}

	// Plays nothing aloud; it keeps the clip's time, so isPlaying holds until the clip's length has played.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		private float startedAt = -1f;
		private float pausedAt = -1f;

		public void PlayDelayed(float delay)
		{
			startedAt = Engine.unscaledTime + delay;
			pausedAt = -1f;
		}

		public void Play()
		{
			if (pausedAt >= 0f)
			{
				startedAt = Engine.unscaledTime - pausedAt;
				pausedAt = -1f;
			}
			else
			{
				PlayDelayed(0f);
			}
		}

		public void Pause()
		{
			if (isPlaying)
			{
				pausedAt = Engine.unscaledTime - startedAt;
			}
		}

		public bool isPlaying
		{
			get { return clip != null && startedAt >= 0f && pausedAt < 0f && (loop || Engine.unscaledTime < startedAt + clip.length); }
		}
	}

	public class Animator : Behaviour
	{
		public string playing;
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		/// <summary>
		/// Only records the state name, unlike Unity's Animator, which also moves into that state
		/// and plays its motion.
		/// </summary>
		public void Play(string stateName)
		{
			playing = stateName;
		}

		public void PlayInFixedTime(string stateName)
		{
			playing = stateName;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
		}
	}

	// A clip that animates script fields; playing it sets each field to its curve's last value.
	public class AnimationClip : Object
	{
		internal readonly List<KeyValuePair<FieldInfo, AnimationCurve>> curves = new List<KeyValuePair<FieldInfo, AnimationCurve>>();

		/// <summary>
		/// relativePath is ignored, so a curve only ever sets fields on the Animation's own object,
		/// unlike Unity, where that path names a child object to animate.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new KeyValuePair<FieldInfo, AnimationCurve>(type.GetField(propertyName), curve));
		}
	}

	public class Animation : Behaviour
	{
		public string playing;
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
		}

		public bool Play(string animation)
		{
			playing = animation;
			AnimationClip clip;
			if (clips.TryGetValue(animation, out clip))
			{
				foreach (KeyValuePair<FieldInfo, AnimationCurve> curve in clip.curves)
				{
					foreach (Component component in gameObject.components)
					{
						if (curve.Key.DeclaringType.IsInstanceOfType(component))
						{
							curve.Key.SetValue(component, Convert.ChangeType(curve.Value.keys[curve.Value.keys.Length - 1].value, curve.Key.FieldType));
						}
					}
				}
			}
			// Returns true even when no clip of that name was added, unlike Unity, where Play
			// returns false when it has no clip to play.
			return true;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
	}
}
