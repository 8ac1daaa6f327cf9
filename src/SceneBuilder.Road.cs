/*
 * Builds the road model: the floor, a RoadController with three themes, and the pooled coin, bomb
 * and power-up controllers. Each theme gets its own tile prefabs from tile(), and each tile's
 * hazard windows are set by small helpers (gap, duck, lean1, lean2) passed in as delegates. Coin
 * and bomb sets are built once per tile shape, so each CoinsController and BombsController field
 * lines up with one tile kind. buildRoad must run before the camera and map code, which read
 * road.roadThemes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The road: its themes and tiles with their hazard windows, the floor, and the coin, bomb and
/// power-up prefabs laid on it.
/// </summary>
public static partial class SceneBuilder
{
	static void buildRoad()
	{
		GameObject floor = art("Floor", null, Vector3.zero);
		gameController.floor = floor;
		
		GameObject roadObject = obj("Road", null);
		RoadController road = roadObject.AddComponent<RoadController>();
		road.gameController = gameController;
		road.numCellsPassedToAddCellType = 8;
		road.tileTunnelInterior = tile("Tile_TunnelInterior", null);
		road.roadThemes = new List<RoadTheme>();
		// Each theme's index argument equals its position in roadThemes (0, 1, 2); keep the two in
		// step when adding or reordering themes.
		road.roadThemes.Add(theme("Meadow", 0, road, new Color(0.55f, 0.8f, 1f)));
		road.roadThemes.Add(theme("Desert", 1, road, new Color(1f, 0.85f, 0.6f)));
		road.roadThemes.Add(theme("Glacier", 2, road, new Color(0.85f, 0.95f, 1f)));
		// The road starts on theme 0, so the floor below takes theme 0's floor material to match.
		road.roadThemesIndex = 0;
		gameController.road = road;
		floor.renderer.sharedMaterial = road.roadThemes[0].floorMaterial;
		
		gameController.coins = coinsController();
		gameController.bombs = bombsController();
		gameController.powerups = powerupsController();
	}
	
	static RoadTheme theme(string name, int index, RoadController road, Color background)
	{
		RoadTheme t = obj("Theme_" + name, road.gameObject).AddComponent<RoadTheme>();
		t.themeName = name;
		t.themeIndex = index;
		t.roadController = road;
		t.floorMaterial = material("Floor_" + name);
		t.backGroundColor = background;
		t.tile_opening = tile(name + "_Opening", null);
		// The switch tile uses the same gap hazard as the broken tiles.
		t.tileSwitch = tile(name + "_Switch", gap);
		t.tileTunnel = tile(name + "_Tunnel", null);
		
		// The same twelve tile kinds are made for subsets A and B, under names such as
		// Meadow_A_I_Jump. As examples, _I_Half leans from 0.3 to 0.7 with left -1 and right 0,
		// and _I_Half_Both sets lean1 over 0 to 0.4 and lean2 over 0.6 to 1 with left 0 and right
		// 1.
		string[] subSets = { "A", "B" };
		foreach(string s in subSets) {
			string n = name + "_" + s;
			// The assignments below take tiles by index, so they depend on this array's order.
			// _I_Jump sets only jumpStart and jumpEnd (0.45 to 0.55), without gap's splat and
			// stumble points, and _I_JumpDuck adds duck's window and allows jumping over it.
			GameObject[] tiles = {
				tile(n + "_I", null),
				tile(n + "_I_Half", c => lean1(c, 0.3f, 0.7f, -1f, 0f)),
				tile(n + "_I_Half_Front", c => lean1(c, 0f, 0.5f, -1f, 0f)),
				tile(n + "_I_Half_Rear", c => lean1(c, 0.5f, 1f, -1f, 0f)),
				tile(n + "_I_Half_Both", c => { lean1(c, 0f, 0.4f, -1f, 0f); lean2(c, 0.6f, 1f, 0f, 1f); }),
				tile(n + "_I_Half_Wide", c => lean1(c, 0.2f, 0.8f, -1f, 0.3f)),
				tile(n + "_I_Broken", gap),
				tile(n + "_I_Jump", c => { c.jumpActive = true; c.jumpStart = 0.45f; c.jumpEnd = 0.55f; }),
				tile(n + "_I_JumpDuck", c => { duck(c); c.canJumpOverDuck = true; }),
				tile(n + "_I_Duck", duck),
				tile(n + "_L", null),
				tile(n + "_T", null)
			};
			// Any subset other than "A" fills the B fields.
			if(s == "A") {
				t.tileA_I = tiles[0]; t.tileA_I_Half = tiles[1]; t.tileA_I_Half_Front = tiles[2]; t.tileA_I_Half_Rear = tiles[3];
				t.tileA_I_Half_Both = tiles[4]; t.tileA_I_Half_Wide = tiles[5]; t.tileA_I_Broken = tiles[6]; t.tileA_I_Jump = tiles[7];
				t.tileA_I_JumpDuck = tiles[8]; t.tileA_I_Duck = tiles[9]; t.tileA_L = tiles[10]; t.tileA_T = tiles[11];
			} else {
				t.tileB_I = tiles[0]; t.tileB_I_Half = tiles[1]; t.tileB_I_Half_Front = tiles[2]; t.tileB_I_Half_Rear = tiles[3];
				t.tileB_I_Half_Both = tiles[4]; t.tileB_I_Half_Wide = tiles[5]; t.tileB_I_Broken = tiles[6]; t.tileB_I_Jump = tiles[7];
				t.tileB_I_JumpDuck = tiles[8]; t.tileB_I_Duck = tiles[9]; t.tileB_L = tiles[10]; t.tileB_T = tiles[11];
			}
		}
		
		// Decoration tiles have no hazard.
		t.decoArch = tile(name + "_Arch", null);
		t.decoObject = new List<GameObject>();
		t.decoObject.Add(tile(name + "_Tree", null));
		t.decoObject.Add(tile(name + "_Rock", null));
		return t;
	}
	
	/// <summary>
	/// A tile prefab: a blank mesh with its CellCollider, whose hazard windows hazard sets.
	/// </summary>
	static GameObject tile(string name, Action<CellCollider> hazard)
	{
		// Every tile shares the _blank material; with a null hazard, no window on the CellCollider
		// is set here.
		GameObject p = prefab(name);
		p.AddComponent<Renderer>().sharedMaterial = _blank;
		CellCollider c = p.AddComponent<CellCollider>();
		if(hazard != null) hazard(c);
		return p;
	}
	
	// A gap across the road from 0.4 to 0.6: falling in kills, clipping its far edge stumbles.
	static void gap(CellCollider c)
	{
		// The splat point at 0.5 is the middle of the 0.4 to 0.6 gap, and stumble at 0.55 sits
		// between it and the far edge.
		c.jumpActive = true;
		c.jumpStart = 0.4f;
		c.jumpSplat = 0.5f;
		c.jumpStumble = 0.55f;
		c.jumpEnd = 0.6f;
	}
	
	static void duck(CellCollider c)
	{
		// A duck window 0.1 wide, centred on the cell, from 0.45 to 0.55.
		c.duckActive = true;
		c.duckStart = 0.45f;
		c.duckEnd = 0.55f;
	}
	
	/// <summary>
	/// Sets lean window 1 over start to end with the given left and right values; lean2 does the
	/// same for window 2. Edge width is fixed at 0.2 for both windows.
	/// </summary>
	static void lean1(CellCollider c, float start, float end, float left, float right)
	{
		c.lean1Active = true;
		c.lean1Start = start;
		c.lean1End = end;
		c.lean1Left = left;
		c.lean1Right = right;
		c.lean1EdgeWidth = 0.2f;
	}
	
	static void lean2(CellCollider c, float start, float end, float left, float right)
	{
		c.lean2Active = true;
		c.lean2Start = start;
		c.lean2End = end;
		c.lean2Left = left;
		c.lean2Right = right;
		c.lean2EdgeWidth = 0.2f;
	}
	
	static CoinsController coinsController()
	{
		GameObject go = obj("Coins", null);
		go.AddComponent<AudioSource>();
		CoinsController cc = go.AddComponent<CoinsController>();
		cc.gameController = gameController;
		// Four instances per pool; the coin effect prefab is a plain tile with no hazard.
		cc.poolInstanceCount = 4;
		cc.audioCoin = clip("coin");
		cc.effect_coin = tile("Effect_Coin", null);
		// Each set has three value rows, so a set built from along holds 15 coins and one built
		// from centre holds 3.
		float[] along = { -4f, -2f, 0f, 2f, 4f };
		float[] centre = { 0f };
		cc.coinTile_Switch = coinSet("Coins_Switch", 0f, new float[] { -4f, -2f });
		cc.coinTile_I = coinSet("Coins_I", 0f, along);
		// Half tiles move their coins 0.35 to the side of the centre line.
		cc.coinTile_I_Half = coinSet("Coins_I_Half", 0.35f, along);
		cc.coinTile_I_Half_Front = coinSet("Coins_I_Half_Front", 0.35f, along);
		cc.coinTile_I_Half_Rear = coinSet("Coins_I_Half_Rear", 0.35f, along);
		cc.coinTile_I_Half_Both = coinSet("Coins_I_Half_Both", 0f, centre);
		cc.coinTile_I_Half_Wide = coinSet("Coins_I_Half_Wide", 0.35f, along);
		// Broken leaves out the coin at 0, and Switch keeps only -4 and -2.
		cc.coinTile_I_Broken = coinSet("Coins_I_Broken", 0f, new float[] { -4f, -2f, 2f, 4f });
		cc.coinTile_I_Jump = coinSet("Coins_I_Jump", 0f, along);
		cc.coinTile_I_JumpDuck = coinSet("Coins_I_JumpDuck", 0f, along);
		cc.coinTile_I_Duck = coinSet("Coins_I_Duck", 0f, along);
		cc.coinTile_L = coinSet("Coins_L", 0f, centre);
		cc.coinTile_T = coinSet("Coins_T", 0f, centre);
		return cc;
	}
	
	/// <summary>
	/// A coin set: ONE, TWO and THREE each hold a row of coins of their value at the runner's
	/// height, x to the side, at the given distances along the cell.
	/// </summary>
	static GameObject coinSet(string name, float x, float[] along)
	{
		GameObject p = prefab(name);
		CoinSetController set = p.AddComponent<CoinSetController>();
		List<CoinController> coins = new List<CoinController>();
		string[] rows = { "ONE", "TWO", "THREE" };
		// Row r gets CoinValue r, so the ONE, TWO and THREE rows take values 0, 1 and 2 in enum
		// order.
		for(int r = 0; r < rows.Length; r++) {
			GameObject row = obj(rows[r], p);
			foreach(float z in along) {
				CoinController coin = art("Coin", row, new Vector3(x, PlayerController.runHeight, z)).AddComponent<CoinController>();
				coin.coinValue = (CoinController.CoinValue)r;
				coins.Add(coin);
			}
		}
		// The coins array lists the ONE row first, with each row in along order.
		set.coins = coins.ToArray();
		return p;
	}
	
	static BombsController bombsController()
	{
		BombsController bc = obj("Bombs", null).AddComponent<BombsController>();
		// Three instances per pool; there is one bomb prefab per tile kind, each built the same
		// way.
		bc.poolInstanceCount = 3;
		bc.bombTile_Switch = bombSet("Bombs_Switch");
		bc.bombTile_I = bombSet("Bombs_I");
		bc.bombTile_I_Half = bombSet("Bombs_I_Half");
		bc.bombTile_I_Half_Front = bombSet("Bombs_I_Half_Front");
		bc.bombTile_I_Half_Rear = bombSet("Bombs_I_Half_Rear");
		bc.bombTile_I_Half_Both = bombSet("Bombs_I_Half_Both");
		bc.bombTile_I_Half_Wide = bombSet("Bombs_I_Half_Wide");
		bc.bombTile_I_Broken = bombSet("Bombs_I_Broken");
		bc.bombTile_I_Jump = bombSet("Bombs_I_Jump");
		bc.bombTile_I_JumpDuck = bombSet("Bombs_I_JumpDuck");
		bc.bombTile_I_Duck = bombSet("Bombs_I_Duck");
		bc.bombTile_L = bombSet("Bombs_L");
		bc.bombTile_T = bombSet("Bombs_T");
		return bc;
	}
	
	/// <summary>
	/// A bomb in the middle of the road, at the runner's height, early in the cell.
	/// </summary>
	static GameObject bombSet(string name)
	{
		GameObject p = prefab(name);
		GameObject bomb = art("Bomb", p, new Vector3(0f, PlayerController.runHeight, -3f));
		// Each bomb carries its own AudioSource holding the explosion clip.
		bomb.AddComponent<AudioSource>().clip = clip("explosion");
		bomb.AddComponent<BombController>();
		return p;
	}
	
	static PowerupsController powerupsController()
	{
		PowerupsController pc = obj("Powerups", null).AddComponent<PowerupsController>();
		pc.gameController = gameController;
		// Each power-up prefab gets its own type, a blank renderer, a sound source and the shared
		// bonus clip.
		pc.prefabBoost = powerup("Powerup_Boost", PowerupsController.PowerupType.Boost);
		pc.prefabCoinValue = powerup("Powerup_CoinValue", PowerupsController.PowerupType.CoinValue);
		pc.prefabInvisibilty = powerup("Powerup_Invisible", PowerupsController.PowerupType.Invisible);
		pc.prefabMagnet = powerup("Powerup_Magnet", PowerupsController.PowerupType.Magnet);
		pc.prefabMegaCoin = powerup("Powerup_MegaCoin", PowerupsController.PowerupType.MegaCoin);
		return pc;
	}
	
	static GameObject powerup(string name, PowerupsController.PowerupType type)
	{
		GameObject p = prefab(name);
		p.AddComponent<Renderer>().sharedMaterial = _blank;
		p.AddComponent<AudioSource>();
		PowerupController c = p.AddComponent<PowerupController>();
		c.powerupType = type;
		c.audioCollectBonus = clip("bonus");
		return p;
	}
}
