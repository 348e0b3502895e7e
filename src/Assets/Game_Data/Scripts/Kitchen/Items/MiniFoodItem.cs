/*
 * A tappable food icon for a mini-game. A tap reports the item's ID and screen rect to
 * MiniGameManager, and a rejected tap starts a short blink that Tick advances and Draw renders as
 * a tint.
 */
using UnityEngine;

public class MiniFoodItem : KitchenItem
{
	private string m_id;
	private float m_curTime;
	private bool m_blinking;
	private int m_blinkCount;
	private float m_blinkTime = 0.3f;
	private float m_curColor = 1.0f;
	
	public MiniFoodItem()
	{
	}
	
	public void Init(string id, Vector2 position, SimpleImage im, bool isActive)
	{
		base.Init(position, im.GetOriginalSize(), 70, isActive, true);
		m_id = id;
		image = im;
		// Inactive items get no touch handler and are only drawn.
		if (isActive)
		{
			activeItem.isDraggable = false;
			activeItem.OnTouch = new ActiveItem.Delegate(OnTouch);
		}
	}
	
	private void OnTouch()
	{
		// A false result means the tap was rejected, so the blink restarts from full colour and a
		// zero cycle count.
		if (!Singleton<MiniGameManager>.Instance().OnTouchItem(m_id, m_screenRect.resultRect))
		{
			m_curTime = 0.0f;
			m_curColor = 1.0f;
			m_blinkCount = 0;
			m_blinking = true;
		}
	}
	
	public override void Tick(float delta)
	{
		if (m_blinking)
		{
			m_curTime += delta;
			// One blink cycle lasts 2 × 0.3 = 0.6 s. The count goes 1, 2, 3 and blinking stops
			// when it passes 2, so the effect runs three cycles, about 1.8 s.
			if (m_curTime >= m_blinkTime * 2.0f)
			{
				m_curTime = 0.0f;
				m_blinkCount++;
				if (m_blinkCount > 2)
				{
					m_blinking = false;
				}
			}
			
			// Within a cycle the value falls linearly from 1 to 0 over the first 0.3 s and rises
			// back to 1 over the second; for example, 0.15 s gives 0.5 and 0.45 s also gives 0.5.
			if (m_curTime > m_blinkTime)
			{
				m_curColor = ((m_curTime - m_blinkTime) / m_blinkTime);
			}
			else
			{
				m_curColor = 1.0f - (m_curTime / m_blinkTime);
			}
		}
	}
	
	public override void Draw()
	{
		GUI.depth = m_depth;
		if (m_blinking)
		{
			Color oldColor = GUI.color;
			// Red is kept while green and blue follow m_curColor, so the image pulses toward red;
			// the previous GUI colour is restored so later draws are not tinted.
			GUI.color = new Color(oldColor.r, m_curColor, m_curColor, 1.0f);
			m_image.Draw(m_screenRect.resultRect);
			GUI.color = oldColor;
		}
		else
		{
			m_image.Draw(m_screenRect.resultRect);
		}
	}
	
	public void UpdatePosition(Vector2 pos)
	{
		position = pos;
		// The touch rect is moved to match the new screen position after position is assigned.
		activeItem.SetResultPos(m_screenRect.resultPos);
	}
	
	public override string GetId()
	{
		return m_id;
	}
}
