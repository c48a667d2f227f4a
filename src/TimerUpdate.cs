using UnityEngine;

using LormeNix;

/// <summary>
/// Drives the shared GameTimer once per frame.
/// </summary>
public class TimerUpdate : MonoBehaviour {

	void Update () {
		GameTimer.timer.tick();
	}
}
