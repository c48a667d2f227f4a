namespace LormeNix
{
	/// <summary>
	/// The three axial directions of the hex grid.
	/// </summary>
	public enum HexDirection{
        Q = 0,      //水平放射线->
        R = 1,      //右下放射线/
        S = 2,      //左下放射线\
	}
 }
