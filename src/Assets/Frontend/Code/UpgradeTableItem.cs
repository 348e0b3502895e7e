/*
 * Draws one upgrade row for the current location: the icon, the star image for the upgrade's
 * grade, and a background. Below grade 3 that background carries the upgrade cost; from grade 3
 * on, a second background replaces it. Init turns the stored fractional positions into pixels
 * relative to a frame. Draw paints inside a GUI group placed at the row position, so those pixels
 * act as offsets within the row.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradeTableItem
{
	[SerializeField]
	private SimpleImage m_background;

	[SerializeField]
	private Vector2 m_iconOffset;

	/// <summary>
	/// Indexed by grade, so four images cover grades 0 to 3.
	/// </summary>
	[SerializeField]
	private SimpleImage[] m_stars = new SimpleImage[4];

	[SerializeField]
	private SimpleImage m_background2;

	[SerializeField]
	private Label m_price;

	private Vector2 m_realIconOffset;

	public void Init(TextureAtlas atlas, Rect frame)
	{
		m_background.Init(atlas);
		Rect rect = m_background.GetRect();
		// A position of 0.5 in a 200-pixel-wide frame gives x 100.
		rect.x = m_background.GetPosition().x * frame.width;
		rect.y = m_background.GetPosition().y * frame.height;
		m_background.SetRect(rect);
		m_background2.Init(atlas);
		rect = m_background2.GetRect();
		rect.x = m_background2.GetPosition().x * frame.width;
		rect.y = m_background2.GetPosition().y * frame.height;
		m_background2.SetRect(rect);
		foreach (SimpleImage simpleImage in m_stars)
		{
			simpleImage.Init(atlas);
			rect = simpleImage.GetRect();
			rect.x = simpleImage.GetPosition().x * frame.width;
			rect.y = simpleImage.GetPosition().y * frame.height;
			simpleImage.SetRect(rect);
		}
		m_price.Init();
		rect = m_price.GetRect();
		rect.x = m_price.GetPosition().x * frame.width;
		rect.y = m_price.GetPosition().y * frame.height;
		m_price.SetRect(rect);
		m_realIconOffset.x = m_iconOffset.x * frame.width;
		m_realIconOffset.y = m_iconOffset.y * frame.height;
	}

	public void Tick(float delta)
	{
	}

	public void Draw(Rect position, int n)
	{
		UpgradesManager upgradesManager = SingletonGameObject<UpgradesManager>.Instance();
		int currentLocation = SingletonGameObject<MainManager>.Instance().GetCurrentLocation();
		int grade = upgradesManager.GetGrade(currentLocation, n);
		// The icon comes from UpgradesManager, and its rectangle is moved to this row's offset on
		// every draw.
		SimpleImage icon = upgradesManager.GetIcon(currentLocation, n);
		Rect rect = icon.GetRect();
		rect.x = m_realIconOffset.x;
		rect.y = m_realIconOffset.y;
		icon.SetRect(rect);
		GUI.BeginGroup(position);
		if (grade < 3)
		{
			int upgradeCost = upgradesManager.GetUpgradeCost(currentLocation, n);
			m_background.Draw();
			m_price.SetText(upgradeCost.ToString());
			m_price.Draw();
		}
		else
		{
			m_background2.Draw();
		}
		m_stars[grade].Draw();
		icon.Draw();
		GUI.EndGroup();
	}
}
