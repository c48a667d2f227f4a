/*
 * Lays out a width-by-height rectangle of hex cells addressed by offset column and row, and
 * precomputes every straight line of cells along the three cube axes. The constructor computes the
 * centre offset first, because createCell adds it to each cell position; make then fills the 2D
 * table and the flat array, and only after that does getAllStrip run, since it reads those cells.
 * Lookups by offset, cube coordinate or world point all end in getCellFromOffset, which
 * bounds-checks and returns null outside the grid. Strips are exposed as one array and as three
 * dictionaries keyed by the axis value each strip holds fixed.
 */
using System.Collections.Generic;
using LormeNix;
using UnityEngine;

namespace LormeNix
{
    // Style: 尖顶
    // 排布方法：偏移坐标(Odd Offset)
    // 用法：在 HexGrid 内的 cells 挨个 instantiate 对应类型的 prefab
    // 到场景里赋值给对应 position
    public class HexGrid : IHexMap, IHexShape
    {
        /// <summary>
        /// These initial values are replaced by the constructor arguments, which readonly fields
        /// allow.
        /// </summary>
        public readonly int width = 9;
        public readonly int height = 10;
        public readonly float radius = 0.325f;
        /// <summary>
        /// Indexed [column, row]; holds the same cell objects as _cellArray.
        /// </summary>
        private HexCell[,] cells;
        private HexCell[]  _cellArray;
        private HexHelper helper;
        // 整个网格块的中心在世界坐标中的偏移量
        public readonly Vector3 centerOffset = Vector3.zero;
        HexStrip[] _strips;
        /// <summary>
        /// Each dictionary maps the coordinate shared by a strip (q, r or s) to that strip; only
        /// strips of two or more cells are added.
        /// </summary>
        Dictionary<int, HexStrip> _qStrips, _rStrips, _sStrips; 

        public HexGrid(int w, int h, float r, float ox = 0f, float oy = 0f)
        {
            width = w;
            height = h;
            radius = r;
            helper = new HexHelper(radius, ox, oy);
            centerOffset = helper.getPositionFixOfCenter(w, h);
            make();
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

        // 生成 HexCell
        void make()
        {
            // Columns are the outer loop, so a cell's id is x * height + y; with height 10, column
            // 2 row 3 gets id 23.
            cells = new HexCell[width, height];
            _cellArray = new HexCell[width * height];
            int i = 0;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    createCell(x, y, i);
                    i++;
                }
            }
        }
        void createCell(int x, int y, int i)
        {
            var cell = new HexCell();
            cell.id = i;
            cell.pos = new OffsetCoord(x, y);
            // The cube coordinate is derived from the offset one, so hex and pos describe the same
            // cell.
            cell.hex = helper.cubeFromOffset(cell.pos);
            cell.position = helper.getPositionOf(cell.hex) + centerOffset;
            cells[x, y] = cell;
            cellArray[i] = cell;
        }

