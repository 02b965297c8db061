// A plain stand-in for the Unity engine, which can't be had here; it is not the engine. It holds only
// what src/, GameData and the other stand-ins call, and the host side (Engine) that the example uses
// to build and play a scene frame by frame. No rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		public override string ToString()
		{
			// Unity's ToString adds the type in brackets after the name; this one gives only the
			// name.
			return name;
		}

		/// <summary>
		/// Unity delays Destroy until the end of the frame and destroys child objects too; here the
		/// object leaves the scene at once, and children stay.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if(gameObject != null && Engine.scene.Remove(gameObject) && gameObject.activeInHierarchy)
				gameObject.Send("OnDisable");
			Component component = obj as Component;
			if(component != null)
				component.gameObject.components.Remove(component);
		}

		/// <summary>
		/// Unity accepts any Object and copies children as well. Here only a GameObject works, its
		/// components are shallow copies made by MemberwiseClone, and the copy has no children.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach(Component part in source.components)
			{
				Component clone = (Component)part.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		public Transform transform = new Transform();
		// Host side: the object this one hangs under; an object is active in the scene only while
		// its parent is.
		public GameObject parent;
		public List<Component> components = new List<Component>();
		private bool isActive = true;

		public GameObject(string name)
		{
			this.name = name;
			Engine.scene.Add(this);
		}

		public bool active
		{
			get { return isActive; }
			set
			{
				if(isActive == value) return;
				isActive = value;
				Send(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool activeInHierarchy
		{
			get { return isActive && (parent == null || parent.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Unity's Find returns only active objects; this one returns the first object in the scene
		/// with the name, active or not.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(o => o.name == name);
		}

		// Calls a message on the scripts that have had their first OnEnable, as the engine does.
		internal void Send(string message)
		{
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				if(script.awake) script.Call(message);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public AudioSource audio
		{
			get { return gameObject.GetComponent<AudioSource>(); }
		}

		public Renderer renderer
		{
			get { return gameObject.GetComponent<Renderer>(); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		internal object Call(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info == null ? null : info.Invoke(this, null);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal bool done;
		private IEnumerator routine;
		private object wait;
		private float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready
		{
			get
			{
				Coroutine other = wait as Coroutine;
				return wait is WaitForSeconds ? Time.time >= resumeAt : other == null || other.done;
			}
		}

		// Runs to the next yield; a WWW is already done, so it goes straight on.
		internal void Step()
		{
			do
			{
				if(!routine.MoveNext())
				{
					done = true;
					Engine.coroutines.Remove(this);
					return;
				}
				wait = routine.Current;
				WaitForSeconds seconds = wait as WaitForSeconds;
				if(seconds != null) resumeAt = Time.time + seconds.seconds;
			}
			while(wait is WWW);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform
	{
		public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
		public Vector3 localEulerAngles;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			// Unity's Camera.main wants a camera tagged MainCamera; this one takes the first
			// object in the scene that has any Camera.
			get { return Engine.scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1.0f;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public enum RuntimePlatform { WindowsPlayer, Android }

	public enum SystemLanguage { English }

	public enum KeyCode { Escape }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = "";
		public static string streamingAssetsPath = "";

		public static string loadedLevelName
		{
			get { return Engine.loadedLevel; }
		}

		public static void LoadLevel(string name)
		{
			Console.WriteLine("LoadLevel " + name);
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			// Prints the URL and opens nothing, unlike Unity.
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.keyUp == key;
		}
	}

	public static class Time
	{
		public static float time
		{
			get { return Engine.time; }
		}

		public static float deltaTime
		{
			get { return Engine.step; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class PlayerPrefs
	{
		public static Dictionary<string, object> saved = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return saved.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			saved[key] = value;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return saved.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			saved[key] = value;
		}
	}

	public class WWW
	{
		public byte[] bytes = new byte[0];
		public string error;

		public WWW(string url)
		{
			try
			{
				// Unity's WWW downloads in the background; this one reads a local file at once,
				// treats any other URL as a path, and records only IOException as an error.
				bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
			}
			catch(IOException e)
			{
				error = e.Message;
			}
		}
	}

	// The phone, as far as advertisement.GetDeviceDefaultOrientation asks it: its rotation and
	// orientation are read from Engine each time, so the host may turn the phone between frames.
	public class AndroidJavaObject : IDisposable
	{
		protected string kind;

		public AndroidJavaObject(string kind)
		{
			this.kind = kind;
		}

		public T Call<T>(string method, params object[] args)
		{
			switch(kind + "." + method)
			{
				case "Activity.getSystemService":
					if("window".Equals(args[0])) return (T)(object)new AndroidJavaObject("WindowManager");
					break;
				case "Activity.getResources": return (T)(object)new AndroidJavaObject("Resources");
				case "Resources.getConfiguration": return (T)(object)new AndroidJavaObject("Configuration");
				case "WindowManager.getDefaultDisplay": return (T)(object)new AndroidJavaObject("Display");
				case "Display.getRotation": return (T)(object)Engine.rotation;
			}
			throw new InvalidOperationException("no method " + method + " on " + kind);
		}

		public T Get<T>(string field)
		{
			if(kind == "Configuration" && field == "orientation") return (T)(object)Engine.orientation;
			throw new InvalidOperationException("no field " + field + " on " + kind);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string name) : base(name)
		{
		}

		public T GetStatic<T>(string field)
		{
			if(kind == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return (T)(object)new AndroidJavaObject("Activity");
			throw new InvalidOperationException("no field " + field + " on " + kind);
		}
	}

	// The host side: the current scene and the player loop. Frame runs one frame as the engine does.
	public static class Engine
	{
		public static float step = 1.0f / 64;
		public static float time = 0.0f;
		public static List<GameObject> scene = new List<GameObject>();
		public static string loadedLevel = "";
		public static int sceneFrames = 0;
		public static Action<string> buildScene;
		public static KeyCode? keyUp;
		public static bool quit = false;
		public static int rotation = 0;
		public static int orientation = 1;
		internal static string pendingLevel;
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		public static void Frame()
		{
			time += step;
			EachScript(s => !s.awake, s => { s.awake = true; s.Call("OnEnable"); });
			EachScript(s => !s.started, s =>
			{
				s.started = true;
				IEnumerator routine = s.Call("Start") as IEnumerator;
				if(routine != null) s.StartCoroutine(routine);
			});
			EachScript(s => s.started && s.enabled, s => s.Call("Update"));
			foreach(Coroutine coroutine in coroutines.ToList())
				if(!coroutine.done && scene.Contains(coroutine.owner.gameObject) && coroutine.Ready)
					coroutine.Step();
			keyUp = null;
			sceneFrames++;
			if(pendingLevel != null) Load(pendingLevel);
		}

		// Destroys every object of the scene and has the host build the named one.
		public static void Load(string name)
		{
			pendingLevel = null;
			foreach(GameObject gameObject in scene.ToList()) Object.Destroy(gameObject);
			coroutines.Clear();
			loadedLevel = name;
			sceneFrames = 0;
			buildScene(name);
		}

		static void EachScript(Func<MonoBehaviour, bool> which, Action<MonoBehaviour> call)
		{
			foreach(MonoBehaviour script in scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
				if(scene.Contains(script.gameObject) && script.gameObject.activeInHierarchy && which(script))
					call(script);
		}
	}
}
