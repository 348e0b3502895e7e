using UnityEngine;

[System.Serializable]
public class KitchenIngredientObject : ScriptableObject
{
	// this parameter uses for defining from wich model 
	//to make duplicate or create new model in script
	[SerializeField]
	private string m_foodId;

	//this for image used for this KitchenIngredientObject
	//image will calculated in Init(renamed)
	[SerializeField]
	private string m_imageName;
	private SimpleImage m_image;

	// base KitchenItem to take all params from it
	[SerializeField]
	private KitchenItemObject m_baseFood;

	//this parameter determinate cost for this ingridirent
	[SerializeField]
	private int m_cost;
	/// <summary>
	/// This is valid only after Init.
	/// </summary>
	private int m_curCost;

	// this parameter for checking upgrade of this item
	[SerializeField]
	private bool m_upgradeable; 
	[SerializeField]
	private KitchenItemObject.Upgradeable[] m_upgrades;

	// sound to play by add
	[SerializeField]
	private AudioClip m_sound;

	public KitchenIngredientObject()
	{
	}

	/// <summary>
	/// Grade 0 uses the base cost and image. Grade n uses m_upgrades[n-1], so m_upgrades must hold
	/// at least n entries.
	/// </summary>
	public void Init(TextureAtlas atlas)
	{
		m_image = new SimpleImage();

		if(m_upgradeable)
		{
			int grade = SingletonGameObject<UpgradesManager>.Instance().GetGradeForFood(m_foodId);
			if(grade==0)
			{
				m_curCost  = m_cost;
				m_image.Init(atlas,m_imageName);
			}
			else
			{
				m_curCost = m_upgrades[grade-1].GetCost();
				m_image.Init(atlas,m_upgrades[grade-1].GetImageName());
			}
		}
		else
		{
			m_curCost  = m_cost;
			m_image.Init(atlas,m_imageName);
		}
	}

	public KitchenItemObject baseFood
	{
		get{return m_baseFood;}
	}

	public void Draw(Rect rect,float scale,Vector2 point)
	{
		m_image.Draw(rect,0,scale,point);
	}
	
	public string GetId()
	{
		return m_foodId;
	}
	
	public SimpleImage GetImage()
	{
		return m_image;
	}
	
	public int GetCost()
	{
		return m_curCost;
	}

	public bool IsUpgradeable()
	{
		return m_upgradeable;
	}

	public KitchenItemObject.Upgradeable[] GetUpgrades()
	{
		return m_upgrades;
	}

	public AudioClip GetSound()
	{
		return m_sound;
	}
}
