/*
 * Four condition kinds, numbered 0 to 3: clearIce, clearLock, clearDir and collectionTreasure.
 */
using UnityEngine;

public enum ConditionType
{
	clearIce = 0,
	clearLock = 1,
	clearDir = 2,
	collectionTreasure = 3
}
