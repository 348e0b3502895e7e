/*
 * Base class for kitchen objects. Init converts the unscaled position and size to a screen rect
 * and creates an ActiveItem for input if asked. It also registers with KitchenManager and clones a
 * LevelItem, whose OnGUI calls Draw and whose AudioSource becomes the item's sound. Reset rebuilds
 * the screen rect from the stored unscaled values, and DeInit undoes the registrations and
 * destroys the LevelItem. Tick must run between draws so that highlight requests reach
 * m_highlighed.
 */
using UnityEngine;

[System.Serializable]
public class KitchenItem
{
	protected ScreenRect m_screenRect;	
	protected int m_depth;
	
	// is this item active or not
	protected bool m_active;
	protected bool m_needDraw = true;

	// kitchen item image
	protected SimpleImage m_image;
	
	/// <summary>
	/// Created only for active items and dropped in DeInit, so activeItem returns null for inactive
	/// or deinitialised items.
	/// </summary>
	private ActiveItem m_activeItem_dummy_do_not_use_it;
	private LevelItem m_levelItem;
	protected bool m_highlighed;
	protected bool m_needHighlight;
	private bool m_alive = true;
	
	// center of item
	protected Vector2 m_centerPoint;

	// audio source
	protected AudioSource m_audioSource;

	// unscalled params
	protected Vector2 m_pos;
	protected Vector2 m_size;
	protected bool m_sizeOriginal;

	/// <summary>
	/// A one-time depth offset that the next Draw uses and then sets back to zero.
	/// </summary>
	private int m_depthDelta;
	
	public KitchenItem()
	{
	}	

	// from string, we move params from model of object to parameters	
	public virtual void Init(Vector2 position,Vector2 size, int depth, bool isactive, bool sizeOriginal)
	{
		m_pos = position;
		m_size = size;
		m_sizeOriginal = sizeOriginal;

		m_screenRect = new ScreenRect(position,size,sizeOriginal);
		m_screenRect.ConvertToScreen();
		
		if(isactive)
		{
			m_activeItem_dummy_do_not_use_it = new ActiveItem(this,m_screenRect);
			m_active = true;		
		}
		
		m_depth = depth;
		
		Singleton<KitchenManager>.Instance().RegisterItem(this);
		
		UpdatePosSize();
		
		LevelItem protoItem = Singleton<SceneHelper>.Instance().GetProtoLevelItem();
		// Each item gets its own clone of the scene prototype, and drawing and sound are both
		// driven through it.
		m_levelItem = Object.Instantiate(protoItem) as LevelItem;
		m_levelItem.OnDraw = Draw;
		
		// add sound source
		m_audioSource = m_levelItem.GetSoundSource();
		Singleton<SoundManager>.Instance().RegisterSound(m_audioSource,false);
		
		// center point for rotation
		m_centerPoint = new Vector2(m_screenRect.resultRect.x+m_screenRect.resultRect.width/2.0f,m_screenRect.resultRect.y+m_screenRect.resultRect.height/2.0f);
	}

	public virtual void Init(Vector2 position,Vector2 size, int depth, bool isactive)
	{
		Init(position,size, depth, isactive,true);
	}

	public virtual void Reset()
	{
		// Rebuilding from m_pos and m_size drops any move made through the position or size
		// setters since Init.
		m_screenRect = new ScreenRect(m_pos,m_size,m_sizeOriginal);
		m_screenRect.ConvertToScreen();
		
		if(m_active)
		{
			// The existing ActiveItem is kept, and only its collision rect is pointed at the new
			// screen rect.
			m_activeItem_dummy_do_not_use_it.SetCollisionRect(m_screenRect);
		}

		UpdatePosSize();

		// center point for rotation
		m_centerPoint = new Vector2(m_screenRect.resultRect.x+m_screenRect.resultRect.width/2.0f,m_screenRect.resultRect.y+m_screenRect.resultRect.height/2.0f);
	}
	
	public virtual void DeInit()
	{
		Singleton<KitchenManager>.Instance().DeregisterItem(this);
		Singleton<SoundManager>.Instance().DeregisterSound(m_audioSource,false);
		
		if(IsActive())
		{	
			m_activeItem_dummy_do_not_use_it = null;
			m_active = false;
        }
		
		if(m_levelItem != null)
		{
			Object.Destroy(m_levelItem.gameObject);
		}

		// After DeInit, IsAlive returns false, so holders of a reference can tell the item is
		// gone.
		m_alive=false;
	}

	public Rect GetRect()
	{
		return m_screenRect.resultRect;
	}

	public virtual void Tick(float delta)
	{
		// Highlight requests made since the last tick become visible now and are then cleared.
		m_highlighed = m_needHighlight;
		m_needHighlight = false;
	}

	protected void SetDepthDelta(int delta)
	{
		m_depthDelta = delta;
	}

	public virtual void Draw()
	{	
		if(!m_needDraw)
			return;

		GUI.depth = m_depth-m_depthDelta;
		// The offset applies to this one draw only.
		m_depthDelta =0;
		if((m_image!=null) && m_image.HasImage())
		{
      if(m_highlighed)
			{
        // A highlighted item draws 1.2 times larger around m_centerPoint.
        m_image.Draw(m_screenRect.resultRect,0.0f, 1.2f,m_centerPoint);
      }
      else
      {
			  m_image.Draw(m_screenRect.resultRect);
      }
		}
		
		if(IsActive() && SingletonGameObject<MainManager>.Instance().IsCollisionDraw()) //for testing active objects
			m_activeItem_dummy_do_not_use_it.Draw();
	}

	#region Properties
	public Vector2 position
	{
		get{ return m_screenRect.position;}
		// The setters reconvert to screen space at once but leave m_pos and m_size unchanged.
		set{ m_screenRect.position = value; UpdatePosSize();}
	}
	
	public Vector2 size
	{
		get{ return m_screenRect.size;}	
		set{ m_screenRect.size = value; UpdatePosSize();}
	}
	
	public int depth
	{
		get{ return m_depth;}
		set{ m_depth = value;}
	}
	
	public SimpleImage image
	{
		get{ return m_image;}
		set{ m_image = value;}
	}
	
	public ActiveItem activeItem
	{
		get{ return m_activeItem_dummy_do_not_use_it;}
	}
	#endregion
	
	public void UpdatePosSize()
	{
		m_screenRect.ConvertToScreen();
	}
	
	public bool IsActive()
	{
		return m_active;	
	}

	public bool IsAlive()
	{
		return m_alive;	
	}
	
	public void SetActive()
	{
		// Every call creates a fresh ActiveItem and replaces the previous one.
		m_activeItem_dummy_do_not_use_it = new ActiveItem(this,m_screenRect);
		m_active = true;
	}

	public virtual string GetId()
	{
		return string.Empty;
	}
}
