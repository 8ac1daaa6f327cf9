using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Fixed-size pool of IPoolItem objects sized once by initialise; subclasses fill _items, since
/// this base class only allocates the list.
/// </summary>
public abstract class Pool : IPool
{
	protected GameObject _prefab;
	protected List<IPoolItem> _items;
	protected int _itemsMax;
	private int _itemsFree;
	
	public GameObject prefab
	{
		get
		{
			return _prefab;
		}
	}
	
	public List<IPoolItem> items
	{
		get
		{
			return _items;
		}
	}
	
	// Must be called from an initialised pool
	public int itemsMax
	{
		get
		{
			return _itemsMax;
		}
	}
	
	// Must be called from an initialised pool
	public int itemsFree
	{
		get
		{
			return _itemsFree;
		}
	}
	
	// Must be called from an initialised pool
	public int itemsUsed
	{
		get
		{
			return _itemsMax - _itemsFree;
		}	
	}
	
	public virtual void initialise(int maxItems, GameObject prefab)
	{
		_itemsMax = maxItems;
		_itemsFree = maxItems;	
		_items = new List<IPoolItem>(_itemsMax);
		_prefab = prefab;
	}
	
	public virtual void destroy()
	{
		foreach(IPoolItem item in _items)
		{
			item.destroy();	
		}
		_items = null;
	}
	
	// Must be called from an initialised pool
	public virtual IPoolItem fetch()
	{
		for(int i= 0; i < _items.Count; i++)
		{
			if(_items[i].inUse == false)
			{
				// Flag this item as in use
				_items[i].inUse = true;
				
				// Free count is recounted over the whole list after each change, so fetch costs
				// O(n) even when the first item is free.
				_itemsFree = _items.FindAll(
					delegate (IPoolItem item)
					{
						return item.inUse == false;
					}).Count;
				
				// Return the item
				return _items[i];
			}
		}
		// Null when every item is in use; callers must handle an exhausted pool, as it never grows
		// past _itemsMax.
		return null;
	}
	
	// Must be called from an initialised pool
	// release with index
	public virtual void release(int index)
	{
		// reset clears inUse, so the recount below sees this slot as free; an out-of-range index
		// throws.
		_items[index].reset();
		
		_itemsFree = _items.FindAll(
			delegate (IPoolItem i)
			{
				return i.inUse == false;
			}).Count;		
	}
	
	// release with item
	public virtual void release(IPoolItem item)
	{
		if(item != null)
		{
			item.reset();
			
			// The item is not checked for membership in this pool, so releasing a foreign item
			// still resets it but does not change this count.
			_itemsFree = _items.FindAll(
				delegate (IPoolItem i)
				{
					return i.inUse == false;
				}).Count;
			}
		else
		{
			Debug.LogWarning("Item to be released is null");
		}
	}
	
	 public virtual void releaseAll()
	{
		foreach(IPoolItem item in _items)
		{
			item.reset();	
		}
		// Safe to set directly because every item was just reset to not in use.
		_itemsFree = _itemsMax;
	}
}
