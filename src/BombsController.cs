/*
 * Places bomb props on road cells and returns them when cells are released, keeping one object
 * pool per tile shape. Start builds the thirteen pools, each sized poolInstanceCount from its own
 * prefab. getPool maps a cell type to its pool, and the left and right variants of each half tile
 * share one pool. attachbombsToCell randomly fetches an item, shows it, aligns it to the cell mesh
 * and records it on cell.bombObject. releasebombs looks that instance up in the same pool and
 * releases it. The pools must exist before either call.
 */
using UnityEngine;

public class BombsController : MonoBehaviour {

    /// <summary>
    /// Instance count given to every pool; all thirteen pools use this same value.
    /// </summary>
    public int poolInstanceCount;
    
    public GameObject bombTile_Switch;
    public GameObject bombTile_I;
    public GameObject bombTile_I_Half;
    public GameObject bombTile_I_Half_Front;
    public GameObject bombTile_I_Half_Rear;
    public GameObject bombTile_I_Half_Both;
    public GameObject bombTile_I_Half_Wide;
    public GameObject bombTile_I_Broken;
    public GameObject bombTile_I_Jump;
    public GameObject bombTile_I_JumpDuck;
    public GameObject bombTile_I_Duck;
    public GameObject bombTile_L;
    public GameObject bombTile_T;
    
    /// <summary>
    /// Backing fields for the read-only properties below; every one is null until createPools runs.
    /// </summary>
    private StaticModel_Pool _bombTiles_Switch;
    private StaticModel_Pool _bombTiles_I;
    private StaticModel_Pool _bombTiles_I_Half;
    private StaticModel_Pool _bombTiles_I_Half_Front;
    private StaticModel_Pool _bombTiles_I_Half_Rear;
    private StaticModel_Pool _bombTiles_I_Half_Both;
    private StaticModel_Pool _bombTiles_I_Half_Wide;
    private StaticModel_Pool _bombTiles_I_Broken;
    private StaticModel_Pool _bombTiles_I_Jump;
    private StaticModel_Pool _bombTiles_I_JumpDuck;
    private StaticModel_Pool _bombTiles_I_Duck;
    private StaticModel_Pool _bombTiles_L;
    private StaticModel_Pool _bombTiles_T;
    
    /// <summary>
    /// getPool reads the pools through these properties rather than the fields, so they return
    /// whatever createPools last assigned.
    /// </summary>
    public StaticModel_Pool bombTiles_Switch
    {
    	get
    	{
    		return _bombTiles_Switch;
    	}
    }
    
