/*
 * Builds the board for the current mode. Endless mode gets an empty map. Stage mode reads a text
 * resource named after the level id, decrypts it to JSON and replays each cell's contents onto the
 * board.
 */
using UnityEngine;

public class MapLoader {

	public const string Map_Base_Path = "Assets/Resources/Maps/";
	private const string Map_Ext = ".lv";
	public const string Map_File_Ext = ".lv.txt";



	public static string getMapPath(int mapID)
	{
		// E.g. id 12 gives Maps/12.lv, which matches a 12.lv.txt asset, since Resources.Load takes
		// paths without the file extension.
		return "Maps/" + mapID.ToString ().Trim () + Map_Ext;
	}

	private static string readMapToStr(string mapFilePath)
	{
		TextAsset t = (TextAsset)Resources.Load (mapFilePath,typeof(TextAsset));
		return t.ToString ();
	}

	public static void loadMap(string mapFilePath)
	{
		string strMap = readMapToStr (mapFilePath);
		string jsonMap = Util.DESDecrypt (strMap);


		TPieceBoard b = GameController.game.board;
		b.map = JsonUtility.FromJson<TLevelMap> (jsonMap);
		b.initBoard (b.map.mapType);

		int cellCount = b.grid.cellArray.Length;
		for (int index=0; index < cellCount; index++) {
			// Every cell is cleared before any map content is added.
			b.clearCell (index, 0);
		}

		int length=b.map.cellInfos.Length;
		TCellInfo info;
		// Position i in cellInfos is used as the board cell index.
		for(int i=0;i!=length;i++)
		{
			info = b.map.cellInfos[i];
			// A cell can carry several features; each is added on its own, in this order.
			if (info.isPing || info.isLeftUp || info.isRightUp) {
				b.addDir (i, info.isPing,info.isLeftUp, info.isRightUp);
			}

			if (info.pieceColor != CptColorable.NoColor) 
			{
				b.addPiece (i,info.pieceColor);
			}

			if (info.haveIce) 
			{
				b.addIce (i,info.iceLife);
			}

			if (info.haveLock) 
			{
				b.addLock (i);
			}

			if (info.haveIron)
			{
				b.addIron (i);
			}

			if (info.treasureID != MTreasure.None) 
			{
				b.addTreasure (i, info.treasureID);
			}

		}
	}

	public static void loadMap(int mapID)
	{
		loadMap (getMapPath (mapID));
	}

	public static void loadEndlessMap()
	{
		TLevelMap m = new TLevelMap ();
		TPieceBoard b = GameController.game.board;
		b.initBoard (m.mapType);
		GameController.game.board.map = m;
	}

	public static void loadMap()
	{
		if (GlobalInfo.currentMode == GameMode.Endless) {
			loadEndlessMap ();
			return;
		} else if (GlobalInfo.currentMode == GameMode.Stage) {
			loadMap (GlobalInfo.currentLevel.id);
			return;
		}
	}
}
