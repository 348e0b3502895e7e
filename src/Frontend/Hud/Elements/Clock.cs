using System;
using UnityEngine;

/// <summary>
/// Handles simple clock with two hands.
/// </summary>
[Serializable]
public class Clock {
	[SerializeField]
	private DynamicButton m_pauseButton;
	[SerializeField]
	private SimpleImage m_clock;
	[SerializeField]
	private SimpleImage m_minuteArrow;
	[SerializeField]
	private SimpleImage m_hourArrow;
	[SerializeField]
	private AudioSource m_source;
	private float m_minuteAngle;
	private float m_hourAngle;
	private float m_rotateSpeed;
	private Vector2 m_centralPoint;

	/// <summary>
	/// Initialize all parts of clock. Should be called before usage.
	/// </summary>
	/// <param name="atlas">texture contains all images used by clock</param>
	public void Init(TextureAtlas atlas) {
		m_clock.Init(atlas);
		m_minuteArrow.Init(atlas);
		m_hourArrow.Init(atlas);
		// The pause button uses the shared frontend effect source rather than this clock's own
		// m_source.
		m_pauseButton.Init(atlas, SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
		Rect hourRect = m_hourArrow.GetRect();
		// Both hands rotate around the centre of the hour hand's rect. It is computed once here,
		// so later changes to that rect don't move the pivot.
		m_centralPoint = new Vector2(hourRect.x + hourRect.width / 2.0f, hourRect.y + hourRect.height / 2.0f);
		Singleton<SoundManager>.Instance().RegisterSound(m_source, false);
	}

	/// <summary>
	/// Use to deinitialize all members.
	/// </summary>
	public void DeInit() {
		Singleton<SoundManager>.Instance().DeregisterSound(m_source, false);
	}

	/// <summary>
	/// Returns arrows on zero point.
	/// </summary>
	public void Reset() {
		m_minuteAngle = 0.0f;
		m_hourAngle = 0.0f;
		// Gives degrees per second for the hour hand, so it makes one turn over the level. For a
		// 120 s level that is 3°/s. A level time of 0 gives an infinite speed.
		m_rotateSpeed = 360.0f / Singleton<ProgressManager>.Instance().GetLevelTime();
	}

	/// <summary>
	/// Should be called every frame. Calculates time values and handles
	/// pause button.
	/// </summary>
	/// <param name="delta">time passed since last call</param>
	public void Tick(float delta) {
		ProgressManager progressManager = Singleton<ProgressManager>.Instance();
		if (progressManager.IsGameInProgress()) {
			// The minute hand turns 12 times faster. In the 120 s example that is 36°/s, or 12
			// turns per level.
			m_minuteAngle += m_rotateSpeed * Time.deltaTime * 12f;
			m_hourAngle += m_rotateSpeed * Time.deltaTime;
			// After a full hour-hand turn, both hands return to 0 together so they stay in step.
			if (m_hourAngle > 360.0f) {
				m_hourAngle = 0.0f;
				m_minuteAngle = 0.0f;
			}
			// Warning sound for the last 10 seconds of the level, started only while not paused.
			// The isPlaying check keeps it from restarting every frame.
			if (!SingletonGameObject<GameManager>.Instance().IsPaused() && ((progressManager.GetLevelTime() - progressManager.GetCurrentTime()) < 10.0f) && !m_source.isPlaying) {
				m_source.Play();
			}
		}
		// Checked outside the in-progress branch so the sound is cut as soon as the game ends.
		if (m_source.isPlaying && !progressManager.IsGameInProgress()) {
			m_source.Stop();
		}
		if (m_pauseButton.Tick(delta)) {
			HudManager.Instance().PauseButtonPressed(true);
		}
	}

	/// <summary>
	/// Should be called every frame to update screen.
	/// </summary>
	public void Draw() {
		m_pauseButton.Draw();
		m_clock.Draw();
		m_hourArrow.Draw(m_hourArrow.GetRect(), m_hourAngle, 1.0f, m_centralPoint, 1.0f);
		m_minuteArrow.Draw(m_minuteArrow.GetRect(), m_minuteAngle, 1.0f, m_centralPoint, 1.0f);
	}
}
