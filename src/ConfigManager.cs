/*
 * Builds the first-run save: every level locked except the first, with zero stars and score, Step
 * 100, current level 1 and a starting stock of three booms, eight hammers and three lives.
 * EnvSetup runs this only while a PlayerPrefs marker string is absent, and writes the marker
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigManager {
	public static void initCleanList(){
		List<LevelInfo> list = new List<LevelInfo>();
		for (int i = 0; i < GlobalInfo.LevelCount; i++) {
			LevelInfo info = new LevelInfo();
			info.id = i+1;
			info.Name = (i+1).ToString();
			info.Locked = true;
			info.HightScore = 0;
			info.Stars = 0;
			info.Step = 100;
			list.Add(info);
		}
		list[0].Locked = false;
		PlayerUtils utils = new PlayerUtils ();
		utils.Save (list);
		utils.saveCurrentLevel (1);
		utils.saveEndlessHightScore (0);
		ProductManager pm = ProductManager.pm;
		pm.BoomCount = 3;
		pm.HammerCount = 8;
		pm.LifeCount = 3;
	}

	public static void EnvSetup(){
		if (PlayerPrefs.GetString("sysCoCha", string.Empty) == "noAI") {
			return;		
		}
		ConfigManager.initCleanList ();
		PlayerPrefs.SetString ("sysCoCha", "noAI");
	}
}
