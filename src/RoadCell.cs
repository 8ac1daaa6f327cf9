using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cell of the road: a pooled tile placed on the grid, its neighbours and what lies on it.
/// A cell is GlobalSettings.roadDistancePerCell long; its position is its centre. The runner
/// enters a cell at progress 0 and leaves it at progress 1.
/// </summary>
public class RoadCell
{
	// Types unlock in this order (RoadController.createCell), from I_Tile up to 16.
	public enum cellType {
		I_Tile = 0,
		I_Tile_Half_L,
		I_Tile_Half_R,
		I_Tile_Broken,
		I_Tile_Jump,
		I_Tile_Half_Front_L,
		I_Tile_Half_Front_R,
		I_Tile_Duck,
		I_Tile_Half_Rear_L,
		I_Tile_Half_Rear_R,
		L_Tile,
		I_Tile_Half_Both_L,
		I_Tile_Half_Both_R,
		I_Tile_JumpDuck,
		I_Tile_Switch,
		T_Tile,
		I_Tile_Half_Wide_L,
		I_Tile_Half_Wide_R,
		Opening_Tile,
		I_Tile_Tunnel,
		I_Tile_TunnelInterior,
		ERROR
	}
	
	// Straights by their heading; corners as entry_exit headings; T-junctions by their entry heading.
	public enum cellDirection {
		north, east, south, west,
		north_east, north_west, east_north, east_south, south_east, south_west, west_north, west_south,
		north_T, east_T, south_T, west_T
	}
	
	public const cellType type_Normal = cellType.I_Tile;
	
	public cellType type;
	public cellDirection direction;
	public Vector3 position;
	public GameObject mesh;
	public bool inUse;
	public bool visited;
	public bool current;
	
	public RoadCell neighbourN;
	public RoadCell neighbourS;
	public RoadCell neighbourE;
	public RoadCell neighbourW;
	
	public GameObject coinObject;
	public GameObject bombObject;
	public PowerupsController.PowerupType powerupType = PowerupsController.PowerupType.NONE;
	public GameObject decoArch;
	public List<GameObject> decoObject = new List<GameObject>();
	public string cellMessage;
	
	public int roadThemesIndex;
	public RoadTheme.roadThemeSubSet roadThemeSubSet;
	public bool isTunnelInterior;
	public CellCollider cellCollider;
	
	private static GlobalSettings _globalSettings;
	
	/// <summary>
	/// The length of a cell, from the scene's GlobalSettings.
	/// </summary>
	public static float cellLength {
		get {
			if(_globalSettings == null) _globalSettings = (GlobalSettings)Object.FindObjectOfType(typeof(GlobalSettings));
			return _globalSettings.roadDistancePerCell;
		}
	}
	
	/// <summary>
	/// Places the pooled tile at pos, turned for its direction and type, and links the cell with the
	/// previous one on the side where they meet.
	/// </summary>
	public void initialise(GameObject tile, Vector3 pos, cellDirection dir, cellType cType, RoadTheme.roadThemeSubSet subSet, RoadCell previous, int themeIndex) {
		mesh = tile;
		position = pos;
		direction = dir;
		type = cType;
		roadThemeSubSet = subSet;
		roadThemesIndex = themeIndex;
		
		mesh.transform.position = pos;
		mesh.transform.rotation = GetMeshOrientation(dir, cType, subSet);
		
		if(previous != null) {
			Vector3 toPrevious = previous.position - pos;
			if(Mathf.Abs(toPrevious.z) >= Mathf.Abs(toPrevious.x)) {
				if(toPrevious.z > 0) { neighbourN = previous; previous.neighbourS = this; }
				else { neighbourS = previous; previous.neighbourN = this; }
			} else {
				if(toPrevious.x > 0) { neighbourE = previous; previous.neighbourW = this; }
				else { neighbourW = previous; previous.neighbourE = this; }
			}
		}
		
		cellCollider = mesh.GetComponent<CellCollider>();
		if(cellCollider != null) {
			cellCollider.hasStumbled1 = false;
			cellCollider.hasStumbled2 = false;
		}
		
		inUse = true;
		visited = false;
		current = false;
	}
	
