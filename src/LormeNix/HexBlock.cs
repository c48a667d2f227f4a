/*
 * Builds a fixed shape of hex cells from a list of cube coordinates and maps a world point back to
 * the cell under it. The constructor numbers cells in input order and shifts every position by one
 * shared centre offset, which getCellFromPixel removes before converting the point.
 */
using UnityEngine;

namespace LormeNix
{
    // Style: 尖顶
    // 排布方法：cube(meet hex grid rule)
    public class HexBlock : IHexShape
    {
        public  HexCell[] cells;
        // 组合块的中心在世界坐标系中的坐标
        private HexHelper helper;
        public readonly Vector3 centerOffset;

        // 创建一个形状的块，传入一个hex坐标的数组
        public HexBlock(float r, params Hex[] hexs)
        {
            cells  = new HexCell[hexs.Length];
            helper = new HexHelper(r, 0f, 0f);
            centerOffset = helper.getPositionFixOfCenter(hexs);
            for(int i = 0; i < hexs.Length; i++)
            {
                var cell = new HexCell();
                cell.id = i;
                cell.hex = hexs[i];
                cell.pos = helper.offsetFromCube(cell.hex);
                cell.position = helper.getPositionOf(cell.hex) + centerOffset;
                cells[i] = cell;
            }
        }

        // 根据像素坐标取块内对应单元
        public HexCell getCellFromPixel(Vector3 pos)
        {
            // Undo the shift added in the constructor; a linear scan then returns the first cell
            // whose q, r and s all match, or null if none does.
            Vector3 pfix = pos - centerOffset;
            Hex c = helper.getHexFromPixel(pfix);
            for (int i = 0; i < this.cells.Length; i++)
            {
                if(cells[i].hex.q == c.q && cells[i].hex.r == c.r && cells[i].hex.s == c.s)
                {
                    return cells[i];
                }
            }
            return null;
        }
    }
}
