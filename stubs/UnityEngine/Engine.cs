// Stand-in for the Unity engine: the player loop, scenes, time, input, the screen and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>The host's part of the engine: scenes are registered here and frames are run from here.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static List<string> gui = new List<string>();
		internal static bool inFixedUpdate, paused;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<(Component owner, IEnumerator routine)> coroutines = new List<(Component, IEnumerator)>();
		static string pendingScene, shown = "";
		static float fixedTime, shownTime = float.MinValue;
		static int loading;

		public static void AddScene(string name, Action build) => scenes[name] = build;

		internal static void LoadScene(string name) => pendingScene = name;

		/// <summary>Types a key, as a person at the console does.</summary>
		public static void Type(char key) => Input.typed.Enqueue(key);

		/// <summary>Destroys every object and forgets the frame's state, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToList()) Kill(root);
			destroyed.Clear();
			coroutines.Clear();
			Input.Clear();
			pendingScene = null;
			paused = false;
		}

		public static void Frame(float deltaTime)
		{
			// Debug.Break halts frames here until a key is typed, and that key is discarded;
			// Unity's Debug.Break pauses the editor.
			if (paused)
			{
				if (Input.typed.Count == 0) return;
				Input.typed.Clear();
				paused = false;
			}
			// As Unity's maximumDeltaTime: a long pause does not run the game on at once.
			deltaTime = Mathf.Min(deltaTime, 1f / 3f);
			Time.frameDeltaTime = deltaTime;
			Time.time += deltaTime;
			Input.Tick();
			foreach (Behaviour behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				if (Send(behaviour, "Start") is IEnumerator routine) Resume(behaviour, routine);
			}
			for (fixedTime += deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
			{
				inFixedUpdate = true;
				SendAll("FixedUpdate");
				Physics.Step();
				inFixedUpdate = false;
			}
			SendAll("Update");
			Input.Click();
			foreach (var coroutine in coroutines.ToList()) Resume(coroutine.owner, coroutine.routine);
			gui.Clear();
			SendAll("OnGUI");
			Show();
			foreach (GameObject g in destroyed.ToList()) Kill(g);
			destroyed.Clear();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(root);
				loading++;
				scenes[name]();
				loading--;
				foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToList()) Wake(root);
			}
		}

		static IEnumerable<Behaviour> Behaviours() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		static void SendAll(string message)
		{
			foreach (Behaviour behaviour in Behaviours().Where(b => b.started)) Send(behaviour, message);
		}

		internal static void Send(GameObject target, string message, object argument)
		{
			foreach (Behaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) Send(behaviour, message, argument);
		}

		/// <summary>Calls the message's method, private or not; an exception is logged and the loop goes on.</summary>
		internal static object Send(Component target, string message, params object[] arguments)
		{
			MethodInfo method = null;
			for (Type type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arguments.Length);
			}
			try
			{
				return method?.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(target.gameObject.name + ": " + e.InnerException);
				return null;
			}
		}

		static void Resume(Component owner, IEnumerator routine)
		{
			coroutines.Remove((owner, routine));
			try
			{
				// The yielded value is never read, so every yield, WaitForSeconds included, waits
				// one frame; Unity honours such yield instructions.
				if (!owner.gameObject.destroyed && routine.MoveNext()) coroutines.Add((owner, routine));
			}
			catch (Exception e)
			{
				Debug.Log(owner.gameObject.name + ": " + e);
			}
		}

		/// <summary>Runs Awake, once, on every component that is active in the hierarchy and has not had it.</summary>
		internal static void Wake(GameObject g)
		{
			if (loading > 0) return;
			foreach (GameObject item in g.Tree().Where(t => t.activeInHierarchy))
			{
				foreach (Component component in item.components.Where(c => !c.awoken).ToList())
				{
					component.awoken = true;
					if (component is MonoBehaviour) Send(component, "Awake");
				}
			}
		}

		static void Kill(GameObject g)
		{
			foreach (GameObject item in g.Tree().ToList())
			{
				foreach (Component component in item.components.Where(c => c.awoken && c is MonoBehaviour)) Send(component, "OnDestroy");
				item.destroyed = true;
				objects.Remove(item);
			}
			g.transform.Attach(null);
		}

		internal static List<Button> Buttons() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Button>()).Where(b => b.enabled).ToList();

		/// <summary>Prints the UI when it has changed, at most twice a second.</summary>
		static void Show()
		{
			var lines = new List<string>();
			var labels = new List<Text>();
			int number = 1;
			foreach (Button button in Buttons())
			{
				Text label = button.GetComponentInChildren<Text>();
				labels.Add(label);
				lines.Add("[" + number++ + "] " + label?.text + " " + label?.color);
			}
			foreach (GameObject g in objects.Where(g => g.activeInHierarchy))
			{
				foreach (Text text in g.components.OfType<Text>().Where(t => t.enabled && !labels.Contains(t))) lines.Add(text.text + " " + text.color);
				foreach (Image image in g.components.OfType<Image>()) lines.Add(g.name + " " + image.fillAmount.ToString("0.00") + (image.enabled ? " on" : " off"));
			}
			string screen = string.Join("\n", lines.Concat(gui));
			if (screen == shown || Time.time - shownTime < 0.5f) return;
			Console.WriteLine("----------------\n" + screen);
			shown = screen;
			shownTime = Time.time;
		}
	}

	namespace SceneManagement
	{
		public static class SceneManager
		{
			public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
		}
	}

	public static class Time
	{
		internal static float frameDeltaTime;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime => Engine.inFixedUpdate ? fixedDeltaTime : frameDeltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		/// <summary>
		/// Draws nothing; Unity draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() => Engine.paused = true;
	}

	public static class GUI
	{
		public static void Label(Rect position, string text) => Engine.gui.Add(text);

		/// <summary>
		/// Typing never reaches the field, so it returns its text unchanged; Unity's TextField
		/// returns the edited text.
		/// </summary>
		public static string TextField(Rect position, string text)
		{
			Engine.gui.Add("[" + text + "]");
			return text;
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	/// <summary>Each typed character holds its key for a short moment; space is the button Fire1; a digit clicks that button of the screen.</summary>
	public static class Input
	{
		internal static Queue<char> typed = new Queue<char>();
		static Dictionary<char, float> held = new Dictionary<char, float>();
		static HashSet<char> down = new HashSet<char>(), up = new HashSet<char>();
		static List<int> clicks = new List<int>();
		/// <summary>
		/// Nothing here moves it, so it stays at the screen's centre; Unity tracks the pointer.
		/// </summary>
		public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

		internal static void Clear()
		{
			typed.Clear();
			held.Clear();
			clicks.Clear();
		}

		internal static void Tick()
		{
			down.Clear();
			up.Clear();
			foreach (char key in held.Keys.Where(k => held[k] <= Time.time).ToList())
			{
				held.Remove(key);
				up.Add(key);
			}
			while (typed.Count > 0)
			{
				char key = char.ToLowerInvariant(typed.Dequeue());
				if (key >= '1' && key <= '9')
				{
					clicks.Add(key - '1');
					continue;
				}
				if (!held.ContainsKey(key)) down.Add(key);
				held[key] = Time.time + 0.6f;
			}
		}

		/// <summary>Clicks the typed buttons, in the Update phase as Unity's event system does.</summary>
		internal static void Click()
		{
			List<Button> buttons = Engine.Buttons();
			foreach (int click in clicks.Where(c => c < buttons.Count)) buttons[click].onClick.Invoke();
			clicks.Clear();
		}

		/// <summary>
		/// Only Fire1 maps to a key, space; any other name gets the zero character, where Unity
		/// throws for a button that is not set up.
		/// </summary>
		static char Key(string buttonName) => buttonName == "Fire1" ? ' ' : '\0';
		static float Axis(char positive, char negative) => (held.ContainsKey(positive) ? 1f : 0f) - (held.ContainsKey(negative) ? 1f : 0f);

		public static bool GetKey(KeyCode key) => held.ContainsKey((char)key);
		public static bool GetKeyDown(KeyCode key) => down.Contains((char)key);
		public static bool GetButtonDown(string buttonName) => down.Contains(Key(buttonName));
		public static bool GetButtonUp(string buttonName) => up.Contains(Key(buttonName));
		/// <summary>
		/// Any name but Horizontal reads W and S, and values jump straight between -1, 0 and 1;
		/// Unity throws for an axis that is not set up and smooths keyboard axes.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? Axis('d', 'a') : Axis('w', 's');
	}

	public enum CursorLockMode
	{
		None, Locked, Confined
	}

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}
}
