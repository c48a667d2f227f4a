/*
 * Checks hex geometry without starting the game. It covers the radius-4 plate and its strips in
 * three directions, the 8 by 10 grid with its column-wise ids, and the round trips between pixel,
 * cube and offset coordinates. It also covers neighbour and ring lookups, and that the shop's
 * error keys have translations.
 */
using System.Linq;
using LormeNix;
using UnityEngine;
using Xunit;

public class HexTests
{
	[Fact]
	public void PlateStripsRunEveryDirectionAcrossTheBoard()
	{
		var plate = new HexPlate(4, 0.46f);
		// A radius of 4 gives 1 + 3·4·5 = 61 cells, and 3 directions of 9 strips give 27.
		Assert.Equal(61, plate.cellArray.Length);
		Assert.Equal(27, plate.strips.Length);
		foreach (var dir in new[] { plate.QStrips, plate.RStrips, plate.SStrips })
		{
			// Strip k holds 9 − |k| cells: 9 through the centre and 5 along each edge.
			Assert.Equal(9, dir.Count);
			Assert.Equal(9, dir[0].all.Length);
			Assert.Equal(5, dir[4].all.Length);
			Assert.Equal(5, dir[-4].all.Length);
		}
		var row = plate.RStrips[0];
		Assert.Equal(new Hex(-4, 0, 4), row.first.hex);
		Assert.Equal(new Hex(4, 0, -4), row.end.hex);
		// The middle row keeps one height and runs left to right. Q strips also run rightwards,
		// and S strips run right and down.
		Assert.Equal(row.first.position.y, row.end.position.y, 4);
		Assert.True(row.end.position.x > row.first.position.x);
		Assert.True(plate.QStrips[0].end.position.x > plate.QStrips[0].first.position.x);
		Assert.True(plate.SStrips[0].end.position.x > plate.SStrips[0].first.position.x && plate.SStrips[0].end.position.y < plate.SStrips[0].first.position.y);
	}

	[Fact]
	public void GridRowsAreHorizontalAndIdsRunColumnByColumn()
	{
		var grid = new HexGrid(8, 10, 0.46f);
		Assert.Equal(80, grid.cellArray.Length);
		// Ids run column by column with 10 cells each, so column 2, row 3 is 2·10 + 3 = 23.
		Assert.Equal(23, grid.getCellFromOffset(new OffsetCoord(2, 3)).id);
		Assert.Equal(new[] { 12, 10, 11 }, new[] { grid.QStrips.Count, grid.RStrips.Count, grid.SStrips.Count });
		Assert.Equal(10, grid.QStrips[0].all.Length);
		Assert.Equal(new Hex(0, 0, 0), grid.QStrips[0].first.hex);
		Assert.All(grid.RStrips.Values, s => Assert.Equal(8, s.all.Length));
		Assert.Equal(0, grid.RStrips[3].first.pos.col);
		Assert.Equal(7, grid.RStrips[3].endID / 10);
		Assert.All(grid.strips, s => Assert.True(s.all.Length > 1));
		// The grid is centred on x = 0. Column 8 lies past the last of the 8 columns, so it gives
		// null.
		Assert.Equal(0f, grid.cellArray.Average(c => c.position.x), 3);
		Assert.Null(grid.getCellFromOffset(new OffsetCoord(8, 0)));
	}

	[Fact]
	public void PixelHexAndOffsetRoundTrip()
	{
		var grid = new HexGrid(8, 10, 0.46f);
		var helper = new HexHelper(0.46f, 0, 0);
		foreach (var cell in grid.cellArray)
		{
			// A point nudged 0.2 right and 0.2 down from a cell's centre still falls in that cell.
			Assert.Same(cell, grid.getCellFromPixel(cell.position + new Vector3(0.2f, -0.2f, 0)));
			Assert.Equal(cell.pos, helper.offsetFromCube(helper.cubeFromOffset(cell.pos)));
		}
		var plate = new HexPlate(4, 0.46f);
		foreach (var cell in plate.cellArray)
			Assert.Same(cell, plate.getCellFromPixel(cell.position));
		Assert.Null(plate.getCellFromPixel(new Vector3(10, 0, 0)));
	}

	[Fact]
	public void NeighboursAndAroundCoverTheRing()
	{
		var center = new Hex(1, -2, 1);
		var ring = Enumerable.Range(0, 6).Select(i => Hex.Neighbor(center, i)).ToList();
		Assert.Equal(6, ring.Distinct().Count());
		Assert.All(ring, h => Assert.Equal(0, h.q + h.r + h.s));
		var around = Hex.around(center, 1);
		Assert.Equal(7, around.Count);
		// around lists cells sorted by q, then by r, with the centre among the seven.
		Assert.Equal(new[] { new Hex(0, -2, 2), new Hex(0, -1, 1), new Hex(1, -3, 2) }, around.Take(3));
		Assert.Equal(new Hex(2, -2, 0), around.Last());
		Assert.True(ring.All(around.Contains));
		Assert.Equal(61, Hex.around(new Hex(0, 0, 0), 4).Count);
	}

	[Fact]
	public void LocalizationHasEveryShopMessage()
	{
		foreach (var key in new[] { "iapInternetErr", "iapInitErr", "iapPurchaseValidateErr", "iapNoInitErr", "iapNoProductErr" })
			Assert.NotEqual(key, LocalizationManager.mgr.GetValue(key));
	}
}
