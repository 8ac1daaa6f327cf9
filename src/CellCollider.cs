/*
 * Decides which collision outcome a player or chaser gets on a road cell. The decision uses how
 * far it is through the cell, its current action and, for the player, its sideways tilt. Each
 * getCollisionResult overload tests the active zones in the order jump, duck, lean1, lean2. A
 * later match overwrites an earlier one, so the last matching zone decides. OnDrawGizmos draws the
 * same zones in the editor.
 */
using UnityEngine;

public class CellCollider : MonoBehaviour 
{		
	// JUMP & STUMBLE //
	public bool jumpActive;
	/// <summary>
	/// These are cellProgress values. The player overload's three gap windows run start–splat,
	/// splat–stumble and stumble–end, so the four values are expected in that order.
	/// </summary>
	public float jumpStart;
	public float jumpSplat;
	public float jumpStumble;
	public float jumpEnd;
	
	// DUCK & BANG //
	public bool duckActive;
	public float duckStart;
	public float duckEnd;
	
	// LEAN ONE // 
	public bool lean1Active;
	/// <summary>
	/// The lean zone is a progress window lean1Start..lean1End and a tilt band
	/// lean1Left..lean1Right, given for left-hand cells. The outer lean1EdgeWidth on each side of
	/// the band is the stumble edge, and the rest is a full hit.
	/// </summary>
	public float lean1Start;
	public float lean1End;
	public float lean1Left;
	public float lean1Right;
	public float lean1EdgeWidth;
	
	// LEAN TWO //
	public bool lean2Active;
	/// <summary>
	/// Same layout as the first lean zone.
	/// </summary>
	public float lean2Start;
	public float lean2End;
	public float lean2Left;
	public float lean2Right;
	public float lean2EdgeWidth;
	
	// Special Case for Jump Dunk
	public bool canJumpOverDuck;
	
	// Consequences
	private bool _hasStumbled1;
	private bool _hasStumbled2;
	
	/// <summary>
	/// The player overload sets this on a lean-edge stumble and never clears it. While it is true,
	/// further edge hits add no result, and only this property can clear it.
	/// </summary>
	public bool hasStumbled1 {
		get { return _hasStumbled1; }
		set { _hasStumbled1 = value; }
	}
	
	public bool hasStumbled2 {
		get { return _hasStumbled2; }
		set { _hasStumbled2 = value; }
	}
	
