/*
 * Places an instance of lockPrefab as a child at this object's origin to mark it locked, and on
 * unlock destroys it and plays a break effect.
 */
using UnityEngine;

public class CptLockable : MonoBehaviour 
{
	public GameObject lockPrefab;

	private bool _isLocked = false;
	public bool IsLocked
	{
		get{
			return _isLocked;
		}
	}

	private GameObject _lockObj;

	public void lockIt()
	{
		GameObject lockObj = GameObject.Instantiate(lockPrefab);
		lockObj.transform.parent = this.transform;
		lockObj.transform.localPosition = Vector3.zero;
		MessageCenter.mc.notify (MessageCenter.Evt_NewLockPiece);
		// Kept so unlock can destroy this exact instance.
		_lockObj = lockObj;
		_isLocked = true;
	}

	public void unlock()
	{
		Destroy (_lockObj);
		_isLocked = false;
		EffectSpawner.effect.lockBreak (this.gameObject.transform.position);
	}

}
