/*
 * Serializable treasure model: id, score and its hex-offset area.
 */
using UnityEngine;
using System;

using LormeNix;

[Serializable]
public class MTreasure
{
	public const int None = -1;
	
	public int id;
	public int score;
	public Hex[] area;
}