	/// <summary>
	/// A match assigns collResult, so when jump and duck both match, the duck result is returned.
	/// Returns none when nothing matches.
	/// </summary>
	public PlayerController.playerCollisionResult getCollisionResult(PlayerController player){
		PlayerController.playerCollisionResult collResult = PlayerController.playerCollisionResult.none;
		
		// Jump only matters on broken, switch and jump tiles. Jumping anywhere inside a window
		// avoids it.
		if(jumpActive) {
			if(player.currentCell.type == RoadCell.cellType.I_Tile_Broken || player.currentCell.type == RoadCell.cellType.I_Tile_Switch) {
				// Windows share their end points and use inclusive bounds. At progress exactly
				// jumpSplat, both the first and second windows match, and the later assignment,
				// noJumpGapAlmost, is kept; at jumpStumble it is NoJumpGapOnlyJust.
				if(player.cellProgress >= jumpStart && player.cellProgress <= jumpSplat) {
					if(player.currentAction != PlayerController.playerAction.jumping) collResult = PlayerController.playerCollisionResult.noJumpGap;
				}
				if(player.cellProgress >= jumpSplat && player.cellProgress <= jumpStumble) {
					if(player.currentAction != PlayerController.playerAction.jumping) collResult = PlayerController.playerCollisionResult.noJumpGapAlmost;
				}
				if(player.cellProgress >= jumpStumble && player.cellProgress <= jumpEnd) {
					if(player.currentAction != PlayerController.playerAction.jumping) collResult = PlayerController.playerCollisionResult.NoJumpGapOnlyJust;
				}
			}
			// On a jump tile the whole start..end span is one window with a single outcome.
			if(player.currentCell.type == RoadCell.cellType.I_Tile_Jump) {
				if(player.cellProgress >= jumpStart && player.cellProgress <= jumpEnd) {
					if(player.currentAction != PlayerController.playerAction.jumping) collResult = PlayerController.playerCollisionResult.noJumpObstacle;
				}
			}
		}
		
		if(duckActive) {
			// With canJumpOverDuck, either jumping or sliding clears the duck window; without it,
			// only sliding does.
			if(player.cellProgress >= duckStart && player.cellProgress <= duckEnd) {
				if(canJumpOverDuck) {
					if(player.currentAction != PlayerController.playerAction.jumping && player.currentAction != PlayerController.playerAction.sliding) collResult = PlayerController.playerCollisionResult.noDuck;	
				}else{
					if(player.currentAction != PlayerController.playerAction.sliding) collResult = PlayerController.playerCollisionResult.noDuck;	
				}
			}
		}
		
		// Working copies of the lean zone, replaced by mirrored values on right-hand half tiles.
		float left;
		float right;
		float start;
		float end;
		
		if(lean1Active) {
			left = lean1Left;
			right = lean1Right;
			start = lean1Start;
			end = lean1End;
			// Right-hand half tiles mirror the zone: the tilt bounds are negated and swapped, and
			// progress is reflected as 1 minus the value. For example, left -1, right 0.5, start
			// 0.2, end 0.6 become left -0.5, right 1, start 0.8, end 0.4.
			if(player.currentCell.type == RoadCell.cellType.I_Tile_Half_R
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R) {
				left = lean1Right * -1;
				right = lean1Left * -1;
				start = 1 - lean1Start;
				end = 1 - lean1End;
				
				// Sometimes start may be greater than end, run through simple test...
				if(start > end){
					start = 1 - lean1End;
					end = 1 - lean1Start;	
				}
				
			}
			
			// Jumping normally skips the lean check, but on rear half tiles the zone applies even
			// mid-jump.
			if(player.currentAction != PlayerController.playerAction.jumping 
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L)
				
			{
				if(player.cellProgress >= start && player.cellProgress <= end) { 
					// A tilt within lean1EdgeWidth of either bound is an edge hit. With left -1,
					// right 1 and width 0.2, a tilt of -0.9 is an edge hit, 0 is a full hit, and
					// 1.2 gives nothing.
					if(player.tilt >= left && player.tilt <= right) {
						if(player.tilt <= left + lean1EdgeWidth || player.tilt >= right - lean1EdgeWidth) {
							// An edge hit stumbles once, and never on rear half tiles. Otherwise
							// it leaves collResult as the earlier checks set it.
							if(!_hasStumbled1 
								&& player.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_R
								&& player.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_L) 
							{
								_hasStumbled1 = true;
								collResult = PlayerController.playerCollisionResult.noLeanStumble;
							}
						}else{
							// On rear half tiles a full hit is reported as noTurn instead of
							// noLean.
							if(player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R
							|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L){
								collResult = PlayerController.playerCollisionResult.noTurn;	
							}else{
								collResult = PlayerController.playerCollisionResult.noLean;	
							}
						}
					}
				}
			}
		}
		
		if(lean2Active) {
			left = lean2Left;
			right = lean2Right;
			start = lean2Start;
			end = lean2End;
			
			if(player.currentCell.type == RoadCell.cellType.I_Tile_Half_R
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R
				|| player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R) {
				left = lean2Right * -1;
				right = lean2Left * -1;
				start = 1 - lean2Start;
				end = 1 - lean2End;
				
				// Sometimes start may be greater than end, run through simple test...
				if(start > end){
					start = 1 - lean2End;
					end = 1 - lean2Start;	
				}
			}
			
			// Unlike the first zone, jumping always skips this one, rear tiles included.
			if(player.currentAction != PlayerController.playerAction.jumping) {
				if(player.cellProgress >= start && player.cellProgress <= end) { 
					if(player.tilt >= left && player.tilt <= right) {
						if(player.tilt <= left + lean2EdgeWidth || player.tilt >= right - lean2EdgeWidth) {
							if(!_hasStumbled1) {
								_hasStumbled1 = true;
								collResult = PlayerController.playerCollisionResult.noLeanStumble;
							}
						}else{
							collResult = PlayerController.playerCollisionResult.noLean;
						}
					}
				}
			}
		}
		return collResult;
	}
	
