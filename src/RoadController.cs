/*
 * Grows and recycles an endless road out of a fixed set of 30 RoadCell slots. Each new cell is
 * placed relative to the last one created and gets a tile mesh from the active RoadTheme's pools.
 * createRandomCell is the entry point for each step: it either advances the tunnel state machine
 * used for theme changes, or picks a random allowed type and direction and hands off to
 * createCell, which applies the unlock, straight-tile and respite overrides before filling a free
 * slot. A T tile builds both of its branches at once and blocks growth until markBranchVisited
 * picks one, while releaseCells and reset return passed cells, with their coins, bombs and
 * powerups, to their pools.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class RoadController : MonoBehaviour {
    /// <summary>
    /// Order of a theme change: NONE, createTunnelEntrance, createTunnelInterior, switchThemes,
    /// createTunnelExit, then NONE again. Nothing in this class sets createTunnelEntrance, so the
    /// public themeChangeState field has to be set to it to begin a change; createRandomCell,
    /// switchThemes and finishThemeChange make every later step.
    /// </summary>
    public enum themeChangeStates {NONE, createTunnelEntrance, createTunnelInterior, switchThemes, createTunnelExit};
    
    /// <summary>
    /// Only gates the gizmo drawing in OnDrawGizmos.
    /// </summary>
    public bool debug;
    public GameController gameController;
    
    /// <summary>
    /// Makes reset start _createdCells at -25 and lets handleMessageCreation attach tutorial texts
    /// to cells.
    /// </summary>
    public bool tutorialEnabled;
    
    /// <summary>
    /// Fixed number of cell slots. The list is filled once in Start and not grown, so when all 30
    /// are in use canCreateCell rejects every type until releaseCells or releaseAllCells frees
    /// some.
    /// </summary>
    private const int _MAXCELLS = 30;
    
    #region PROPERTIES
    /// <summary>
    /// Returns the slot list itself, not a copy, in slot order rather than road order.
    /// </summary>
    public List<RoadCell> roadCells {
        get { return _roadCells; }
    }
    
    public RoadCell lastCreatedCell {
        get { return _lastCreatedCell; }
    }
    
    /// <summary>
    /// Set by setupTJunction and cleared by markBranchVisited or reset; while it is true
    /// createRandomCell adds nothing and createCell skips its type overrides.
    /// </summary>
    public bool hasTCell {
        get { return _hasTCell; }
        set { _hasTCell = value; }
    }
    
    /// <summary>
    /// Cycled by switchThemes, with roadThemesIndex wrapping from the last entry back to 0; reset
    /// returns to entry 0.
    /// </summary>
    public List<RoadTheme> roadThemes;
    public int roadThemesIndex;
    
    public bool themeReady {
        get { return roadThemes[roadThemesIndex].themeReady; }
    }
    
    public int totalCellsSinceLastThemeChange {
        get { return _totalCellsSinceLastThemeChange; }
    }
    #endregion
        
    /// <summary>
    /// Number of created cells between two type unlocks; createCell forces straights just before
    /// each unlock and then builds the new type.
    /// </summary>
    public  int numCellsPassedToAddCellType = 8;
    

    #region PRIVATE MEMBERS
    /// <summary>
    /// Slots are reused through their inUse flag rather than added and removed.
    /// </summary>
    private List<RoadCell> _roadCells;
    /// <summary>
    /// End of the road that the next cell attaches to; setupTJunction and traverseFindLast also
    /// move it, to the junction or to the end of a chosen branch.
    /// </summary>
    private RoadCell _lastCreatedCell;
    
    private bool _hasTCell;
    /// <summary>
    /// Counts every cell since reset; createRandomCell attaches pickups only once it is above 10.
    /// </summary>
    private int _totalCreatedCells;
    /// <summary>
    /// Cells since the last unlock, reset to 0 at each unlock; it starts at -25 in tutorial mode,
    /// and handleMessageCreation reads it as a trigger.
    /// </summary>
    private int _createdCells;
    /// <summary>
    /// Zeroed by each L or T tile and raised by every other tile; canCreateCell wants at least 5
    /// before another L or T.
    /// </summary>
    private int _createdCellsSinceLastCorner;
    /// <summary>
    /// Highest unlocked cellType index, 0 after reset; createCell raises it only while it is below
    /// 16, so it stops at 16.
    /// </summary>
    private int _maxCellType;
    private int _totalCellsSinceLastThemeChange;
    private int _numThemesChanged;
    #endregion
    
    #region TUNNEL VARS
    public GameObject tileTunnelInterior;
    /// <summary>
    /// Pool of 10 tunnel interior meshes built from tileTunnelInterior, kept apart from the theme
    /// pools so a tunnel can keep growing while switchThemes swaps themes.
    /// </summary>
    StaticModel_Pool _tilesTunnelInterior;
    public themeChangeStates themeChangeState;
    #endregion
    
    #region GET NEXT CELL VARS
    /// <summary>
    /// Scratch references, overwritten on each createCell or createTunnelInteriorCell call and only
    /// read within that call.
    /// </summary>
    private StaticModel_PoolItem _newArch;
    private StaticModel_PoolItem _newDeco;
    private StaticModel_PoolItem _pI;
    private RoadCell _newCell;
    /// <summary>
    /// Straights still owed after a tunnel exit; while above 0, each createCell call uses one and
    /// becomes an I_Tile that continues the previous cell's direction.
    /// </summary>
    private int _newThemeRespite;
    #endregion

    /// <summary>
    /// Raised by finishThemeChange with the newly active theme, 2 seconds before the tunnel exit is
    /// allowed.
    /// </summary>
    static public event System.Action<RoadTheme> OnThemeChangeCompleted;
    
    /// <summary>
    /// Allocates the 30 empty slots, the tunnel pool and the pools of the starting theme; reset,
    /// createCell and releaseAllCells index these slots, so they only work after Start has run.
    /// </summary>
    void Start () {
        _roadCells = new List<RoadCell>(_MAXCELLS);
        for(int i = 0; i < _MAXCELLS; i++) {
            _roadCells.Add(new RoadCell());
        }
        
        #region TUNNEL VARS
        _tilesTunnelInterior = new StaticModel_Pool();
        _tilesTunnelInterior.initialise(10, tileTunnelInterior);
        #endregion

        roadThemes[roadThemesIndex].createPools(false);
    } // end Start()

    // draw diagnostic markers for cells.
    void OnDrawGizmos() {
        if(_roadCells != null) {
            if(debug) {
                // Yellow marks the last created cell; red, cyan and green mark visited in-use,
                // visited free and unvisited in-use slots, and unvisited free slots are not drawn.
                foreach(RoadCell cell in _roadCells) {
                    if(cell == _lastCreatedCell) {
                        Gizmos.color = Color.yellow;
                        Gizmos.DrawWireSphere(cell.position, 5f);
                    }

                    if(cell.visited && (cell.inUse)) {
                        Gizmos.color = Color.red;
                        Gizmos.DrawWireSphere(cell.position, 2.5f);
                    }

                    if(cell.visited && (!cell.inUse)) {
                        Gizmos.color = Color.cyan;
                        Gizmos.DrawWireSphere(cell.position, 2.5f);
                    }

                    if(!cell.visited && (cell.inUse)) {
                        Gizmos.color = Color.green;
                        Gizmos.DrawWireSphere(cell.position, 2.5f);
                    }
                }
            }
        }
    }// end OnDrawGizmos
    
    /// <summary>
    /// Theme 0's pools and floor material are rebuilt only when another theme was active; otherwise
    /// the current pools are kept. Then every counter is zeroed, every slot is freed, and a fresh
    /// start of road is laid out.
    /// </summary>
    public void reset() {
        _numThemesChanged = 0;
        themeChangeState = themeChangeStates.NONE;
        if(roadThemesIndex != 0) {
            roadThemes[roadThemesIndex].cleanUp();
            roadThemesIndex = 0;
            roadThemes[roadThemesIndex].createPools(false);
            gameController.floor.renderer.sharedMaterial = roadThemes[roadThemesIndex].floorMaterial;
        }
        _totalCreatedCells = 0;
        _totalCellsSinceLastThemeChange = 0;
        _newThemeRespite = 0;
        // With -25 the counter has to climb through the message triggers -20, -10 and -2 before it
        // reaches numCellsPassedToAddCellType, so with the default 8 the first unlock comes after
        // 33 cells instead of 8.
        _createdCells = tutorialEnabled ? -25 : 0;
        _createdCellsSinceLastCorner = 0;
        
        _maxCellType = 0;
        releaseAllCells();
        _lastCreatedCell = null;
        _hasTCell = false;
        
        // The first cell has no _lastCreatedCell, so it is placed at the origin facing north. The
        // following straights chain on it without deco, and in tutorial mode the five cells take
        // _createdCells from -25 to -20, so the first message lands on the last of them.
        int maxCells = 4;
        if(_numThemesChanged > 0) {
            createCell(RoadCell.cellType.I_Tile_Tunnel, RoadCell.cellDirection.north, false);
            maxCells = 5;
        } else {
            createCell(RoadCell.cellType.Opening_Tile, RoadCell.cellDirection.north, false);
            maxCells = 4;
        }
        
        for(int i = 0; i < maxCells; i++) {
            createCell(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north, false);
        }
    }
    
    /// <summary>
    /// Setting switchThemes keeps createRandomCell laying interior tiles from the theme-independent
    /// tunnel pool while the old theme is cleaned up and the next one gets its pools and floor
    /// material. finishThemeChange has to run afterwards to move on to the exit.
    /// </summary>
    public void switchThemes() {
        themeChangeState = themeChangeStates.switchThemes;
        
        roadThemes[roadThemesIndex].cleanUp();
        roadThemesIndex++;
        if(roadThemesIndex >= roadThemes.Count) roadThemesIndex = 0;
        roadThemes[roadThemesIndex].createPools(true);
        gameController.floor.renderer.sharedMaterial = roadThemes[roadThemesIndex].floorMaterial;
        
        _totalCellsSinceLastThemeChange = 0;
    }
    
    /// <summary>
    /// Coroutine, to be run with StartCoroutine. In the switchThemes state it raises
    /// OnThemeChangeCompleted, waits 2 seconds of scaled time and then allows the exit tile; in any
    /// other state it only yields one frame.
    /// </summary>
    public IEnumerator finishThemeChange() {
        if(themeChangeState == themeChangeStates.switchThemes) {
            if(OnThemeChangeCompleted != null) OnThemeChangeCompleted(roadThemes[roadThemesIndex]);
            
            yield return new WaitForSeconds(2f);
            // A reset meanwhile has ended the theme change, and the next run builds no exit.
            if(themeChangeState == themeChangeStates.switchThemes) themeChangeState = themeChangeStates.createTunnelExit;
        }
        
        yield return null;
    }
    
    /// <summary>
    /// True when every in-use slot holds a tunnel interior tile, and also when no slot is in use;
    /// one in-use non-tunnel cell makes it false.
    /// </summary>
    public bool hasOnlyTunnelCells() {
        for(int i = 0; i < roadCells.Count; i++) {
            if(roadCells[i].inUse && !roadCells[i].isTunnelInterior)
                return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// Adds one cell at the end of the road. The theme change state takes priority over random
    /// generation: entrance and exit each build one tunnel tile, interior and switchThemes build
    /// interior tiles, and only NONE reaches the random path below.
    /// </summary>
    public void createRandomCell() {
        if (hasTCell) return;
        
        if (themeChangeState == themeChangeStates.createTunnelEntrance) {
            // A straight after a corner must leave along the corner's second heading, which
            // getDirectionAfterCorner reads from _lastCreatedCell; for example, east_north gives
            // north.
            RoadCell.cellDirection dir = _lastCreatedCell.direction;
            if (_lastCreatedCell.type == RoadCell.cellType.L_Tile) {
                dir = getDirectionAfterCorner();
            }
            // The entrance tile is initialised with the opposite direction, and then its stored
            // direction is set to dir, so the interior tiles that follow read dir as the previous
            // direction.
            createCell(RoadCell.cellType.I_Tile_Tunnel, RoadCell.getOppositeDirection(dir), false);
            _lastCreatedCell.direction = dir;
            themeChangeState = themeChangeStates.createTunnelInterior;
            return;
        } 
        
        if (themeChangeState == themeChangeStates.createTunnelInterior || themeChangeState == themeChangeStates.switchThemes) {
            createTunnelInteriorCell();
            return;
        }
        
        if (themeChangeState == themeChangeStates.createTunnelExit) {
            RoadCell.cellDirection dir = _lastCreatedCell.direction;
            if (_lastCreatedCell.type == RoadCell.cellType.L_Tile) {
                dir = getDirectionAfterCorner();
            }
            // The exit tile faces forward, the state returns to NONE, and the next 10 createCell
            // calls are forced to straights that continue the previous direction.
            createCell(RoadCell.cellType.I_Tile_Tunnel, dir, false);
            themeChangeState = themeChangeStates.NONE;

            _newThemeRespite = 10;
            return;
        }

        // The direction rules match GetNextCellDirection: an L gets a turning direction, a cell
        // after an L leaves along the corner's exit heading, and the T checks run last, so they
        // override the corner result.
        RoadCell.cellType cT = getRandomCellType();
        
        if (cT == RoadCell.cellType.ERROR) return;
        
        RoadCell.cellDirection direction = _lastCreatedCell.direction;
        
        // Check for corner
        if (cT == RoadCell.cellType.L_Tile) {
            direction = getDirectionForCorner();
        }
        else if (_lastCreatedCell.type == RoadCell.cellType.L_Tile) {
            direction = getDirectionAfterCorner();
        }
        
        // Check for T-Branch
        if (cT == RoadCell.cellType.T_Tile) {
            direction = getDirectionForTBranch();
        } else if (_lastCreatedCell.type == RoadCell.cellType.T_Tile) {
            direction = getDirectionAfterT_Random(_lastCreatedCell);
        }
        
        // A straight should carry one of the four plain headings; a compound corner or _T
        // direction here only logs a warning, and the cell is still created.
        if(cT == RoadCell.cellType.I_Tile && direction != RoadCell.cellDirection.north && direction != RoadCell.cellDirection.south && direction != RoadCell.cellDirection.east && direction != RoadCell.cellDirection.west) {
            Debug.LogWarning("CELLS HAVE GONE BAD...");
        }
        
        // Random cells get deco. Pickups start only once more than 10 cells exist, which keeps the
        // reset stretch empty; after a T, setupTJunction has left _lastCreatedCell on the
        // junction, so the pickups go onto the junction.
        createCell(cT, direction, true);
        if(_totalCreatedCells > 10) {
            gameController.coins.attachCoinsToCell(_lastCreatedCell);
            gameController.bombs.attachbombsToCell(_lastCreatedCell);
            gameController.powerups.attachPowerupToCell(_lastCreatedCell);
        }
    }
    
    /// <summary>
    /// Starts at a random index in [0, _maxCellType), since the integer Random.Range excludes its
    /// maximum, then steps upward, wrapping to I_Tile after _maxCellType, until canCreateCell
    /// accepts a type or 2*_maxCellType+1 steps have passed. Example with _maxCellType 3: start 2
    /// is rejected, 3 is tried, then 4 wraps to I_Tile. If nothing passes, it warns and still
    /// returns the last index tried.
    /// </summary>
    public RoadCell.cellType getRandomCellType() {
        int cellTypeIndex = UnityEngine.Random.Range(0, _maxCellType);
        float loops = 0f;
        while (!canCreateCell((RoadCell.cellType)cellTypeIndex) && loops <= _maxCellType*2) {
            cellTypeIndex++;
            loops++;
            
            // canCreateCell also rejects T while hasTCell is set, so this skip only spares one
            // loop step.
            if (hasTCell && cellTypeIndex == (int)RoadCell.cellType.T_Tile) {
                cellTypeIndex++;
            }
            if (cellTypeIndex > _maxCellType) cellTypeIndex = (int)RoadCell.cellType.I_Tile;
        }
        
        if (!canCreateCell((RoadCell.cellType)cellTypeIndex)) {
            Debug.LogWarning("NO VALID CELL TYPE CAN BE CREATED!!");
        }
        
        return (RoadCell.cellType)cellTypeIndex;
    }
    
    /// <summary>
    /// Returns false on the first rule that fails and true otherwise. getRandomCellType filters its
    /// picks with it, and setupTJunction uses it for each branch's first cell.
    /// </summary>
    public bool canCreateCell(RoadCell.cellType cellType) {
        if(!roadThemes[roadThemesIndex].canFetchTile(cellType)) return false;
        
        // Any free slot is enough here; createCell looks up the first free slot again when it
        // builds the cell.
        RoadCell checkForAvailableCell = _roadCells.Find(delegate(RoadCell obj) { return !obj.inUse; });
        if (checkForAvailableCell == null) return false;
        
        // no corner unless 5 cells were created since the last
        if(cellType == RoadCell.cellType.T_Tile || cellType == RoadCell.cellType.L_Tile) {
            if(_createdCellsSinceLastCorner < 5) return false;
            if(_hasTCell) return false;
        }
        
        // A switch toggles the theme's A/B subset in createCell, and it is refused while hasTCell
        // is set.
        if(cellType == RoadCell.cellType.I_Tile_Switch && _hasTCell) return false;
        
        // A junction builds 11 cells in one call, the junction plus 5 on each branch, so the theme
        // has to confirm it has enough for the current _maxCellType.
        if(cellType == RoadCell.cellType.T_Tile && !roadThemes[roadThemesIndex].hasEnoughCellsForTJunction(_maxCellType)) {
            Debug.LogError("Cannot create T-Junction - not enough free cells.");
            return false;
        }
        
        if(_lastCreatedCell != null && cellType == _lastCreatedCell.type && cellType != RoadCell.cellType.I_Tile) return false; // don't create more than one consecutive cell of the same type
        
        return true;
    }
    
    /// <summary>
    /// Builds the cell, then, when createDeco is set, draws one number r that selects exactly one
    /// kind of decoration: r ≤ 0.2 gives an arch over the tile and r &gt; 0.2 gives side deco. Both
    /// come from the pools of the theme stored on the cell, and either is skipped when its pool
    /// returns null.
    /// </summary>
    public void createCell(RoadCell.cellType cellType, RoadCell.cellDirection cellDir, bool createDeco) {
        createCell(cellType, cellDir);
        
        if(createDeco) {
            float r = UnityEngine.Random.Range(0f, 1f);
            // 20% chance to create deco arch
            if(r <= 0.2f && _lastCreatedCell.type != RoadCell.cellType.L_Tile && _lastCreatedCell.type != RoadCell.cellType.T_Tile) {
                _newArch = roadThemes[_lastCreatedCell.roadThemesIndex].fetchArch();
                
                if(_newArch != null) {
                    _lastCreatedCell.decoArch = _newArch.prefabInstance;
                    _newArch.prefabInstance.transform.position = _lastCreatedCell.mesh.transform.position;
                    // The arch takes the rotation the cell gives at progress 0.1 along its own
                    // direction, so it lines up with the road.
                    _newArch.prefabInstance.transform.rotation = _lastCreatedCell.getCellProgressRotation(0.1f, _lastCreatedCell.direction, _lastCreatedCell.direction);
                }
            } // else ignore
            
            // 80% chance to create decco
            if(r > 0.2f && _lastCreatedCell.type != RoadCell.cellType.I_Tile_Duck) {
                int rRandomIndex = roadThemes[_lastCreatedCell.roadThemesIndex].getRandomDecoPoolIndex();
                
                _newDeco = roadThemes[_lastCreatedCell.roadThemesIndex].fetchDeco(rRandomIndex);
                
                if(_newDeco != null) {
                    _lastCreatedCell.decoObject.Add(_newDeco.prefabInstance);
                    // The deco sits 4.5 units from the cell centre on the side that
                    // getValidDecoDirection picks, turned by 0 or 90 degrees, since the integer
                    // Range(0, 2) returns 0 or 1.
                    Vector3 validDirection = RoadCell.getValidDecoDirection(_lastCreatedCell);
                    _newDeco.prefabInstance.transform.position = _lastCreatedCell.position + (validDirection*4.5f);
                    _newDeco.prefabInstance.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0, 2) * 90f, 0f);
                    
                    // On cells other than L and T whose chosen side is left or right, a second
                    // item from the same deco pool is placed 4.5 units out on the opposite side,
                    // so both edges match.
                    if(_lastCreatedCell.type != RoadCell.cellType.L_Tile && _lastCreatedCell.type != RoadCell.cellType.T_Tile) {
                        if(validDirection == Vector3.left || validDirection == Vector3.right) {
                            _newDeco = roadThemes[_lastCreatedCell.roadThemesIndex].fetchDeco(rRandomIndex);
                            if(_newDeco != null) {
                                _lastCreatedCell.decoObject.Add(_newDeco.prefabInstance);
                                _newDeco.prefabInstance.transform.position = _lastCreatedCell.position + (validDirection == Vector3.left ? Vector3.right : Vector3.left)*4.5f;
                                _newDeco.prefabInstance.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0, 2) * 90f, 0f);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Counts the cell and lets the respite, lead-in and unlock rules override the requested type
    /// and direction; later overrides win. It then fetches a mesh from the active theme and
    /// initialises the first free slot as the new end of the road. If no tile can be fetched, it
    /// logs and returns with the counters already advanced and no slot used.
    /// </summary>
    public void createCell(RoadCell.cellType cellType, RoadCell.cellDirection cellDir) {
        _createdCells++;
        _totalCreatedCells++;
        _totalCellsSinceLastThemeChange++;
        
        // Respite applies even to tunnel tiles and junction branches, because it is checked before
        // the exemptions below.
        bool inRespite = _newThemeRespite > 0;
        if (inRespite) {
            _newThemeRespite--;
            cellType = RoadCell.cellType.I_Tile;
            cellDir = _lastCreatedCell.direction;
        }

        // Tunnel tiles are exempt, so the unlock counter is not advanced or overridden while a
        // theme change is being built; so are the branches of a T-junction, which keep the
        // straights and directions setupTJunction gives them.
        if (cellType != RoadCell.cellType.I_Tile_Tunnel && !inRespite && !hasTCell) {
            // Lead-in before an unlock: with the default 8, the cell at count 6 is forced
            // straight, and the cell at count 7 too while _maxCellType ≤ 5.
            if (_createdCells == numCellsPassedToAddCellType-2 || (_createdCells == numCellsPassedToAddCellType-1 && _maxCellType <= numCellsPassedToAddCellType-3)) {
                cellType = RoadCell.cellType.I_Tile;
                cellDir = GetNextCellDirection(cellType);
            }
            
            // A cell that follows a non-straight is forced to I_Tile, unless the unlock below
            // overrides it. The direction is recomputed from the previous cell, because the
            // requested direction may belong to the replaced type.
            if (_lastCreatedCell != null && _lastCreatedCell.type != RoadCell.cellType.I_Tile && !hasTCell) {
                cellType = RoadCell.cellType.I_Tile;
                cellDir = GetNextCellDirection(cellType);
            }
            
            // Uses >= so that a count which passed the threshold while tunnel, respite or junction
            // cells skipped this block still unlocks at the next eligible cell; the newly unlocked
            // type is built right away.
            if (_createdCells >= numCellsPassedToAddCellType && _maxCellType < 16)
            {
                _createdCells = 0;
                _maxCellType++;
                
                cellType = ((RoadCell.cellType)_maxCellType);
                cellDir = GetNextCellDirection(cellType);
            }
        }
        
        
        // The tile always comes from the active theme, while deco and release use the theme index
        // stored on each cell.
        _pI = roadThemes[roadThemesIndex].fetchTile(cellType);
        
        if(_pI == null) {
            Debug.LogWarning("Can Create Tile?" + canCreateCell(cellType));
            Debug.LogError("CreateCell FAIL: cannot fetch poolItem - " + cellType);
            return;
        }
                
        // Position is derived from the previous cell's mesh. After a T junction, the helper that
        // takes cellDir is used, so each branch's first cell starts from its own side of the
        // junction.
        Vector3 parentPos = Vector3.zero;
        if(_lastCreatedCell != null) {
            parentPos = RoadCell.GetRelativeMeshPosition(_lastCreatedCell);
            if (_lastCreatedCell.type == RoadCell.cellType.T_Tile) {
                parentPos =  RoadCell.GetRelativeMeshPositionT(_lastCreatedCell, cellDir);
            }
        }
        
        // Takes the first free slot in list order; slots are reused, so list order says nothing
        // about road order.
        _newCell = roadCells.Find(delegate(RoadCell obj) { return !obj.inUse; });
        _newCell.initialise(_pI.prefabInstance, parentPos, cellDir, cellType, roadThemes[roadThemesIndex].subSet, _lastCreatedCell, roadThemesIndex);
        
        _lastCreatedCell = _newCell;
        
        // Reaching a jump, duck or corner tile asks RoadTutorialController for the matching
        // tutorial; only the corner passes its own direction.
        switch(_lastCreatedCell.type) {
            case RoadCell.cellType.I_Tile_Jump:
                RoadTutorialController.TriggerTutorialIfNotShownYet(1, RoadCell.cellDirection.north);
                break;
            case RoadCell.cellType.I_Tile_Duck:
                RoadTutorialController.TriggerTutorialIfNotShownYet(2, RoadCell.cellDirection.north);
                break;
            case RoadCell.cellType.L_Tile:
                RoadTutorialController.TriggerTutorialIfNotShownYet(3, cellDir);
                break;
        }
        
        // Has to run after _lastCreatedCell is set, because it attaches the message to the newest
        // cell and reads the updated counter.
        handleMessageCreation();
        
        if(cellType != RoadCell.cellType.L_Tile && cellType != RoadCell.cellType.T_Tile) {
            _createdCellsSinceLastCorner++;
        } else {
            _createdCellsSinceLastCorner = 0;
        }
        
        // setupTJunction calls createCell again ten times; hasTCell, which it sets first, keeps
        // those nested calls out of the override block.
        if (cellType == RoadCell.cellType.T_Tile) {
            setupTJunction(_newCell);
            Debug.Log("CREATED T JUNCTION");
        }
        
        // The switch tile itself was built with the old subset, and only cells created after it
        // use the toggled one.
        if(cellType == RoadCell.cellType.I_Tile_Switch) {
            roadThemes[roadThemesIndex].subSet = roadThemes[roadThemesIndex].subSet == RoadTheme.roadThemeSubSet.A ? RoadTheme.roadThemeSubSet.B : RoadTheme.roadThemeSubSet.A;
        }
    }
    
    /// <summary>
    /// Frees every slot that is in use, visited and not flagged current, except the given cell and
    /// its neighbours, because the road is still linked through them. Tunnel tiles go back to the
    /// tunnel pool, and other tiles go to the pool of the theme stored on the cell together with
    /// their pickups.
    /// </summary>
    public void releaseCells(RoadCell current) {        
        for(int i = 0; i < _MAXCELLS; i++) {
            bool proceed = false;
            // must be careful not to destroy cells that are still attached to as neighbours
            if(roadCells[i] == current) { proceed = true; }
            if(roadCells[i].isNeighbourOf(current)) { proceed = true; }
            
            if (!proceed && (!roadCells[i].current && roadCells[i].visited && roadCells[i].inUse)){
                if (roadCells[i].isTunnelInterior) {
                    // Interior slots hold a mesh from _tilesTunnelInterior, so the pool item is
                    // found by matching mesh instances; createRandomCell gives them no pickups, so
                    // none are released here.
                    IPoolItem poolItem = _tilesTunnelInterior.items.Find(delegate(IPoolItem j) { return j.prefabInstance == roadCells[i].mesh; });
                    _tilesTunnelInterior.release(poolItem);
                } else {
                    if(roadCells[i].mesh != null) {
                        // Uses the theme index stored on the cell, which can differ from
                        // roadThemesIndex after a theme change.
                        roadThemes[roadCells[i].roadThemesIndex].releaseTile(roadCells[i]);
                    }
                    
                    if(roadCells[i].coinObject != null) gameController.coins.releaseCoins(roadCells[i]);
                    if(roadCells[i].bombObject != null) gameController.bombs.releasebombs(roadCells[i]);
                    if(roadCells[i].powerupType != PowerupsController.PowerupType.NONE) {
                        gameController.powerups.resetPowerup(roadCells[i].powerupType);
                        roadCells[i].powerupType = PowerupsController.PowerupType.NONE;
                    }
                }
                
                // Clears the slot so that createCell and canCreateCell see it as free.
                roadCells[i].reset();
            }
        }
    }
    
    /// <summary>
    /// Unlike releaseCells, ignores the visited and current flags and frees all 30 slots. The
    /// active theme releases all its tiles first, and then each slot releases its mesh and pickups
    /// and is reset.
    /// </summary>
    public void releaseAllCells() {
        roadThemes[roadThemesIndex].releaseAllTiles();
        for (int i = 0; i < _MAXCELLS; i++) {
            if (roadCells[i].isTunnelInterior) {
                IPoolItem poolItem = _tilesTunnelInterior.items.Find(delegate(IPoolItem j) { return j.prefabInstance == roadCells[i].mesh; });
                _tilesTunnelInterior.release(poolItem);
            } else {                
                if(roadCells[i].mesh != null) {
                    roadThemes[roadCells[i].roadThemesIndex].releaseTile(roadCells[i]);
                }
                
                if(roadCells[i].coinObject != null) gameController.coins.releaseCoins(roadCells[i]);
                if(roadCells[i].bombObject != null) gameController.bombs.releasebombs(roadCells[i]);
                if(roadCells[i].powerupType != PowerupsController.PowerupType.NONE) {
                    gameController.powerups.resetPowerup(roadCells[i].powerupType);
                    roadCells[i].powerupType = PowerupsController.PowerupType.NONE;
                }
            }
            
            roadCells[i].reset();
        }
    }
    
    /// <summary>
    /// Resolves an open junction for branch dir. It clears hasTCell so growth resumes, moves
    /// _lastCreatedCell to the far end of the chosen branch, and marks every cell of the other
    /// branch visited so releaseCells can free them.
    /// </summary>
    public void markBranchVisited(RoadCell Tcell, RoadCell.cellDirection dir) {
        _hasTCell = false;
        if(dir == RoadCell.cellDirection.north) {
            traverseFindLast(Tcell.neighbourN, RoadCell.cellDirection.south);
        }
        
        if(dir == RoadCell.cellDirection.south) {
            traverseFindLast(Tcell.neighbourS, RoadCell.cellDirection.north);
        }
        
        if(dir == RoadCell.cellDirection.east) {
            traverseFindLast(Tcell.neighbourE, RoadCell.cellDirection.west);
        }
        
        if(dir == RoadCell.cellDirection.west) {
            traverseFindLast(Tcell.neighbourW, RoadCell.cellDirection.east);
        }
        
        // The other branch lies opposite the chosen one; for a north_T junction, whose branches
        // run east and west, choosing east marks the west branch.
        RoadCell.cellDirection oppDir = RoadCell.getOppositeDirection(dir);
        
        if(oppDir == RoadCell.cellDirection.north) {
            traverseVisitCells(Tcell.neighbourN, RoadCell.cellDirection.south);
        }
        
        if(oppDir == RoadCell.cellDirection.south) {
            traverseVisitCells(Tcell.neighbourS, RoadCell.cellDirection.north);
        }
        
        if(oppDir == RoadCell.cellDirection.east) {
            traverseVisitCells(Tcell.neighbourE, RoadCell.cellDirection.west);
        }
        
        if(oppDir == RoadCell.cellDirection.west) {
            traverseVisitCells(Tcell.neighbourW, RoadCell.cellDirection.east);
        }
        
    }
    
    /// <summary>
    /// Walks depth-first over neighbour links without stepping back through fromDir.
    /// _lastCreatedCell is overwritten at each cell, so it ends on the last cell reached, which on
    /// a single chain is its far end.
    /// </summary>
    private void traverseFindLast(RoadCell cell, RoadCell.cellDirection fromDir) {
        if(cell == null) return;
        _lastCreatedCell = cell;
        if(fromDir != RoadCell.cellDirection.north) traverseFindLast(cell.neighbourN, RoadCell.cellDirection.south);
        if(fromDir != RoadCell.cellDirection.south) traverseFindLast(cell.neighbourS, RoadCell.cellDirection.north);
        if(fromDir != RoadCell.cellDirection.east) traverseFindLast(cell.neighbourE, RoadCell.cellDirection.west);
        if(fromDir != RoadCell.cellDirection.west) traverseFindLast(cell.neighbourW, RoadCell.cellDirection.east);
        
    }
    
    /// <summary>
    /// Same walk as traverseFindLast, but it flags each cell as visited; a null neighbour ends that
    /// path.
    /// </summary>
    private void traverseVisitCells(RoadCell cell, RoadCell.cellDirection fromDir) {
        if(cell == null) return;
        cell.visited = true;
        if(fromDir != RoadCell.cellDirection.north) traverseVisitCells(cell.neighbourN, RoadCell.cellDirection.south);
        if(fromDir != RoadCell.cellDirection.south) traverseVisitCells(cell.neighbourS, RoadCell.cellDirection.north);
        if(fromDir != RoadCell.cellDirection.east) traverseVisitCells(cell.neighbourE, RoadCell.cellDirection.west);
        if(fromDir != RoadCell.cellDirection.west) traverseVisitCells(cell.neighbourW, RoadCell.cellDirection.east);
        
    }
    
    /// <summary>
    /// Builds both branches right away, 5 cells each. The direction helpers read _lastCreatedCell,
    /// so it is set to the junction before them and again before each branch, so that each branch's
    /// first cell is placed from the junction. It finishes on the junction, and hasTCell stops
    /// further growth until markBranchVisited.
    /// </summary>
    private void setupTJunction(RoadCell junction) {
        _hasTCell = true;
        _lastCreatedCell = junction;
        RoadCell.cellDirection dirN = getDirectionAfterT_Left();
        RoadCell.cellDirection dirS = getDirectionAfterT_Right();
        
        _lastCreatedCell = junction;
        
        for(int i = 0; i < 5; i++) {
            // Each branch's first cell is a straight when canCreateCell allows it, and later cells
            // are random picks. With hasTCell set, no L, T or switch tile is accepted, and the
            // requested direction is kept, so every cell runs along the branch; deco comes on a
            // 50% draw and coins on every cell.
            if(canCreateCell(RoadCell.cellType.I_Tile) && i == 0) createCell(RoadCell.cellType.I_Tile, dirN, UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false);
            else createCell(getRandomCellType(), dirN, UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false);
            
            // (back) link T-branch to neighbour cell
            if(i == 0) setTCellExit(junction, _lastCreatedCell, dirN);
            
            gameController.coins.attachCoinsToCell(_lastCreatedCell);
        }
        
        _lastCreatedCell = junction;
        
        for(int i = 0; i < 5; i++) {
            if(canCreateCell(RoadCell.cellType.I_Tile) && i == 0) createCell(RoadCell.cellType.I_Tile, dirS, UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false);
            else createCell(getRandomCellType(), dirS, UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false);
            
            // (back) link T-branch to neighbour cell
            if(i == 0) setTCellExit(junction, _lastCreatedCell, dirS);
            
            gameController.coins.attachCoinsToCell(_lastCreatedCell);
        }
        
        _lastCreatedCell = junction;
    }
    
    /// <summary>
    /// Links the junction and the branch's first cell both ways, choosing the side by the
    /// junction's orientation: north_T and south_T pair with east and west, east_T and west_T with
    /// north and south. Any other pairing links nothing, and these links are what markBranchVisited
    /// and the neighbour check in releaseCells follow.
    /// </summary>
    private void setTCellExit(RoadCell junction, RoadCell neighbour, RoadCell.cellDirection dir) {
        switch(junction.direction) {
            case RoadCell.cellDirection.north_T:
                if(dir == RoadCell.cellDirection.east) {
                    junction.neighbourE = neighbour;
                    neighbour.neighbourW = junction;
                }
                
                if(dir == RoadCell.cellDirection.west) {
                    junction.neighbourW = neighbour;
                    neighbour.neighbourE = junction;
                }
                break;
            
            case RoadCell.cellDirection.south_T:
                if(dir == RoadCell.cellDirection.east) {
                    junction.neighbourE = neighbour;
                    neighbour.neighbourW = junction;
                }
                
                if(dir == RoadCell.cellDirection.west) {
                    junction.neighbourW = neighbour;
                    neighbour.neighbourE = junction;
                }
                break;
            
            case RoadCell.cellDirection.east_T:
                if(dir == RoadCell.cellDirection.north) {
                    junction.neighbourN = neighbour;
                    neighbour.neighbourS = junction;
                }
                
                if(dir == RoadCell.cellDirection.south) {
                    junction.neighbourS = neighbour;
                    neighbour.neighbourN = junction;
                }
                break;
            
            case RoadCell.cellDirection.west_T:
                if(dir == RoadCell.cellDirection.north) {
                    junction.neighbourN = neighbour;
                    neighbour.neighbourS = junction;
                }
                
                if(dir == RoadCell.cellDirection.south) {
                    junction.neighbourS = neighbour;
                    neighbour.neighbourN = junction;
                }
                break;
        }
    }

    #region GET NEXT CELLS
    
    /// <summary>
    /// Same rules as the random path in createRandomCell; createCell uses it when it replaces the
    /// requested type.
    /// </summary>
    private RoadCell.cellDirection GetNextCellDirection(RoadCell.cellType cellType) {
        RoadCell.cellDirection direction = _lastCreatedCell.direction;
        
        // Check for corner
        if(cellType == RoadCell.cellType.L_Tile) {
            direction = getDirectionForCorner();
        }
        else if(_lastCreatedCell.type == RoadCell.cellType.L_Tile) {
            direction = getDirectionAfterCorner();
        }
        
        // Check for T-Branch
        if (cellType == RoadCell.cellType.T_Tile) {
            direction = getDirectionForTBranch();
        } else if(_lastCreatedCell.type == RoadCell.cellType.T_Tile) {
            direction = getDirectionAfterT_Random(_lastCreatedCell);
        }
        
        return direction;
    }
    
    /// <summary>
    /// Groups the previous direction by the heading it leaves on, so north, east_north and
    /// west_north all head north, then turns either way on a 50% draw. Names read entry_exit, so
    /// heading north gives north_west or north_east. A previous direction in no group, such as a _T
    /// value, falls back to north.
    /// </summary>
    private RoadCell.cellDirection getDirectionForCorner() {
        float rand = UnityEngine.Random.Range(0f, 1f);
        RoadCell.cellDirection cellDir = RoadCell.cellDirection.north;

        if(rand < 0.5f) {
            if(_lastCreatedCell.direction == RoadCell.cellDirection.north || _lastCreatedCell.direction == RoadCell.cellDirection.east_north || _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
            cellDir = RoadCell.cellDirection.north_west;

            if(_lastCreatedCell.direction == RoadCell.cellDirection.east || _lastCreatedCell.direction == RoadCell.cellDirection.north_east || _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
                cellDir = RoadCell.cellDirection.east_north;
            
            if(_lastCreatedCell.direction == RoadCell.cellDirection.south || _lastCreatedCell.direction == RoadCell.cellDirection.east_south || _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
                cellDir = RoadCell.cellDirection.south_east;
            
            if(_lastCreatedCell.direction == RoadCell.cellDirection.west || _lastCreatedCell.direction == RoadCell.cellDirection.north_west || _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
                cellDir = RoadCell.cellDirection.west_south;
        } else {
            if(_lastCreatedCell.direction == RoadCell.cellDirection.north || _lastCreatedCell.direction == RoadCell.cellDirection.east_north || _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
            cellDir = RoadCell.cellDirection.north_east;

            if(_lastCreatedCell.direction == RoadCell.cellDirection.east || _lastCreatedCell.direction == RoadCell.cellDirection.north_east || _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
                cellDir = RoadCell.cellDirection.east_south;
            
            if(_lastCreatedCell.direction == RoadCell.cellDirection.south || _lastCreatedCell.direction == RoadCell.cellDirection.east_south || _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
                cellDir = RoadCell.cellDirection.south_west;
            
            if(_lastCreatedCell.direction == RoadCell.cellDirection.west || _lastCreatedCell.direction == RoadCell.cellDirection.north_west || _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
                cellDir = RoadCell.cellDirection.west_north;
        }
        
        return cellDir;
    }
    
    /// <summary>
    /// Returns the exit part of a corner direction, for example north_west to west; a direction
    /// that is not a corner gives north.
    /// </summary>
    private RoadCell.cellDirection getDirectionAfterCorner() {
        RoadCell.cellDirection cellDir = RoadCell.cellDirection.north;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.east_north || _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
        cellDir = RoadCell.cellDirection.north;

        if(_lastCreatedCell.direction == RoadCell.cellDirection.east_south || _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
            cellDir = RoadCell.cellDirection.south;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.north_east || _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
            cellDir = RoadCell.cellDirection.east;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.north_west || _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
            cellDir = RoadCell.cellDirection.west;
        
        return cellDir;
    }
    
    /// <summary>
    /// Turns the heading the road leaves on into the matching _T orientation; for example,
    /// east_north heads north and gives north_T. Anything unmatched falls back to north_T.
    /// </summary>
    private RoadCell.cellDirection getDirectionForTBranch() {
        RoadCell.cellDirection cellDir = RoadCell.cellDirection.north_T;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.north || _lastCreatedCell.direction == RoadCell.cellDirection.east_north || _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
        cellDir = RoadCell.cellDirection.north_T;

        if(_lastCreatedCell.direction == RoadCell.cellDirection.east || _lastCreatedCell.direction == RoadCell.cellDirection.north_east || _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
            cellDir = RoadCell.cellDirection.east_T;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.south || _lastCreatedCell.direction == RoadCell.cellDirection.east_south || _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
            cellDir = RoadCell.cellDirection.south_T;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.west || _lastCreatedCell.direction == RoadCell.cellDirection.north_west || _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
            cellDir = RoadCell.cellDirection.west_T;
        
        return cellDir;
    }
    
    /// <summary>
    /// Picks either side branch of a T cell on a 50% draw; a cell that is not a T gives north.
    /// </summary>
    public RoadCell.cellDirection getDirectionAfterT_Random(RoadCell cell) {
        float rand = UnityEngine.Random.Range(0f, 1f);
        RoadCell.cellDirection cellDir = RoadCell.cellDirection.north;
        
        if(cell.direction == RoadCell.cellDirection.north_T) cellDir = rand < 0.5f ? RoadCell.cellDirection.east : RoadCell.cellDirection.west;
        if(cell.direction == RoadCell.cellDirection.south_T) cellDir = rand < 0.5f ? RoadCell.cellDirection.west : RoadCell.cellDirection.east;
        if(cell.direction == RoadCell.cellDirection.east_T) cellDir = rand < 0.5f ? RoadCell.cellDirection.north : RoadCell.cellDirection.south;
        if(cell.direction == RoadCell.cellDirection.west_T) cellDir = rand < 0.5f ? RoadCell.cellDirection.south : RoadCell.cellDirection.north;
        
        return cellDir;
    }
    
    /// <summary>
    /// The left side for each orientation, for example west for north_T. It reads _lastCreatedCell,
    /// which therefore has to be the junction when it is called.
    /// </summary>
    private RoadCell.cellDirection getDirectionAfterT_Left() {
        RoadCell.cellDirection cellDir = RoadCell.cellDirection.north;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.north_T) cellDir = RoadCell.cellDirection.west ;
        if(_lastCreatedCell.direction == RoadCell.cellDirection.south_T) cellDir = RoadCell.cellDirection.east;
        if(_lastCreatedCell.direction == RoadCell.cellDirection.east_T) cellDir = RoadCell.cellDirection.north;
        if(_lastCreatedCell.direction == RoadCell.cellDirection.west_T) cellDir = RoadCell.cellDirection.south;
        
        return cellDir;
    }
    
    /// <summary>
    /// The side opposite to getDirectionAfterT_Left, for example east for north_T, with the same
    /// dependence on _lastCreatedCell.
    /// </summary>
    private RoadCell.cellDirection getDirectionAfterT_Right() {
        RoadCell.cellDirection cellDir = RoadCell.cellDirection.north;
        
        if(_lastCreatedCell.direction == RoadCell.cellDirection.north_T) cellDir = RoadCell.cellDirection.east ;
        if(_lastCreatedCell.direction == RoadCell.cellDirection.south_T) cellDir = RoadCell.cellDirection.west;
        if(_lastCreatedCell.direction == RoadCell.cellDirection.east_T) cellDir = RoadCell.cellDirection.south;
        if(_lastCreatedCell.direction == RoadCell.cellDirection.west_T) cellDir = RoadCell.cellDirection.north;
        
        return cellDir;
    }
    
    /// <summary>
    /// Attaches one text to the newest cell at fixed counter values. The negative values occur only
    /// after a tutorial reset, and at 18 the text depends on the type that unlocks next,
    /// _maxCellType+1.
    /// </summary>
    private void handleMessageCreation() {
        if(tutorialEnabled) {
            if(_createdCells == -20) {
                _lastCreatedCell.cellMessage = "TILT LEFT AND RIGHT TO COLLECT COINS!";
            }
            
            if(_createdCells == -10) {
                _lastCreatedCell.cellMessage = "TILT LEFT AND RIGHT AVOID BOMBS!";
            }
            
            if(_createdCells == -2) {
                _lastCreatedCell.cellMessage = "SWIPE UP TO JUMP OVER BOMBS!";
            }
            
            if(_createdCells == 18 && _maxCellType+1 == (int)RoadCell.cellType.I_Tile_Jump) {
                _lastCreatedCell.cellMessage = "SWIPE UP TO JUMP OVER GAPS!";
            }
            
            if(_createdCells == 18 && _maxCellType+1 == (int)RoadCell.cellType.I_Tile_Duck) {
                _lastCreatedCell.cellMessage = "SWIPE DOWN TO SLIDE UNDER OBSTACLES!";
            }
            
            // The swipe side follows the corner direction: north_east gets the left text, and
            // every other direction gets the right text.
            if(_createdCells == 18 && _maxCellType+1 == (int)RoadCell.cellType.L_Tile) {
                _lastCreatedCell.cellMessage = _lastCreatedCell.direction == RoadCell.cellDirection.north_east ? "SWIPE LEFT TO MAKE A TURN!" : "SWIPE RIGHT TO MAKE A TURN!";
            }
            
            if(_createdCells == 18 && _maxCellType+1 == (int)RoadCell.cellType.T_Tile) {
                _lastCreatedCell.cellMessage = "SWIPE LEFT OR RIGHT TO MAKE A TURN!";
            }
        }
    }
    
    #region TUNNEL METHODS
    /// <summary>
    /// Continues the road straight on in the previous cell's direction, using a mesh from the
    /// shared tunnel pool, subset A and theme index -1. isTunnelInterior sends its release back to
    /// the tunnel pool, so the -1 is never used to index roadThemes there. When the pool is empty,
    /// no cell is added.
    /// </summary>
    private void createTunnelInteriorCell() {
        _pI = (StaticModel_PoolItem)_tilesTunnelInterior.fetch();
        
        if(_pI == null) {
            return;
        }
                
        Vector3 parentPos = RoadCell.GetRelativeMeshPosition(_lastCreatedCell);
        
        _newCell = roadCells.Find(delegate(RoadCell obj) { return !obj.inUse; });
        _newCell.initialise(_pI.prefabInstance, parentPos, _lastCreatedCell.direction, RoadCell.cellType.I_Tile_TunnelInterior, RoadTheme.roadThemeSubSet.A, _lastCreatedCell, -1);
        _newCell.isTunnelInterior = true;
        _lastCreatedCell = _newCell;
    }
    #endregion



    #endregion
}
