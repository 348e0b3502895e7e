/*
 * Represents one customer order: a base item plus a set of ingredients chosen per order from an
 * OrderObject asset. Init must run before Draw or the getters. It rebuilds the per-ingredient
 * settings when the asset changes and derives a bitmask code, a cost and an ID from the active
 * settings. Settings index j always refers to ingredient index j of the asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Order
{
	[Serializable]
	public class OrderSettings
	{
		public string m_name;

		public bool m_active;

		public OrderSettings(string name)
		{
			this.m_name = name;
		}
	}

	[SerializeField]
	private string m_name;

	/// <summary>
	/// One entry per ingredient of m_orderObject, in the same order. m_active says whether that
	/// ingredient is part of this order.
	/// </summary>
	[SerializeField]
	private List<Order.OrderSettings> m_orderSettings = new List<Order.OrderSettings>();

	[SerializeField]
	private OrderObject m_orderObject;

	private string m_id;

	private int m_code;

	private bool m_satisfied;

	private int m_cost;

	/// <summary>
	/// When the stored name differs from the asset's name, the settings are rebuilt with every
	/// ingredient inactive. Otherwise the serialized flags are kept, which needs at most as many
	/// settings as the asset has ingredients.
	/// </summary>
	public void Init(TextureAtlas foodAtlas)
	{
		this.m_orderObject.Init(foodAtlas);
		if (this.m_name != this.m_orderObject.name)
		{
			this.m_orderSettings = new List<Order.OrderSettings>();
			for (int i = 0; i < this.m_orderObject.GetIngredients().Length; i++)
			{
				this.m_orderSettings.Add(new Order.OrderSettings(this.m_orderObject.GetIngredients()[i].name));
			}
		}
		this.m_name = this.m_orderObject.name;
		this.m_code = 0;
		// Adds to m_cost rather than assigning: the base cost, then below, each active
		// ingredient's cost.
		this.m_cost += this.m_orderObject.GetBase().GetCost();
		if (this.m_orderSettings.Count > 0)
		{
			for (int j = 0; j < this.m_orderSettings.Count; j++)
			{
				if (this.m_orderSettings[j].m_active)
				{
					// Bit j marks ingredient j. Example: ingredients 0 and 2 active gives code 1 |
					// 4 = 5.
					this.m_code |= 1 << j;
					this.m_cost += this.m_orderObject.GetIngredients()[j].GetCost();
				}
			}
		}
		this.m_id = this.m_orderObject.GetID();
	}

	/// <summary>
	/// centralPos is the centre in screen space, moved down by the asset's vertical offset times
	/// screen height. The base is drawn first, then each active ingredient on top in index order,
	/// all with the same rect and HUD scale.
	/// </summary>
	public void Draw(Vector2 centralPos)
	{
		Rect rect = this.m_orderObject.GetBase().GetImage().GetRect();
		centralPos.y += this.m_orderObject.GetVerticalOffset() * Screen.height;
		rect.Set(centralPos.x - rect.width / 2f, centralPos.y - rect.height / 2f, rect.width, rect.height);
		this.m_orderObject.GetBase().Draw(rect, this.m_orderObject.GetHudScale(), centralPos);
		for (int i = 0; i < this.m_orderSettings.Count; i++)
		{
			if (this.m_orderSettings[i].m_active)
			{
				this.m_orderObject.GetIngredients()[i].Draw(rect, this.m_orderObject.GetHudScale(), centralPos);
			}
		}
	}

	public void Satisfy()
	{
		this.m_satisfied = true;
	}

	public bool IsSatisfied()
	{
		return this.m_satisfied;
	}

	public OrderObject GetObject()
	{
		return this.m_orderObject;
	}

	public string GetName()
	{
		return this.m_name;
	}

	public string GetId()
	{
		return this.m_id;
	}

	public int GetCode()
	{
		return this.m_code;
	}

	public int GetCost()
	{
		return this.m_cost;
	}
}
