/*
 * Cube coordinates for a hex grid, kept so that q + r + s is zero. Hexes add component by
 * component, and Neighbor adds one of six unit offsets. around lists a hexagonal region.
 * OffsetCoord is the column/row pair that HexHelper converts to and from.
 */
using System;
using System.Collections.Generic;

namespace LormeNix
{
    // 立方体坐标：q + r + s = 0
    [Serializable]
    public struct Hex
    {
        public int q;
        public int r;
        public int s;

        public Hex(int q, int r, int s)
        {
            this.q = q;
            this.r = r;
            this.s = s;
        }

        public static Hex operator +(Hex a, Hex b)
        {
            return new Hex(a.q + b.q, a.r + b.r, a.s + b.s);
        }

        /// <summary>
        /// Index 0 is (1, 0, -1), and each next index is the adjacent neighbour around the hex. A
        /// direction outside 0..5 throws.
        /// </summary>
        static readonly Hex[] directions = new Hex[]{
            new Hex(1, 0, -1), new Hex(1, -1, 0), new Hex(0, -1, 1),
            new Hex(-1, 0, 1), new Hex(-1, 1, 0), new Hex(0, 1, -1)
        };

        // 六个方向之一(0..5)的邻居
        public static Hex Neighbor(Hex hex, int direction)
        {
            return hex + directions[direction];
        }

        /// <summary>
        /// Every hex within n steps of center, by rising q and then rising r.
        /// </summary>
        public static List<Hex> around(Hex center, int n)
        {
            var result = new List<Hex>();
            for (int q = -n; q <= n; q++)
            {
                // The r bounds keep s within n too. For n = 1 this gives 2, 3 and 2 hexes at q =
                // -1, 0 and 1, seven in all.
                for (int r = Math.Max(-n, -q - n); r <= Math.Min(n, -q + n); r++)
                {
                    result.Add(new Hex(center.q + q, center.r + r, center.s - q - r));
                }
            }
            return result;
        }
    }

    // 偏移坐标：列，行
    [Serializable]
    public struct OffsetCoord
    {
        public int col;
        public int row;

        public OffsetCoord(int col, int row)
        {
            this.col = col;
            this.row = row;
        }
    }
}
