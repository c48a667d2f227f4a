/*
 * Builds a board of cells from the hexes Hex.around returns for the cube origin and length, and
 * precomputes every straight line across it along the q, r and s axes. Cells get ids in that
 * list's order; each is stored in a flat array and in a 3D table indexed by q, r and s shifted by
 * length. getAllStrip reads that table after it is filled, using getRange to find where each line
 * starts and ends, so it expects every cube coordinate within length of the origin to be present.
 * Lookups by cube coordinate or world point reject any coordinate beyond ±length and return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LormeNix
{
    public class HexPlate : IHexMap, IHexShape
    {
        public readonly int    length;
        public readonly float  radius;
        private HexCell[,,]    cells;
        private HexCell[]      _cellArray;
        private HexHelper      helper;

        HexStrip[] _strips;
        Dictionary<int, HexStrip> _qStrips, _rStrips, _sStrips;
        public HexPlate(int len, float r, float ox = 0f, float oy = 0f)
        {
            length = len;
            radius = r;
            helper = new HexHelper(r, ox, oy);
            List<Hex> hexs = Hex.around(new Hex(0, 0, 0), length);
            // Each axis spans -len..len, that is, 2*len+1 slots; with len 3 the table is 7x7x7 =
            // 343 slots, most of which stay null because only the listed hexes are stored.
            int v = 2 * len + 1;
            cells = new HexCell[v, v, v];
            _cellArray = new HexCell[hexs.Count];
            for(int i = 0; i < hexs.Count; i++)
            {
                var cell = new HexCell();
                cell.id = i;
                cell.hex = hexs[i];
                cell.pos = helper.offsetFromCube(cell.hex);
                // No centre offset is added here, so getCellFromPixel passes the point to the
                // helper unchanged.
                cell.position = helper.getPositionOf(cell.hex);
                cells[hexs[i].q + len, hexs[i].r + len, hexs[i].s + len] = cell;
                cellArray[i] = cell;
            }
            _strips = getAllStrip();
        }

        public HexStrip[] strips
        {
            get { return _strips; }
        }
        public Dictionary<int, HexStrip> QStrips
        {
            get { return _qStrips; }
        }
        public Dictionary<int, HexStrip> RStrips
        {
            get { return _rStrips; }
        }
        public Dictionary<int, HexStrip> SStrips
        {
            get { return _sStrips; }
        }
        public HexCell[] cellArray
        {
            get { return _cellArray;  }
        }
        /// <summary>
        /// Given the fixed coordinate v of a line, returns the inclusive range of the walked
        /// coordinate that keeps the third within ±length. With length 3, v = 2 gives [-3, 1] (five
        /// cells), v = -2 gives [-1, 3], and v = 0 gives [-3, 3]; for |v| up to length the count is
        /// 2*length + 1 - |v|.
        /// </summary>
        private int[] getRange(int v)
        {
            int sign = v >= 0 ? 1 : -1;
            int v1 = (length - Math.Abs(v)) * sign;
            int v2 = length * -sign;
            int min = Math.Min(v1, v2);
            int max = Math.Max(v1, v2);
            return new int[]{min, max};
        }

        private HexStrip[] getAllStrip()
        {
            // Every axis value from -length to length yields a strip, giving 2*length+1 per axis
            // and 6*length+3 in all; even the edge strips at ±length have length+1 cells, so none
            // are dropped as they are in HexGrid.
            int count = this.length * 2 * 3 + 3;
            var result = new HexStrip[count];
            int cur = 0;
            _qStrips = new Dictionary<int, HexStrip>();
            // 求 Q 轴方向的条
            for(int i = -this.length; i <= this.length; ++i)
            { 
                var strip = new HexStrip();
                strip.direction = HexDirection.Q;
                int[] range = getRange(i);
                strip.all = new HexCell[range[1] - range[0] + 1];
                strip.allID = new int[range[1] - range[0] + 1];
                // Q strip i holds q = i and walks r across the range, with s = -i - r keeping the
                // sum zero; first and end are the lowest-r and highest-r cells.
                strip.first = cells[i+this.length, range[0]+this.length, -i-range[0]+this.length];
                strip.firstID = strip.first.id;
                strip.end   = cells[i+this.length, range[1]+this.length, -i-range[1]+this.length];
                strip.endID = strip.end.id;
                for(int j = range[0], k = 0; j <= range[1]; ++j, ++k)
                {
                    strip.all[k] = cells[i+this.length, j+this.length, -i-j+this.length];
                    strip.allID[k] = strip.all[k].id;
                }
                result[cur] = strip;
                QStrips.Add(i, strip);
                cur++;
            }

            _rStrips = new Dictionary<int, HexStrip>();
            // 求 R 轴方向的条
            for (int i = -this.length; i <= this.length; ++i)
            {
                var strip = new HexStrip();
                strip.direction = HexDirection.R;
                int[] range = getRange(i);
                strip.all = new HexCell[range[1] - range[0] + 1];
                strip.allID = new int[range[1] - range[0] + 1];
                // R strips hold r = i and walk q over the same kind of range, deriving s as -i -
                // q.
                strip.first = cells[range[0] + this.length, i + this.length, -i-range[0]+this.length];
                strip.firstID = strip.first.id;
                strip.end   = cells[range[1] + this.length, i + this.length, -i-range[1]+this.length];
                strip.endID = strip.end.id;
                for (int j = range[0], k = 0; j <= range[1]; ++j, ++k)
                {
                    strip.all[k] = cells[j + this.length, i + this.length, -i-j+this.length];
                    strip.allID[k] = strip.all[k].id;
                }
                result[cur] = strip;
                RStrips.Add(i, strip);
                cur++;
            }

            _sStrips = new Dictionary<int, HexStrip>();
            // 求 S 轴方向的条
            for (int i = -this.length; i <= this.length; ++i)
            {
                var strip = new HexStrip();
                strip.direction = HexDirection.S;
                int[] range = getRange(i);
                strip.all = new HexCell[range[1] - range[0] + 1];
                strip.allID = new int[range[1] - range[0] + 1];
                // S strips hold s = i and walk q, deriving r as -i - q.
                strip.first = cells[range[0] + this.length, -i-range[0]+this.length, i + this.length];
                strip.firstID = strip.first.id;
                strip.end   = cells[range[1] + this.length, -i-range[1]+this.length, i + this.length];
                strip.endID = strip.end.id;
                for (int j = range[0], k = 0; j <= range[1]; ++j, ++k)
                {
                    strip.all[k] = cells[j + this.length, -i-j+this.length, i + this.length];
                    strip.allID[k] = strip.all[k].id;
                }
                result[cur] = strip;
                SStrips.Add(i, strip);
                cur++;
            }
            // Order matches HexGrid: Q, then R, then S, each from -length to length.
            return result;
        }
        public HexCell getCellFromPixel(Vector3 pos)
        {
            // 实际上是 HexCoord
            Hex coord = helper.getHexFromPixel(pos);
            // Each coordinate must lie within ±length; an in-range index whose slot was never
            // filled still returns null.
            if(coord.q < -this.length || coord.q > this.length)
                return null;
            if(coord.r < -this.length || coord.r > this.length)
                return null;
            if (coord.s < -this.length || coord.s > this.length)
                return null;
            return cells[coord.q + length, coord.r + length, coord.s + length];
        }
        /// <summary>
        /// Applies the same bounds rule as getCellFromPixel to a coordinate already in cube form.
        /// </summary>
        public HexCell getCellFromHex(Hex hex)
        {
            if(hex.q < -this.length || hex.q > this.length)
                return null;
            if (hex.r < -this.length || hex.r > this.length)
                return null;
            if (hex.s < -this.length || hex.s > this.length)
                return null;
            return cells[hex.q + length, hex.r + length, hex.s + length];
        }
    }
}
