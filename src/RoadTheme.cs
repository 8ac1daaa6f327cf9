/*
 * Holds one visual theme's tile and decoration prefabs and turns each into an object pool, with
 * parallel A and B sets per tile shape plus shared opening, switch and tunnel pools. createPools
 * builds the pools either in one frame or spread over several frames, and themeReady reports when
 * they are complete; the multi-frame path then starts roadController.finishThemeChange. Fetch-side
 * calls find their pool through getPool using the current subSet, while releaseTile uses the
 * subset stored on the cell, so a tile returns to the pool it came from even if subSet has changed
 * since. cleanUp destroys the pools over several frames, after which no fetch or release may run
 * until createPools is called again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadTheme : MonoBehaviour {

  /// <summary>
  /// Chooses which of the two parallel pool sets getPool returns for the same cell type; the
  /// switch, tunnel and opening tiles ignore it.
  /// </summary>
  public enum roadThemeSubSet { A = 0, B = 1 } // Nice presets to use when creating cell objects

	// Exposed to editor
	public string themeName;
	public int themeIndex;

	public bool autoCreate;
  public Color backGroundColor;
  public Material floorMaterial;
  public GameObject particlesOnCam;

  /// <summary>
  /// Only the multi-frame creation path uses this, starting its finishThemeChange coroutine once
  /// every pool exists.
  /// </summary>
  public RoadController roadController;

  /// <summary>
  /// The one-frame path pools a single instance of this prefab, while the multi-frame path pools
  /// poolInstanceCount (3).
  /// </summary>
  public GameObject tile_opening;

  /// <summary>
  /// Switch and tunnel tiles each have one pool, shared by both subsets.
  /// </summary>
  public GameObject tileSwitch;
  public GameObject tileTunnel;

  /// <summary>
  /// Subset A prefabs, each cloned into its own pool; the half, half-front, half-rear, half-both
  /// and half-wide prefabs each serve both the _L and _R cell types in getPool.
  /// </summary>
  public GameObject tileA_I;
  public GameObject tileA_I_Half;
  public GameObject tileA_I_Half_Front;
  public GameObject tileA_I_Half_Rear;
  public GameObject tileA_I_Half_Both;
  public GameObject tileA_I_Half_Wide;
  public GameObject tileA_I_Broken;
  public GameObject tileA_I_Jump;
  public GameObject tileA_I_JumpDuck;
  public GameObject tileA_I_Duck;
  public GameObject tileA_L;
  public GameObject tileA_T;

  /// <summary>
  /// Subset B mirrors subset A pool for pool, selected when subSet or the cell's stored subset is
  /// B.
  /// </summary>
  public GameObject tileB_I;
  public GameObject tileB_I_Half;
  public GameObject tileB_I_Half_Front;
  public GameObject tileB_I_Half_Rear;
  public GameObject tileB_I_Half_Both;
  public GameObject tileB_I_Half_Wide;
  public GameObject tileB_I_Broken;
  public GameObject tileB_I_Jump;
  public GameObject tileB_I_JumpDuck;
  public GameObject tileB_I_Duck;
  public GameObject tileB_L;
  public GameObject tileB_T;

  /// <summary>
  /// Optional: when null, the arch pool object is still created but never initialised, and
  /// canFetchArch returns false.
  /// </summary>
  public GameObject decoArch;
	/// <summary>
	/// Each entry gets its own pool, and the list order defines the pool index used by fetchDeco
	/// and getRandomDecoPoolIndex.
	/// </summary>
	public List<GameObject> decoObject;


	// Not for editor 	
	private RoadTheme.roadThemeSubSet _subSet; 
  private StaticModel_Pool _tile_opening;
  private StaticModel_Pool _tilesSwitch;
  private StaticModel_Pool _tilesTunnel;
  private StaticModel_Pool _tilesA_I;
  private StaticModel_Pool _tilesA_I_Half;
  private StaticModel_Pool _tilesA_I_Half_Front;
  private StaticModel_Pool _tilesA_I_Half_Rear;
  private StaticModel_Pool _tilesA_I_Half_Both;
  private StaticModel_Pool _tilesA_I_Half_Wide;
  private StaticModel_Pool _tilesA_I_Broken;
  private StaticModel_Pool _tilesA_I_Jump;
  private StaticModel_Pool _tilesA_I_JumpDuck;
  private StaticModel_Pool _tilesA_I_Duck;
  private StaticModel_Pool _tilesA_L;
  private StaticModel_Pool _tilesA_T;
  private StaticModel_Pool _tilesB_I;
  private StaticModel_Pool _tilesB_I_Half;
  private StaticModel_Pool _tilesB_I_Half_Front;
  private StaticModel_Pool _tilesB_I_Half_Rear;
  private StaticModel_Pool _tilesB_I_Half_Both;
  private StaticModel_Pool _tilesB_I_Half_Wide;
  private StaticModel_Pool _tilesB_I_Broken;
  private StaticModel_Pool _tilesB_I_Jump;
  private StaticModel_Pool _tilesB_I_JumpDuck;
  private StaticModel_Pool _tilesB_I_Duck;
  private StaticModel_Pool _tilesB_L;
  private StaticModel_Pool _tilesB_T;
  private StaticModel_Pool _decoArches;
  /// <summary>
  /// Parallel to decoObject, with element i pooling decoObject[i].
  /// </summary>
  private List<StaticModel_Pool> _decoObjects;


  /// <summary>
  /// Cleared as soon as createPools is called and set only after the last pool is initialised, on
  /// either path.
  /// </summary>
  private bool _themeReady = false;

  int poolInstanceCount_I = 10;
  int poolInstanceCount = 3;

  /// <summary>
  /// These properties return null between the matching step of deletePoolsAsync and the next
  /// createPools.
  /// </summary>
  public StaticModel_Pool tilesSwitch { get { return _tilesSwitch; } }
  public StaticModel_Pool tilesTunnel { get { return _tilesTunnel; } }
  public StaticModel_Pool tileOpening { get { return _tile_opening; } }

  public StaticModel_Pool tilesA_I { get { return _tilesA_I; } }
  public StaticModel_Pool tilesA_I_Half { get { return _tilesA_I_Half; } }
  public StaticModel_Pool tilesA_I_Half_Front { get { return _tilesA_I_Half_Front; } }
  public StaticModel_Pool tilesA_I_Half_Rear { get { return _tilesA_I_Half_Rear; } }
  public StaticModel_Pool tilesA_I_Half_Both { get { return _tilesA_I_Half_Both; } }
  public StaticModel_Pool tilesA_I_Half_Wide { get { return _tilesA_I_Half_Wide; } }
  public StaticModel_Pool tilesA_I_Broken { get { return _tilesA_I_Broken; } }
  public StaticModel_Pool tilesA_I_Jump { get { return _tilesA_I_Jump; } }
  public StaticModel_Pool tilesA_I_JumpDuck { get { return _tilesA_I_JumpDuck; } }
  public StaticModel_Pool tilesA_I_Duck { get { return _tilesA_I_Duck; } }
  public StaticModel_Pool tilesA_L { get { return _tilesA_L; } }
  public StaticModel_Pool tilesA_T { get { return _tilesA_T; } }

  public StaticModel_Pool tilesB_I { get { return _tilesB_I; } }
  public StaticModel_Pool tilesB_I_Half { get { return _tilesB_I_Half; } }
  public StaticModel_Pool tilesB_I_Half_Front { get { return _tilesB_I_Half_Front; } }
  public StaticModel_Pool tilesB_I_Half_Rear { get { return _tilesB_I_Half_Rear; } }
  public StaticModel_Pool tilesB_I_Half_Both { get { return _tilesB_I_Half_Both; } }
  public StaticModel_Pool tilesB_I_Half_Wide { get { return _tilesB_I_Half_Wide; } }
  public StaticModel_Pool tilesB_I_Broken { get { return _tilesB_I_Broken; } }
  public StaticModel_Pool tilesB_I_Jump { get { return _tilesB_I_Jump; } }
  public StaticModel_Pool tilesB_I_JumpDuck { get { return _tilesB_I_JumpDuck; } }
  public StaticModel_Pool tilesB_I_Duck { get { return _tilesB_I_Duck; } }
  public StaticModel_Pool tilesB_L { get { return _tilesB_L; } }
  public StaticModel_Pool tilesB_T { get { return _tilesB_T; } }

  public StaticModel_Pool decoArches { get { return _decoArches; } }
  public List<StaticModel_Pool> decoObjects { get { return _decoObjects; } }

  // For convenience we can have a default, but that's the road controller's job to overide.
	public RoadTheme.roadThemeSubSet subSet { 
      // Only the fetch-side lookups (canFetchTile, maxFetchTiles, fetchTile,
      // hasEnoughCellsForTJunction) read this value.
      get { return _subSet; } 
      set { _subSet = value; }
  }
		
	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
    
	}

  public bool themeReady
  {
    get { return _themeReady; }
  }

  /// <summary>
  /// Sums free instances in the current subset's pools for every cell type from 0 through
  /// maxCellType inclusive, skipping L tiles, and needs at least 15. For example, free counts of
  /// 10, 3 and 3 give 16 and pass, while 10 and 3 give 13 and fail. Every value in that range must
  /// be a type getPool maps, or maxFetchTiles reads a null pool.
  /// </summary>
  public bool hasEnoughCellsForTJunction(int maxCellType)
  {
    int cells = 0;
    for(int i = 0; i <= maxCellType; i++)
    {
      if(i != (int)RoadCell.cellType.L_Tile){
        cells += maxFetchTiles((RoadCell.cellType)i);
      }
    }

    Debug.Log("Cells available for T-Junction: " + cells);

    if(cells < 15)
      return false;

    return true;
  }


  /// <summary>
  /// Pool fields turn null frame by frame while the coroutine runs, so fetches and releases must
  /// stop before this is called.
  /// </summary>
  public void cleanUp()
  {
    StartCoroutine(deletePoolsAsync());
  }

  /// <summary>
  /// Looks in the pool for the current subSet, which may differ from the subset a placed cell was
  /// fetched with.
  /// </summary>
  public bool canFetchTile(RoadCell.cellType cellType)
  {
    StaticModel_Pool pool = getPool(cellType, subSet);
    return pool.itemsFree > 0;
  }

  public int maxFetchTiles(RoadCell.cellType cellType)
  {
    StaticModel_Pool pool = getPool(cellType, subSet);
    return pool.itemsFree;
  }

  /// <summary>
  /// The cell built from this item must record the subset in effect now, because releaseTile looks
  /// up the pool by the cell's stored subset and not by subSet.
  /// </summary>
  public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
  {
    StaticModel_Pool pool = getPool(cellType, subSet);
    return (StaticModel_PoolItem)pool.fetch();
  }

  /// <summary>
  /// Returns the cell's mesh to its tile pool, then its arch, then each of its deco objects to
  /// whichever deco pool owns it.
  /// </summary>
  public void releaseTile(RoadCell cell)
  {
    StaticModel_Pool pool = getPool(cell.type, cell.roadThemeSubSet);
    // The match is by instance identity, so cell.mesh must be the exact GameObject this pool
    // handed out.
    IPoolItem item = pool.items.Find(i => i.prefabInstance == cell.mesh);
    pool.release(item);

    if(cell.decoArch != null)
    {
      // The arch pool is searched only when the cell carries an arch, which can only have come
      // from an initialised arch pool.
      IPoolItem arch = _decoArches.items.Find(i => i.prefabInstance == cell.decoArch);
      _decoArches.release(arch);
    }

    if(cell.decoObject != null)
    {
      // Compares every deco on the cell with every item of every deco pool, releasing each match;
      // with 2 pools of 3 items and 2 decos on the cell, that is 12 comparisons.
      foreach(StaticModel_Pool decoPool in _decoObjects)
      {
        foreach(GameObject go in cell.decoObject)
        {
          foreach(IPoolItem itemDeco in decoPool.items)
          {
            if(go == itemDeco.prefabInstance)
            {
              decoPool.release(itemDeco);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns every pooled item without destroying anything, so the pools can be reused for a fresh
  /// road; all pools must exist, that is, after createPools and before cleanUp.
  /// </summary>
  public void releaseAllTiles()
  {
    _tilesSwitch.releaseAll();
    _tilesTunnel.releaseAll();
    _tile_opening.releaseAll();

    _tilesA_I.releaseAll();
    _tilesA_I_Half.releaseAll();
    _tilesA_I_Half_Front.releaseAll();
    _tilesA_I_Half_Rear.releaseAll();
    _tilesA_I_Half_Both.releaseAll();
    _tilesA_I_Half_Wide.releaseAll();
    _tilesA_I_Broken.releaseAll();
    _tilesA_I_Jump.releaseAll();
    _tilesA_I_JumpDuck.releaseAll();
    _tilesA_I_Duck.releaseAll();
    _tilesA_L.releaseAll();
    _tilesA_T.releaseAll();
    _tilesB_I.releaseAll();
    _tilesB_I_Half.releaseAll();
    _tilesB_I_Half_Front.releaseAll();
    _tilesB_I_Half_Rear.releaseAll();
    _tilesB_I_Half_Both.releaseAll();
    _tilesB_I_Half_Wide.releaseAll();
    _tilesB_I_Broken.releaseAll();
    _tilesB_I_Jump.releaseAll();
    _tilesB_I_JumpDuck.releaseAll();
    _tilesB_I_Duck.releaseAll();
    _tilesB_L.releaseAll();
    _tilesB_T.releaseAll();

    // The arch pool is initialised only when a prefab is set, so it is skipped otherwise.
    if(decoArch != null)
      _decoArches.releaseAll();
    
    foreach(StaticModel_Pool pool in _decoObjects)
    {
      pool.releaseAll();
    }
  }

  /// <summary>
  /// A null prefab means the arch pool was never initialised, so no arch can be fetched.
  /// </summary>
  public bool canFetchArch()
  {
    if(decoArch == null)
      return false;

    StaticModel_Pool pool = _decoArches;
    return pool.itemsFree > 0;
  }
  
  /// <summary>
  /// This has no null-prefab or free-item guard of its own, so canFetchArch is checked first.
  /// </summary>
  public StaticModel_PoolItem fetchArch()
  {
    StaticModel_PoolItem deco = (StaticModel_PoolItem)_decoArches.fetch();
    return deco;
  }

  /// <summary>
  /// An index at or past the pool count gives null, and the index must not be negative.
  /// </summary>
  public StaticModel_PoolItem fetchDeco(int poolIndex)
  {
    if(poolIndex < decoObjects.Count)
    {
      StaticModel_PoolItem deco = (StaticModel_PoolItem)_decoObjects[poolIndex].fetch();
      return deco;
    }

    return null;
  }

  /// <summary>
  /// Random.Range with int bounds excludes the maximum, so the result is in 0..Count-1; with no
  /// deco pools it returns 0, which fetchDeco turns into null because 0 &lt; 0 is false.
  /// </summary>
  public int getRandomDecoPoolIndex()
  {
    return Random.Range(0, _decoObjects.Count);
  }

	/// <summary>
	/// The flag is cleared before either path starts, so readers of themeReady see false until
	/// every pool is initialised.
	/// </summary>
	public void createPools(bool async)
  {
    _themeReady = false;
    if(async)
      StartCoroutine(createPoolsAsync());
    else
      createPoolsNonAsync();
  }

  /// <summary>
  /// Builds every pool within the current frame and does not call roadController, so the caller
  /// carries on itself once this returns.
  /// </summary>
  private void createPoolsNonAsync()
  {
   // Transitional Tiles
    _tile_opening = new StaticModel_Pool();
    _tile_opening.initialise(1, tile_opening);

    _tilesSwitch = new StaticModel_Pool();
    _tilesSwitch.initialise(poolInstanceCount, tileSwitch);

    _tilesTunnel = new StaticModel_Pool();
    _tilesTunnel.initialise(poolInstanceCount, tileTunnel);

   // Theme A
    _tilesA_I = new StaticModel_Pool();
    _tilesA_I_Half = new StaticModel_Pool();
    _tilesA_I_Half_Front = new StaticModel_Pool();
    _tilesA_I_Half_Rear = new StaticModel_Pool();
    _tilesA_I_Half_Both = new StaticModel_Pool();
    _tilesA_I_Half_Wide = new StaticModel_Pool();
    _tilesA_I_Broken = new StaticModel_Pool();
    _tilesA_I_Jump = new StaticModel_Pool();
    _tilesA_I_JumpDuck = new StaticModel_Pool();
    _tilesA_I_Duck = new StaticModel_Pool();
    _tilesA_L = new StaticModel_Pool();
    _tilesA_T = new StaticModel_Pool();
    
    _tilesA_I.initialise(poolInstanceCount_I, tileA_I);
    _tilesA_I_Half.initialise(poolInstanceCount, tileA_I_Half);
    _tilesA_I_Half_Front.initialise(poolInstanceCount, tileA_I_Half_Front);
    _tilesA_I_Half_Rear.initialise(poolInstanceCount, tileA_I_Half_Rear);
    _tilesA_I_Half_Both.initialise(poolInstanceCount, tileA_I_Half_Both);
    _tilesA_I_Half_Wide.initialise(poolInstanceCount, tileA_I_Half_Wide);
    _tilesA_I_Broken.initialise(poolInstanceCount, tileA_I_Broken);
    _tilesA_I_Jump.initialise(poolInstanceCount, tileA_I_Jump);
    _tilesA_I_JumpDuck.initialise(poolInstanceCount, tileA_I_JumpDuck);
    _tilesA_I_Duck.initialise(poolInstanceCount, tileA_I_Duck);
    _tilesA_L.initialise(poolInstanceCount, tileA_L);
    _tilesA_T.initialise(poolInstanceCount, tileA_T);

   // Theme B
    _tilesB_I = new StaticModel_Pool();
    _tilesB_I_Half = new StaticModel_Pool();
    _tilesB_I_Half_Front = new StaticModel_Pool();
    _tilesB_I_Half_Rear = new StaticModel_Pool();
    _tilesB_I_Half_Both = new StaticModel_Pool();
    _tilesB_I_Half_Wide = new StaticModel_Pool();
    _tilesB_I_Broken = new StaticModel_Pool();
    _tilesB_I_Jump = new StaticModel_Pool();
    _tilesB_I_JumpDuck = new StaticModel_Pool();
    _tilesB_I_Duck = new StaticModel_Pool();
    _tilesB_L = new StaticModel_Pool();
    _tilesB_T = new StaticModel_Pool();

    _tilesB_I.initialise(poolInstanceCount_I, tileB_I);
    _tilesB_I_Half.initialise(poolInstanceCount, tileB_I_Half);
    _tilesB_I_Half_Front.initialise(poolInstanceCount, tileB_I_Half_Front);
    _tilesB_I_Half_Rear.initialise(poolInstanceCount, tileB_I_Half_Rear);
    _tilesB_I_Half_Both.initialise(poolInstanceCount, tileB_I_Half_Both);
    _tilesB_I_Half_Wide.initialise(poolInstanceCount, tileB_I_Half_Wide);
    _tilesB_I_Broken.initialise(poolInstanceCount, tileB_I_Broken);
    _tilesB_I_Jump.initialise(poolInstanceCount, tileB_I_Jump);
    _tilesB_I_JumpDuck.initialise(poolInstanceCount, tileB_I_JumpDuck);
    _tilesB_I_Duck.initialise(poolInstanceCount, tileB_I_Duck);
    _tilesB_L.initialise(poolInstanceCount, tileB_L);
    _tilesB_T.initialise(poolInstanceCount, tileB_T);

    // The arch pool object is always created, so releaseAllTiles and deletePoolsAsync have a pool
    // to work on even without an arch prefab.
    _decoArches = new StaticModel_Pool();
    if(decoArch != null)
      _decoArches.initialise(poolInstanceCount, decoArch);

    // A new list is built on each creation, so indices always line up with the current decoObject
    // list.
    _decoObjects = new List<StaticModel_Pool>();
    for(int i=0; i<decoObject.Count; i++)
    {
      StaticModel_Pool tilesDco = new StaticModel_Pool();
      tilesDco.initialise(poolInstanceCount, decoObject[i]);
      _decoObjects.Add(tilesDco);
    }

    // Set last, after the deco pools, so the flag implies every pool is usable.
    _themeReady = true;
  }

  /// <summary>
  /// Builds the same pools as the one-frame path but yields to the end of the frame between groups,
  /// spreading instantiation over nine frames. During that time some pool fields may still be old,
  /// null or not yet initialised, so callers wait for themeReady or finishThemeChange before
  /// fetching.
  /// </summary>
  IEnumerator createPoolsAsync()
  {
   // Transitional Tiles
    _tile_opening = new StaticModel_Pool();
    _tile_opening.initialise(poolInstanceCount, tile_opening);
    // Unlike the one-frame path, the opening pool here gets poolInstanceCount instances.
    yield return new WaitForEndOfFrame();
    
    _tilesSwitch = new StaticModel_Pool();
    _tilesSwitch.initialise(poolInstanceCount, tileSwitch);
    yield return new WaitForEndOfFrame();
    
    _tilesTunnel = new StaticModel_Pool();
    _tilesTunnel.initialise(poolInstanceCount, tileTunnel);
    yield return new WaitForEndOfFrame();
    
   // Theme A
    _tilesA_I = new StaticModel_Pool();
    _tilesA_I_Half = new StaticModel_Pool();
    _tilesA_I_Half_Front = new StaticModel_Pool();
    _tilesA_I_Half_Rear = new StaticModel_Pool();
    _tilesA_I_Half_Both = new StaticModel_Pool();
    _tilesA_I_Half_Wide = new StaticModel_Pool();
    _tilesA_I_Broken = new StaticModel_Pool();
    _tilesA_I_Jump = new StaticModel_Pool();
    _tilesA_I_JumpDuck = new StaticModel_Pool();
    _tilesA_I_Duck = new StaticModel_Pool();
    _tilesA_L = new StaticModel_Pool();
    _tilesA_T = new StaticModel_Pool();
    // The pools exist but are still empty across this yield; themeReady stays false to cover that
    // gap.
    yield return new WaitForEndOfFrame();
    
    _tilesA_I.initialise(poolInstanceCount_I, tileA_I);
    _tilesA_I_Half.initialise(poolInstanceCount, tileA_I_Half);
    _tilesA_I_Half_Front.initialise(poolInstanceCount, tileA_I_Half_Front);
    _tilesA_I_Half_Rear.initialise(poolInstanceCount, tileA_I_Half_Rear);
    _tilesA_I_Half_Both.initialise(poolInstanceCount, tileA_I_Half_Both);
    _tilesA_I_Half_Wide.initialise(poolInstanceCount, tileA_I_Half_Wide);
    _tilesA_I_Broken.initialise(poolInstanceCount, tileA_I_Broken);
    _tilesA_I_Jump.initialise(poolInstanceCount, tileA_I_Jump);
    _tilesA_I_JumpDuck.initialise(poolInstanceCount, tileA_I_JumpDuck);
    _tilesA_I_Duck.initialise(poolInstanceCount, tileA_I_Duck);
    _tilesA_L.initialise(poolInstanceCount, tileA_L);
    _tilesA_T.initialise(poolInstanceCount, tileA_T);
    yield return new WaitForEndOfFrame();
    
   // Theme B
    _tilesB_I = new StaticModel_Pool();
    _tilesB_I_Half = new StaticModel_Pool();
    _tilesB_I_Half_Front = new StaticModel_Pool();
    _tilesB_I_Half_Rear = new StaticModel_Pool();
    _tilesB_I_Half_Both = new StaticModel_Pool();
    _tilesB_I_Half_Wide = new StaticModel_Pool();
    _tilesB_I_Broken = new StaticModel_Pool();
    _tilesB_I_Jump = new StaticModel_Pool();
    _tilesB_I_JumpDuck = new StaticModel_Pool();
    _tilesB_I_Duck = new StaticModel_Pool();
    _tilesB_L = new StaticModel_Pool();
    _tilesB_T = new StaticModel_Pool();

    yield return new WaitForEndOfFrame();

    _tilesB_I.initialise(poolInstanceCount_I, tileB_I);
    _tilesB_I_Half.initialise(poolInstanceCount, tileB_I_Half);
    _tilesB_I_Half_Front.initialise(poolInstanceCount, tileB_I_Half_Front);
    _tilesB_I_Half_Rear.initialise(poolInstanceCount, tileB_I_Half_Rear);
    _tilesB_I_Half_Both.initialise(poolInstanceCount, tileB_I_Half_Both);
    _tilesB_I_Half_Wide.initialise(poolInstanceCount, tileB_I_Half_Wide);
    _tilesB_I_Broken.initialise(poolInstanceCount, tileB_I_Broken);
    _tilesB_I_Jump.initialise(poolInstanceCount, tileB_I_Jump);
    _tilesB_I_JumpDuck.initialise(poolInstanceCount, tileB_I_JumpDuck);
    _tilesB_I_Duck.initialise(poolInstanceCount, tileB_I_Duck);
    _tilesB_L.initialise(poolInstanceCount, tileB_L);
    _tilesB_T.initialise(poolInstanceCount, tileB_T);

    yield return new WaitForEndOfFrame();

    _decoArches = new StaticModel_Pool();
    if(decoArch != null)
      _decoArches.initialise(poolInstanceCount, decoArch);

    yield return new WaitForEndOfFrame();

    _decoObjects = new List<StaticModel_Pool>();
    for(int i=0; i<decoObject.Count; i++)
    {
      StaticModel_Pool pool = new StaticModel_Pool();
      pool.initialise(poolInstanceCount, decoObject[i]);
      _decoObjects.Add(pool);
    }

    yield return new WaitForEndOfFrame();

    // The flag is set before the controller is notified, so finishThemeChange already sees the
    // theme as ready.
    _themeReady = true;
    StartCoroutine(roadController.finishThemeChange());
  }

  /// <summary>
  /// Destroys the pools in the same groups as they were created, yielding between groups, and nulls
  /// each field so that later use through getPool or the properties finds null.
  /// </summary>
  IEnumerator deletePoolsAsync()
  {
   // Transitional Tiles
    _tile_opening.destroy();
    _tile_opening = null;
    yield return new WaitForEndOfFrame();
    
    _tilesSwitch.destroy();
    _tilesSwitch = null;
    yield return new WaitForEndOfFrame();
    
    _tilesTunnel.destroy();
    _tilesTunnel = null;
    yield return new WaitForEndOfFrame();
    
   // Theme A
    _tilesA_I.destroy();
    _tilesA_I_Half.destroy();
    _tilesA_I_Half_Front.destroy();
    _tilesA_I_Half_Rear.destroy();
    _tilesA_I_Half_Both.destroy();
    _tilesA_I_Half_Wide.destroy();
    _tilesA_I_Broken.destroy();
    _tilesA_I_Jump.destroy();
    _tilesA_I_JumpDuck.destroy();
    _tilesA_I_Duck.destroy();
    _tilesA_L.destroy();
    _tilesA_T.destroy();

    _tilesA_I = null;
    _tilesA_I_Half = null;
    _tilesA_I_Half_Front = null;
    _tilesA_I_Half_Rear = null;
    _tilesA_I_Half_Both = null;
    _tilesA_I_Half_Wide = null;
    _tilesA_I_Broken = null;
    _tilesA_I_Jump = null;
    _tilesA_I_JumpDuck = null;
    _tilesA_I_Duck = null;
    _tilesA_L = null;
    _tilesA_T = null;
    yield return new WaitForEndOfFrame();
    
   // Theme B
    _tilesB_I.destroy();
    _tilesB_I_Half.destroy();
    _tilesB_I_Half_Front.destroy();
    _tilesB_I_Half_Rear.destroy();
    _tilesB_I_Half_Both.destroy();
    _tilesB_I_Half_Wide.destroy();
    _tilesB_I_Broken.destroy();
    _tilesB_I_Jump.destroy();
    _tilesB_I_JumpDuck.destroy();
    _tilesB_I_Duck.destroy();
    _tilesB_L.destroy();
    _tilesB_T.destroy();

    _tilesB_I = null;
    _tilesB_I_Half = null;
    _tilesB_I_Half_Front = null;
    _tilesB_I_Half_Rear = null;
    _tilesB_I_Half_Both = null;
    _tilesB_I_Half_Wide = null;
    _tilesB_I_Broken = null;
    _tilesB_I_Jump = null;
    _tilesB_I_JumpDuck = null;
    _tilesB_I_Duck = null;
    _tilesB_L = null;
    _tilesB_T = null;
    yield return new WaitForEndOfFrame();
    
    // Called whether or not the arch pool was ever initialised, and the field itself is left set.
    _decoArches.destroy();

    // The loop is bounded by the decoObject prefab list, which must still have the count it had
    // when the pools were created.
    for(int i=0; i<decoObject.Count; i++)
    {
      _decoObjects[i].destroy();
      _decoObjects[i] = null;
    }
    _decoObjects = null;
    yield return new WaitForEndOfFrame();
  }

  /// <summary>
  /// Maps a cell type and subset to its pool through the public properties; the switch, tunnel and
  /// opening types ignore the subset, and _L and _R variants share a pool.
  /// </summary>
  StaticModel_Pool getPool(RoadCell.cellType cellType, RoadTheme.roadThemeSubSet cellSubSet)
  {
    switch(cellType)
    {
      // The opening tile has one pool whatever the subset, as have the switch and tunnel tiles
      // below.
      case RoadCell.cellType.Opening_Tile:
      {
        return tileOpening;
      }
      case RoadCell.cellType.I_Tile_Switch:
      {
        return tilesSwitch;
      }
      case RoadCell.cellType.I_Tile_Tunnel:
      {
        return tilesTunnel;
      }
      case RoadCell.cellType.I_Tile:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I;
        // A subset that is neither A nor B leaves the switch here and falls through to the null
        // return.
        break;
      }
      case RoadCell.cellType.I_Tile_Half_L:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_R:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Front_L:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Front;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Front;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Front_R:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Front;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Front;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Rear_L:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Rear;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Rear;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Rear_R:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Rear;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Rear;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Both_L:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Both;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Both;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Both_R:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Both;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Both;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Wide_L:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Wide;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Wide;
        break;
      }
      case RoadCell.cellType.I_Tile_Half_Wide_R:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Half_Wide;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Half_Wide;
        break;
      }
      case RoadCell.cellType.I_Tile_Broken:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Broken;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Broken;
        break;
      }
      case RoadCell.cellType.I_Tile_Jump:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Jump;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Jump;
        break;
      }
      case RoadCell.cellType.I_Tile_JumpDuck:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_JumpDuck;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_JumpDuck;
        break;
      }
      case RoadCell.cellType.I_Tile_Duck:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_I_Duck;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_I_Duck;
        break;
      }
      case RoadCell.cellType.L_Tile:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_L;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_L;
        break;
      }
      case RoadCell.cellType.T_Tile:
      {
        if(cellSubSet == roadThemeSubSet.A)
          return tilesA_T;
        else if(cellSubSet == roadThemeSubSet.B)
          return tilesB_T;
        break;
      }
    }
    
    // Reached for any cell type without a case and for an unmatched subset, so callers that use
    // the result directly need a type and subset that are mapped.
    return null;
  }
}
