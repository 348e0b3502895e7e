/*
 * Asset naming a holder, the kitchen item it holds and its places.
 */
using UnityEngine;

[System.Serializable]
public class HolderConfig : ScriptableObject
{
	public string			m_id;

	public KitchenItemObject m_holdItem;

	public ItemPlace[]		m_places;
}
