/*
 * Holds one location's configuration as a Unity ScriptableObject: two texture atlases, food and
 * food add-in definitions, coin and wastebasket settings, interior items and a music clip. Init
 * must run before the food definitions are used. It initializes both atlases first, then hands the
 * items atlas to every food and add-in so they can resolve their images from an atlas that is
 * already set up. The remaining methods are getters and two lookups: a search for one food by ID,
 * and a filter that collects add-ins by their base food's ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CommonSettings : ScriptableObject
{
	[SerializeField]
	private TextureAtlas m_backgroundAtlas;
	
	[SerializeField]
	private KitchenItemObject[] m_foodsConfig;
	
	[SerializeField]
	private KitchenIngredientObject[] m_foodsAddinsConfig;
	
	[SerializeField]
	private TextureAtlas m_itemsAtlas;
	
	[SerializeField]
	private CoinsConfig m_coinsConfig;
	
	[SerializeField]
	private WastebasketConfig m_wastebasket;
	
	[SerializeField]
	private InteriorItemConfig[] m_interiorItemsConfig;
	
	[SerializeField]
	private AudioClip m_mainTheme;
	
	public CommonSettings()
	{
	}
	
	public void Init()
	{
		m_itemsAtlas.Init();
		m_backgroundAtlas.Init();
		
		foreach (KitchenItemObject item in m_foodsConfig)
		{
			item.Init(m_itemsAtlas);
		}
		
		foreach (KitchenIngredientObject item in m_foodsAddinsConfig)
		{
			item.Init(m_itemsAtlas);
		}
	}
	
	public TextureAtlas GetBackgroundAtlas()
	{
		return m_backgroundAtlas;
	}
	
	public WastebasketConfig GetWastebasket()
	{
		return m_wastebasket;
	}
	
	public CoinsConfig GetCoinsConfig()
	{
		return m_coinsConfig;
	}
	
	/// <summary>
	/// Linear search in array order. It returns null when no food has the ID, and when IDs repeat
	/// the earliest entry wins.
	/// </summary>
	public KitchenItemObject GetKitchenItemObjectById(string id)
	{
		KitchenItemObject res = null;
		foreach (KitchenItemObject item in m_foodsConfig)
		{
			if (item.GetID() == id)
			{
				res = item;
				break;
			}
		}
		return res;
	}
	
	/// <summary>
	/// Builds and returns a new array on every call, empty when no add-in matches; the capacity of
	/// 4 only presizes the list.
	/// </summary>
	public KitchenIngredientObject[] GetKitchenIngredientObjectsById(string id)
	{
		List<KitchenIngredientObject> res = new List<KitchenIngredientObject>(4);
		foreach (KitchenIngredientObject item in m_foodsAddinsConfig)
		{
			if (item.baseFood.GetID() == id)
			{
				res.Add(item);
			}
		}
		return res.ToArray();
	}
	
	public TextureAtlas GetAtlas()
	{
		return m_itemsAtlas;
	}
	
	public KitchenItemObject[] GetFoodConfig()
	{
		return m_foodsConfig;
	}
	
	public InteriorItemConfig[] GetInteriorItems()
	{
		return m_interiorItemsConfig;
	}
	
	public AudioClip GetMainTheme()
	{
		return m_mainTheme;
	}
}
