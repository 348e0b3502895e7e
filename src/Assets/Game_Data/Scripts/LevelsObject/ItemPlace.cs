/*
 * Serializable placement data: a position and draw depth, with the interior variant adding a
 * scale.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemPlace
{
	public Vector2 m_position;
	public int m_depth;
	
	public ItemPlace()
	{
	}
}

[Serializable]
public class ItemInteriorPlace : ItemPlace
{
	public float m_scale;
	
	public ItemInteriorPlace()
	{
	}
}
