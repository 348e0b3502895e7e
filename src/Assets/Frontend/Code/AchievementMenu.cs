/*
 * Shows the achievement list as a scrolling menu. Init builds one FrontendAchivement row per
 * achievement known to AchievementManager, and all rows share the same description, progress, bar
 * and scoop widgets. Show then refreshes each row's text, progress and scoop image from the
 * current achievement data. Draw and Tick run the list and show the up or down arrow only when the
 * list is not at its first or last item, and each arrow moves the current item by one. Init must
 * run before Show, since Show indexes the rows Init created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementMenu : FrontendPanel
{
	[SerializeField]
	private DynamicButton m_backButton;

	[SerializeField]
	private DynamicButton m_arrowDown;

	[SerializeField]
	private DynamicButton m_arrowUp;

	[SerializeField]
	private ScrollList m_list;

	[SerializeField]
	private Label m_descLabel;

	[SerializeField]
	private Label m_progressLabel;

	[SerializeField]
	private SimpleImage m_scoop;

	[SerializeField]
	private SimpleImage m_scoopAchieved;

	[SerializeField]
	private SimpleImage m_barBackground;

	[SerializeField]
	private SimpleImage m_barLine;

	/// <summary>
	/// Built in Init with one row per achievement. Show indexes it by achievement position, so the
	/// achievement count must not grow past the count seen in Init.
	/// </summary>
	private List<IScrollListItem> m_scrollItems;

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_backButton.Init(atlas, frontendEffectSource);
		int count = SingletonGameObject<AchievementManager>.Instance().GetAchievements().Count;
		m_list.Init(count, atlas);
		m_scrollItems = new List<IScrollListItem>(count);
		m_scoop.Init(atlas);
		Rect rect = m_scoop.GetRect();
		// The widget's stored x position is a fraction of the list frame width, so 0.25 in a
		// 400-pixel frame places it at x 100. The same conversion is repeated for every shared
		// widget below.
		rect.x = m_scoop.GetPosition().x * m_list.GetFrame().width;
		m_scoop.SetRect(rect);
		m_scoopAchieved.Init(atlas);
		rect = m_scoopAchieved.GetRect();
		rect.x = m_scoopAchieved.GetPosition().x * m_list.GetFrame().width;
		m_scoopAchieved.SetRect(rect);
		m_barBackground.Init(atlas);
		rect = m_barBackground.GetRect();
		rect.x = m_barBackground.GetPosition().x * m_list.GetFrame().width;
		m_barBackground.SetRect(rect);
		m_barLine.Init(atlas);
		rect = m_barLine.GetRect();
		rect.x = m_barLine.GetPosition().x * m_list.GetFrame().width;
		m_barLine.SetRect(rect);
		m_descLabel.Init();
		rect = m_descLabel.GetRect();
		rect.x = m_descLabel.GetPosition().x * m_list.GetFrame().width;
		m_descLabel.SetRect(rect);
		m_progressLabel.Init();
		rect = m_progressLabel.GetRect();
		rect.x = m_progressLabel.GetPosition().x * m_list.GetFrame().width;
		m_progressLabel.SetRect(rect);
		for (int i = 0; i < count; i++)
		{
			FrontendAchivement item = new FrontendAchivement(m_descLabel, m_progressLabel, m_barLine, m_barBackground);
			m_scrollItems.Add(item);
		}
		m_arrowDown.Init(atlas, frontendEffectSource);
		m_arrowDown.SetType(pressed: true);
		m_arrowUp.Init(atlas, frontendEffectSource);
		m_arrowUp.SetType(pressed: true);
	}

	public void DeInit()
	{
	}

	public override void Show()
	{
		List<Achievement> achievements = SingletonGameObject<AchievementManager>.Instance().GetAchievements();
		for (int i = 0; i < achievements.Count; i++)
		{
			FrontendAchivement achievementItem = (FrontendAchivement)m_scrollItems[i];
			int goal = achievements[i].GetGoal();
			int current = achievements[i].GetCurrent();
			achievementItem.SetText(achievements[i].GetDesc(), current, goal);
			achievementItem.SetImage((!achievements[i].IsAchieved()) ? m_scoop : m_scoopAchieved);
		}
		m_backButton.SetState(active: false);
	}

	public override void Draw()
	{
		base.Draw();
		m_backButton.Draw();
		m_list.Draw(m_scrollItems);
		if (!m_list.IsTheFirst())
		{
			m_arrowUp.Draw();
		}
		if (!m_list.IsTheLast())
		{
			m_arrowDown.Draw();
		}
	}

	public override FrontendManager.Action Tick(float delta)
	{
		m_list.Tick(delta);
		// Each arrow is ticked only while it is shown, so a press at either end of the list cannot
		// step the current item outside the list.
		if (!m_list.IsTheFirst() && m_arrowUp.Tick(delta))
		{
			m_list.SetCurItem(m_list.GetCurItem() - 1);
		}
		if (!m_list.IsTheLast() && m_arrowDown.Tick(delta))
		{
			m_list.SetCurItem(m_list.GetCurItem() + 1);
		}
		if (m_backButton.Tick(delta))
		{
			return FrontendManager.Action.MainMenu;
		}
		return FrontendManager.Action.Default;
	}
}
