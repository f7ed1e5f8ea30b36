using System;
using System.IO;
using System.Linq;
using System.Reflection;
using com.ralvetro.services.PushNotificationService;
using Soomla.Store;
using UnityApp.HouseAd;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started from the host, as `dotnet run --project example` does, on a PlayerPrefs folder of
/// its own, with the stand-ins' settings given as NAME=value; it records what the game prints.
/// </summary>
public class Game : IDisposable
{
	static readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	public readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

	public Game(params string[] settings)
	{
		foreach (string name in new[] { "FB_GRAPH", "FB_LOGIN", "OFFLINE", "ADS_VIDEO", "ANDROID_PACKAGES", "SYSTEM_LANGUAGE" })
		{
			Environment.SetEnvironmentVariable(name, null);
		}
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
		Set(settings);
		Console.SetOut(output);
		Start();
	}

	/// <summary>A graph like the one in shared/DESIGN.md, written to a file for FB_GRAPH.</summary>
	public static string Graph(string requests = "")
	{
		string file = Path.Combine(Path.GetTempPath(), "graph-" + Guid.NewGuid() + ".json");
		File.WriteAllText(file, "{ \"me\": \"10\", \"users\": { \"10\": \"Ann\", \"11\": \"Bob\", \"12\": \"Cid\", \"13\": \"Dee\" }, \"friends\": [\"11\", \"12\", \"13\"], \"players\": [\"10\", \"11\", \"12\"], \"scores\": { \"10\": 120, \"11\": 300 }, \"requests\": [" + requests + "] }");
		return "FB_GRAPH=" + file;
	}

	public void Set(params string[] settings)
	{
		foreach (string setting in settings)
		{
			string[] pair = setting.Split('=', 2);
			Environment.SetEnvironmentVariable(pair[0], pair[1]);
		}
	}

	/// <summary>A new start of the program on the same PlayerPrefs: the statics are as a new process has them.</summary>
	public void Start()
	{
		foreach (Type type in new[] { typeof(GlobalData), typeof(StoreEvents), typeof(SoomlaStore), typeof(FeaturedAdUi), typeof(PushNotification) })
		{
			Clear(type);
		}
		Clear(typeof(FBActionHandler), "isFbOpen");
		Clear(typeof(NewUpdateInfo), "isOpen");
		Clear(typeof(Settings), "isSetting");
		Clear(typeof(IStoreEvents), "isRestoreTransactionInitialized");
		Clear(typeof(IncentiveService), "FIRST_TIME_OFFER_COUNTER");
		Host.Start();
	}

	static void Clear(Type type, params string[] names)
	{
		foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if ((names.Length == 0 || names.Contains(f.Name)) && !f.IsInitOnly && !f.IsLiteral)
			{
				f.SetValue(null, null);
			}
		}
	}

	/// <summary>Runs host commands and returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		return Call(() =>
		{
			foreach (string command in commands)
			{
				Host.Command(command);
			}
		});
	}

	/// <summary>Makes a call, as the gameplay or the engine would, and returns what it printed.</summary>
	public string Call(Action call)
	{
		int from = output.GetStringBuilder().Length;
		call();
		return output.ToString().Substring(from);
	}

	public GameObject Find(string name)
	{
		return PlayerLoop.objects.FirstOrDefault(g => g.name == name);
	}

	public string Text(string name)
	{
		return Find(name).GetComponent<Text>().text;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(folder, true);
	}
}