	/// <summary>
	/// Only jump and duck are tested, with no lean zones or stumble flag. On broken or switch tiles
	/// only the start..splat window counts, so progress past jumpSplat there yields nothing.
	/// </summary>
	public PlayerController.playerCollisionResult getCollisionResult(ChaserController chaser){
		PlayerController.playerCollisionResult collResult = PlayerController.playerCollisionResult.none;
		
		if(jumpActive) {
			if(chaser.currentCell.type == RoadCell.cellType.I_Tile_Broken || chaser.currentCell.type == RoadCell.cellType.I_Tile_Switch) {
				if(chaser.cellProgress >= jumpStart && chaser.cellProgress <= jumpSplat) {
					if(chaser.currentAction != ChaserController.chaserAction.jumping) collResult = PlayerController.playerCollisionResult.noJumpGap;
				}
			}
			if(chaser.currentCell.type == RoadCell.cellType.I_Tile_Jump) {
				if(chaser.cellProgress >= jumpStart && chaser.cellProgress <= jumpEnd) {
					if(chaser.currentAction != ChaserController.chaserAction.jumping) collResult = PlayerController.playerCollisionResult.noJumpObstacle;
				}
			}
		}
		
		if(duckActive) {
			if(chaser.cellProgress >= duckStart && chaser.cellProgress <= duckEnd) {
				if(canJumpOverDuck) {
					if(chaser.currentAction != ChaserController.chaserAction.jumping && chaser.currentAction != ChaserController.chaserAction.sliding) collResult = PlayerController.playerCollisionResult.noDuck;	
				}else{
					if(chaser.currentAction != ChaserController.chaserAction.sliding) collResult = PlayerController.playerCollisionResult.noDuck;	
				}
			}
		}
		
		return collResult;
	}
	
