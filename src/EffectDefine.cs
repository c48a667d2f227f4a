/*
 * Serializable pair of an effect prefab and a time value, editable in the Unity Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct EffectDefine{
	public GameObject prefab;
	public float time;
}
