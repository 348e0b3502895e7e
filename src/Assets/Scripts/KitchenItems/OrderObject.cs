/*
 * Asset that describes a kind of order: a base kitchen item, the ingredients that can go on it,
 * and HUD drawing parameters. Order reads it by ingredient index, and its ID is the base item's
 * ID.
 */
using UnityEngine;

public class OrderObject : ScriptableObject
{
	[SerializeField]
	private KitchenItemObject m_base;

	[SerializeField]
	private KitchenIngredientObject[] m_ingedients;

	[SerializeField]
	private float m_hudScale;

	[SerializeField]
	private float m_verticalOffset;

	[SerializeField]
	private Statistics.Key m_key;

	/// <summary>
	/// Only the ingredients get the atlas here; the base item is not initialised by this method.
	/// </summary>
	public void Init(TextureAtlas atlas)
	{
		KitchenIngredientObject[] ingedients = this.m_ingedients;
		for (int i = 0; i < ingedients.Length; i++)
		{
			ingedients[i].Init(atlas);
		}
	}

	public KitchenIngredientObject[] GetIngredients()
	{
		return this.m_ingedients;
	}

	public KitchenItemObject GetBase()
	{
		return this.m_base;
	}

	public string GetID()
	{
		return this.m_base.GetID();
	}

	public float GetHudScale()
	{
		return this.m_hudScale;
	}

	public float GetVerticalOffset()
	{
		return this.m_verticalOffset;
	}

	public Statistics.Key GetStatisticsKey()
	{
		return this.m_key;
	}
}
