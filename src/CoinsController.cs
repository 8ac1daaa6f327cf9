/*
 * Handles coin sets for road cells. Start builds one prefab pool per coin layout, and each new
 * cell randomly takes a set from the pool for its type. The set is placed on the cell mesh and has
 * its coins bound to that cell. SetupCoinPrefab then shows one coin value chosen from
 * PowerupCoinsValue and the distance travelled. releaseCoins returns the set when a cell goes
 * away. The class also plays the pickup sound for every CoinEvent, raising the pitch with rapid
 * pickups and resetting it 0.7 s after the last one.
 */
using UnityEngine;

public class CoinsController : MonoBehaviour 
{
	public delegate void CoinControllerEventHandler();
	/// <summary>
	/// Raised after each set is attached; every subscribed coin, not only the new set's, restores
	/// its local position.
	/// </summary>
	public static CoinControllerEventHandler CoinControllerEvent;
	#region INSPECTOR VARIABLES
	public GameController gameController;
	public GameObject effect_coin;
	public AudioClip audioCoin;
	/// <summary>
	/// Size of each of the pools built in createPools.
	/// </summary>
	public int poolInstanceCount;
	public GameObject coinTile_Switch;
	public GameObject coinTile_I;
	public GameObject coinTile_I_Half;
	public GameObject coinTile_I_Half_Front;
	public GameObject coinTile_I_Half_Rear;
	public GameObject coinTile_I_Half_Both;
	public GameObject coinTile_I_Half_Wide;
	public GameObject coinTile_I_Broken;
	public GameObject coinTile_I_Jump;
	public GameObject coinTile_I_JumpDuck;
	public GameObject coinTile_I_Duck;
	public GameObject coinTile_L;
	public GameObject coinTile_T;
	#endregion
	
	#region PROPERTIES
	private StaticModel_Pool _coinTiles_Switch;
	public StaticModel_Pool coinTiles_Switch
	{
		get { return _coinTiles_Switch; }
	}
	private StaticModel_Pool _coinTiles_I;
	public StaticModel_Pool coinTiles_I
	{
		get { return _coinTiles_I; }
	}
	private StaticModel_Pool _coinTiles_I_Half;
	public StaticModel_Pool coinTiles_I_Half
	{
		get { return _coinTiles_I_Half; }
	}
	private StaticModel_Pool _coinTiles_I_Half_Front;
	public StaticModel_Pool coinTiles_I_Half_Front
	{
		get { return _coinTiles_I_Half_Front; }
	}
	private StaticModel_Pool _coinTiles_I_Half_Rear;
	public StaticModel_Pool coinTiles_I_Half_Rear
	{
		get { return _coinTiles_I_Half_Rear; }
	}
	private StaticModel_Pool _coinTiles_I_Half_Both;
	public StaticModel_Pool coinTiles_I_Half_Both
	{
		get { return _coinTiles_I_Half_Both; }
	}
	private StaticModel_Pool _coinTiles_I_Half_Wide;
	public StaticModel_Pool coinTiles_I_Half_Wide
	{
		get { return _coinTiles_I_Half_Wide; }
	}
	private StaticModel_Pool _coinTiles_I_Broken;
	public StaticModel_Pool coinTiles_I_Broken
	{
		get { return _coinTiles_I_Broken; }
	}
	private StaticModel_Pool _coinTiles_I_Jump;
	public StaticModel_Pool coinTiles_I_Jump
	{
		get { return _coinTiles_I_Jump; }
	}
	private StaticModel_Pool _coinTiles_I_JumpDuck;
	public StaticModel_Pool coinTiles_I_JumpDuck
	{
		get { return _coinTiles_I_JumpDuck; }
	}
	private StaticModel_Pool _coinTiles_I_Duck;
	public StaticModel_Pool coinTiles_I_Duck
	{
		get { return _coinTiles_I_Duck; }
	}
	private StaticModel_Pool _coinTiles_L;
	public StaticModel_Pool coinTiles_L
	{
		get { return _coinTiles_L; }
	}
	private StaticModel_Pool _coinTiles_T;
	public StaticModel_Pool coinTiles_T
	{
		get { return _coinTiles_T; }
	}
	#endregion
	
