/*
 * Mini-game asset holding item images, layout rects, timing, price, time penalty, sounds and
 * animations drawn from their own atlas.
 */
using UnityEngine;

[System.Serializable]
public class MiniGameConfig : ScriptableObject
{
	public SimpleImage[] 	m_images;

	public Rect m_staticItems;
	public Rect m_rotatingItems;

	public float m_rotatingPeriod;
	public float m_gameTime;

	public int		m_moneyPrice;
	public float	m_timePenalty;

	public AudioClip m_wrongSound;
	public AudioClip m_rightSound;

	[SerializeField]
	private TextureAtlas	m_animationAtlas;
	[SerializeField]
	private HudAnimation[]	m_animations;

	public void Init(TextureAtlas itemAtlas)
	{
		// The animation atlas must be initialised before the animations that draw from it. Item
		// images use the atlas passed in.
		m_animationAtlas.Init();

		foreach(HudAnimation a in m_animations)
		{
			a.Init(m_animationAtlas);
		}

		foreach(SimpleImage i in m_images)
		{
			i.Init(itemAtlas);
		}
	}

	public HudAnimation[] GetAnimations()
	{
		return m_animations;
	}
}
