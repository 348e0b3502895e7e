/*
 * Holds one rectangular hit area and turns left-mouse input into a state that button classes read
 * through GetState. Init or ReCalcAreaRect must fill m_area before Tick. Pressed lasts for one
 * tick only, and only follows a release of the button while the state was Active.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonArea
{
	public enum State
	{
		Normal=0,
		Hover,
		Active,
		Pressed,
		Inactive = Normal,
	}
	[SerializeField]private Rect m_position;
	[SerializeField]private bool m_config;
	private Rect m_area=new Rect();
	private State m_curState;
	public void Init()
	{
		m_area=Util.ConvertToScreen(new Vector2(m_position.x,m_position.y),new Vector2(m_position.width,m_position.height));
	}
	public void Tick()
	{
		if(m_config)
		{
			Init();
		}
		if(Input.GetMouseButtonUp(0))
		{
			if(m_curState==State.Active)
			{
				m_curState=State.Pressed;
				return;
			}
		}
		Vector2 mousePos;
		// Input.mousePosition counts y from the screen bottom while GUI rects count from the top,
		// so y is flipped before the Contains test.
		mousePos=new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
		if(m_area.Contains(mousePos))
		{
			m_curState=State.Hover;
			if(Input.GetMouseButton(0))
			{
				m_curState=State.Active;
			}
		}
		else
		{
			m_curState=State.Normal;
		}
	}
	public void Draw()
	{
		GUI.Box(m_area,string.Empty);
	}
	public void ReCalcAreaRect()
	{
		m_area=Util.ConvertToScreen(new Vector2(m_position.x,m_position.y),new Vector2(m_position.width,m_position.height));
	}
	public Rect GetAreaRect()
	{
		return m_area;
	}
	public void SetAreaRect(Rect rect)
	{
		m_area=rect;
	}
	public State GetState()
	{
		return m_curState;
	}
	public bool IsConfig()
	{
		return m_config;
	}
}
