/*
 * Asset that holds only a string identifier.
 */
using UnityEngine;

[System.Serializable]
public class CoinsConfig : ScriptableObject
{
	public string m_id;
}
