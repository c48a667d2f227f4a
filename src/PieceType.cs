using UnityEngine;

/// <summary>
/// Kinds of board pieces.
/// </summary>
public enum  PieceType
{
	Normal = 0,
	Iron = 1,
	Ice = 2,
	Dir = 3,
}
