/*
 * Plain data: a cell with an id, cube and offset coordinates and a world position, and a strip
 * with a direction, its cells and their ids, and its end cells.
 */
using System;
using UnityEngine;

namespace LormeNix
{
    // 地图或块中的一个单元
    [Serializable]
    public class HexCell
    {
        public int id;
        public Hex hex;
        public OffsetCoord pos;
        public Vector3 position;
    }

    // 一个方向上的一条直线
    public class HexStrip
    {
        public HexDirection direction;
        public HexCell[] all;
        public int[] allID;
        public HexCell first;
        public int firstID;
        public HexCell end;
        public int endID;
    }
}
