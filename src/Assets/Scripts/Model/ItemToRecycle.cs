/*
 * Two plain holders, each pairing a food item or a coins item with a float time; all fields are
 * public.
 */
using UnityEngine;

class ItemToRecycle
{
	public FoodItem m_item;
	public float	m_time;

	public ItemToRecycle(FoodItem item, float time)
	{
		m_item = item;
		m_time = time;
	}
}

class CoinToCollect
{
	public CoinsItem m_item;
	public float	m_time;

	public CoinToCollect(CoinsItem item, float time)
	{
		m_item = item;
		m_time = time;
	}
}