	#region INTERNAL VARIABLES
	/// <summary>
	/// Seconds left before the pickup pitch returns to 1. Each coinEvent sets it back to 0.7.
	/// </summary>
	private float _coinPitchReset;
	#endregion
	
	#region CORE
	// Use this for initialization
	void Start () {
		createPools();		
		CoinController.CoinEvent += coinEvent;
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
		audio.volume = PlayerData.settingsSoundVolume;
	}
	
	void OnDestroy () {
		CoinController.CoinEvent -= coinEvent;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}

	void onSoundVolumeChanged(float v)
	{
		audio.volume = v;	
	}	
	
	void Update()
	{
		if(_coinPitchReset > 0){
			_coinPitchReset -= Time.deltaTime;
			if(_coinPitchReset <= 0){
				audio.pitch = 1;
			}
		}
	}
	
	#endregion
	
	#region CREATE COIN SECTIONS
	/// <summary>
	/// Attachs an instance of a coin section to a roadCell. 
	/// </summary>
	public void attachCoinsToCell(RoadCell cell)
	{
		// A set is attached only when the roll exceeds 0.45, so about 55% of cells get coins.
		if(Random.Range(0.0f,1) > 0.45f)
		{
			StaticModel_PoolItem coinSet  = fetchTile(cell.type);
			if(coinSet != null)
			{
				// Renderers are turned back on because collected coins hide their own renderer
				// before the set is returned to the pool.
				coinSet.SetRenderers(coinSet.prefabInstance,true);
				cell.coinObject = coinSet.prefabInstance;
				coinSet.prefabInstance.transform.position = cell.mesh.transform.position;
				// The set takes the cell mesh's position and the same orientation the mesh uses,
				// so the layout follows the tile's shape and turn.
				coinSet.prefabInstance.transform.rotation = RoadCell.GetMeshOrientation(cell.direction,cell.type,cell.roadThemeSubSet);
				var coinSetController = coinSet.prefabInstance.GetComponent<CoinSetController>();
				coinSetController.init(cell);
					// Must follow init so the coins already know their cell. Must come after
					// positioning, since the chosen coin value is placed at the set's new
					// position.
					SetupCoinPrefab( coinSet.prefabInstance );
				if(CoinControllerEvent != null)
				{
					CoinControllerEvent();	
				}
				// An I_Tile set has a 50% chance of a sideways shift, left or right with equal
				// odds (about 25% each). The shift runs along the set's own axis, since Translate
				// uses local space.
				if(cell.type == RoadCell.cellType.I_Tile && Random.Range(0.0f,1) > 0.5f)
				{
					if(Random.Range(0.0f,1) > 0.5f)
					{
						coinSet.prefabInstance.transform.Translate(Vector3.left*0.35f);
					}
					else
					{
						coinSet.prefabInstance.transform.Translate(Vector3.right*0.35f);
					}
				}
			}
		}
	}
	/// <summary>
	/// Releases the coin section object from pool at the time of destroying of each roadCell
	/// </summary>
	public void releaseCoins(RoadCell cell)
	{
		var pool = getPool(cell.type);
		
		// The set is found by matching its instance against the cell's coinObject. A cell without
		// coins has no matching item, so nothing is released.
		var item = pool.items.Find(i=>i.prefabInstance == cell.coinObject);
		if(item != null)
		{
			pool.release(item);
		}
	}
	/// <summary>
	/// Creates pool of coin sections
	/// </summary>
	public void createPools()
	{
		// One pool per layout field. The left and right tile variants share the Half, Front, Rear,
		// Both and Wide pools, as getPool shows.
		_coinTiles_Switch = new StaticModel_Pool();
		_coinTiles_Switch.initialise(poolInstanceCount,coinTile_Switch);
		_coinTiles_I = new StaticModel_Pool();
		_coinTiles_I.initialise(poolInstanceCount,coinTile_I);
		_coinTiles_I_Half = new StaticModel_Pool();
		_coinTiles_I_Half.initialise(poolInstanceCount,coinTile_I_Half);
		_coinTiles_I_Half_Front = new StaticModel_Pool();
		_coinTiles_I_Half_Front.initialise(poolInstanceCount,coinTile_I_Half_Front);
		_coinTiles_I_Half_Rear = new StaticModel_Pool();
		_coinTiles_I_Half_Rear.initialise(poolInstanceCount,coinTile_I_Half_Rear);
		_coinTiles_I_Half_Both = new StaticModel_Pool();
		_coinTiles_I_Half_Both.initialise(poolInstanceCount,coinTile_I_Half_Both);
		_coinTiles_I_Half_Wide = new StaticModel_Pool();
		_coinTiles_I_Half_Wide.initialise(poolInstanceCount,coinTile_I_Half_Wide);
		_coinTiles_I_Broken = new StaticModel_Pool();
		_coinTiles_I_Broken.initialise(poolInstanceCount,coinTile_I_Broken);
		_coinTiles_I_Jump = new StaticModel_Pool();
		_coinTiles_I_Jump.initialise(poolInstanceCount,coinTile_I_Jump);
		_coinTiles_I_JumpDuck = new StaticModel_Pool();
		_coinTiles_I_JumpDuck.initialise(poolInstanceCount,coinTile_I_JumpDuck);
		_coinTiles_I_Duck = new StaticModel_Pool();
		_coinTiles_I_Duck.initialise(poolInstanceCount,coinTile_I_Duck);
		_coinTiles_L = new StaticModel_Pool();
		_coinTiles_L.initialise(poolInstanceCount,coinTile_L);
		_coinTiles_T = new StaticModel_Pool();
		_coinTiles_T.initialise(poolInstanceCount,coinTile_T);
	}
	#endregion
	
