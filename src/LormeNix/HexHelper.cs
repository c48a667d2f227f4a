/*
 * Converts between odd-r offset coordinates, cube coordinates and world positions for pointy-top
 * hexes of a given radius around the origin (ox, oy). getHexFromPixel inverts getPositionOf and
 * rounds to the nearest cell, and the centring methods compute a shift for a set of cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LormeNix
{
    // Style: 尖顶
    // 偏移坐标：奇数行右移(odd-r)
    public class HexHelper
    {
        static readonly float Sqrt3 = (float)Math.Sqrt(3);
        private float radius;
        private float ox;
        private float oy;

        public HexHelper(float radius, float ox, float oy)
        {
            this.radius = radius;
            this.ox = ox;
            this.oy = oy;
        }

        public Hex cubeFromOffset(OffsetCoord oc)
        {
            // row - (row & 1) is always even, so halving it is exact, also for negative rows.
            // Example: col 2, row 3 gives q = 1, r = 3, s = -4, and offsetFromCube turns that back
            // into (2, 3).
            int q = oc.col - (oc.row - (oc.row & 1)) / 2;
            int r = oc.row;
            return new Hex(q, r, -q - r);
        }

        public OffsetCoord offsetFromCube(Hex hex)
        {
            return new OffsetCoord(hex.q + (hex.r - (hex.r & 1)) / 2, hex.r);
        }

        // r 固定的条是水平线, q 固定的条向右上, s 固定的条向左上
        public Vector3 getPositionOf(Hex hex)
        {
            // r / 2f has to stay a float division so that each row shifts by half a cell width.
            float x = radius * Sqrt3 * (hex.q + hex.r / 2f) + ox;
            float y = radius * 1.5f * hex.r + oy;
            return new Vector3(x, y, 0);
        }

        public Hex getHexFromPixel(Vector3 pos)
        {
            float r = (pos.y - oy) / (radius * 1.5f);
            float q = (pos.x - ox) / (radius * Sqrt3) - r / 2f;
            float s = -q - r;
            // 立方体取整：误差最大的分量由另外两个求得
            int rq = (int)Math.Round(q), rr = (int)Math.Round(r), rs = (int)Math.Round(s);
            float dq = Math.Abs(rq - q), dr = Math.Abs(rr - r), ds = Math.Abs(rs - s);
            // Rounding all three components can break q + r + s = 0, so the component that moved
            // most is recomputed from the other two.
            if (dq > dr && dq > ds)
                rq = -rr - rs;
            else if (dr > ds)
                rr = -rq - rs;
            else
                rs = -rq - rr;
            return new Hex(rq, rr, rs);
        }

        public OffsetCoord getOffsetFromPixel(Vector3 pos)
        {
            return offsetFromCube(getHexFromPixel(pos));
        }

        // 使各单元中心的包围盒中点移到原点的偏移量
        public Vector3 getPositionFixOfCenter(IList<Hex> hexs)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Hex hex in hexs)
            {
                Vector3 p = getPositionOf(hex);
                minX = Math.Min(minX, p.x);
                maxX = Math.Max(maxX, p.x);
                minY = Math.Min(minY, p.y);
                maxY = Math.Max(maxY, p.y);
            }
            // With an empty list the bounds stay at float.MaxValue and float.MinValue, which sum
            // to zero, so the shift is zero.
            return new Vector3(-(minX + maxX) / 2, -(minY + maxY) / 2, 0);
        }

        public Vector3 getPositionFixOfCenter(int w, int h)
        {
            var hexs = new List<Hex>();
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    hexs.Add(cubeFromOffset(new OffsetCoord(x, y)));
                }
            }
            return getPositionFixOfCenter(hexs);
        }
    }
}
