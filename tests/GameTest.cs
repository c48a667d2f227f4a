using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, on a new install, with saved progress in a folder of its own.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "hexblock-tests");
		Application.platform = RuntimePlatform.Android;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UnityPurchasing.testPays = false;
		UnityPurchasing.testReceipt = null;
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		ProductManager._pm = null;
		Program.Start(RuntimePlatform.Android, 7);
	}

	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	protected static void Run(params string[] commands)
	{
		foreach (var c in commands) Program.Run(c);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Program.Named(name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	protected static bool Active(string name) { return Program.Named(name).Any(); }

	/// <summary>What the commands print.</summary>
	protected static string Output(params string[] commands)
	{
		var old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { Run(commands); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}
}
