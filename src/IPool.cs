using UnityEngine;

/// <summary>
/// A fixed-size set of reusable prefab instances.
/// </summary>
public interface IPool
{
	void initialise(int maxItems, GameObject prefab);
	void destroy();
	IPoolItem fetch();
	void release(int index);
	void release(IPoolItem item);
	void releaseAll();
}
