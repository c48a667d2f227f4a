using UnityEngine;

using LormeNix;

/// <summary>
/// Drives the shared TalriRio once per frame.
/// </summary>
public class TimerUpdate : MonoBehaviour {

	void Update () {
		TalriRio.timer.tick();
	}
}
