/*
 * Keeps a set of DynamicButtons in which only the button at m_current shows as selected. Tick
 * polls every button each frame and records the last one pressed in index order. It then sets each
 * button's state from m_current.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RadioButton
{
	[SerializeField]
	private	List<DynamicButton>	m_buttons	= new List<DynamicButton>();
	private	int					m_current;

	public void Init(TextureAtlas atlas, AudioSource source)
	{
		foreach(var button in m_buttons)
		{
			button.Init(atlas, source);
		}
	}

	public bool Tick(float delta)
	{
		bool result = false;
	
		for(int i = 0; i < m_buttons.Count; i++)
		{
			if(m_buttons[i].Tick(delta) == true)
			{
				m_current = i;
				result = true;
			}
			
			m_buttons[i].SetState(m_current == i);
		}
		
		return result;
	}

	public void Draw()
	{
		foreach(var button in m_buttons)
		{
			button.Draw();
		}
	}

	public int GetCurrentState()
	{
		return m_current;
	}

	public void SetCurrentState(int current)
	{
		// Only the chosen button is switched on here. The others are updated on the next Tick.
		m_buttons[current].SetState(true);
		m_current = current;
	}
}
