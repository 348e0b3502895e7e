/*
 * Keeps the kitchen items that are updated each frame and finds them by id. RegisterItem and
 * DeregisterItem only queue items. Tick applies the queued removals and then the queued additions
 * to the main list before it ticks every item. Items that report themselves active are also passed
 * on to ElementsManager. Init must run before any registration, because it creates the lists.
 */
using UnityEngine;

/// <summary>
/// Class to store all kitchen items in a *convenient way
/// </summary>

using System.Collections.Generic;

public class KitchenManager : Singleton<KitchenManager>
{
	private List<KitchenItem> m_foodItems;
	/// <summary>
	/// Pending additions; Tick moves them into m_foodItems and then empties this list.
	/// </summary>
	private List<KitchenItem> m_foodItemsToAdd;
	private List<KitchenItem> m_foodItemsToDel;

	/// <summary>
	/// Set for the whole of Clean, so that any DeregisterItem call made during Clean queues nothing
	/// into the lists being cleared.
	/// </summary>
	private bool m_cleaning = false;
	
	private bool m_enabled = true;
	
	protected override void Init()
	{
		if(m_foodItems == null)
		{
			m_foodItems = new List<KitchenItem>();
		}
		if(m_foodItemsToAdd == null)
		{
			m_foodItemsToAdd = new List<KitchenItem>(2);
		}
		if(m_foodItemsToDel == null)
		{
			m_foodItemsToDel = new List<KitchenItem>(2);
		}
	}
	
	protected override void DeInit()
	{
		Clean();
	}
		
	/// <summary>
	/// Deinitialises both the registered items and the items still queued for addition, then
	/// empties all three lists.
	/// </summary>
	public void Clean()
	{
		m_cleaning = true;
		foreach(KitchenItem di in m_foodItems)
		{
			di.DeInit();
		}
		m_foodItems.Clear();
		foreach(KitchenItem di in m_foodItemsToAdd)
		{
			di.DeInit();
		}
		m_foodItemsToAdd.Clear();
		m_foodItemsToDel.Clear();
		m_cleaning = false;
	}
	
	/// <summary>
	/// Deinitialises only items that are a Spawner, Preparer, Holder or FoodItem, then applies
	/// pending removals at once instead of on the next Tick; pending additions stay queued.
	/// </summary>
	public void CleanFood()
	{
		foreach(KitchenItem di in m_foodItems)
		{
			if(di is Spawner)
			{
				di.DeInit();
			}
			else if(di is Preparer)
			{
				di.DeInit();
			}
			else if(di is Holder)
			{
				di.DeInit();
			}
			else if(di is FoodItem)
			{
				di.DeInit();
			}
		}
		if(m_foodItemsToDel.Count > 0)
		{
			for(int i = 0; i < m_foodItemsToDel.Count; ++i)
			{
				m_foodItems.Remove(m_foodItemsToDel[i]);
			}
			m_foodItemsToDel.Clear();
		}
	}
	
	public void RegisterItem(KitchenItem dobj)
	{
		m_foodItemsToAdd.Add(dobj);
		if(dobj.IsActive())
		{
			Singleton<ElementsManager>.Instance().RegisterItem(dobj.activeItem);
		}
	}
	
	public void DeregisterItem(KitchenItem dobj)
	{
		if(!m_cleaning)
		{
			m_foodItemsToDel.Add(dobj);
		}
		if(dobj.IsActive())
		{
			Singleton<ElementsManager>.Instance().DeregisterItem(dobj.activeItem);
		}
	}
	
	public void Tick(float delta)
	{
		if (m_enabled == false) {
			return;
		}
		// Removals and additions are applied before any item ticks, so each frame ticks the list
		// as that frame's registrations left it.
		if(m_foodItemsToDel.Count > 0)
		{
			for(int i = 0; i < m_foodItemsToDel.Count; ++i)
			{
				m_foodItems.Remove(m_foodItemsToDel[i]);
			}
			m_foodItemsToDel.Clear();
		}
		if(m_foodItemsToAdd.Count > 0)
		{
			for(int i = 0; i < m_foodItemsToAdd.Count; ++i)
			{
				m_foodItems.Add(m_foodItemsToAdd[i]);
			}
			m_foodItemsToAdd.Clear();
		}
		
		foreach(KitchenItem di in m_foodItems)
		{
			di.Tick(delta);
		}
	}
	
	/// <summary>
	/// Returns the first empty Holder with a matching id, or null if there is none; every item with
	/// that id is cast to Holder, so the id must belong only to holders.
	/// </summary>
	public Holder FindEmptyHolderWithId(string id)
	{
		Holder holdFood = null;
		foreach(KitchenItem di in m_foodItems)
		{
			if(di.GetId() == id)
			{
				Holder hold = di as Holder;
				if(hold.isEmpty)
				{
					holdFood = hold;
					break;
				}
			}
		}
		return holdFood;
	}
	
	/// <summary>
	/// Returns false as soon as one matching holder is occupied, so true means every holder with
	/// this id is empty; it is also true when no item has the id.
	/// </summary>
	public bool TereAreEmtyHoldersWithId(string id)
	{
		bool hasEmpty = true;
		foreach(KitchenItem di in m_foodItems)
		{
			if(di.GetId() == id)
			{
				Holder hold = di as Holder;
				if(!hold.isEmpty)
				{
					hasEmpty = false;
					break;
				}
			}
		}
		return hasEmpty;
	}
	
	public Preparer FindEmptyPreparerWithId(string id)
	{
		Preparer emptyPreparer = null;
		foreach(KitchenItem di in m_foodItems)
		{
			if(di.GetId() == id)
			{
				Preparer preparer = di as Preparer;
				if(preparer.isEmpty)
				{
					emptyPreparer = preparer;
					break;
				}
			}
		}
		return emptyPreparer;
	}

	
	/// <summary>
	/// Same rule as TereAreEmtyHoldersWithId, applied to preparers.
	/// </summary>
	public bool TereAreEmtyPreparersWithId(string id)
	{
		bool hasEmpty = true;
		foreach(KitchenItem di in m_foodItems)
		{
			if(di.GetId() == id)
			{
				Preparer preparer = di as Preparer;
				if(!preparer.isEmpty)
				{
					hasEmpty = false;
					break;
				}
			}
		}
		return hasEmpty;
	}
	
	
	/// <summary>
	/// Resets only items already in the main list; queued additions are not reset.
	/// </summary>
	public void Reset()
	{
		foreach(KitchenItem di in m_foodItems)
		{
			di.Reset();	
		}
	}

	public void SetEnabled(bool enabled)
	{
		m_enabled = enabled;	
	}
}
