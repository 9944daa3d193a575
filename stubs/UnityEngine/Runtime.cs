// Stand-in for UnityEngine's runtime services: Time, Input, Application, Debug, Resources, coroutine yields.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static float unscaledTime;
		internal static float levelLoaded;
		internal static bool inFixedStep;
		static float frameDelta;

		public static float time { get; internal set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoaded; } }

		internal static void BeginFrame(float unscaled)
		{
			unscaledTime += unscaled;
			frameDelta = unscaled * timeScale;
			time += frameDelta;
		}

		internal static void Reset()
		{
			unscaledTime = levelLoaded = frameDelta = 0f;
			time = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, JoystickButton0 = 330, Joystick1Button0 = 350, Joystick2Button0 = 370, Joystick3Button0 = 390, Joystick4Button0 = 410 }

	// Virtual buttons and axes come from the keys the driver holds (Engine.Hold) through its bindings (Engine.Bind).
	public static class Input
	{
		static HashSet<string> keysFed = new HashSet<string>(), keys = new HashSet<string>(), lastKeys = new HashSet<string>();
		static Dictionary<string, float> fed = new Dictionary<string, float>(), now = new Dictionary<string, float>(), last = new Dictionary<string, float>();
		static Dictionary<string, float> carried;
		static HashSet<string> carriedKeys;

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }

		internal static void Feed(string[] heldKeys, Dictionary<string, float> inputs)
		{
			keysFed = new HashSet<string>(heldKeys);
			fed = inputs;
		}

		internal static void BeginFrame()
		{
			lastKeys = carriedKeys ?? keys;
			last = carried ?? now;
			carried = null;
			carriedKeys = null;
			keys = new HashSet<string>(keysFed);
			now = new Dictionary<string, float>(fed);
		}

		internal static void Reset()
		{
			keysFed = new HashSet<string>();
			keys = new HashSet<string>();
			lastKeys = new HashSet<string>();
			fed = new Dictionary<string, float>();
			now = new Dictionary<string, float>();
			last = new Dictionary<string, float>();
			carried = null;
			carriedKeys = null;
			mousePosition = Vector3.zero;
		}

		static bool Held(Dictionary<string, float> d, string name) { return d.ContainsKey(name); }

		public static bool GetButton(string name) { return Held(now, name); }
		public static bool GetButtonDown(string name) { return Held(now, name) && !Held(last, name); }
		public static bool GetButtonUp(string name) { return !Held(now, name) && Held(last, name); }
		public static float GetAxis(string name) { float v; return now.TryGetValue(name, out v) ? v : 0f; }
		/// <summary>
		/// Gives the same value as GetAxis. Unity smooths GetAxis for keyboard and joystick input
		/// and leaves only GetAxisRaw unsmoothed, while here neither is smoothed.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString()) && !lastKeys.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key.ToString()) && lastKeys.Contains(key.ToString()); }
		/// <summary>
		/// Mouse buttons always read as released, where Unity reports the button's state.
		/// </summary>
		public static bool GetMouseButton(int button) { return false; }
		public static bool anyKey { get { return keys.Count > 0; } }

		// All input reads as released for the rest of the frame; keys still held give no new press after it.
		public static void ResetInputAxes()
		{
			carried = new Dictionary<string, float>(now);
			carriedKeys = keys;
			now = new Dictionary<string, float>();
			keys = new HashSet<string>();
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11 }
	public enum SystemLanguage { Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get { return Engine.IsLoading; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// These give fixed answers whatever the host: never the editor, always playing, always a
		/// Windows player. Unity reports where it actually runs.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		/// <summary>
		/// Gives the working directory, where Unity gives a per-user data folder that depends on
		/// the platform.
		/// </summary>
		public static string persistentDataPath { get { return Environment.CurrentDirectory; } }

		// The machine's language, as Unity reads it from the system (here the LANG environment variable).
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "en").ToLowerInvariant();
				switch (lang.Length >= 2 ? lang.Substring(0, 2) : lang)
				{
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "es": return SystemLanguage.Spanish;
					case "en": case "c.": case "c": case "po": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name), null); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(index, op);
			return op;
		}
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>
		/// Always false, where Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		static void Write(LogType type, object message)
		{
			if (Engine.Log != null)
				Engine.Log(type, message == null ? "Null" : message.ToString());
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		/// <summary>
		/// The context object is dropped, where Unity links the message to it in the console.
		/// </summary>
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
	}
}
