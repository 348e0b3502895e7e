/*
 * Combines normal and active images with a ButtonArea that tracks the pointer. Tick polls the
 * area, marks the button active whenever the area is not Normal, and returns true with a click
 * sound on Pressed. Draw shows the image that matches the state. SetVisible controls both drawing
 * and input. SetEnabled only gates Tick, so a disabled button still draws. DeInit detaches both
 * images from resolution-change events.
 */
using UnityEngine;

[System.Serializable]
public class SimpleButton
{
	[SerializeField]
	protected	SimpleImage		m_normal	= new SimpleImage();
	[SerializeField]
	protected 	SimpleImage		m_active	= new SimpleImage();
	[SerializeField]
	protected 	ButtonArea		m_buttonArea			= new ButtonArea();
	[SerializeField]
	protected	AudioClip		m_clickSound;
	protected 	AudioSource		m_audioSource;
	protected 	bool			m_state;		
	protected 	bool			m_visible		= true;
	protected 	bool			m_enabled		= true;
	
	public virtual void Init(TextureAtlas atlas, AudioSource source)
	{
		m_normal.Init(atlas);
		m_active.Init(atlas);
		
		m_buttonArea.Init();
		
		m_audioSource = source;
	}
	
	/// <summary>
	/// Variant for images that are not from an atlas: each image uses its own texture.
	/// </summary>
	public virtual void Init(AudioSource source)
	{
		m_normal.Init();
		m_active.Init();
		
		m_buttonArea.Init();
		
		m_audioSource = source;
	}
	
	public void DeInit()
	{
		m_normal.DeInit();
		m_active.DeInit();
	}
	
	public virtual bool Tick(float delta)
	{
		// A hidden or disabled button returns false and keeps its last m_state, so it can stay
		// drawn as active.
		if(m_visible == true && m_enabled == true)
		{
			m_buttonArea.Tick();
			
			if(m_buttonArea.GetState() == ButtonArea.State.Normal)
			{
				m_state = false;
			}
			else
			{
				m_state = true;
			}
			
			var pressed = m_buttonArea.GetState() == ButtonArea.State.Pressed;
			
			if(pressed == true && m_audioSource != null)
			{
				// The shared AudioSource's clip is replaced on each press, so another user of the
				// source also loses its clip.
				m_audioSource.clip	= m_clickSound;
				m_audioSource.Play();
			}
			
			return pressed;
		}
		
		return false;
	}
	
	public void ReCalcAreaRect()
	{
		m_buttonArea.ReCalcAreaRect();
	}
	
	public void SetVisible(bool visible)
	{
		m_visible = visible;
		m_enabled = visible;
	}
	
	public void SetEnabled(bool enabled)
	{
		m_enabled = enabled;
	}
	
	public Rect GetRect()
	{
		return m_buttonArea.GetAreaRect();
	}
	
	public void SetRect(Rect rect)
	{
		m_buttonArea.SetAreaRect(rect);
	}
	
	public void SetNormalImage(SimpleImage image)
	{
		m_normal	= image;
	}
	
	public void SetActiveImage(SimpleImage image)
	{
		m_active	= image;
	}
	
	public SimpleImage GetNormalImage()
	{
		return	m_normal;
	}
	
	public SimpleImage GetActiveImage()
	{
		return	m_active;
	}
	
	/// <summary>
	/// Virtual so RadioButton-style groups can force the look. The next enabled Tick overwrites it
	/// from the area.
	/// </summary>
	public virtual void SetState(bool state)
	{
		m_state = state;
	}

	public virtual void Draw()
	{
		if(!m_visible)
		{
			return;
		}
		
		if(m_state == false)
		{
			m_normal.Draw();
		}
		else
		{
			m_active.Draw();
		}
		
		// In config mode the hit area is drawn over the image.
		if(IsConfig())
		{
			m_buttonArea.Draw();	
		}
	}
	
	public bool IsConfig()
	{
		return m_buttonArea.IsConfig();
	}
	
	public void SetManualDestroy()
	{
		m_normal.IsManualDestroy 	= true;
		m_active.IsManualDestroy 	= true;
	}
}
