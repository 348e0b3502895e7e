/*
 * A list of equal cells that scrolls along one axis by dragging, the mouse wheel, or a drag in a
 * separate scroll area. Init splits the screen frame into cells whose size is the frame extent
 * divided by m_itemsCount. Each Tick reads input, moves m_curSlidePos (a pixel offset) directly
 * while dragging, and snaps to a cell on release. Otherwise it eases toward m_nextSlidePos with
 * SmoothDamp, clamps, and repositions every cell. Draw paints the scroll thumb and draws each item
 * clipped to its cell inside the frame. Init must run first, then Tick before Draw each frame.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScrollList
{
	[SerializeField]
	private bool		m_horizontal = true;
	[SerializeField]	
	private Rect		m_position;
	[SerializeField]	
	private float		m_distanceBetweenSlides;
	[SerializeField]	
	private float		m_slideSpeed;
	[SerializeField]		
	private float		m_smooth;
	[SerializeField]
	private int			m_itemsCount;
	[SerializeField]	
	private SimpleImage	m_scrollImage;
	[SerializeField]	
	private SimpleImage	m_scrollStaticImage;
	[SerializeField]	
	private Rect		m_skrollArea;
	[SerializeField]
	private float		m_skrollAccelerator = 1.0f;
	
	private List<Rect>	m_rects;
	private Vector2		m_prevMousePos;
	private Vector2		m_prevMousePosForSliding;
	private float		m_curSlidePos;
	private float		m_prevSlidePos;
	private float		m_velocity;
	private float		m_nextSlidePos;
	private Rect		m_frame;
	/// <summary>
	/// Direction of the current drag (+1, -1 or 0), used to bias snapping on release.
	/// </summary>
	private float		m_sign;
	private int			m_curItem 		= -1;
	private bool		m_isSliding;
	private bool		m_isDown;
	private bool		m_needScroll;

	public void Init(int count, TextureAtlas atlas)
	{
		m_curItem = 0;
		m_curSlidePos = m_nextSlidePos = m_prevSlidePos = 0.0f;
		
		m_rects = new List<Rect>();
		
		m_frame = Util.ConvertToScreen(new Vector2(m_position.x, m_position.y), new Vector2(m_position.width, m_position.height));
	
		for (int i = 0; i < count; i++)
		{
			var rect = new Rect();
			
			if(m_horizontal)
			{
				rect.Set(0, 0, m_frame.width / m_itemsCount, m_frame.height);
			}
			else
			{ 
				rect.Set(0, 0, m_frame.width, m_frame.height / m_itemsCount);
			}
			
			m_rects.Add(rect);
		}
		
		m_scrollImage.Init(atlas);
		m_scrollStaticImage.Init(atlas);
	}
	
	public bool IsSliding()
	{
		return m_isSliding;
	}
	
	public int GetCurItem()
	{
		return m_curItem;
	}
	
	public float GetCurOffset()
	{
		return m_curSlidePos;
	}
	
	public void SetCurItem(int i)
	{
		// m_position is a fraction of the screen, so this gives the cell size in pixels. For
		// example, 0.5 of 1920 over 2 items gives 480, and item 3 sits at 1440.
		float width = (m_position.width / m_itemsCount) * Screen.width;
		
		if(!m_horizontal)
		{
			width = (m_position.height / m_itemsCount) * Screen.height;
		}
			
		// Setting both positions makes the list jump with no easing. Out-of-range indices are
		// clamped later in Tick.
		m_nextSlidePos = m_curSlidePos = i * width;
	}
	
	public bool IsTheFirst()
	{
		if(m_curItem == 0)
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsTheLast()
	{
		// True once the last page of m_itemsCount cells is reached. For example, with 10 cells and
		// 3 visible, this is from item 7 on.
		if(m_curItem >= m_rects.Count - m_itemsCount)
		{
			return true;
		}
		
		return false;
	}
	
	public void Tick(float delta)
	{
		UpdateMousePosition();
		
		// Wheel down advances one item and wheel up goes back one.
		if(Input.GetAxis("Mouse ScrollWheel") < 0)
		{
			SetCurItem(m_curItem + 1);
		}
		if(Input.GetAxis("Mouse ScrollWheel") > 0)
		{
			SetCurItem(m_curItem - 1);
		}
		
		var width = (m_position.width / m_itemsCount) * Screen.width;
		
		if(!m_horizontal)
		{
			width = (m_position.height / m_itemsCount) * Screen.height;
		}
		
		if(m_isDown)
		{
			var dist		= 0.0f;
			var middleDist	= 0.0f;
			
			if(m_needScroll)
			{
				// Press y is in GUI space (Screen.height minus mouse y), so this is press y minus
				// current GUI y. Moving the mouse up gives a positive distance.
				dist = m_skrollAccelerator * (m_prevMousePos.y - Screen.height + Input.mousePosition.y);
				// middleDist measures movement since the previous Tick, which stores the mouse
				// position at its end. It acts as the fling on release.
				middleDist = m_skrollAccelerator * (m_prevMousePosForSliding.y - Screen.height + Input.mousePosition.y);
			}
			else
			{
				if(m_horizontal)
				{
					dist = m_prevMousePos.x - Input.mousePosition.x;
					middleDist = m_prevMousePosForSliding.x - Input.mousePosition.x;
				}
				else
				{ 
					dist = m_prevMousePos.y - Screen.height + Input.mousePosition.y;
					middleDist = m_prevMousePosForSliding.y - Screen.height + Input.mousePosition.y;
				}
			}
			
			if(dist != 0)
			{ 
				m_isSliding = true;
				
				if(dist > 0.0f)
				{
					m_sign = 1;
				}
				else if(dist < 0.0f)
				{
					m_sign = -1;
				}
			}
			
			if(m_isSliding)
			{
				if(m_needScroll)
				{
					// The scroll-area drag is subtracted, so it moves the content opposite to a
					// drag on the list itself.
					m_curSlidePos = m_prevSlidePos - dist;
					m_nextSlidePos = m_curSlidePos;
				}
				else
				{ 
					m_curSlidePos = m_prevSlidePos + dist;
					m_nextSlidePos = m_curSlidePos;
				}
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				// The snap target adds fling and pushes half a cell in the drag direction. For
				// example, width 300, position 420, middleDist 10 and speed 3 give 450. Then
				// 450/300 + 0.5 = 2.0 rounds to 2, so the target is 600.
				var resDist		= m_curSlidePos + (middleDist * m_slideSpeed);
				var index		= Mathf.RoundToInt((resDist / width) + (0.5f * m_sign));
				
				m_nextSlidePos 	= index * width;
				m_isDown 		= false;
				m_isSliding 	= false;
				m_needScroll	= false;
				m_sign			= 0;
			}
		}
		else
		{
			if(m_nextSlidePos != m_curSlidePos)
			{
				// Eases at unlimited speed, using delta as the time step. m_smooth is roughly the
				// time to reach the target.
				m_curSlidePos = Mathf.SmoothDamp(m_curSlidePos, m_nextSlidePos, ref m_velocity, m_smooth, float.PositiveInfinity, delta);
				
				if(m_curSlidePos < 0)
				{
					m_curSlidePos = 0;
					m_nextSlidePos = 0;
				}
				else if(m_curSlidePos > (m_rects.Count - 1) * width)
				{
					m_curSlidePos = (m_rects.Count - 1) * width;
					m_nextSlidePos = m_curSlidePos;
				}
			}
		}
		
		if(m_curSlidePos < 0)
		{
			m_curSlidePos = 0;
			m_nextSlidePos = 0;
		}	
		
		// Caps the offset so the last page fills the frame. For example, 10 cells, 3 visible and
		// width 300 give a maximum of 2100.
		if(m_curSlidePos > (m_rects.Count - m_itemsCount) * width)
		{
			m_curSlidePos = (m_rects.Count - m_itemsCount) * width;
			m_nextSlidePos = m_curSlidePos;
		}
		
		m_curItem = Mathf.RoundToInt(m_curSlidePos / width);
			
		if(m_curItem < -1)
		{
			m_curItem = -1;
		}
		
		// Clamps m_curItem to the range -1 through count-2.
		if(m_curItem > m_rects.Count - 2)
		{
			m_curItem = m_rects.Count - 2;
		}
		
		for (int i = 0; i < m_rects.Count; i++)
		{
			var rect	= m_rects[i];
			
			if(m_horizontal)
			{
				// Each cell sits at its index times the cell size, shifted back by the scroll
				// offset.
				rect.x = -m_curSlidePos + (width * i);
			}
			else
			{
				rect.y = -m_curSlidePos + (width * i);
			}
			
			m_rects[i] = rect;
		}
		
		m_prevMousePosForSliding = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
	}

	/// <summary>
	/// items must not outnumber the cells made in Init, since each index is used in m_rects.
	/// </summary>
	public void Draw(List<IScrollListItem> items)
	{
		m_scrollStaticImage.Draw();
		
		var imageR	= m_scrollImage.GetRect();

		if(!m_horizontal && m_rects.Count > m_itemsCount)
		{
			// The thumb moves over the track in proportion to the offset. For example, a 400 px
			// track with a 100 px thumb puts the thumb at the bottom when the offset reaches its
			// maximum. This applies only to vertical lists with more cells than fit. Otherwise the
			// thumb stays at its own rect.
			imageR.y = m_scrollStaticImage.GetRect().y + ((m_scrollStaticImage.GetRect().height - imageR.height) * m_curSlidePos) / ((m_rects.Count - m_itemsCount) * m_rects[0].height);     
		}
        
		m_scrollImage.Draw(imageR);
		
		GUI.BeginGroup(m_frame);
		
		for (int i = 0; i < items.Count; i++)
		{
			GUI.BeginGroup(m_rects[i]);
				items[i].Draw(m_rects[i]);
			GUI.EndGroup();
		}
		
		GUI.EndGroup();
	}
	
	private void UpdateMousePosition()
	{
		// Converts the mouse to GUI space (y downward) to match the Rects.
		var pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		var rect = new Rect(m_position.x * Screen.width, m_position.y 
            * Screen.height, m_position.width * Screen.width, m_position.height 
            * Screen.height);
		var screenRect = Util.ConvertToScreen(m_skrollArea);
		
		// The list area takes precedence over the scroll area. A press records the start point and
		// the current offset, from which the drag is measured.
		if(rect.Contains(pos))
		{
			if(Input.GetMouseButtonDown(0) == true)
			{
				m_prevMousePos = pos;
				m_prevSlidePos = m_curSlidePos;
				m_isDown = true;
			}
		}
		else if(screenRect.Contains(pos))
		{ 
			if(Input.GetMouseButtonDown(0) == true)
			{
				m_prevMousePos = pos;
				m_prevSlidePos = m_curSlidePos;
				m_isDown = true;
				m_needScroll = true;
			}	
		}
	}
	
	public Rect GetFrame()
	{
		return m_frame;
	}
}
