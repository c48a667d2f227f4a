/*
 * Holds references to the two score Text fields, textFen and textBest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour {
	public Text textFen;
	public Text textBest;
}