        // 返回所有方向上的直线（条状区域）
        private HexStrip[] getAllStrip()
        {
            List<HexStrip> result = new List<HexStrip>();
            // The grid's q, r and s extremes are searched among its four corner cells, seeded from
            // cell (0,0); the loops below sweep these bounds.
            Hex[] hexs = new Hex[]{cells[0, this.height-1].hex, cells[this.width-1, 0].hex, cells[this.width-1, this.height-1].hex};
            Hex h = cells[0, 0].hex;
            int hqmin = h.q; int hrmin = h.q;  int hsmin= h.s;          
            int hqmax = h.q; int hrmax = h.r;  int hsmax= h.s;
            for(int i = 0; i < 3; i++)
            {
                hqmin = System.Math.Min(hqmin, hexs[i].q);
                hrmin = System.Math.Min(hrmin, hexs[i].r);
                hsmin = System.Math.Min(hsmin, hexs[i].s);
                hqmax = System.Math.Max(hqmax, hexs[i].q);
                hrmax = System.Math.Max(hrmax, hexs[i].r);
                hsmax = System.Math.Max(hsmax, hexs[i].s);
            }
            bool flag = true;
            _qStrips = new Dictionary<int, HexStrip>();
            // For each q, walk r from its minimum to its maximum and look up the cube (q, r,
            // -q-r). Misses before the first hit are skipped, and the first miss after a hit ends
            // the strip, so each strip is one unbroken run of cells.
            for(int i = hqmin; i <= hqmax; ++i)
            {
                var strip = new HexStrip();
                strip.direction = HexDirection.Q;
                // 遍历横轴排后，收集以斜向为起始的线段在网格中的范围
                var cs = new List<HexCell>();
                var csid = new List<int>();
                flag = true;
                for(int j = hrmin; j <= hrmax; j++)
                {
                    Hex tmp = new Hex(i, j, -i-j);
                    HexCell c = getCellFromHex(tmp);
                    if(c == null)
                    {
                        if(flag)continue;
                        else break;
                    }
                    if(flag)flag=false;
                    // The id check keeps a cell from being listed twice in the same strip.
                    if(!csid.Contains(c.id))
                    {
                        cs.Add(c);
                        csid.Add(c.id);    
                    }
                }
                strip.all = cs.ToArray();
                strip.allID = csid.ToArray();
                // first and end are the run's two ends in walk order, that is, the lowest and
                // highest r for a Q strip.
                strip.first = strip.all[0];
                strip.firstID = strip.allID[0];
                strip.end = cs[cs.Count-1];
                strip.endID = strip.end.id;
                // A single-cell run is built but dropped: it reaches neither the result nor the
                // dictionary.
                if(cs.Count > 1)
                { // 长度为1的不算
                    result.Add(strip);
                    _qStrips.Add(i, strip);
                }
            }

            _rStrips = new Dictionary<int, HexStrip>();
            // R strips hold r fixed and walk q, using the same run rules as the Q strips.
            for(int j = hrmin; j <= hrmax; ++j)
            {
                var strip = new HexStrip();
                strip.direction = HexDirection.R;
                // 遍历横轴排后，收集以斜向为起始的线段在网格中的范围
                var cs = new List<HexCell>();
                var csid = new List<int>();
                flag = true;
                for(int i = hqmin; i <= hqmax; i++)
                {
                    Hex tmp = new Hex(i, j, -i-j);
                    HexCell c = getCellFromHex(tmp);
                    if(c == null)
                    {
                        if(flag)continue;
                        else break;
                    }
                    if(flag)flag=false;
                    if(!csid.Contains(c.id))
                    {
                        cs.Add(c);
                        csid.Add(c.id);    
                    }
                }
                strip.all = cs.ToArray();
                strip.allID = csid.ToArray();
                strip.first = strip.all[0];
                strip.firstID = strip.allID[0];
                strip.end = cs[cs.Count-1];
                strip.endID = strip.end.id;
                if(cs.Count > 1)
                { // 长度为1的不算
                    result.Add(strip);
                    _rStrips.Add(j, strip);
                }
            }

            _sStrips = new Dictionary<int, HexStrip>();
            // S strips hold s fixed and walk q, with r = -q-s so the three coordinates still sum
            // to zero.
            for(int k = hsmin; k <= hsmax; ++k)
            {
                var strip = new HexStrip();
                strip.direction = HexDirection.S;
                // 遍历横轴排后，收集以斜向为起始的线段在网格中的范围
                var cs = new List<HexCell>();
                var csid = new List<int>();
                flag = true;
                for(int i = hqmin; i <= hqmax; i++)
                {
                    Hex tmp = new Hex(i, -i-k, k);
                    HexCell c = getCellFromHex(tmp);
                    if(c == null)
                    {
                        if(flag)continue;
                        else break;
                    }
                    if(flag)flag=false;
                    if(!csid.Contains(c.id))
                    {
                        cs.Add(c);
                        csid.Add(c.id);    
                    }
                }
                strip.all = cs.ToArray();
                strip.allID = csid.ToArray();
                strip.first = strip.all[0];
                strip.firstID = strip.allID[0];
                strip.end = cs[cs.Count-1];
                strip.endID = strip.end.id;
                if(cs.Count > 1)
                { // 长度为1的不算
                    result.Add(strip);
                    _sStrips.Add(k, strip);
                }
            }
            // Result order is all Q strips, then R, then S, each in ascending key order.
            return result.ToArray();
        }

        // 根据一个 Vector3 坐标，求它在 Offset 坐标系中的位置
        public OffsetCoord getOffsetFromPixel(Vector3 pos)
        {
            // No bounds check here, so the returned coordinate may lie outside the grid.
            return helper.getOffsetFromPixel(pos - this.centerOffset);
        }

        // 根据 OffsetCoord 取得 HexCell
        public HexCell getCellFromOffset(OffsetCoord oc)
        {
            // Any column or row outside [0, width) or [0, height) gives null; getCellFromHex and
            // getCellFromPixel rely on this.
            if(oc.col < 0 || oc.col >= width || oc.row < 0 || oc.row >= height) return null;
            return cells[oc.col, oc.row];
        }
        public HexCell getCellFromHex(Hex hex)
        {
            OffsetCoord coord = helper.offsetFromCube(hex);
            return this.getCellFromOffset(coord);
        }
        public HexCell getCellFromPixel(Vector3 pos)
        {
            // Removes the centre offset added in createCell before asking the helper for the
            // offset coordinate.
            OffsetCoord coord = helper.getOffsetFromPixel(pos - this.centerOffset);
            return this.getCellFromOffset(coord);
        }

    }
}
