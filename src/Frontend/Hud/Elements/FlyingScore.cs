using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles all effects for money and tips. Draws flying money
/// animation with label and tips animation with label(if nessesary).
/// Could return true if any of animations are still playing. It's
/// useful for deleting all parts only after all animations are
/// finished.
/// </summary>
[Serializable]
public class FlyingScore {
	[SerializeField]
	private StrokedFont m_costText;
	[SerializeField]
	private StrokedFont m_tipsText;
	[SerializeField]
	private StrokedFont m_wastebasketText;
	[SerializeField]
	private float m_lifeTime;
	[SerializeField]
	private float m_flySpeed;
	[SerializeField]
	private TextureAtlas m_effectAtlas;
	[SerializeField]
	private HudAnimation m_coinsEffect;
	[SerializeField]
	private AudioSource m_takeMoneySource;

	private List<MoneyEffectItem> m_items = new List<MoneyEffectItem>(5);
	
	/// <summary>
	/// Use to init every member and register audio source as effect
	/// audio source.
	/// </summary>
	public void Init() {
		m_effectAtlas.Init();
		m_coinsEffect.Init(m_effectAtlas);
		Singleton<SoundManager>.Instance().RegisterSound(m_takeMoneySource, false);
		m_costText.Init(HudManager.Instance().GetHudAtlas());
		m_tipsText.Init(HudManager.Instance().GetHudAtlas());
		m_wastebasketText.Init(HudManager.Instance().GetHudAtlas());
	}

	/// <summary>
	/// Clears all arrays and deregister audio source.
	/// </summary>
	public void DeInit() {
		m_items.Clear();
		Singleton<SoundManager>.Instance().DeregisterSound(m_takeMoneySource, false);
		m_costText.DeInit();
		m_tipsText.DeInit();
		m_wastebasketText.DeInit();
	}

	/// <summary>
	/// Creates money and tips effect (if tips > 0).
	/// </summary>
	public void CreateEffect(int cost, int tips, Rect position) {
		m_takeMoneySource.Play();
		Vector2 pos = new Vector2(position.x, position.y);
		// Only the cost item carries the coins animation. Tips and wastebasket items are text
		// only.
		MoneyEffectItem item = new MoneyEffectItem("+" + cost, m_costText, pos, m_lifeTime, m_flySpeed, m_coinsEffect, m_effectAtlas);
		m_items.Add(item);
		if (tips > 0) {
			item = new MoneyEffectItem("+" + tips, m_tipsText, pos, m_lifeTime, m_flySpeed, null, null);
			m_items.Add(item);
		}
	}

	/// <summary>
	/// Wastebasket variant: shows the cost as a loss with its own label and no coin animation.
	/// </summary>
	public void CreateEffect(int cost, Rect position) {
		m_takeMoneySource.Play();
		Vector2 pos = new Vector2(position.x, position.y);
		MoneyEffectItem item = new MoneyEffectItem("-" + cost, m_wastebasketText, pos, m_lifeTime, m_flySpeed, null, null);
		m_items.Add(item);
	}

	/// <summary>
	/// Calculates all effects, should be called every frame.
	/// </summary>
	public void Tick(float delta) {
		List<MoneyEffectItem> toDelete = null;
		for (int i = 0; i < m_items.Count; i++) {
			MoneyEffectItem item = m_items[i];
			item.Tick(delta);
			// MoneyEffectItem is a struct, so the ticked copy must be written back or its lifetime
			// and offset would never change.
			m_items[i] = item;
			if (item.GetLifeTime() <= 0.0f) {
				if (toDelete == null) {
					toDelete = new List<MoneyEffectItem>(m_items.Count);
				}
				toDelete.Add(item);
			}
		}
		if (toDelete != null) {
			foreach (MoneyEffectItem item in toDelete) {
				// List.Remove compares struct field values and removes the first equal item from
				// the list.
				m_items.Remove(item);
			}
			toDelete.Clear();
		}
	}

	/// <summary>
	/// Draws all animations and text. Should be called every frame.
	/// </summary>
	public void Draw() {
		foreach (MoneyEffectItem item in m_items) {
			item.Draw();
		}
	}
}

public struct MoneyEffectItem {
	private string m_text;
	private Vector2 m_offset;
	private float m_lifeTime;
	private float m_totalLifeTime;
	private float m_flySpeed;
	private HudAnimation m_animation;
    private Rect m_animationPosition;
	private StrokedFont m_label;

	public MoneyEffectItem(string text, StrokedFont label, Vector2 pos, float lifeTime, float flySpeed, HudAnimation anim, TextureAtlas atlas) {
		m_text = text;
		m_label = label;
		m_lifeTime = m_totalLifeTime = lifeTime;
		m_flySpeed = flySpeed;
		m_animationPosition = new Rect();
        m_animation = null;
		m_offset = pos;
		// The label's configured position is turned into pixels and added to the effect position.
		// Its current rect x is subtracted, which makes the horizontal part of m_offset relative
		// to the label.
		m_offset.x += m_label.GetPos().x * Screen.width * Util.ResolutionCoef() - m_label.GetRect().x;
		m_offset.y += m_label.GetPos().y * Screen.height;
        if (anim != null) {
            // A separate instance is created per item, so Play and Tick act on it and not on the
            // template passed in.
            m_animation = new HudAnimation(anim);
            m_animation.Init(atlas);
            m_animation.Play();
            m_animationPosition.Set(pos.x + m_animation.GetPos().x * Screen.width, 
                                    pos.y + m_animation.GetPos().y * Screen.height, 
                                    m_animation.GetRect().width, 
                                    m_animation.GetRect().height);
        }
	}

	public void Tick(float delta) {
		m_lifeTime -= delta;
		m_offset.y -= m_flySpeed * Screen.height * delta;
        if (m_animation != null) {
            m_animation.Tick(delta);
        }
	}

	public void Draw() {
		// Several items can share one StrokedFont, so offset, text and alpha are set again right
		// before every draw.
		m_label.SetOffset(m_offset);
		m_label.SetText(m_text);
		// Fades linearly with remaining life. Example: total 2 s with 0.5 s left gives alpha 0.25.
		m_label.SetAlpha(m_lifeTime / m_totalLifeTime);
		m_label.Draw();
        if (m_animation != null) {
            m_animation.Draw(m_animationPosition);
        }
	}

	public float GetLifeTime() {
		return m_lifeTime;
	}
}
