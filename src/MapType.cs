/*
 * Two map kinds, Plate and Grid, stored as 0 and 1.
 */
using UnityEngine;

public enum MapType{
	Plate = 0,
	Grid = 1
}
