/*
 * States of a running game; ShopUI sets pause and playing, and PauseUI sets playing.
 */
using UnityEngine;

public enum GameState
{	
	playing = 0,
	lose = 1,
	stageWin=2,
	pause=3
}
