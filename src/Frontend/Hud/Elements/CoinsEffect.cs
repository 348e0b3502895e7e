/*
 * Shows a static coins image and replays a coins animation over it at intervals. While the
 * animation plays it is ticked and drawn. Otherwise idle time builds up, and once it passes
 * m_timeInterval the counter resets and the animation starts again.
 */
using UnityEngine;
using System;

/// <summary>
/// Coins animation. Play every N sec.
/// </summary>
[Serializable]
public class CoinsEffect : MonoBehaviour {
	[SerializeField]
	private SimpleImage m_coinsImage;
	[SerializeField]
	private TextureAtlas m_effectAtlas;
	[SerializeField]
	private HudAnimation m_animation;
	private float m_curtime;
	[SerializeField]
	private float m_timeInterval = 2.0f;

	public void Start() {
		// The atlas is initialized first because both the animation and the image are initialized
		// from it.
		m_effectAtlas.Init();
		m_animation.Init(m_effectAtlas);
		m_coinsImage.Init(m_effectAtlas);
	}

	private void Update() {
		float delta = Time.deltaTime;
		if (m_animation.IsPlaying()) {
			m_animation.Tick(delta);
		} else {
			m_curtime += Time.deltaTime;
			if (m_curtime > m_timeInterval) {
				m_curtime = 0.0f;
				m_animation.Play();
			}
		}
	}

	public void Draw(Rect rect) {
		if (m_animation.IsPlaying()) {
			m_animation.Draw(rect);
		} else {
			m_coinsImage.Draw(rect);
		}
	}

	public Vector2 GetSize() {
		return m_coinsImage.GetOriginalSize();
	}
}
