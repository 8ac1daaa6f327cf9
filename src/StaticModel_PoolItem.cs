/*
 * A PoolItem whose initialise only defers to the base class instantiation.
 */
using UnityEngine;

public class StaticModel_PoolItem : PoolItem
{
	public override void initialise(GameObject prefab)
	{
		base.initialise(prefab);
	}
}