	/// <summary>
	/// Draws the zones relative to transform.position without the object's rotation. A throwaway
	/// north-facing RoadCell turns progress values into offsets, and the lean values are drawn
	/// unmirrored.
	/// </summary>
	void OnDrawGizmos() 
	{
		RoadCell testCell = new RoadCell();
		testCell.direction = RoadCell.cellDirection.north;
		
		if(jumpActive) {
			// Each marker is lifted 0.8 units and drawn as a 2-unit line from 1 left to 1 right of
			// the point. Gizmos.DrawIcon looks its icon up in the project's Gizmos folder.
			Vector3 posJumpSart = transform.position + testCell.getCellProgressPosition(jumpStart,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posJumpSart.y += 0.8f;
			Gizmos.DrawRay(posJumpSart + Vector3.left, Vector3.right * 2);
			Gizmos.DrawIcon(posJumpSart, "ico_js.png");
			
			Vector3 posJumpSplat = transform.position + testCell.getCellProgressPosition(jumpSplat,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posJumpSplat.y += 0.8f;
			Gizmos.DrawRay(posJumpSplat + Vector3.left, Vector3.right * 2);
			Gizmos.DrawIcon(posJumpSplat, "ico_jh.png");
			
			Vector3 posJumpStumble = transform.position + testCell.getCellProgressPosition(jumpStumble,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posJumpStumble.y += 0.8f;
			Gizmos.DrawRay(posJumpStumble + Vector3.left, Vector3.right * 2);
			Gizmos.DrawIcon(posJumpStumble, "ico_jt.png");
			
			Vector3 posJumpEnd = transform.position + testCell.getCellProgressPosition(jumpEnd,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posJumpEnd.y += 0.8f;
			Gizmos.DrawRay(posJumpEnd + Vector3.left, Vector3.right * 2);
			Gizmos.DrawIcon(posJumpEnd, "ico_je.png");
		}
			
		if(duckActive) {
			Vector3 posDuckStart = transform.position + testCell.getCellProgressPosition(duckStart,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posDuckStart.y += 0.8f;
			Gizmos.DrawRay(posDuckStart + Vector3.left, Vector3.right * 2);
			Gizmos.DrawIcon(posDuckStart, "ico_ds.png");
			
			Vector3 posDuckEnd = transform.position + testCell.getCellProgressPosition(duckEnd,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posDuckEnd.y += 0.8f;
			Gizmos.DrawRay(posDuckEnd + Vector3.left, Vector3.right * 2);
			Gizmos.DrawIcon(posDuckEnd, "ico_de.png");
		}	
		
		if(lean1Active) {
			// The zone is drawn as a rectangle from lean1Left to lean1Right on x between its start
			// and end points. Two inner lines, lean1EdgeWidth in from each side, mark the stumble
			// edges.
			Vector3 posLeanOneStart = transform.position + testCell.getCellProgressPosition(lean1Start,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			Vector3 posLeanOneEnd = transform.position + testCell.getCellProgressPosition(lean1End,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posLeanOneStart.y += 0.8f;
			posLeanOneEnd.y += 0.8f;
			
			Vector3 posLeanOneStartLeft = posLeanOneStart;
			posLeanOneStartLeft.x += lean1Left;
			Vector3 posLeanOneStartRight = posLeanOneStart;
			posLeanOneStartRight.x += lean1Right;
			Vector3 posLeanOneEndLeft = posLeanOneEnd;
			posLeanOneEndLeft.x += lean1Left;
			Vector3 posLeanOneEndRight = posLeanOneEnd;
			posLeanOneEndRight.x += lean1Right;
			
			Gizmos.DrawLine(posLeanOneStartLeft, posLeanOneStartRight);
			Gizmos.DrawLine(posLeanOneEndLeft, posLeanOneEndRight);
			
			Gizmos.DrawLine(posLeanOneStartLeft, posLeanOneEndLeft);
			Gizmos.DrawLine(posLeanOneStartRight, posLeanOneEndRight);
			
			// Edge Width
			Vector3 posLeanOneStartLeftEdge = posLeanOneStartLeft;
			posLeanOneStartLeftEdge.x += lean1EdgeWidth;
			Vector3 posLeanOneEndLeftEdge = posLeanOneEndLeft;
			posLeanOneEndLeftEdge.x += lean1EdgeWidth;
			Gizmos.DrawLine(posLeanOneStartLeftEdge, posLeanOneEndLeftEdge);
			
			Vector3 posLeanOneStartRightEdge = posLeanOneStartRight;
			posLeanOneStartRightEdge.x -= lean1EdgeWidth;		
			Vector3 posLeanOneEndRightEdge = posLeanOneEndRight;
			posLeanOneEndRightEdge.x -= lean1EdgeWidth;			
			Gizmos.DrawLine(posLeanOneStartRightEdge, posLeanOneEndRightEdge);
		}
		
		if(lean2Active) {
			Vector3 posLeanTwoStart = transform.position + testCell.getCellProgressPosition(lean2Start,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			Vector3 posLeanTwoEnd = transform.position + testCell.getCellProgressPosition(lean2End,RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			posLeanTwoStart.y += 0.8f;
			posLeanTwoEnd.y += 0.8f;
			
			Vector3 posLeanTwoStartLeft = posLeanTwoStart;
			posLeanTwoStartLeft.x += lean2Left;
			Vector3 posLeanTwoStartRight = posLeanTwoStart;
			posLeanTwoStartRight.x += lean2Right;
			Vector3 posLeanTwoEndLeft = posLeanTwoEnd;
			posLeanTwoEndLeft.x += lean2Left;
			Vector3 posLeanTwoEndRight = posLeanTwoEnd;
			posLeanTwoEndRight.x += lean2Right;
			
			Gizmos.DrawLine(posLeanTwoStartLeft, posLeanTwoStartRight);
			Gizmos.DrawLine(posLeanTwoEndLeft, posLeanTwoEndRight);
			
			Gizmos.DrawLine(posLeanTwoStartLeft, posLeanTwoEndLeft);
			Gizmos.DrawLine(posLeanTwoStartRight, posLeanTwoEndRight);
			
			// Edge Width
			Vector3 posLeanTwoStartLeftEdge = posLeanTwoStartLeft;
			posLeanTwoStartLeftEdge.x += lean2EdgeWidth;
			Vector3 posLeanTwoEndLeftEdge = posLeanTwoEndLeft;
			posLeanTwoEndLeftEdge.x += lean2EdgeWidth;
			Gizmos.DrawLine(posLeanTwoStartLeftEdge, posLeanTwoEndLeftEdge);
			
			Vector3 posLeanTwoStartRightEdge = posLeanTwoStartRight;
			posLeanTwoStartRightEdge.x -= lean2EdgeWidth;		
			Vector3 posLeanTwoEndRightEdge = posLeanTwoEndRight;
			posLeanTwoEndRightEdge.x -= lean2EdgeWidth;			
			Gizmos.DrawLine(posLeanTwoStartRightEdge, posLeanTwoEndRightEdge);
		}
	}
}
