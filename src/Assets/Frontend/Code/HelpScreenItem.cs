/*
 * Represents one help-screen scroll entry that holds two help topics, each with a name, a
 * description and an optional image. The name and description labels are shared with other items,
 * so Draw sets their text, rectangle and alignment again before each use. The first description is
 * always upper-left aligned, and the second uses the alignment set through SetAlignement.
 */
using System;
using UnityEngine;

public class HelpScreenItem : IScrollListItem
{
	[Serializable]
	public class HelpItemPositions
	{
		[SerializeField]
		public Rect m_namePos1;

		[SerializeField]
		public Rect m_namePos2;

		[SerializeField]
		public Rect m_descPos1;

		[SerializeField]
		public Rect m_descPos2;

		[SerializeField]
		public Rect m_imagePosition1;

		[SerializeField]
		public Rect m_imagePosition2;
	}

	private Label m_nameLabel;

	private Label m_descLabel;

	private string m_text1;

	private string m_helpName1;

	private Texture2D m_image1;

	private string m_text2;

	private string m_helpName2;

	private Texture2D m_image2;

	private TextAnchor m_alignement;

	/// <summary>
	/// Fixed rectangles for both topics, used as given in GUI coordinates.
	/// </summary>
	private HelpItemPositions m_positions;

	public HelpScreenItem(Label descLabel, Label nameLabel, Texture2D image1, Texture2D image2, HelpItemPositions pos)
	{
		m_descLabel = descLabel;
		m_nameLabel = nameLabel;
		m_image1 = image1;
		m_image2 = image2;
		m_positions = pos;
	}

	public void SetText(string text1, string text2, string name1, string name2)
	{
		m_text1 = text1;
		m_helpName1 = name1;
		m_text2 = text2;
		m_helpName2 = name2;
	}

	public void Draw(Rect rect)
	{
		m_descLabel.SetAlignement(TextAnchor.UpperLeft);
		m_descLabel.SetText(m_text1);
		m_descLabel.SetRect(m_positions.m_descPos1);
		m_descLabel.Draw();
		m_nameLabel.SetText(m_helpName1);
		m_nameLabel.SetRect(m_positions.m_namePos1);
		m_nameLabel.Draw();
		// A null image leaves that topic as text only.
		if (m_image1 != null)
		{
			GUI.DrawTexture(m_positions.m_imagePosition1, m_image1);
		}
		m_descLabel.SetAlignement(m_alignement);
		m_descLabel.SetText(m_text2);
		m_descLabel.SetRect(m_positions.m_descPos2);
		m_descLabel.Draw();
		m_nameLabel.SetText(m_helpName2);
		m_nameLabel.SetRect(m_positions.m_namePos2);
		m_nameLabel.Draw();
		if (m_image2 != null)
		{
			GUI.DrawTexture(m_positions.m_imagePosition2, m_image2);
		}
	}

	public void SetAlignement(TextAnchor alignement)
	{
		m_alignement = alignement;
	}
}
