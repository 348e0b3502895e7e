/*
 * Puts two text labels on top of a SimpleButton. The normal label is drawn while m_state is false
 * and the active label while it is true. Each setter writes both labels together, so they stay in
 * step.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonWithText : SimpleButton
{
	[SerializeField]protected Label m_normalText=new Label();
	[SerializeField]protected Label m_activeText=new Label();
	public override void Init(TextureAtlas atlas, AudioSource source)
	{
		base.Init(atlas, source);
		m_normalText.Init();
		m_activeText.Init();
		// A zero-width normal label counts as having no rect of its own; only then are both labels
		// centred over the button area.
		if(m_normalText.GetRect().width==0)
		{
			m_normalText.SetAlignement(TextAnchor.MiddleCenter);
			m_activeText.SetAlignement(TextAnchor.MiddleCenter);
			m_normalText.SetRect(m_buttonArea.GetAreaRect());
			m_activeText.SetRect(m_buttonArea.GetAreaRect());
		}
	}
	/// <summary>
	/// Unlike the atlas overload, this one always centres both labels on the button area and
	/// replaces any rect they already had.
	/// </summary>
	public override void Init(AudioSource source)
	{
		base.Init(source);
		m_normalText.Init();
		m_activeText.Init();
		m_normalText.SetAlignement(TextAnchor.MiddleCenter);
		m_activeText.SetAlignement(TextAnchor.MiddleCenter);
		m_normalText.SetRect(m_buttonArea.GetAreaRect());
		m_activeText.SetRect(m_buttonArea.GetAreaRect());
	}
	public void SetText(string text)
	{
		m_normalText.SetText(text);
		m_activeText.SetText(text);
	}
	public void SetLabelRect(Rect rect)
	{
		m_normalText.SetRect(rect);
		m_activeText.SetRect(rect);
	}
	public void ReCalcLabelRect()
	{
		m_normalText.RecalcRect();
		m_activeText.RecalcRect();
	}
	public void SetDefaultText()
	{
		m_normalText.SetDefaultText();
		m_activeText.SetDefaultText();
	}
	public override void Draw()
	{
		if(!m_visible)
		{
			return;
		}
		base.Draw();
		if(!m_state)
		{
			m_normalText.Draw();
		}
		else
		{
			m_activeText.Draw();
		}
	}
	public void SetNormalLabel(Label label)
	{
		m_normalText=label;
	}
	public void SetActiveLabel(Label label)
	{
		m_activeText=label;
	}
}
