/*
 * StartRoad builds the scene on a fixed seed, resets the road and fills it until six unvisited
 * cells lie ahead; Step passes each move to Game.Step and records the type of every cell reached
 * in walked. The walked list starts with the opening tile, so a cell's index in it equals the
 * number of steps taken to reach it, which the spacing checks below rely on. Fields are fresh per
 * test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The road of the scene that the start builds, walked cell by cell as a runner would: each cell
/// passed is marked visited, released behind and the road extended ahead.
/// </summary>
public class RoadTests
{
	RoadController road;
	RoadCell current;
	readonly List<RoadCell.cellType> walked = new List<RoadCell.cellType>();

	/// <summary>Starts the road on seed 5, whose T-junction's branches, were they to loop, would
	/// overflow the stack when the one not taken is marked.</summary>
	void StartRoad()
	{
		Game.Start(seed: 5);
		Game.Type("wait 0.1");
		road = Game.Find<RoadController>();
		// Reset clears the road the scene laid, so roadCells[0] is the opening tile the walk
		// starts on.
		road.reset();
		current = road.roadCells[0];
		// Marked current so the first Step releases cells behind it and extends ahead from here.
		current.current = true;
		walked.Add(current.type);
		Game.Extend(road);
	}

	RoadCell Step()
	{
		current = Game.Step(road, current);
		walked.Add(current.type);
		return current;
	}

	[Fact]
	public void ResetLaysTheOpeningAndFourStraightsNorth()
	{
		StartRoad();
		List<RoadCell> cells = road.roadCells.Take(5).ToList();

		Assert.Equal(RoadCell.cellType.Opening_Tile, cells[0].type);
		for (int i = 1; i < 5; i++)
		{
			Assert.Equal(RoadCell.cellType.I_Tile, cells[i].type);
			Assert.Equal(RoadCell.cellDirection.north, cells[i].direction);
			// Each straight lies one cellLength further north than the last: the third straight
			// sits three cell lengths from the opening.
			Assert.Equal(cells[0].position + Vector3.forward * RoadCell.cellLength * i, cells[i].position);
			Assert.Same(cells[i - 1], cells[i].neighbourS);
			Assert.Same(cells[i], cells[i - 1].neighbourN);
		}
	}

	[Fact]
	public void LongRoadUnlocksTypesInOrderSpacesCornersAndBuildsBothBranches()
	{
		StartRoad();
		int maxSeen = 0, lastCorner = -100, tJunctions = 0;
		for (int i = 0; i < 400; i++)
		{
			RoadCell cell = Step();
			int type = (int)cell.type;
			if (type <= 16)
			{
				// Types up to 16 unlock in enum order: a type may appear only if it is at most one
				// above the highest seen so far, so after a highest of 3 a type 5 fails.
				Assert.True(type <= maxSeen + 1, cell.type + " came before its turn");
				maxSeen = Mathf.Max(maxSeen, type);
			}
			// A newly unlocked type is placed at once, wherever the last corner stands.
			bool firstOfType = walked.IndexOf(cell.type) == walked.Count - 1;
			if ((cell.type == RoadCell.cellType.L_Tile || cell.type == RoadCell.cellType.T_Tile) && !firstOfType)
			{
				// Corners are at least six walked indices apart, so at least five cells lie
				// between them: a corner at 10 allows the next no sooner than 16.
				Assert.True(walked.Count - 1 - lastCorner >= 6, "corners closer than 5 cells");
			}
			if (cell.type == RoadCell.cellType.L_Tile || cell.type == RoadCell.cellType.T_Tile) lastCorner = walked.Count - 1;
			if (cell.type == RoadCell.cellType.T_Tile) tJunctions++;
		}
		// The walk must reach the T-junction unlock and pass more than one, so both branches are
		// built and one released more than once.
		Assert.True(maxSeen >= (int)RoadCell.cellType.T_Tile && tJunctions > 1);
	}

	[Fact]
	public void CellsReleasedBehindGiveTheirTilesCoinsAndBombsBack()
	{
		StartRoad();
		for (int i = 0; i < 300; i++) Step();

		RoadTheme theme = road.roadThemes[road.roadThemesIndex];
		StaticModel_Pool[] tilePools = { theme.tilesA_I, theme.tilesA_I_Half, theme.tilesA_I_Half_Front, theme.tilesA_I_Half_Rear, theme.tilesA_I_Half_Both,
			theme.tilesA_I_Half_Wide, theme.tilesA_I_Broken, theme.tilesA_I_Jump, theme.tilesA_I_JumpDuck, theme.tilesA_I_Duck, theme.tilesA_L, theme.tilesA_T,
			theme.tilesB_I, theme.tilesB_I_Half, theme.tilesB_I_Half_Front, theme.tilesB_I_Half_Rear, theme.tilesB_I_Half_Both, theme.tilesB_I_Half_Wide,
			theme.tilesB_I_Broken, theme.tilesB_I_Jump, theme.tilesB_I_JumpDuck, theme.tilesB_I_Duck, theme.tilesB_L, theme.tilesB_T, theme.tilesSwitch, theme.tileOpening };
		CoinsController coins = Game.Find<CoinsController>();
		StaticModel_Pool[] coinPools = { coins.coinTiles_Switch, coins.coinTiles_I, coins.coinTiles_I_Half, coins.coinTiles_I_Half_Front, coins.coinTiles_I_Half_Rear,
			coins.coinTiles_I_Half_Both, coins.coinTiles_I_Half_Wide, coins.coinTiles_I_Broken, coins.coinTiles_I_Jump, coins.coinTiles_I_JumpDuck,
			coins.coinTiles_I_Duck, coins.coinTiles_L, coins.coinTiles_T };
		BombsController bombs = Game.Find<BombsController>();
		StaticModel_Pool[] bombPools = { bombs.bombTiles_Switch, bombs.bombTiles_I, bombs.bombTiles_I_Half, bombs.bombTiles_I_Half_Front, bombs.bombTiles_I_Half_Rear,
			bombs.bombTiles_I_Half_Both, bombs.bombTiles_I_Half_Wide, bombs.bombTiles_I_Broken, bombs.bombTiles_I_Jump, bombs.bombTiles_I_JumpDuck,
			bombs.bombTiles_I_Duck, bombs.bombTiles_L, bombs.bombTiles_T };

		List<RoadCell> inUse = road.roadCells.Where(c => c.inUse).ToList();
		// Releasing behind keeps the live road short even after 300 steps.
		Assert.True(inUse.Count < 30);
		// Each cell in use holds exactly one tile from the current theme's pools, and each coin or
		// bomb object matches one pool item in use.
		Assert.Equal(inUse.Count, tilePools.Sum(p => p.itemsUsed));
		Assert.Equal(inUse.Count(c => c.coinObject != null), coinPools.Sum(p => p.itemsUsed));
		Assert.Equal(inUse.Count(c => c.bombObject != null), bombPools.Sum(p => p.itemsUsed));
		Assert.Contains(inUse, c => c.bombObject != null);
	}
}
