/*
 * Three results a check can report: keep playing, stage won, or lost.
 */
using UnityEngine;

public enum CheckResult
{
	keepOn = 0,
	stageWin = 1,
	lose = 2
}
