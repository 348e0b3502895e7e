/*
 * Draws a profit bar that is split at m_border. Profit from zero to the goal fills the bar up to
 * m_border, and profit from the goal to the star goal fills the rest. Tick works out the fill
 * fraction from ProgressManager and advances both effects. Draw then crops the full-width bar
 * image to that fraction. The goal and star-goal effects both play through the one audio source,
 * so the later call replaces the clip.
 */
using System;
using UnityEngine;

/// <summary>
/// Progress bar for ingame Hud. Contains two progress values: current and 
/// goal. From 0 to goal value progress bar has special colors(not on icon).
/// </summary>
[Serializable]
public class IngameProgressBar {
	[SerializeField]
	private SimpleImage m_background;
	[SerializeField]
	private HudAnimation m_starEffect;
	[SerializeField]
	private HudAnimation m_goalEffect;
	[SerializeField]
	private SimpleImage m_mark;
	[SerializeField]
	private SimpleImage m_bar;
	[SerializeField]
	private SimpleImage m_star;
	[SerializeField]
	private TextureAtlas m_effectAtlas;
	[SerializeField]
	private TextureAtlas m_goalEffectAtlas;
	[SerializeField]
	private AudioClip m_goalSound;
	[SerializeField]
	private AudioClip m_starGoalSound;
	[SerializeField]
	private AudioSource m_source;
	private float m_progress = 1.0f;
    [SerializeField]
    private float m_border = 0.67f;

	public void Init(TextureAtlas atlas) {
		m_background.Init(atlas);
		m_bar.Init(atlas);
		m_star.Init(atlas);
		m_mark.Init(atlas);
		Rect pos = m_mark.GetRect();
		// Centres the mark at the fraction 1/(1 + coef/100) of the bar width. For example, a coef
		// of 50 gives 1/1.5, so the mark sits about two thirds of the way along.
		pos.x = m_bar.GetRect().x + m_bar.GetRect().width * (1.0f / (1 + SingletonGameObject<GameManager>.Instance().GetStarGoalCoef() /100.0f)) - pos.width / 2.0f;
		m_mark.SetRect(pos);
		Singleton<SoundManager>.Instance().RegisterSound(m_source, false);
		m_effectAtlas.Init();
        m_goalEffectAtlas.Init();
		m_starEffect.Init(m_effectAtlas);
        m_goalEffect.Init(m_goalEffectAtlas);
	}

	public void DeInit() {
		Singleton<SoundManager>.Instance().DeregisterSound(m_source, false);
	}

	public void Tick(float delta) {
		float curProfit = Singleton<ProgressManager>.Instance().GetProfit();
		float starProfit = Singleton<ProgressManager>.Instance().GetStarGoal();
		float goalProfit = Singleton<ProgressManager>.Instance().GetGoal();
		// Example with m_border 0.67, goal 100 and star goal 150: a profit of 50 gives 0.67*0.5 =
		// 0.335. A profit of 125 gives 0.5*0.33 + 0.67 = 0.835. The clamp then keeps profit above
		// the star goal at 1.
		if (curProfit < goalProfit) {
			m_progress = m_border * (curProfit / goalProfit);
		} else {
			m_progress = (curProfit - goalProfit) / (starProfit - goalProfit) * (1.0f - m_border) + m_border;
		}
		m_progress = Mathf.Clamp(m_progress, 0.0f, 1.0f);
        m_starEffect.Tick(delta);
        m_goalEffect.Tick(delta);
	}

	public void Draw() {
		m_background.Draw();
		Rect pos = m_bar.GetRect();
		pos.width *= m_progress;
		// The group has the shortened width. Drawing the image at full width from the group origin
		// therefore crops it instead of stretching it.
		GUI.BeginGroup(pos);
		pos.x = 0.0f;
		pos.y = 0.0f;
		pos.width = m_bar.GetRect().width;
		m_bar.Draw(pos);
		GUI.EndGroup();
		if (Singleton<ProgressManager>.Instance().IsGoalAchieved()) {
			m_goalEffect.Draw();
		}
        if (Singleton<ProgressManager>.Instance().IsStarGoalAchieved()) {
            m_star.Draw();
            m_starEffect.Draw();
        }
		m_mark.Draw();
	}

	public void OnGoalAchived() {
		m_goalEffect.Play();
		m_source.clip = m_goalSound;
		m_source.Play();
	}

	public void OnStarGoalAchived() {
		m_starEffect.Play();
		m_source.clip = m_starGoalSound;
		m_source.Play();
	}
}