    public StaticModel_Pool bombTiles_I
    {
    	get
    	{
    		return _bombTiles_I;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Half
    {
    	get
    	{
    		return _bombTiles_I_Half;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Half_Front
    {
    	get
    	{
    		return _bombTiles_I_Half_Front;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Half_Rear
    {
    	get
    	{
    		return _bombTiles_I_Half_Rear;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Half_Both
    {
    	get
    	{
    		return _bombTiles_I_Half_Both;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Half_Wide
    {
    	get
    	{
    		return _bombTiles_I_Half_Wide;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Broken
    {
    	get
    	{
    		return _bombTiles_I_Broken;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Jump
    {
    	get
    	{
    		return _bombTiles_I_Jump;
    	}
    }
    
    
	public StaticModel_Pool bombTiles_I_JumpDuck
    {
    	get
    	{
    		return _bombTiles_I_JumpDuck;
    	}
    }
    
    public StaticModel_Pool bombTiles_I_Duck
    {
    	get
    	{
    		return _bombTiles_I_Duck;
    	}
    }
    
    public StaticModel_Pool bombTiles_L
    {
    	get
    	{
    		return _bombTiles_L;
    	}
    }
    
    public StaticModel_Pool bombTiles_T
    {
    	get
    	{
    		return _bombTiles_T;
    	}
    }

	// Use this for initialization
	void Start () {
		
        // Pools are built in Start, not Awake, so another object's Awake cannot attach or release
        // bombs yet.
        createPools();
		
	}
	
	// Update is called once per frame
	void Update () {
	
    
   
	}
    
	/// <summary>
	/// cell.type must be one of the types getPool maps, because fetchTile calls fetch on the pool
	/// it gets back. The roll uses the float overload of Random.Range, so a roll of 0.82 places a
	/// bomb and 0.5 does not.
	/// </summary>
	public void attachbombsToCell(RoadCell cell)
	{
		// About 30% of cells get a bomb tile; an exhausted pool places nothing.
		if(Random.Range(0.0f,1) > 0.7f)
		{
			StaticModel_PoolItem bombTile = fetchTile(cell.type);
			if(bombTile != null)
			{
				// The instance is made visible, then moved to the cell mesh's position and given
				// the orientation RoadCell computes from direction, type and theme subset, so it
				// lines up with that road piece.
				bombTile.SetRenderers(bombTile.prefabInstance,true);
				// Recording the instance on the cell is the only link releasebombs has back to the
				// pooled item.
				cell.bombObject = bombTile.prefabInstance;
				bombTile.prefabInstance.transform.position = cell.mesh.transform.position;
				bombTile.prefabInstance.transform.rotation = RoadCell.GetMeshOrientation(cell.direction,cell.type,cell.roadThemeSubSet);
			}
		}
	}
	
	/// <summary>
	/// Picks the pool again from cell.type, so the cell's type must be the same as when the bomb
	/// was attached, or the search runs in a different pool.
	/// </summary>
	public void releasebombs(RoadCell cell)
	{
		StaticModel_Pool currentPool = getPool(cell.type);
		
		// Find returns the first item whose instance is the cell's bomb, or null when the cell got
		// no bomb because the roll failed or no item was available; nothing is released then.
		IPoolItem found = currentPool.items.Find(i => i.prefabInstance == cell.bombObject);
		
		if (found != null) {
			
			currentPool.release(found);	
		}
		
	}

	// create an instance pool of the bomb tiles
	public void createPools()
	{
				
        // Each pool is created, then initialised with the shared count and its matching prefab.
        // Adding a tile shape therefore needs a prefab field, a pool field, a property, a pair of
        // lines here and a case in getPool.
        _bombTiles_Switch = new StaticModel_Pool();
        _bombTiles_Switch.initialise(poolInstanceCount, bombTile_Switch);
        
        _bombTiles_I = new StaticModel_Pool();
        _bombTiles_I.initialise(poolInstanceCount, bombTile_I);
        
        _bombTiles_I_Half = new StaticModel_Pool();
        _bombTiles_I_Half.initialise(poolInstanceCount, bombTile_I_Half);
        
        _bombTiles_I_Half_Front = new StaticModel_Pool();
        _bombTiles_I_Half_Front.initialise(poolInstanceCount, bombTile_I_Half_Front);
        
        _bombTiles_I_Half_Rear = new StaticModel_Pool();
        _bombTiles_I_Half_Rear.initialise(poolInstanceCount, bombTile_I_Half_Rear);
        
        _bombTiles_I_Half_Both = new StaticModel_Pool();
        _bombTiles_I_Half_Both.initialise(poolInstanceCount, bombTile_I_Half_Both);
        
        _bombTiles_I_Half_Wide = new StaticModel_Pool();
        _bombTiles_I_Half_Wide.initialise(poolInstanceCount, bombTile_I_Half_Wide);
     
        _bombTiles_I_Broken = new StaticModel_Pool();
        _bombTiles_I_Broken.initialise(poolInstanceCount, bombTile_I_Broken);
             
        _bombTiles_I_Jump = new StaticModel_Pool();
        _bombTiles_I_Jump.initialise(poolInstanceCount, bombTile_I_Jump);
        
        _bombTiles_I_JumpDuck = new StaticModel_Pool();
        _bombTiles_I_JumpDuck.initialise(poolInstanceCount, bombTile_I_JumpDuck);
        
        _bombTiles_I_Duck = new StaticModel_Pool();
        _bombTiles_I_Duck.initialise(poolInstanceCount, bombTile_I_Duck);
        
        _bombTiles_L = new StaticModel_Pool();
        _bombTiles_L.initialise(poolInstanceCount, bombTile_L);
        
        _bombTiles_T = new StaticModel_Pool();
        _bombTiles_T.initialise(poolInstanceCount, bombTile_T);
	}
    
    /// <summary>
    /// Takes the next item from the cell type's pool. The cast assumes this pool hands out
    /// StaticModel_PoolItem, and callers must handle a null result when no item is available.
    /// </summary>
    public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
    {
        StaticModel_Pool poolType = getPool(cellType);
        
        StaticModel_PoolItem item = (StaticModel_PoolItem) poolType.fetch();
        
        return item;
        
        
    }
    
    
    
    /// <summary>
    /// Half tiles have L and R variants that share one pool; for example, I_Tile_Half_Front_L and
    /// I_Tile_Half_Front_R both return bombTiles_I_Half_Front. Any type not listed returns null.
    /// </summary>
    private StaticModel_Pool getPool(RoadCell.cellType cellType)
    {
		
    	//determine which pool to use
        switch(cellType)
        {
            case RoadCell.cellType.I_Tile_Switch:
                return bombTiles_Switch;
                
            case RoadCell.cellType.I_Tile:
                return bombTiles_I;
                
            case RoadCell.cellType.I_Tile_Half_L:
                return bombTiles_I_Half;
                
            case RoadCell.cellType.I_Tile_Half_R:
                return bombTiles_I_Half;
                
            case RoadCell.cellType.I_Tile_Half_Front_L:
                return bombTiles_I_Half_Front;
                
            case RoadCell.cellType.I_Tile_Half_Front_R:
                return bombTiles_I_Half_Front;
                
            case RoadCell.cellType.I_Tile_Half_Rear_L:
                return bombTiles_I_Half_Rear;
                
            case RoadCell.cellType.I_Tile_Half_Rear_R:
                return bombTiles_I_Half_Rear;
    
            case RoadCell.cellType.I_Tile_Half_Both_L:
                return bombTiles_I_Half_Both;
    
            case RoadCell.cellType.I_Tile_Half_Both_R:
                return bombTiles_I_Half_Both;
    
            case RoadCell.cellType.I_Tile_Half_Wide_L:
                return bombTiles_I_Half_Wide;
    
            case RoadCell.cellType.I_Tile_Half_Wide_R:
                return bombTiles_I_Half_Wide;
                
                
            case RoadCell.cellType.I_Tile_Broken:
                return bombTiles_I_Broken;
                
                
            case RoadCell.cellType.I_Tile_Jump:
                return bombTiles_I_Jump;
                
            case RoadCell.cellType.I_Tile_JumpDuck:
                return bombTiles_I_JumpDuck;
                
            case RoadCell.cellType.I_Tile_Duck:
                return bombTiles_I_Duck;
     
            case RoadCell.cellType.L_Tile: // L tiles
                return bombTiles_L;
                
            case RoadCell.cellType.T_Tile: // T tiles
                return bombTiles_T;
                
                
            default:
                return null;
    
        } 
        
    }
	
}
