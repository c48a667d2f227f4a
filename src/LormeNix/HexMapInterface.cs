/*
 * Declares the hexagon map contracts: IHexShape finds the HexCell at a world position, and IHexMap
 * adds the cell array, all strips, strips grouped by Q, R and S direction, and lookup of a cell by
 * Hex.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LormeNix
{
    //六边形地图实现的基础接口 
    public interface IHexShape
    {
        HexCell getCellFromPixel(Vector3 pos);
    }

    /// <summary>
    /// 六边形地图具备的属性与功能
    /// </summary>
    public interface IHexMap : IHexShape
    {
        HexCell[] cellArray { get; }

        HexStrip[] strips { get; }  //总的线条数组  type_x_index

        Dictionary<int, HexStrip> QStrips { get; }  //水平放射线分组

        Dictionary<int, HexStrip> RStrips { get; }  //右下放射线分组

        Dictionary<int, HexStrip> SStrips { get; }  //左下放射线分组

        HexCell getCellFromHex(Hex hex);     //从Hex获取六角地图单元
    }
}
