/*
 * Serializable progress record for one level. ToSaveString joins the lock state, stars, high score
 * and step count with commas, ending in a trailing comma.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelInfo
{
	public int id;
	public string Name;
		
	public bool Locked;
	public int Stars;
	public int HightScore;
	public int Step;

	public LevelInfo()
	{}
	
	public string ToSaveString()
	{
		return Locked + "," + Stars + "," + HightScore + "," + Step + ",";
	}
}
