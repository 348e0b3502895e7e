/*
 * Upgrade data for one location. LocationUpgrades addresses interior and food upgrades through a
 * single slot index, interior slots first. LocationUpgrade keeps upgrade costs, one icon per grade
 * and the current grade; FoodUpgrade adds food ids, and InteriorUpgrade adds a time bonus per
 * grade. KitchenUpgrade is a separate one-off purchase with one cost, one icon and a bought flag.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
class LocationUpgrades
{
	public FoodUpgrade[] m_foodUpgrades = new FoodUpgrade[4];
	public InteriorUpgrade[] m_interiorUpgrades = new InteriorUpgrade[4];

	public void Init(TextureAtlas atlas)
	{
		foreach (FoodUpgrade a in m_foodUpgrades)
		{
			a.Init(atlas);
		}

		foreach (InteriorUpgrade a in m_interiorUpgrades)
		{
			a.Init(atlas);
		}
	}

	/// <summary>
	/// Slots below the interior count are interior upgrades, and the rest are food upgrades. With
	/// four of each, slot 5 is food upgrade 1; SetGrade, GetUpgradeCost and GetIcon use the same
	/// mapping.
	/// </summary>
	public int GetGrade(int n)
	{
		if (n < m_interiorUpgrades.Length)
		{
			return m_interiorUpgrades[n].GetCurrentGrade();
		}
		else
		{
			return m_foodUpgrades[n - m_interiorUpgrades.Length].GetCurrentGrade();
		}
	}

	public void SetGrade(int n, int grade)
	{
		if (n < m_interiorUpgrades.Length)
		{
			m_interiorUpgrades[n].SetCurrentGrade(grade);
		}
		else
		{
			m_foodUpgrades[n - m_interiorUpgrades.Length].SetCurrentGrade(grade);
		}
	}

	public int GetUpgradeCost(int n)
	{
		if (n < m_interiorUpgrades.Length)
		{
			return m_interiorUpgrades[n].GetUpgradeCost();
		}
		else
		{
			return m_foodUpgrades[n - m_interiorUpgrades.Length].GetUpgradeCost();
		}
	}

	public SimpleImage GetIcon(int n)
	{
		if (n < m_interiorUpgrades.Length)
		{
			return m_interiorUpgrades[n].GetIcon();
		}
		else
		{
			return m_foodUpgrades[n - m_interiorUpgrades.Length].GetIcon();
		}
	}
}

[System.Serializable]
class LocationUpgrade
{
	[SerializeField]
	private string m_name;
	[SerializeField]
	private string m_iconName;
	[SerializeField]
	private int[] m_upgradeCosts = new int[3];

	private List<SimpleImage> m_icons;

	protected int m_currentGrade;

	public void Init(TextureAtlas atlas)
	{
		// Builds four icons, name_01_icon to name_04_icon, one for each grade 0 to 3, each
		// positioned at the origin.
		m_icons = new List<SimpleImage>(4);
		for (int i = 0; i != 4; ++i)
		{
			SimpleImage icon = new SimpleImage();
			icon.Init(atlas, m_iconName + "_0" + (i + 1) + "_icon");
			Rect r = icon.GetRect();
			r.x = 0.0f;
			r.y = 0.0f;
			icon.SetRect(r);
			m_icons.Add(icon);
		}
	}

	public int GetUpgradeCost()
	{
		// m_upgradeCosts[g] is the price of moving up from grade g; three entries cover grades 0
		// to 2.
		return m_upgradeCosts[m_currentGrade];
	}

	public SimpleImage GetIcon()
	{
		return m_icons[m_currentGrade];
	}

	public void SetCurrentGrade(int grade)
	{
		m_currentGrade = grade;
	}

	public int GetCurrentGrade()
	{
		return m_currentGrade;
	}
}

[System.Serializable]
class FoodUpgrade : LocationUpgrade
{
	[SerializeField]
	private string[] m_id;

	public string[] GetIds()
	{
		return m_id;
	}
}

[System.Serializable]
class InteriorUpgrade : LocationUpgrade
{
	[SerializeField]
	private float[] m_timeBonus = new float[3];

	public float GetTimeBonus()
	{
		// Grade 0 has no bonus, and grade g uses m_timeBonus[g-1]; grade 2 reads index 1.
		if (m_currentGrade > 0)
		{
			return m_timeBonus[m_currentGrade - 1];
		}
		else
		{
			return 0.0f;
		}
	}
}

[System.Serializable] 
class KitchenUpgrade
{
	public enum Type
	{
		Autofill,
		CoinsCollector,
		DustBin
	}

	[SerializeField]
	private int 	m_costs;
	[SerializeField]
	private string 	m_iconName;

	/// <summary>
	/// Created with the object; Init loads its sprite from the atlas.
	/// </summary>
	private SimpleImage m_icon = new SimpleImage();
	protected bool	m_bought;

	public void Init(TextureAtlas atlas)
	{
		m_icon.Init(atlas, m_iconName);
	}

	public int GetUpgradeCost()
	{
		return m_costs;
	}

	public SimpleImage GetIcon()
	{
		return m_icon;
	}

	public void SetState(bool bought)
	{
		m_bought = bought;
	}

	public bool GetState()
	{
		return m_bought;
	}
}
