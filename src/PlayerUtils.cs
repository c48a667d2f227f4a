/*
 * Persists stage progress in PlayerPrefs. The level records are joined into one string under a
 * single key, and separate keys hold the current level and the Endless high score. Load rebuilds
 * the list by splitting that string on commas and reading four fields per level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerUtils  
{
	/// <summary>
	/// Key值
	/// </summary>
	private const string Key_LevelList="LevelList";
	/// <summary>
	/// 每个关卡保存的数据量
	/// </summary>
	private const int LevelInfoFieldCount = 4;

	/// <summary>
	/// 保存进度的数据
	/// </summary>
	private string[] dataSplit;
	private string data = string.Empty;

	/// <summary>
	/// 保存到本地
	/// </summary>
	public void Save(List<LevelInfo>  Maps)
	{
		data = string.Empty;
		foreach (var item in Maps) {
			data +=item.ToSaveString();
		}
		PlayerPrefs.SetString(Key_LevelList, data);
	}

	/// <summary>
	/// 加载本地数据
	/// </summary>
	public List<LevelInfo> Load()
	{
		List<LevelInfo> list = new List<LevelInfo>();
		string data = PlayerPrefs.GetString (Key_LevelList, string.Empty);
		// Level i uses fields 4i to 4i+3 in the order Locked, Stars, HightScore, Step; for
		// example, level 2 (i=1) reads fields 4 to 7. The string must hold at least LevelCount*4
		// fields, or indexing or parsing throws.
		dataSplit = data.Split (new char[]{ ',' });
		for (int i = 0; i < GlobalInfo.LevelCount; i++) {
			LevelInfo item = new LevelInfo ();
			item.id = i + 1;
			item.Name = (i + 1).ToString();
			item.Locked = bool.Parse (dataSplit [i*LevelInfoFieldCount]);
			item.Stars = int.Parse(dataSplit [i * LevelInfoFieldCount + 1]);
			item.HightScore = int.Parse(dataSplit [i * LevelInfoFieldCount + 2]);
			item.Step = int.Parse(dataSplit [i * LevelInfoFieldCount + 3]);
			list.Add (item);
		}
		return list;
	}

	/// <summary>
	/// 保存进度
	/// </summary>
	/// <param name="currentLevel">当前关卡.</param>
	public void saveCurrentLevel(int currentLevel){
		PlayerPrefs.SetInt (GlobalInfo.KEY_Stage_CurLevel,currentLevel);
	}

	public int getCurrentLevel(){
		// Defaults to level 1 when nothing has been saved.
		return PlayerPrefs.GetInt (GlobalInfo.KEY_Stage_CurLevel, 1);
	}

	public int getEndlessHightScore(){
		return PlayerPrefs.GetInt (GlobalInfo.KEY_Endless_HISCORE, 0);
	}
	
	/// <summary>
	/// 保存最高分,并返回
	/// </summary>
	/// <returns>The endless hight score.</returns>
	/// <param name="score">Score.</param>
	public int saveEndlessHightScore(int score){
		// Example: with 120 stored, a score of 90 returns 120 unchanged, while a score of 150 is
		// written and returned.
		int hightScore = getEndlessHightScore ();
		if (score > hightScore) {
			PlayerPrefs.SetInt(GlobalInfo.KEY_Endless_HISCORE,score);
			hightScore = score;
		}
		return hightScore;
	}

	public void forceSave(){
		// Flushes pending PlayerPrefs changes to storage now instead of at application quit.
		PlayerPrefs.Save ();
	}
}
