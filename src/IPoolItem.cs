using UnityEngine;

/// <summary>
/// One instance held by an IPool.
/// </summary>
public interface IPoolItem
{
	GameObject prefabInstance { get; }
	bool inUse { get; set; }
	void initialise(GameObject prefab);
	void destroy();
	void reset();
}