	#region PROVIDERS
	/// <summary>
	/// Fetchs the specific type of coin section prefab instance from coin section pool 
	/// </summary>
	public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
	{
		// Returns null with a warning for cell types getPool does not map, and attachCoinsToCell
		// then skips the cell.
		var p = getPool(cellType);
		if(p == null) {
			Debug.LogWarning("CANNOT FETCH POOL: "+cellType.ToString());
			return null;
		}
		return (StaticModel_PoolItem)p.fetch();
	}
	
	/// <summary>
	/// Maps each cell type to its pool. Mirrored _L and _R types share one pool, and any unlisted
	/// type gives null.
	/// </summary>
	private StaticModel_Pool getPool(RoadCell.cellType cellType)
	{
		switch(cellType)
		{
			case RoadCell.cellType.I_Tile_Switch: return coinTiles_Switch;
			case RoadCell.cellType.I_Tile: return coinTiles_I;
			case RoadCell.cellType.I_Tile_Half_L: return coinTiles_I_Half;
			case RoadCell.cellType.I_Tile_Half_R: return coinTiles_I_Half;
			case RoadCell.cellType.I_Tile_Half_Front_L: return coinTiles_I_Half_Front;
			case RoadCell.cellType.I_Tile_Half_Front_R: return coinTiles_I_Half_Front;
			case RoadCell.cellType.I_Tile_Half_Rear_L: return coinTiles_I_Half_Rear;
			case RoadCell.cellType.I_Tile_Half_Rear_R: return coinTiles_I_Half_Rear;
			case RoadCell.cellType.I_Tile_Half_Both_L: return coinTiles_I_Half_Both;
			case RoadCell.cellType.I_Tile_Half_Both_R: return coinTiles_I_Half_Both;
			case RoadCell.cellType.I_Tile_Half_Wide_L: return coinTiles_I_Half_Wide;
			case RoadCell.cellType.I_Tile_Half_Wide_R: return coinTiles_I_Half_Wide;
			case RoadCell.cellType.I_Tile_Broken: return coinTiles_I_Broken;
			case RoadCell.cellType.I_Tile_Jump: return coinTiles_I_Jump;
			case RoadCell.cellType.I_Tile_JumpDuck: return coinTiles_I_JumpDuck;
			case RoadCell.cellType.I_Tile_Duck: return coinTiles_I_Duck;
			case RoadCell.cellType.L_Tile: return coinTiles_L;
			case RoadCell.cellType.T_Tile: return coinTiles_T;
			
			default: return null;
		}
	}
	#endregion
	#region SPECIAL COINS
	/// <summary>
	/// Expects children named ONE, TWO and THREE. One of them is placed at the set's position and
	/// the other two are moved 100 units below it. Only the visible child is in reach of the
	/// player, which shows one value per set.
	/// </summary>
	void SetupCoinPrefab( GameObject coinObject )
	{
		GameObject oneCoin = coinObject.transform.FindChild("ONE").gameObject;
		GameObject twoCoin = coinObject.transform.FindChild("TWO").gameObject;
		GameObject threeCoin = coinObject.transform.FindChild("THREE").gameObject;
		// Value 0 always shows ONE. With 1 or 2, TWO replaces ONE from 1500 or 1000 distance. With
		// 3, 4 or 5, TWO shows from 1000, and THREE from 3000, 2500 or 2000 respectively. For
		// example, value 4 at distance 1800 shows TWO. Any other value moves nothing.
		switch( GameController.PowerupCoinsValue )
		{
			case( 0 ) :
				oneCoin.transform.position = coinObject.transform.position;
				twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				break;
			case( 1 ) :
				if( gameController.playerController.distanceTravelled >= 1500 )
				{
					
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				else
				{
					oneCoin.transform.position = coinObject.transform.position;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				break;
			case( 2 ) :
				if( gameController.playerController.distanceTravelled >= 1000 )
				{
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				else
				{
					oneCoin.transform.position = coinObject.transform.position;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				break;
			case( 3 ) :
				// The larger threshold is tested first; otherwise the 1000 branch would catch
				// every distance of 3000 or more.
				if( gameController.playerController.distanceTravelled >= 3000 )
				{
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position;
				}
				else if( gameController.playerController.distanceTravelled >= 1000 )
				{
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				else
				{
					oneCoin.transform.position = coinObject.transform.position;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				break;
			case( 4 ) :
				if( gameController.playerController.distanceTravelled >= 2500 )
				{
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position;
				}
				else if( gameController.playerController.distanceTravelled >= 1000 )
				{
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				else
				{
					oneCoin.transform.position = coinObject.transform.position;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				break;
			case( 5 ) :
				if( gameController.playerController.distanceTravelled >= 2000 )
				{
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position;
				}
				else if( gameController.playerController.distanceTravelled >= 1000 )
				{
					oneCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					twoCoin.transform.position = coinObject.transform.position;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				else
				{
					oneCoin.transform.position = coinObject.transform.position;
					twoCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
					threeCoin.transform.position = coinObject.transform.position + Vector3.down * 100;
				}
				break;
		}
	}
	#endregion
	#region EVENTS
	/// <summary>
	/// Plays Sound and pitching when picking up a coin
	/// </summary>
	public void coinEvent(CoinController.CoinValue coinValue, Vector3 worldPos)
	{
		_coinPitchReset = 0.7f;
		audio.clip = audioCoin;
		// Each pickup adds 0.05 to the pitch until it reaches 3, about 40 quick pickups from 1.0.
		// Update resets the pitch once 0.7 s pass with no pickup.
		if(audio.pitch < 3){
			audio.pitch += 0.05f;
		}	
		audio.Play();
		
	}
	#endregion
}
