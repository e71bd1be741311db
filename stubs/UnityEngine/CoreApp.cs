// Application, Time, Debug and the small engine services the scripts call (see Core.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool quitRequested;
		public static string loadedLevelName { get; private set; } = "";

		public static void Quit() { quitRequested = true; }

		// The host's builder for a level: LoadLevel(name) has it run at the end of the frame.
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// As in Unity, the level is not loaded at once: the request is kept and the level is loaded after
		// the current frame finishes (LoadPendingLevel, at the end of RunFrame).
		public static void LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			pendingLevel = name;
		}

		static string pendingLevel;

		// Destroys every root object not kept by DontDestroyOnLoad, then runs the level's builder.
		// Awake/OnEnable of the objects the builder makes run when it returns, as after a scene load.
		internal static void LoadPendingLevel()
		{
			string name = pendingLevel;
			if (name == null) return;
			pendingLevel = null;
			foreach (GameObject g in GameObject.live.ToArray())
				if (!g.destroyed && (object)g.tr.parentT == null && !g.keep) Engine.DestroyNow(g);
			loadedLevelName = name;
			Engine.loading++;
			try { scenes[name](); }
			finally { Engine.loading--; }
			foreach (GameObject g in GameObject.live.ToArray())
			{
				if (g.destroyed || (object)g.tr.parentT != null) continue;
				if (g.activeInHierarchy) Engine.Activate(g); else Engine.Deactivate(g);
			}
		}

		// One frame: Start, Update, coroutines, Invokes, LateUpdate, triggers, destroys, level load, input reset, time.
		public static void RunFrame() { Engine.RunFrame(); }

		static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
		{
			{"af", SystemLanguage.Afrikaans}, {"ar", SystemLanguage.Arabic}, {"eu", SystemLanguage.Basque},
			{"be", SystemLanguage.Belarusian}, {"bg", SystemLanguage.Bulgarian}, {"ca", SystemLanguage.Catalan},
			{"zh", SystemLanguage.Chinese}, {"cs", SystemLanguage.Czech}, {"da", SystemLanguage.Danish},
			{"nl", SystemLanguage.Dutch}, {"en", SystemLanguage.English}, {"et", SystemLanguage.Estonian},
			{"fo", SystemLanguage.Faroese}, {"fi", SystemLanguage.Finnish}, {"fr", SystemLanguage.French},
			{"de", SystemLanguage.German}, {"el", SystemLanguage.Greek}, {"he", SystemLanguage.Hebrew},
			{"hu", SystemLanguage.Hungarian}, {"is", SystemLanguage.Icelandic}, {"id", SystemLanguage.Indonesian},
			{"it", SystemLanguage.Italian}, {"ja", SystemLanguage.Japanese}, {"ko", SystemLanguage.Korean},
			{"lv", SystemLanguage.Latvian}, {"lt", SystemLanguage.Lithuanian}, {"nb", SystemLanguage.Norwegian},
			{"nn", SystemLanguage.Norwegian}, {"no", SystemLanguage.Norwegian}, {"pl", SystemLanguage.Polish},
			{"pt", SystemLanguage.Portuguese}, {"ro", SystemLanguage.Romanian}, {"ru", SystemLanguage.Russian},
			{"hr", SystemLanguage.SerboCroatian}, {"sr", SystemLanguage.SerboCroatian}, {"sk", SystemLanguage.Slovak},
			{"sl", SystemLanguage.Slovenian}, {"es", SystemLanguage.Spanish}, {"sv", SystemLanguage.Swedish},
			{"th", SystemLanguage.Thai}, {"tr", SystemLanguage.Turkish}, {"uk", SystemLanguage.Ukrainian},
			{"vi", SystemLanguage.Vietnamese}
		};

		// The language of the process's UI culture (LANG / LC_ALL on Linux).
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return languages.TryGetValue(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, out l) ? l : SystemLanguage.Unknown;
			}
		}

		// <local application data>/Game: XDG_DATA_HOME moves it on Linux. Created when first asked for.
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	// Frame time: every frame lasts 1/60 s; nothing scales time.
	public static class Time
	{
		internal static double now;
		internal static int frame;

		public static float timeScale { get { return 1f; } }
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	// No device: the activity indicator does nothing.
	public static class Handheld
	{
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	// No immediate-mode GUI is drawn, so no button is ever pressed.
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// Only built for GUI.Button, which draws nothing: nothing reads it.
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}
}
