/*
 * Holds a board cell's hex data and toggles its highlight object.
 */
using UnityEngine;
using LormeNix;

public class TPieceCell : MonoBehaviour {

	public HexCell cellInfo;
	public GameObject liang;

	public void setLiang(bool v)
	{
		liang.SetActive (v);
	}
}
