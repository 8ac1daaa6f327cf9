using System;

using UnityEngine;

/// <summary>
/// One pooled instance of a prefab; free items are parked at height 1000 rather than disabled.
/// </summary>
public abstract class PoolItem : IPoolItem
{
	private GameObject _prefabInstance;
	private bool _inUse;
	
	public GameObject prefabInstance
	{
		get
		{
			return _prefabInstance;
		}
	}
	
	public bool inUse
	{
		get
		{
			return _inUse;
		}
		
		//Set whether this item is actively being used or not
		set
		{
			// Setting false also moves the instance out of view via reset; setting true does not
			// move it, so the caller must position it.
			_inUse = value;
			
			// Place the item back into the pool
			if(_inUse == false)
			{
				reset();
			}
		}
	}
	
	public virtual void initialise(GameObject prefab)
	{
		// Instantiated at the origin; reset later parks it at y = 1000.
		_prefabInstance = UnityEngine.Object.Instantiate(prefab,Vector3.zero,Quaternion.identity) as GameObject;
		wakeMaterials(_prefabInstance);
	}
	
	public virtual void destroy()
	{
		UnityEngine.Object.Destroy(_prefabInstance);	
	}
	
	public virtual void reset()
	{
		_inUse = false;
		// Parks the instance far above the play area instead of deactivating it, so renderers and
		// scripts keep running.
		_prefabInstance.transform.position = new Vector3(0,1000,0);
	}
	
	public void SetRenderers(GameObject obj, bool state)
    {
        // Set object renderers
        if (obj.renderer != null) obj.renderer.enabled = state;
        // Set child renderers
        foreach (Transform t in obj.transform) SetRenderers(t.gameObject, state);
    }
	
	void wakeMaterials(GameObject obj)
	{
        if (obj.renderer != null)
        {
            foreach (Material mat in obj.renderer.sharedMaterials)
            {
                 if (mat.mainTexture != null)
                 {
                     Texture test = mat.mainTexture;
                     // Reading mainTexture touches every texture in the hierarchy once at
                     // creation; the empty branch does nothing else.
                     if (test.name == string.Empty)
                     {
                         // Wake up texture loader, make it load first texture always
                    }
                 }
            }
        }
    	
    	// Loop through child objects
    	foreach (Transform child in obj.transform)
    	     wakeMaterials(child.gameObject);
	}
}
