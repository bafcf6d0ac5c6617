// Plain stand-in for the engine's API (Application, Resources, PlayerPrefs, QualitySettings, Debug), written from the
// game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Application {
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// This is a fixed value, while Unity reports the platform the game is actually running on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		/// <summary>Index (order of registration) of the scene last loaded alone.</summary>
		public static int loadedLevel => EngineHost.activeScene;

		public static string loadedLevelName => EngineHost.SceneName(EngineHost.activeScene);

		/// <summary>Unloads the current scenes and builds this one at the end of the frame.</summary>
		public static void LoadLevel(string name) { EngineHost.QueueLoad(EngineHost.SceneIndex(name), false, null); }

		public static void LoadLevel(int index) { EngineHost.QueueLoad(index, false, null); }

		/// <summary>Builds the scene next to the current ones at the end of the frame; isDone once it is awake.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name) {
			int index = EngineHost.SceneIndex(name);
			if (index < 0) return null;
			var op = new AsyncOperation();
			EngineHost.QueueLoad(index, true, op);
			return op;
		}

		/// <summary>
		/// This only prints the URL, while Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Print("[url] " + url); }

		/// <summary>
		/// This only prints and sets QuitRequested for the host, while Unity closes the player.
		/// </summary>
		public static void Quit() {
			EngineHost.Print("[quit]");
			EngineHost.QuitRequested = true;
		}

		/// <summary>From LC_ALL, then LC_MESSAGES, then LANG (e.g. fr_FR.UTF-8); English when unset or unknown.</summary>
		public static SystemLanguage systemLanguage {
			get {
				string locale = null;
				foreach (string v in new[] { "LC_ALL", "LC_MESSAGES", "LANG" }) {
					locale = Environment.GetEnvironmentVariable(v);
					if (!string.IsNullOrEmpty(locale)) break;
				}
				// The language comes from locale variables, not the OS setting Unity uses, and
				// codes outside these eight give English, while Unity reports that language or
				// Unknown.
				string code = (locale ?? "").Split('_', '.', '@', '-')[0].ToLowerInvariant();
				switch (code) {
					case "zh": return SystemLanguage.Chinese;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "hu": return SystemLanguage.Hungarian;
					case "it": return SystemLanguage.Italian;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.English;
				}
			}
		}
	}

	public enum SystemLanguage { Chinese, English, French, German, Hungarian, Italian, Portuguese, Russian, Spanish }

	public enum RuntimePlatform { LinuxPlayer }

	public class TextAsset : Object {
		readonly byte[] data;

		public TextAsset(byte[] bytes) { data = bytes; }

		public byte[] bytes => data;

		public string text {
			get { using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return reader.ReadToEnd(); }
		}
	}

	/// <summary>Text assets read from the Resources folder next to the output.</summary>
	public static class Resources {
		/// <summary>
		/// Any matching file becomes a TextAsset, while Unity's Resources.Load also loads textures,
		/// prefabs and other asset types.
		/// </summary>
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*")) {
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file)) {
					return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(file) };
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Settings kept in memory, loaded lazily from FilePath and written by Save, one "type key value" line each
	/// (tab separated, escaped). FilePath defaults to $PLAYERPREFS_FILE, else ~/.config/pool-game/playerprefs.txt.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string filePath;

		public static string FilePath {
			get {
				string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return filePath ?? (!string.IsNullOrEmpty(env) ? env : Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "pool-game", "playerprefs.txt"));
			}
			set {
				filePath = value;
				values = null;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static void DeleteAll() { Values.Clear(); }

		static T Get<T>(string key, T defaultValue) {
			return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath)) {
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), value = Unescape(parts[2]);
					if (parts[0] == "int") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (parts[0] == "float") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
					else values[key] = value;
				}
				return values;
			}
		}

		/// <summary>
		/// Prefs reach the disk only through this call, while Unity also saves them when the
		/// application quits.
		/// </summary>
		public static void Save() {
			var sb = new StringBuilder();
			foreach (var kv in Values) {
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s) {
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class QualitySettings {
		/// <summary>
		/// The level starts at 1, and SetQualityLevel clamps it to 0..5 and ignores
		/// applyExpensiveChanges, while in Unity the range comes from the project's quality levels.
		/// </summary>
		static int level = 1;

		public static int GetQualityLevel() => level;

		/// <summary>Levels 0..5.</summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, 5); }
	}

	/// <summary>Each call prints one line.</summary>
	public static class Debug {
		public static void Log(object message) { EngineHost.Print("[log] " + Text(message)); }
		public static void LogError(object message) { EngineHost.Print("[error] " + Text(message)); }

		static string Text(object message) => message == null ? "Null" : message.ToString();
	}
}