	/// <summary>
	/// Frees the cell for reuse; the cells beside it no longer link to it.
	/// </summary>
	public void reset() {
		if(neighbourN != null && neighbourN.neighbourS == this) neighbourN.neighbourS = null;
		if(neighbourS != null && neighbourS.neighbourN == this) neighbourS.neighbourN = null;
		if(neighbourE != null && neighbourE.neighbourW == this) neighbourE.neighbourW = null;
		if(neighbourW != null && neighbourW.neighbourE == this) neighbourW.neighbourE = null;
		neighbourN = neighbourS = neighbourE = neighbourW = null;
		
		mesh = null;
		inUse = false;
		visited = false;
		current = false;
		coinObject = null;
		bombObject = null;
		powerupType = PowerupsController.PowerupType.NONE;
		decoArch = null;
		decoObject.Clear();
		cellMessage = null;
		isTunnelInterior = false;
		cellCollider = null;
	}
	
	public bool isNeighbourOf(RoadCell cell) {
		if(cell == null) return false;
		return cell.neighbourN == this || cell.neighbourS == this || cell.neighbourE == this || cell.neighbourW == this;
	}
	
	#region DIRECTIONS
	public static Vector3 getDirectionVector(cellDirection dir) {
		switch(getExitDirection(dir, dir)) {
			case cellDirection.east: return Vector3.right;
			case cellDirection.south: return Vector3.back;
			case cellDirection.west: return Vector3.left;
			default: return Vector3.forward;
		}
	}
	
	/// <summary>
	/// The heading on which a cell of this direction is entered.
	/// </summary>
	public static cellDirection getEntryDirection(cellDirection dir) {
		switch(dir) {
			case cellDirection.north_east: case cellDirection.north_west: case cellDirection.north_T: return cellDirection.north;
			case cellDirection.east_north: case cellDirection.east_south: case cellDirection.east_T: return cellDirection.east;
			case cellDirection.south_east: case cellDirection.south_west: case cellDirection.south_T: return cellDirection.south;
			case cellDirection.west_north: case cellDirection.west_south: case cellDirection.west_T: return cellDirection.west;
			default: return dir;
		}
	}
	
	/// <summary>
	/// The heading on which a cell of this direction is left; a T-junction is left to the pending
	/// side, or straight on when none is chosen.
	/// </summary>
	public static cellDirection getExitDirection(cellDirection dir, cellDirection pending) {
		switch(dir) {
			case cellDirection.east_north: case cellDirection.west_north: return cellDirection.north;
			case cellDirection.north_east: case cellDirection.south_east: return cellDirection.east;
			case cellDirection.east_south: case cellDirection.west_south: return cellDirection.south;
			case cellDirection.north_west: case cellDirection.south_west: return cellDirection.west;
			case cellDirection.north_T: case cellDirection.south_T:
				return pending == cellDirection.east || pending == cellDirection.west ? pending : getEntryDirection(dir);
			case cellDirection.east_T: case cellDirection.west_T:
				return pending == cellDirection.north || pending == cellDirection.south ? pending : getEntryDirection(dir);
			default: return dir;
		}
	}
	
	public static cellDirection getOppositeDirection(cellDirection dir) {
		switch(dir) {
			case cellDirection.north: return cellDirection.south;
			case cellDirection.south: return cellDirection.north;
			case cellDirection.east: return cellDirection.west;
			case cellDirection.west: return cellDirection.east;
			default: return dir;
		}
	}
	
	public static bool isLeftTurn(cellDirection dir) {
		return dir == cellDirection.north_west || dir == cellDirection.west_south || dir == cellDirection.south_east || dir == cellDirection.east_north;
	}
	#endregion
	
