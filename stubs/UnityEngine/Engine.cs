// Stand-in for the Unity engine (not Unity's code): the player loop (lifecycle messages, coroutines,
// Invoke, deferred Destroy, scene loading by build index), simulated Time, host-fed Input, Screen,
// Application, Debug, SystemInfo and the attributes and enums the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>The engine's part that the host drives: scene builders by build index and the frame step.</summary>
	public static class Engine
	{
		internal class PendingInvoke { public MonoBehaviour target; public string method; public float time; }

		internal static readonly List<GameObject> Roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static int pendingScene = -1;
		internal static bool Loading;
		internal static SceneManagement.Scene ActiveScene;

		public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

		/// <summary>Unloads the scene's objects (not those kept by DontDestroyOnLoad) and builds the scene at once.</summary>
		public static void LoadSceneNow(int buildIndex)
		{
			pendingScene = -1;
			foreach (GameObject root in Roots.ToArray())
				if (!root.m_DontDestroy) DestroyNow(root);
			var scene = scenes[buildIndex];
			ActiveScene = new SceneManagement.Scene(scene.name, buildIndex);
			Loading = true;
			try { scene.build(); }
			finally { Loading = false; }
			foreach (GameObject root in Roots.ToArray()) RefreshActivation(root);
		}
		/// <summary>Powers the engine down: destroys every object, those kept across loads too, and drops pending work.</summary>
		public static void Reset()
		{
			foreach (GameObject root in Roots.ToArray()) DestroyNow(root);
			Invokes.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = -1;
		}

		internal static void RequestScene(int buildIndex)
		{
			if (!scenes.ContainsKey(buildIndex)) { Debug.LogError("Scene with build index " + buildIndex + " is not in the build"); return; }
			pendingScene = buildIndex;
		}

		/// <summary>Runs one frame of Time.deltaTime seconds.</summary>
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs once per Step here, whatever fixedDeltaTime is set to. Unity runs
			// it zero or more times a frame so that it keeps pace with fixedDeltaTime.
			Each("FixedUpdate");
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.m_Done || !co.m_Owner) continue;
				if (co.m_WaitFor != null ? co.m_WaitFor.m_Done : co.m_Until <= Time.time && co.m_StepFrame < Time.frameCount) Resume(co);
			}
			coroutines.RemoveAll(c => c.m_Done || !c.m_Owner);
			foreach (PendingInvoke inv in Invokes.Where(i => i.time <= Time.time).ToArray()) {
				Invokes.Remove(inv);
				if (inv.target && !Messages.Call(inv.target, inv.method))
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			Animation.Tick();
			Each("LateUpdate");
			UI.LayoutRebuilder.RebuildDirty();
			RectTransform.CheckDimensions();
			Input.EndFrame();
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToArray()) {
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingScene >= 0) LoadSceneNow(pendingScene);
		}

		static void RunStarts()
		{
			MonoBehaviour[] todo;
			while ((todo = Behaviours.Where(b => !b.m_Started && b.m_Awoken && b && b.isActiveAndEnabled).ToArray()).Length > 0)
				foreach (MonoBehaviour b in todo) {
					if (b.m_Started || !b || !b.isActiveAndEnabled) continue;
					b.m_Started = true;
					Messages.Call(b, "Start");
				}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
				if (b.m_Started && b && b.isActiveAndEnabled && Messages.Find(b.GetType(), message) != null) Messages.Call(b, message);
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb) Behaviours.Add(mb);
			if (!Loading && c.gameObject.m_ActiveState) Activate(c);
		}

		internal static void RefreshActivation(GameObject go) { if (!Loading) Refresh(go); }

		static void Refresh(GameObject go)
		{
			bool now = go.activeInHierarchy;
			if (now == go.m_ActiveState) return;
			go.m_ActiveState = now;
			foreach (Component c in go.m_Components.ToArray()) {
				if (go.m_ActiveState != now) return;
				if (now) Activate(c);
				else {
					if (c is Behaviour b && b.m_Awoken && b.enabled) Messages.Call(c, "OnDisable");
					if (c is MonoBehaviour mb) StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (go.m_ActiveState == now) Refresh(child.gameObject);
		}

		static void Activate(Component c)
		{
			if (!c.m_Awoken) {
				c.m_Awoken = true;
				Messages.Call(c, "Awake");
			}
			if (c.gameObject.m_ActiveState && c is Behaviour b && b.enabled) Messages.Call(c, "OnEnable");
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) destroyQueue.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) {
				go.m_Dying = true;
				Refresh(go);
				Transform[] all = go.transform.Walk(true).ToArray();
				foreach (Transform t in all)
					foreach (Component c in t.gameObject.m_Components.ToArray())
						if (c.m_Awoken) Messages.Call(c, "OnDestroy");
				foreach (Transform t in all) {
					foreach (Component c in t.gameObject.m_Components) Forget(c);
					t.gameObject.m_Destroyed = true;
				}
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				Roots.Remove(go);
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			} else if (obj is Component c) {
				if (c is Behaviour b && b.m_Awoken && b.enabled && c.gameObject.m_ActiveState) Messages.Call(c, "OnDisable");
				if (c.m_Awoken) Messages.Call(c, "OnDestroy");
				c.gameObject.m_Components.Remove(c);
				Forget(c);
			} else {
				obj.m_Destroyed = true;
			}
		}

		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb) {
				Behaviours.Remove(mb);
				StopCoroutines(mb);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// Nothing checks whether the owner's GameObject is active. Unity refuses to start a
			// coroutine on an inactive object and logs an error.
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			co.m_StepFrame = Time.frameCount;
			co.m_WaitFor = null;
			co.m_Until = 0;
			try {
				if (!co.m_Routine.MoveNext()) { co.m_Done = true; return; }
			} catch (Exception e) {
				co.m_Done = true;
				Debug.LogException(e);
				return;
			}
			if (co.m_Routine.Current is WaitForSeconds w) co.m_Until = Time.time + w.m_Seconds;
			else if (co.m_Routine.Current is Coroutine inner) co.m_WaitFor = inner;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.m_Owner == (object)owner) co.m_Done = true;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal int m_StepFrame;
		internal float m_Until;
		internal Coroutine m_WaitFor;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>Simulated time: each frame lasts deltaTime seconds.</summary>
	public static class Time
	{
		public static float deltaTime { get; private set; } = 1f / 60f;
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get; set; } = 1f;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			// timeScale is never read, so time and deltaTime are unscaled, and
			// realtimeSinceStartup counts simulated frames. In Unity, timeScale scales time and
			// deltaTime, and realtimeSinceStartup follows the real clock.
			frameCount++;
			time += deltaTime;
			realtimeSinceStartup += deltaTime;
		}
	}

	/// <summary>Keyboard input fed by the host: a key or typed text counts as pressed for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static string pendingText = "";
		public static string inputString { get; private set; } = "";
		public static bool anyKeyDown { get { return down.Count > 0 || inputString.Length > 0; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static void PressKey(KeyCode key)
		{
			pending.Add(key);
			// Only digit and letter keys add typed text, always lower-case. Unity's inputString
			// also carries characters such as a space, \b for Backspace and \n for Return.
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) pendingText += (char)('0' + key - KeyCode.Alpha0);
			else if (key >= KeyCode.A && key <= KeyCode.Z) pendingText += (char)('a' + key - KeyCode.A);
		}
		public static void TypeText(string text) { pendingText += text; }

		internal static void BeginFrame()
		{
			down.UnionWith(pending);
			pending.Clear();
			inputString = pendingText;
			pendingText = "";
		}
		internal static void EndFrame()
		{
			down.Clear();
			inputString = "";
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The fullscreen argument is ignored and the size changes at once. Unity applies the
			// window mode too, and switches resolution only when the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		/// <summary>
		/// This only writes the URL to the console, while Unity hands it to the platform to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static string dataPath { get { return System.IO.Path.GetFullPath("Assets"); } }

		/// <summary>From the OS culture, as the device reports it; Unknown where no language matches.</summary>
		public static SystemLanguage systemLanguage
		{
			get {
				CultureInfo c = CultureInfo.CurrentUICulture;
				if (c.TwoLetterISOLanguageName == "zh")
					return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				while (!c.IsNeutralCulture && !c.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
				return Enum.TryParse(c.EnglishName, out SystemLanguage l) && !c.Equals(CultureInfo.InvariantCulture) ? l : SystemLanguage.Unknown;
			}
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log("[Warning] " + message); }
		public static void LogError(object message) { Log("[Error] " + message); }
		/// <summary>
		/// Only the exception's type name and message are printed; Unity logs the stack trace as
		/// well.
		/// </summary>
		public static void LogException(Exception exception) { Log("[Exception] " + exception.GetType().Name + ": " + exception.Message); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// The arguments are dropped here. Unity's TooltipAttribute and RangeAttribute keep them in
	/// public fields (tooltip, min, max).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
		public string name { get; }
		public int buildIndex { get; }
	}

	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame, as Unity does.</summary>
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
		public static Scene GetActiveScene() { return Engine.ActiveScene; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
