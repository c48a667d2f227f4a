/*
 * Holds a treasure's model and cells; collect hands the object and target to
 * EffectSpawner.moveToAndDestroy.
 */
using UnityEngine;
using LormeNix;

public class Treasure : MonoBehaviour 
{
	public HexCell[] cellInfos;
	public MTreasure model;

	public void collect(Vector3 targetPos)
	{
		EffectSpawner.effect.moveToAndDestroy (this.gameObject, targetPos, 0.3f);
	}
}
