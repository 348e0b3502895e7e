/*
 * Design-time data for a food item, stored as a ScriptableObject. Init(atlas) must run before
 * GetImage, GetOnDragImage or GetCost are used, because it loads the images and picks the current
 * cost. For upgradeable items the grade from UpgradesManager chooses the source: grade 0 uses the
 * base fields and grade n uses m_upgrades[n-1]. The remaining getters return the serialized values
 * unchanged.
 */
using UnityEngine;

public class KitchenItemObject : ScriptableObject
{
	// item id par from xml
	[SerializeField]
	private string m_id;

	// indicate for upgrade function
	[SerializeField]
	private bool m_upgradeable;

	[SerializeField]
	private bool m_haveDragImage;

	//this for image used for this KitchenItemObject
	//image will calculated in Init(renamed)
	[SerializeField]
	private string m_imageName;
	[SerializeField]
	private string m_onDragImageName;
	[SerializeField]
	private int m_cost;
	[SerializeField]
	private int m_wastebasketCost;
	[SerializeField]
	private bool m_canBeWasted;

	/// <summary>
	/// These are filled only at run time by Init; until then they are null and the cost is 0.
	/// </summary>
	private SimpleImage m_image;
	private SimpleImage m_onDragImage;
	private int m_curCost;

	/// <summary>
	/// One entry for each grade above zero, giving that grade's image names and cost.
	/// </summary>
	[System.Serializable]
	public class Upgradeable
	{
		[SerializeField]
		private string m_imageName;
		[SerializeField]
		private string m_onDragImageName;
		[SerializeField]
		private int m_cost;

		public Upgradeable()
		{
		}
		public string GetImageName()
		{
			return m_imageName;
		}
		public string GetOnDragImageName()
		{
			return m_onDragImageName;
		}
		public int GetCost()
		{
			return m_cost;
		}
	}
	[SerializeField]
	private Upgradeable[] m_upgrades;

	// hud animation for later animation play
	[SerializeField]
	private bool m_hasAnimation;
	[SerializeField]
	private HudAnimation m_animation;
	[SerializeField]
	private TextureAtlas m_animationAtlas;

	[SerializeField]
	private bool m_hasIngridientAnimation;
	[SerializeField]
	private HudAnimation m_ingridientAnimation;
	[SerializeField]
	private TextureAtlas m_ingridietnAnimationAtlas;

	//this parameter is sound
	[SerializeField]
	private AudioClip m_sound;

	// is this item blinking ?
	[SerializeField]
	private bool m_blinking;
	/// <summary>
	/// The length of half a blink cycle in seconds; FoodItem fades for this long in each direction.
	/// </summary>
	[SerializeField]
	private float m_foodBlinkDuration =0.3f;
	[SerializeField]
	private Color m_blinkColor;

	[SerializeField]
	private Vector2 m_wasteEffectPosition;

	// can item be dragged ?
	[SerializeField]
	private bool m_isDragable =true;

	// Rect diff for collision rectanle
	[SerializeField]
	private Rect m_collisionDiff = new Rect(0,0,1,1);

	// vector2 diff for collision (additional)
	[SerializeField]
	private Vector2 m_offsetDiff = Vector2.zero;
	
	public KitchenItemObject()
	{
	}
	
	public void Init(TextureAtlas atlas)
	{
		m_image = new SimpleImage();
		if(m_haveDragImage)
		{
			m_onDragImage = new SimpleImage();
		}
		if(m_upgradeable)
		{
			// Example: grade 2 reads m_upgrades[1] for both images and the cost.
			int grade = SingletonGameObject<UpgradesManager>.Instance().GetGradeForFood(m_id);
			if(grade==0)
			{
				m_image.Init(atlas,m_imageName);
				if(m_haveDragImage)
				{
					m_onDragImage.Init(atlas,m_onDragImageName);
				}
				m_curCost  = m_cost;
			}
			else
			{
				m_curCost = m_upgrades[grade-1].GetCost();
				m_image.Init(atlas,m_upgrades[grade-1].GetImageName());
				if(m_haveDragImage)
				{
					// With m_haveDragImage set, every upgrade entry also needs its own drag image
					// name.
					m_onDragImage.Init(atlas,m_upgrades[grade-1].GetOnDragImageName());
				}
			}

		}
		else
		{
			m_curCost  = m_cost;
			m_image.Init(atlas,m_imageName);
			if(m_haveDragImage)
			{
				m_onDragImage.Init(atlas,m_onDragImageName);
			}
		}

		if(m_hasAnimation)
		{
			// The animation atlases are initialised here, before FoodItem passes them to
			// HudAnimation.Init.
			m_animationAtlas.Init();
		}
		if(m_hasIngridientAnimation)
		{
			m_ingridietnAnimationAtlas.Init();
		}
	}
	
	public bool IsUpgradeable()
	{
		return m_upgradeable;
	}

	public SimpleImage GetImage()
	{
		return m_image;
	}

	public SimpleImage GetOnDragImage()
	{
		return m_onDragImage;
	}

	public bool HaveOnDragImage()
	{
		return m_haveDragImage;
	}
	
	public string GetID()
	{
		return m_id;
	}
	
	public Upgradeable[] GetUpgrades()
	{
		return m_upgrades;
	}
	
	/// <summary>
	/// Returns the cost chosen for the current grade, not the raw m_cost.
	/// </summary>
	public int GetCost()
	{
		return m_curCost;
	}
	
	/// <summary>
	/// Returns the serialized value, which no upgrade grade changes.
	/// </summary>
	public int GetWastebasketCost()
	{
		return m_wastebasketCost;
	}
	
	public bool CanBeWasted()
	{
		return m_canBeWasted;
	}

	public bool HasAnimation()
	{
		return m_hasAnimation;
	}

	public HudAnimation GetAnimation()
	{
		return m_animation;
	}

	public TextureAtlas GetAnimationAtlas()
	{
		return m_animationAtlas;
	}

	public bool HasIngridientAnimation()
	{
		return m_hasIngridientAnimation;
	}

	public HudAnimation GetIngridientAnimation()
	{
		return m_ingridientAnimation;
	}

	public TextureAtlas GetIngridientAnimationAtlas()
	{
		return m_ingridietnAnimationAtlas;
	}

	public AudioClip GetSound()
	{
		return m_sound;
	}

	public bool IsBlinking()
	{
		return m_blinking;
	}

	public float GetBlinkDuration()
	{
		return m_foodBlinkDuration;
	}

	public Color GetBlinkColor()
	{
		return m_blinkColor;
	}

	public Rect GetCollisionDiff()
	{
		return m_collisionDiff;
	}

	public Vector2 GetWasteEffectPos()
	{
		return m_wasteEffectPosition;
	}

	public bool IsDragable()
	{
		return m_isDragable;
	}

	public Vector2 GetOffsetDiff()
	{
		return m_offsetDiff;
	}

	public void Draw(Rect rect)
	{
		m_image.Draw(rect);
	}

	/// <summary>
	/// Draws with rotation 0, scaled around the given point.
	/// </summary>
	public void Draw(Rect rect,float scale,Vector2 point)
	{
		m_image.Draw(rect,0,scale,point);
	}

}
