/*
 * A per-level ScriptableObject that lists spawners, delayed spawners, holders, preparers and the
 * customer sequence, and holds two coin goals. Init loads the location's CommonSettings from
 * Resources using m_locationName, initializes that asset's items atlas, and initializes every
 * customer with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelSettings : ScriptableObject
{
	[SerializeField]
	private List<SpawnerConfig> m_spawners;
	
	[SerializeField]
	private List<DelaySpawnerConfig> m_delaySpawners;
	
	[SerializeField]
	private List<HolderConfig> m_holders;
	
	[SerializeField]
	private List<PreparerConfig> m_preparers;
	
	[SerializeField]
	private List<Customer> m_customers = new List<Customer>();
	
	[SerializeField]
	private int m_coinGoal;
	
	[SerializeField]
	private int m_coinStarGoal;
	
	public string m_locationName;
	
	public LevelSettings()
	{
	}
	
	public void Init()
	{
		// m_locationName must name a folder under Resources/Levels that holds a CommonSettings
		// asset; otherwise the cast yields null and the following call fails.
		string path = "Levels/" + m_locationName + "/CommonSettings";
		CommonSettings settings = Resources.Load(path) as CommonSettings;
		
		settings.GetAtlas().Init();
		foreach (Customer c in m_customers)
		{
			// Only the items atlas is supplied here; the first argument is null and both time
			// values are zero.
			c.Init(null, settings.GetAtlas(), 0.0f, 0.0f);
		}
	}
	
	public List<Customer> GetCustomers()
	{
		return m_customers;
	}
	
	public List<SpawnerConfig> GetSpawners()
	{
		return m_spawners;
	}
	
	public List<DelaySpawnerConfig> GetDelaySpawners()
	{
		return m_delaySpawners;
	}
	
	public List<HolderConfig> GetHolders()
	{
		return m_holders;
	}
	
	public List<PreparerConfig> GetPreparers()
	{
		return m_preparers;
	}
	
	public int GetCoinGoal()
	{
		return m_coinGoal;
	}
	
	public int GetCoinStarGoal()
	{
		return m_coinStarGoal;
	}
}
