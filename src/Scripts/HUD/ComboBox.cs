/*
 * Works as a toggle: each Pressed tick of the area flips m_state, which picks the drawn label,
 * plays the click sound and makes Tick return true.
 */
using System;
using UnityEngine;

[Serializable]
public class ComboBox : ButtonWithText
{
	public ComboBox ()
	{
	}

	public override bool Tick(float delta)
	{
		if(m_visible && m_enabled)
		{
			m_buttonArea.Tick();
			if(m_buttonArea.GetState()==ButtonArea.State.Pressed)
			{
				m_state=!m_state;
				m_audioSource.clip=m_clickSound;
				m_audioSource.Play();
				return true;
			}
		}
		return false;
	}
	public bool GetState()
	{
		return m_state;
	}
}
