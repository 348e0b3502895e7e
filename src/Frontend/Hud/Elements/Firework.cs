using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays fireworks on close window.
/// </summary>
[Serializable]
public class Firework {
	[SerializeField]
	private HudAnimation m_animation;
	[SerializeField]
	private TextureAtlas m_animationAtlas;
	[SerializeField]
	private Vector2[] m_positions;
	[SerializeField]
	private float[] m_startTime;

	private List<HudAnimation> m_animations;
	private float m_currentTime;
	private bool m_active = false;

	/// <summary>
	/// Use to init every part of firework.
	/// </summary>
	public void Init() {
		m_animationAtlas.Init();
		// Each position gets its own HudAnimation built from the template. m_startTime is indexed
		// the same way, so it needs at least as many entries as m_positions.
		m_animations = new List<HudAnimation>(m_positions.Length);	
		Rect pos;
		foreach (Vector2 vector in m_positions) {
			HudAnimation anim = new HudAnimation(m_animation);
			anim.Init(m_animationAtlas);
			// The position is converted with zero size, and the size is then taken from the
			// animation's own rect.
			pos = Util.ConvertToScreen(vector, Vector2.zero);
			pos.width = anim.GetRect().width;
			pos.height = anim.GetRect().height;
			anim.SetRect(pos);
			m_animations.Add(anim);
		}
	}

	/// <summary>
	/// Should be called if fireworks is no longer needed. Clears all
	/// arrays and deinitialize every part.
	/// </summary>
	public void DeInit() {
		m_animations.Clear();
		// m_animations is null after this, so Init must run again before Play, Tick or Draw.
		m_animations = null;
	}

	/// <summary>
	/// Plays fireworks. Should be called once to start animations.
	/// </summary>
	public void Play() {
		m_currentTime = 0.0f;
		m_active = true;
		foreach (HudAnimation animation in m_animations) {
			// All animations start together. Tick and Draw then hold each one back until its
			// m_startTime has passed, which staggers them.
			animation.Play();
		}
	}

	/// <summary>
	/// Calculates animation. Should be called every frame. Start animations
	/// at subsequent intervals.
	/// </summary>
	/// <param name="delta">time passed since last call</param>
	public void Tick(float delta) {
		if (m_active) {
			m_currentTime += delta;
			// Stays false only once no animation is still playing. Ones waiting for their start
			// time count as playing and keep it true.
			m_active = false;
			for (int i = 0; i < m_animations.Count; i++) {
				if (m_animations[i].IsPlaying()) {
					if (m_startTime[i] < m_currentTime) {
						m_animations[i].Tick(delta);
					}
					m_active = true;
				}
			}
		}
	}

	/// <summary>
	/// Called to draw every frame.
	/// </summary>
	public void Draw() {
		if (m_active) {
			for (int i = 0; i < m_animations.Count; i++) {
				if (m_startTime[i] < m_currentTime) {
					m_animations[i].Draw();
				}
			}
		}
	}
}
