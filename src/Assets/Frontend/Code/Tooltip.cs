/*
 * Fades a titled text box in while its pointer area is not inactive, and out once the area becomes
 * inactive. Entering starts an m_appearDelay wait, after which opacity rises by m_appearSpeed per
 * second. Leaving lowers opacity twice as fast. With the defaults, the box appears after 1 second,
 * fades in over about a third of a second and fades out over about a sixth.
 */
using System;
using UnityEngine;

[Serializable]
public class Tooltip
{
	[SerializeField]
	private SimpleImage m_background;

	[SerializeField]
	private Label m_title;

	[SerializeField]
	private Label m_text;

	[SerializeField]
	private ButtonArea m_activeArea;

	[SerializeField]
	private float m_appearDelay = 1f;

	[SerializeField]
	private float m_appearSpeed = 3f;

	private bool m_active;

	private float m_curOpacity;

	private float m_curTime;

	private bool m_appearing;

	private bool m_hiding;

	public void Init(TextureAtlas atlas)
	{
		m_title.Init();
		m_text.Init();
		m_background.Init(atlas);
		Rect rect = m_text.GetRect();
		// The background is the text rectangle widened by 1% of the screen width on each side and
		// extended downward by 1% of the screen height.
		rect.x -= 0.01f * Screen.width;
		rect.width += 0.02f * Screen.width;
		rect.height += 0.01f * Screen.height;
		m_background.SetRect(rect);
		m_activeArea.Init();
	}

	public void Tick(float delta)
	{
		m_activeArea.Tick();
		if (m_activeArea.GetState() == ButtonArea.State.Inactive)
		{
			if (m_active)
			{
				m_hiding = true;
				m_appearing = false;
			}
			m_active = false;
		}
		else
		{
			if (!m_active)
			{
				m_appearing = true;
				m_hiding = false;
				m_curTime = m_appearDelay;
			}
			m_active = true;
		}
		if (m_appearing)
		{
			if (m_curTime > 0f)
			{
				m_curTime -= delta;
			}
			else
			{
				m_curOpacity += m_appearSpeed * delta;
				if (m_curOpacity >= 1f)
				{
					m_curOpacity = 1f;
					m_appearing = false;
				}
			}
		}
		else if (m_hiding)
		{
			m_curOpacity -= m_appearSpeed * delta * 2f;
			if (m_curOpacity <= 0f)
			{
				m_curOpacity = 0f;
				m_hiding = false;
			}
		}
	}

	public void Draw()
	{
		if (m_active || m_hiding)
		{
			Color color = GUI.color;
			float a = color.a;
			color.a = m_curOpacity;
			GUI.color = color;
			m_background.Draw();
			m_title.Draw();
			m_text.Draw();
			color.a = a;
			GUI.color = color;
		}
	}
}
