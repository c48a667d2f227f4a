/*
 * Selects between the Stage and the Endless mode of play.
 */
using UnityEngine;

public enum GameMode{
	Stage = 0,
	Endless = 1
}
