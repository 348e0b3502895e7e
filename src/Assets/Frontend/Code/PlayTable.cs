/*
 * Bundles the widgets of one play table entry: a main button plus inactive and enabled images,
 * labels and minigame buttons that callers fetch through the getters. The button reports presses
 * only while the caller says the table is active. Draw renders it in three looks: plain when
 * current, dimmed by m_activeBlackout when active, and dimmed by m_inactiveBlackout otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayTable
{
	[SerializeField]
	private SimpleButton m_button;

	[SerializeField]
	private SimpleImage m_inactiveButton;

	[SerializeField]
	private SimpleImage m_enabledButton;

	[SerializeField]
	private Label m_inactiveText;

	[SerializeField]
	private Label m_activeText;

	[SerializeField]
	private DynamicButton m_minigameButton;

	[SerializeField]
	private DynamicButton m_activeMinigameButton;

	/// <summary>
	/// Multiplier for the red, green and blue channels of GUI.color, so 0.5 draws at half
	/// brightness; alpha stays at 1.
	/// </summary>
	[SerializeField]
	private float m_inactiveBlackout;

	[SerializeField]
	private float m_activeBlackout;

	public void Init(TextureAtlas atlas)
	{
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_button.Init(atlas, frontendEffectSource);
		m_inactiveText.Init();
		m_activeText.Init();
		m_inactiveButton.Init(atlas);
		m_enabledButton.Init(atlas);
		m_minigameButton.Init(atlas, frontendEffectSource);
		m_activeMinigameButton.Init(atlas, frontendEffectSource);
		m_activeMinigameButton.SetType(pressed: true);
	}

	public bool Tick(float delta, bool active)
	{
		if (active)
		{
			return m_button.Tick(delta);
		}
		return false;
	}

	public void Draw(bool active, bool current)
	{
		if (current)
		{
			m_button.Draw();
		}
		else if (active)
		{
			Color color = GUI.color;
			GUI.color = new Color(m_activeBlackout, m_activeBlackout, m_activeBlackout, 1f);
			m_button.Draw();
			// GUI.color is restored so later GUI drawing is not tinted.
			GUI.color = color;
		}
		else
		{
			Color color = GUI.color;
			GUI.color = new Color(m_inactiveBlackout, m_inactiveBlackout, m_inactiveBlackout, 1f);
			m_button.Draw();
			GUI.color = color;
		}
	}

	public SimpleImage GetInactiveImage()
	{
		return m_inactiveButton;
	}

	public SimpleImage GetButtonImage()
	{
		return m_enabledButton;
	}

	public Label GetInactiveLabel()
	{
		return m_inactiveText;
	}

	public Label GetActiveLabel()
	{
		return m_activeText;
	}

	public DynamicButton GetMinigameButton()
	{
		return m_minigameButton;
	}

	public DynamicButton GetActiveMinigameButton()
	{
		return m_activeMinigameButton;
	}

	public Rect GetButtonPosition()
	{
		return m_button.GetRect();
	}
}
