/*
 * Adds a hover animation to the text button. Entering the area plays a hover sound and scales the
 * button about its centre. A Pressed tick plays the click sound and makes Tick return true. m_type
 * chooses the shape of the animation: false gives a quick grow-and-shrink pulse, and true keeps
 * the button enlarged while it is hovered and shrinks it after the pointer leaves. Draw wraps the
 * base drawing in a GUI scale around the button centre.
 */
using System;
using UnityEngine;

[Serializable]
public class DynamicButton : ButtonWithText
{
	[SerializeField]private AudioClip m_onHoverSound;
	private bool m_type;
	private float m_forwardTime=0.05f;
	private float m_backTime=0.1f;
	[SerializeField]private float m_maxScale=0.08f;
	private float m_curTime=0.0f;
	private float m_curScale=1.0f;
	private Vector2 m_scale=new Vector2();
	private Vector2 m_pivotPoint;
	enum State
	{
		Normal,
		Forward,
		Active,
		Back,
	}
	private State m_curState=State.Normal;
	/// <summary>
	/// Holds the area state from the previous tick and is written after the switch; comparing it
	/// with the fresh state detects the Normal to Hover edge that starts the animation.
	/// </summary>
	ButtonArea.State m_curButtonState;
	public override bool Tick(float delta)
	{
		if(m_visible && m_enabled)
		{
			m_buttonArea.Tick();
			if(m_curButtonState==ButtonArea.State.Normal)
			{
				if(m_buttonArea.GetState()==ButtonArea.State.Hover)
				{
					m_curTime=0.0f;
					m_curState=State.Forward;
					m_state=true;
					if(m_audioSource!=null)
					{
						m_audioSource.clip=m_onHoverSound;
						m_audioSource.Play();
					}
				}
			}
			switch(m_curState)
			{
			case State.Forward:
				m_curTime+=delta;
				// Grows linearly to 1+m_maxScale. With 0.08 and m_forwardTime 0.05, a 0.02 s tick
				// gives 1.032, the next gives 1.064, and the third clamps to 1.08.
				m_curScale=1.0f+m_maxScale*Mathf.Clamp01(m_curTime/m_forwardTime);
				if(m_curTime>=m_forwardTime)
				{
					if(m_type==false)
					{
						m_curState=State.Back;
					}
					else
					{
						m_curState=State.Active;
					}
					m_curTime=0.0f;
				}
				break;
			case State.Active:
				if(m_buttonArea.GetState()==ButtonArea.State.Normal)
				{
					if(m_type)
					{
						m_curState=State.Back;
					}
					else
					{
						m_curState=State.Normal;
					}
					m_state=false;
				}
				break;
			case State.Back:
				m_state=true;
				m_curTime+=delta;
				// Shrinks from 1+m_maxScale back toward 1 over m_backTime. The ratio is not
				// clamped, so a tick that overshoots lands slightly below 1, e.g. 0.984 at 0.12 s
				// of 0.1.
				m_curScale=1.0f+m_maxScale*(1.0f-m_curTime/m_backTime);
				if(m_curTime>=m_backTime)
				{
					if(m_buttonArea.GetState()==ButtonArea.State.Hover)
					{
						m_curState=State.Active;
					}
					else
					{
						m_curState=State.Normal;
						m_state=false;
					}
				}
				break;
			}
			m_curButtonState=m_buttonArea.GetState();
			if(m_curButtonState==ButtonArea.State.Pressed)
			{
				if(m_audioSource!=null)
				{
					m_audioSource.clip=m_clickSound;
					m_audioSource.Play();
				}
				return true;
			}
		}
		return false;
	}
	public override void Draw()
	{
		if(!m_visible)
		{
			return;
		}
		if(m_curState!=State.Normal)
		{
			Rect rect=m_buttonArea.GetAreaRect();
			m_pivotPoint.Set(rect.x+rect.width/2,rect.y+rect.height/2);
			m_scale.Set(m_curScale,m_curScale);
			GUIUtility.ScaleAroundPivot(m_scale,m_pivotPoint);
		}
		base.Draw();
		if(m_curState!=State.Normal)
		{
			Rect rect=m_buttonArea.GetAreaRect();
			m_pivotPoint.Set(rect.x+rect.width/2,rect.y+rect.height/2);
			// The inverse scale about the same pivot undoes the first ScaleAroundPivot, so GUI
			// drawing after this button is unscaled.
			m_scale.Set(1.0f/m_curScale,1.0f/m_curScale);
			GUIUtility.ScaleAroundPivot(m_scale,m_pivotPoint);
		}
	}
	public override void SetState(bool active)
	{
		m_state=active;
	}
	public void SetSettings(float forwardTime,float backTime, float scale)
	{
		m_forwardTime=forwardTime;
		m_backTime=backTime;
		m_maxScale=scale;
	}
	public void SetType(bool pressed)
	{
		m_type=pressed;
	}
	public float GetCurrentScale()
	{
		return m_curScale;
	}
	public Vector2 GetCentralPoint()
	{
		return m_pivotPoint;
	}
	public void SetSounds(AudioClip hover,AudioClip click,AudioSource source)
	{
		m_onHoverSound=hover;
		m_clickSound=click;
		m_audioSource=source;
	}
}
