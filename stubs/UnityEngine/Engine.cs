// Stand-in for the Unity engine: the frame loop, scene loading, coroutines, Time, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	// The host's entry: it registers each scene's builder, then runs the loop.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool building;
		internal static string activeScene;
		internal static float unscaledTime;
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		private static string pendingScene;
		private static AsyncOperation pendingOperation;
		private static float fixedTime;
		private static bool quitRequested;

		private class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
		}

		public static bool IsRunning { get; private set; }

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Clears everything, kept objects too, and loads the first scene.
		public static void Start(string firstScene)
		{
			foreach (GameObject go in objects.ToArray())
			{
				DestroyNow(go);
			}
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.frameCount = 0;
			fixedTime = 0f;
			quitRequested = false;
			pendingScene = null;
			IsRunning = true;
			LoadNow(firstScene);
		}

		// Runs frames in real time, about 60 a second, until the game quits.
		public static void Run(string firstScene, Action everyFrame)
		{
			Start(firstScene);
			Stopwatch clock = Stopwatch.StartNew();
			double last = 0;
			while (IsRunning)
			{
				everyFrame();
				double now = clock.Elapsed.TotalSeconds;
				Frame((float)(now - last));
				last = now;
				int sleep = (int)((last + 1.0 / 60 - clock.Elapsed.TotalSeconds) * 1000);
				if (sleep > 0)
				{
					Thread.Sleep(sleep);
				}
			}
		}

		public static void Frame(float realDelta)
		{
			if (!IsRunning)
			{
				return;
			}
			Time.frameCount++;
			unscaledTime += realDelta;
			float delta = realDelta * Time.timeScale;
			Time.time += delta;
			Each("Start", b => !b.started, b => b.started = true);
			fixedTime += delta;
			while (fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate", b => b.started, null);
			}
			Time.deltaTime = delta;
			Each("Update", b => b.started, null);
			RunRoutines();
			for (int i = doomed.Count - 1; i >= 0; i--)
			{
				if (doomed[i].Value <= Time.time)
				{
					Object target = doomed[i].Key;
					doomed.RemoveAt(i);
					DestroyNow(target);
				}
			}
			Input.keys.Clear();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				AsyncOperation operation = pendingOperation;
				pendingScene = null;
				pendingOperation = null;
				LoadNow(scene);
				operation.isDone = true;
			}
			if (quitRequested)
			{
				Broadcast("OnApplicationQuit");
				foreach (GameObject go in objects.ToArray())
				{
					DestroyNow(go);
				}
				IsRunning = false;
			}
		}

		// A scene the host hasn't registered is not in the build: Unity logs it and keeps the current scene.
		internal static AsyncOperation RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build");
				return null;
			}
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		internal static void RequestQuit()
		{
			quitRequested = true;
		}

		private static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.transform.root.gameObject.kept)
				{
					DestroyNow(go);
				}
			}
			activeScene = name;
			Debug.Log("[Engine] load scene " + name);
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.components.ToArray())
					{
						AwakeComponent(component);
					}
				}
			}
		}

		internal static void AwakeComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !behaviour.awoken && !behaviour.destroyed)
			{
				behaviour.awoken = true;
				// Only Awake is sent here; unlike Unity, this stub never calls OnEnable after it,
				// or anywhere else.
				Call(behaviour, "Awake");
			}
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in go.components.ToArray())
			{
				AwakeComponent(component);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				AwakeTree(child.gameObject);
			}
		}

		private static void Each(string methodName, Func<MonoBehaviour, bool> which, Action<MonoBehaviour> before)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.awoken && behaviour.enabled && !behaviour.destroyed && go.activeInHierarchy && which(behaviour))
					{
						before?.Invoke(behaviour);
						Call(behaviour, methodName);
					}
				}
			}
		}

		private static void Broadcast(string methodName, params object[] args)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					if (component is MonoBehaviour)
					{
						Call(component, methodName, args);
					}
				}
			}
		}

		private static void Call(Component component, string methodName, params object[] args)
		{
			MethodInfo method = GameObject.FindMessage(component.GetType(), methodName);
			if (method != null && method.GetParameters().Length == args.Length)
			{
				Invoke(component, method, args);
			}
		}

		// An exception in a script's callback is logged and the loop goes on, as in Unity.
		internal static void Invoke(Component component, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		internal static void Destroy(Object target, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(target, Time.time + delay));
		}

		private static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed)
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go == null)
			{
				// Destroying a lone component calls OnDisable and OnDestroy even if it never woke;
				// Unity sends OnDestroy only to scripts whose object was active.
				Component component = (Component)target;
				Call(component, "OnDisable");
				Call(component, "OnDestroy");
				component.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyNow(child.gameObject);
			}
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour behaviour && behaviour.awoken)
				{
					Call(component, "OnDisable");
					Call(component, "OnDestroy");
				}
				component.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		public static void Prefab(GameObject template)
		{
			template.prefab = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine running = new Routine();
			running.owner = owner;
			running.stack.Push(routine);
			if (Step(running))
			{
				routines.Add(running);
			}
			return new Coroutine();
		}

		private static void RunRoutines()
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
				}
				else if (Ready(routine.wait) && !Step(routine))
				{
					routines.Remove(routine);
				}
			}
		}

		private static bool Ready(object wait)
		{
			if (wait is WaitForSeconds seconds)
			{
				return Time.time >= seconds.until;
			}
			if (wait is AsyncOperation operation)
			{
				return operation.isDone;
			}
			return true;
		}

		// Moves a coroutine to its next yield; false once it has ended.
		private static bool Step(Routine routine)
		{
			while (routine.stack.Count > 0)
			{
				IEnumerator top = routine.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					return false;
				}
				if (!more)
				{
					routine.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					routine.stack.Push(nested);
					continue;
				}
				routine.wait = top.Current;
				if (routine.wait is WaitForSeconds seconds)
				{
					seconds.until = Time.time + seconds.seconds;
				}
				return true;
			}
			return false;
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		internal float until;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone;
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Debug
	{
		private static readonly object consoleLock = new object();

		public static void Log(object message)
		{
			lock (consoleLock)
			{
				Console.WriteLine(message);
			}
		}

		public static void LogError(object message)
		{
			lock (consoleLock)
			{
				Console.WriteLine("Error: " + message);
			}
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static bool runInBackground;

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.RequestLoad(name);
		}

		public static bool CanStreamedLevelBeLoaded(string name)
		{
			return Engine.scenes.ContainsKey(name);
		}

		public static float GetStreamProgressForLevel(string name)
		{
			// Gives 1 for any registered scene and 0 otherwise, with no partial progress.
			return CanStreamedLevelBeLoaded(name) ? 1f : 0f;
		}

		public static void Quit()
		{
			Engine.RequestQuit();
		}

		public static void OpenURL(string url)
		{
			// Only logs the address; unlike Unity, it opens nothing.
			Debug.Log("[Application] open " + url);
		}

		private static NetworkReachability? reachability;

		// The machine's network, unless set.
		public static NetworkReachability internetReachability
		{
			// Settable here, unlike Unity's read-only property, and it never reports a carrier
			// network.
			get { return reachability ?? (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable); }
			set { reachability = value; }
		}

		// The project's Assets folder, found above the working folder or above the program.
		public static string dataPath
		{
			get
			{
				foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
				{
					for (string dir = start; dir != null; dir = System.IO.Path.GetDirectoryName(dir))
					{
						if (System.IO.Directory.Exists(System.IO.Path.Combine(dir, "Assets")))
						{
							return System.IO.Path.Combine(dir, "Assets");
						}
					}
				}
				return "Assets";
			}
		}

		public static string streamingAssetsPath
		{
			get { return dataPath + "/StreamingAssets"; }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;

		public GameObject[] GetRootGameObjects()
		{
			return Engine.objects.FindAll(go => go.transform.parent == null && !go.kept && !go.prefab).ToArray();
		}
	}

	public static class SceneManager
	{
		public static void LoadScene(string name)
		{
			Engine.RequestLoad(name);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
