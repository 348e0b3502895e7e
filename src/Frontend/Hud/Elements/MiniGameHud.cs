/*
 * Runs the HUD for a mini-game level: a bar showing the time left, a profit label, a pause button,
 * and clock hands shown only at location 0. It also shows short-lived flying feedback labels and
 * the feedback, smoke and star animations. Init must run first, because it loads every image and
 * animation from the given atlas or from their own atlases. Tick updates the values and advances
 * every effect, and Draw renders them each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Hud for common level. Contains simple progress bar, arrow clock, coins
/// and pause button.
/// </summary>
[Serializable]
public class MiniGameHud {
	[SerializeField]
	private ProgressBar m_progressBar;
	[SerializeField]
	private DynamicButton m_pauseButton;
	[SerializeField]
	private SimpleImage m_coins;
	[SerializeField]
	private Label m_coinsText;
	[SerializeField]
	private SimpleImage m_minuteArrow;
	[SerializeField]
	private SimpleImage m_hourArrow;
	[SerializeField]
	private float m_rotateSpeed;
	[SerializeField]
	private HudAnimation m_feedbackAnimation;
	[SerializeField]
	private HudAnimation[] m_smokeEffects;
	[SerializeField]
	private HudAnimation[] m_starEffects;
	[SerializeField]
	private TextureAtlas m_animationAtlas;
	[SerializeField]
	private TextureAtlas m_smokeAtlas;
	[SerializeField]
	private TextureAtlas m_starAtlas;
	private Rect m_animationPosition;
	[SerializeField]
	private StrokedFont m_feedbackLabel;
	[SerializeField]
	private float m_lifeTime;
	[SerializeField]
	private float m_flySpeed;
	private float m_minuteAngle;
	private float m_hourAngle;

	private List<MoneyEffectItem> m_items = new List<MoneyEffectItem>(3);

	public void Init(TextureAtlas atlas) {
		m_progressBar.Init(atlas);
		m_pauseButton.Init(atlas, SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
		m_coinsText.Init();
		m_coins.Init(atlas);
		m_minuteArrow.Init(atlas);
		m_hourArrow.Init(atlas);
		m_feedbackLabel.Init(atlas);
		m_animationAtlas.Init();
		m_feedbackAnimation.Init(m_animationAtlas);
		// The size of the feedback animation rect is set once here. CreateEffect later changes
		// only its x and y.
		m_animationPosition.width = m_feedbackAnimation.GetRect().width;
        m_animationPosition.height = m_feedbackAnimation.GetRect().height;
		m_smokeAtlas.Init();
		m_starAtlas.Init();
        foreach (HudAnimation animation in m_smokeEffects) {
            animation.Init(m_smokeAtlas);
        }
        foreach (HudAnimation animation in m_starEffects) {
            animation.Init(m_starAtlas);
        }
	}

	public void DeInit() {
		m_items.Clear();
	}

	public void CreateEffect(int cost, Vector2 position) {
		MoneyEffectItem item = new MoneyEffectItem("+" + cost, m_feedbackLabel, position, m_lifeTime, m_flySpeed, null, null);
		m_items.Add(item);
		// There is only one feedback animation, so each call moves it to the newest position,
		// offset by the animation's fractional position times the screen size.
		m_animationPosition.x = position.x + m_feedbackAnimation.GetPos().x * Screen.width;
		m_animationPosition.y = position.y + m_feedbackAnimation.GetPos().y * Screen.height;
		m_feedbackAnimation.Play();
	}

	public void CreateStarEffects(Vector2[] positions) {
		// Only the first two positions and the first two star effects are used, so both arrays
		// need at least two entries.
		m_starEffects[0].SetPos(positions[0]);
		m_starEffects[1].SetPos(positions[1]);
		m_starEffects[0].Play();
		m_starEffects[1].Play();
	}

	public void CreateSmokeEffects(Vector2[] positions) {
		// The loop runs over m_smokeEffects.Length, so positions must hold at least that many
		// entries.
		for (int i = 0; i < m_smokeEffects.Length; i++) {
			m_smokeEffects[i].SetPos(positions[i]);
			m_smokeEffects[i].Play();
		}
	}

	public void Tick(float delta) {
		float curTime = Singleton<ProgressManager>.Instance().GetCurrentTime() / Singleton<ProgressManager>.Instance().GetLevelTime();
		// Turns elapsed time into time left. For example, 30 seconds of a 120-second level gives
		// 0.25, so the bar shows 0.75 and shrinks as the level goes on.
		curTime = 1.0f - Mathf.Clamp(curTime, 0.0f, 1.0f);
		m_progressBar.SetProgress(curTime);
		m_coinsText.SetText("$ " + Singleton<ProgressManager>.Instance().GetProfit().ToString());
		if (m_pauseButton.Tick(delta)) {
			HudManager.Instance().PauseButtonPressed(true);
		}
		if (SingletonGameObject<MainManager>.Instance().GetCurrentLocation() == 0) {
			// The minute hand turns twelve times as fast as the hour hand.
			m_minuteAngle += m_rotateSpeed * delta * 12.0f;
			m_hourAngle += m_rotateSpeed * delta;
		}

		for (int i = 0; i < m_items.Count; i++) {
			// MoneyEffectItem is a struct, so the copy is ticked and then written back. Without
			// the write-back its life time and offset would not change.
			MoneyEffectItem item = m_items[i];
			item.Tick(delta);
			m_items[i] = item;
			if (item.GetLifeTime() <= 0.0f) {
				// The decrement keeps the loop from skipping the item that shifts down into slot i
				// after the removal.
				m_items.RemoveAt(i--);
			}
		}
		m_feedbackAnimation.Tick(delta);
		foreach (HudAnimation animation in m_smokeEffects) {
			animation.Tick(delta);
		}
		foreach (HudAnimation animation in m_starEffects) {
			animation.Tick(delta);
		}
	}

	public void Draw() {
		m_progressBar.Draw();
		m_pauseButton.Draw();
		m_coins.Draw();
		m_coinsText.Draw();
		if (SingletonGameObject<MainManager>.Instance().GetCurrentLocation() == 0) {
			Rect hourRect = m_hourArrow.GetRect();
			// Both hands rotate about the centre of the hour hand's rect.
			Vector2 centralPoint = new Vector2(hourRect.x + hourRect.width / 2.0f, hourRect.y + hourRect.height / 2.0f);
			m_hourArrow.Draw(m_hourArrow.GetRect(), m_hourAngle, 1.0f, centralPoint, 1.0f);
			m_minuteArrow.Draw(m_minuteArrow.GetRect(), m_minuteAngle, 1.0f, centralPoint, 1.0f);
		}	
		foreach (MoneyEffectItem item in m_items) {
			item.Draw();
		}
		m_feedbackAnimation.Draw(m_animationPosition);
		foreach (HudAnimation animation in m_smokeEffects) {
			animation.Draw();
		}
		foreach (HudAnimation animation in m_starEffects) {
			animation.Draw();
		}
	}
}
