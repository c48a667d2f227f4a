using System;
using System.Globalization;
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

	protected static GameController Game { get { return GameController.game; } }
	protected static TPieceBoard Board { get { return GameController.game.board; } }

	/// <summary>Opens a stage from the level list, unlocking it first in the saved progress.</summary>
	protected static void Stage(int level)
	{
		var pu = new PlayerUtils();
		var list = pu.Load();
		list[level - 1].Locked = false;
		pu.Save(list);
		Run("click stage", "click levelItem(Clone) " + level);
	}

	/// <summary>The tray blocks become single hexes, as a revive makes them.</summary>
	protected static void Singles()
	{
		foreach (var b in Game.blocks) b.easyShape();
	}

	/// <summary>Drags tray block slot so that its first piece lands on the board cell.</summary>
	protected static void Drop(int slot, int cell)
	{
		var block = Game.blocks[slot];
		var to = Board.cells[cell].transform.position - new Vector3(0, 1.1f) - block.shape.cells[0].position;
		Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", block.SeatPosition.x, block.SeatPosition.y, to.x, to.y));
	}

	/// <summary>Coloured pieces on the given board cells.</summary>
	protected static void Put(params int[] cells)
	{
		foreach (int id in cells) Board.addPiece(id, 0);
	}

	/// <summary>Every cell of the strip but the one left for a single hex to fill.</summary>
	protected static void FillBut(LormeNix.HexStrip strip, int left)
	{
		Put(strip.allID.Where(id => id != left && Board.pieces[id] == null).ToArray());
	}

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