	#region GEOMETRY
	/// <summary>
	/// Tiles are modelled heading north; corners as a right turn, so a left turn is the right turn
	/// of the way back. Right-hand half tiles are their left-hand tile turned round.
	/// </summary>
	public static Quaternion GetMeshOrientation(cellDirection dir, cellType cType, RoadTheme.roadThemeSubSet subSet) {
		float yaw = headingYaw(getEntryDirection(dir));
		if(isLeftTurn(dir)) yaw -= 90f;
		if(cType == cellType.I_Tile_Half_R || cType == cellType.I_Tile_Half_Front_R || cType == cellType.I_Tile_Half_Rear_R
			|| cType == cellType.I_Tile_Half_Both_R || cType == cellType.I_Tile_Half_Wide_R) yaw += 180f;
		return Quaternion.Euler(0f, yaw, 0f);
	}
	
	static float headingYaw(cellDirection dir) {
		switch(dir) {
			case cellDirection.east: return 90f;
			case cellDirection.south: return 180f;
			case cellDirection.west: return 270f;
			default: return 0f;
		}
	}
	
	/// <summary>
	/// The centre of the next cell, one cell past the given cell's exit.
	/// </summary>
	public static Vector3 GetRelativeMeshPosition(RoadCell previous) {
		return previous.position + getDirectionVector(getExitDirection(previous.direction, previous.direction)) * cellLength;
	}
	
	/// <summary>
	/// The centre of the next cell past the T-junction's side exit that matches dir.
	/// </summary>
	public static Vector3 GetRelativeMeshPositionT(RoadCell junction, cellDirection dir) {
		return junction.position + getDirectionVector(getExitDirection(junction.direction, dir)) * cellLength;
	}
	
	/// <summary>
	/// The point at this progress on the way from the cell's entry to its exit: straight along a
	/// straight, a quarter circle through a corner, and at a T-junction towards the side that
	/// pending chooses.
	/// </summary>
	public Vector3 getCellProgressPosition(float progress, cellDirection currentDir, cellDirection pendingDir) {
		float half = cellLength * 0.5f;
		Vector3 a = getDirectionVector(getEntryDirection(direction));
		Vector3 b = getDirectionVector(getExitDirection(direction, pendingDir));
		if(a == b) {
			return position + a * (progress * cellLength - half);
		}
		float angle = Mathf.Clamp01(progress) * 90f * Mathf.Deg2Rad;
		Vector3 pivot = position + (b - a) * half;
		return pivot - b * half * Mathf.Cos(angle) + a * half * Mathf.Sin(angle);
	}
	
	/// <summary>
	/// Faces the way of travel at this progress.
	/// </summary>
	public Quaternion getCellProgressRotation(float progress, cellDirection currentDir, cellDirection pendingDir) {
		Vector3 a = getDirectionVector(getEntryDirection(direction));
		Vector3 b = getDirectionVector(getExitDirection(direction, pendingDir));
		float angle = Mathf.Clamp01(progress) * 90f * Mathf.Deg2Rad;
		Vector3 tangent = a == b ? a : b * Mathf.Sin(angle) + a * Mathf.Cos(angle);
		return Quaternion.LookRotation(tangent);
	}
	
	/// <summary>
	/// The heading the runner holds at this progress: the entry heading up to the middle of the
	/// cell, the exit heading after it.
	/// </summary>
	public cellDirection getCellProgressDirection(float progress, cellDirection currentDir, cellDirection pendingDir) {
		return progress < 0.5f ? getEntryDirection(direction) : getExitDirection(direction, pendingDir);
	}
	
	/// <summary>
	/// The side of the cell free of road, for decoration: left or right of a straight, the far side
	/// of a corner or T-junction.
	/// </summary>
	public static Vector3 getValidDecoDirection(RoadCell cell) {
		Vector3 a = getDirectionVector(getEntryDirection(cell.direction));
		if(cell.type == cellType.L_Tile || cell.type == cellType.T_Tile) {
			return a;
		}
		Vector3 side = Vector3.Cross(Vector3.up, a);
		return Random.Range(0, 2) == 0 ? side : -side;
	}
	#endregion
}
