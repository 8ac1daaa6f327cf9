/*
 * Fills the pool with one instantiated item per slot, then releaseAll parks every instance and
 * marks every slot free.
 */
using UnityEngine;

public class StaticModel_Pool : Pool
{
	public override void initialise(int maxItems, GameObject prefab)
	{
		base.initialise(maxItems, prefab);
		
		for (int i = 0; i < _itemsMax; i++)
		{
			StaticModel_PoolItem item = new StaticModel_PoolItem();
			item.initialise(prefab);
			_items.Add(item);
		}
		
		releaseAll();
	}
}
