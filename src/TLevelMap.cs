/*
 * Serializable level data: per-cell flags and contents, clearance conditions and map type.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

[Serializable]
public struct TCellInfo
{
	public bool isPing;
	public bool isLeftUp;
	public bool isRightUp;
	
	public bool haveLock;
	public bool haveIce;
	public int iceLife;
	public bool haveIron;
	
	public int pieceColor;// (-2)none  other load from TPieceCell
	public int treasureID;
	
	/// <summary>
	/// Resetting explicitly matters because a new struct array starts all zero, while an empty
	/// treasureID is MTreasure.None, which is -1 rather than 0.
	/// </summary>
	public void init(){
		this.isPing = false;
		this.isLeftUp = false;
		this.isRightUp = false;
		this.haveIce = false;
		this.haveLock = false;
		this.haveIron = false;
		this.pieceColor = CptColorable.NoColor;
		this.treasureID = MTreasure.None;
	}
}

[Serializable]
public class LevelClearanceCondition
{
	public ConditionType conditionType;
	
	//判断表示执行成功的
	public int successCount;

	//辅助用的,
	public int exID;
}

[Serializable]
public class TLevelMap
{
	public int mapID;
	public MapType mapType;
	public List<LevelClearanceCondition> conditions;
	public TCellInfo[] cellInfos;
}
