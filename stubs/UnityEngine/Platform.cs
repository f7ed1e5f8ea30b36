// Stand-in for the Unity engine: the device and the player's platform services (settings read
// from environment variables, PlayerPrefs kept in a file, Resources read beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SystemLanguage { Arabic, Chinese, Dutch, English, French, German, Greek, Hebrew, Indonesian, Italian, Japanese, Korean, Polish, Portuguese, Romanian, Russian, Spanish, Swedish, Turkish, Vietnamese, Unknown }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum KeyCode { Escape }

	public static class Application
	{
		/// <summary>
		/// A fixed value here, not the identifier of the built app as in Unity.
		/// </summary>
		public static string bundleIdentifier = "com.example.game";
		public static string version = "1.0";

		public static string persistentDataPath
		{
			get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "game"); }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				return Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), out language) ? language : SystemLanguage.English;
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		public static void Quit()
		{
			Console.WriteLine("[quit]");
			PlayerLoop.quit = true;
		}
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return PlayerLoop.keyUp == key; }
	}

	/// <summary>Kept as key=value lines in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs()
		{
			string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (path != file)
			{
				file = path;
				prefs = new Dictionary<string, string>();
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						string[] pair = line.Split('=', 2);
						prefs[pair[0]] = pair.Length > 1 ? pair[1] : string.Empty;
					}
				}
			}
			return prefs;
		}

		static void Set(string key, string value)
		{
			Prefs()[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			// Each set rewrites the whole file at once; Unity holds changes in memory until
			// PlayerPrefs.Save or a normal quit.
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key)
		{
			string value;
			int number;
			return Prefs().TryGetValue(key, out value) && int.TryParse(value, out number) ? number : 0;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }

		public static string GetString(string key)
		{
			string value;
			return Prefs().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value) { Set(key, value); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads Resources/PATH.txt beside the program; null when there is none.</summary>
		public static Object Load(string path)
		{
			// Only .txt files are found, and always as a TextAsset; Unity's Resources.Load finds
			// any asset type in a Resources folder.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>The device's package list: the packages named in ANDROID_PACKAGES are installed.</summary>
	public class AndroidJavaObject
	{
		object value;

		internal AndroidJavaObject(object value) { this.value = value; }

		/// <summary>
		/// The field name is ignored and the result holds nothing, unlike Unity, which reads the
		/// named Java static field.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(null); }

		public T Get<T>(string fieldName) { return (T)value; }

		public T Call<T>(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "getInstalledPackages":
					string packages = Environment.GetEnvironmentVariable("ANDROID_PACKAGES") ?? string.Empty;
					return (T)(object)new AndroidJavaObject(packages.Split(',', StringSplitOptions.RemoveEmptyEntries));
				case "size":
					return (T)(object)((string[])value).Length;
				case "get":
					return (T)(object)new AndroidJavaObject(((string[])value)[(int)args[0]]);
				default:
					return (T)(object)this;
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
