/*
 * Spawner config with delay settings: an optional delay image, a delay time, a spawn-on-click
 * flag, an optional animation with its own atlas, optional on and off effect images, and a ding
 * sound. Init prepares only the parts whose flags are set, and the getters return them as they
 * are. Callers should check the matching flag before using an optional part.
 */
using UnityEngine;

public class DelaySpawnerConfig : SpawnerConfig 
{
	[SerializeField]
	private string 		m_delayImageName;

	[SerializeField]
	private float 		m_delayTime;

	[SerializeField]
	private bool 		m_spawnOnclick;

	[SerializeField]
	private bool 		m_hasAnimation;
	[SerializeField]
	private HudAnimation m_animation;
	[SerializeField]
	private TextureAtlas m_animationAtlas;

	[SerializeField]
	private bool 		m_hasDelayImage;

	[SerializeField]
	private bool		m_hasStaticEffectImage;
	[SerializeField]
	private SimpleImage m_effectImageOn;
	[SerializeField]
	private SimpleImage m_effectImageOff;

	[SerializeField]
	private AudioClip	m_dingSound;

	private SimpleImage	m_delayImage;

	public override void Init(TextureAtlas atlas)
	{
		if (m_hasStaticEffectImage)
		{
			// The effect images load from the same atlas as the spawner image, before base.Init
			// builds that image.
			m_effectImageOn.Init(atlas);
			m_effectImageOff.Init(atlas);
		}

		base.Init(atlas);
		if (m_hasDelayImage)
		{
			m_delayImage = new SimpleImage();
			m_delayImage.Init(atlas, m_delayImageName);
		}
		else
		{
			// Null when there is no delay image, so callers of GetDelayImage must check for null.
			m_delayImage = null;
		}

		if (m_hasAnimation)
		{
			// Prepares only the animation atlas; m_animation is returned as serialized.
			m_animationAtlas.Init();
		}
	}

	public SimpleImage GetDelayImage()
	{
		return m_delayImage;
	}

	public float GetDelayTime()
	{
		return m_delayTime;
	}

	public bool SpawnOnClick()
	{
		return m_spawnOnclick;
	}

	public bool HasAnimation()
	{
		return m_hasAnimation;
	}

	public HudAnimation GetAnimation()
	{
		return m_animation;
	}

	public TextureAtlas GetAnimationAtlas()
	{
		return m_animationAtlas;
	}

	public bool HasStaticEffectImage()
	{
		return m_hasStaticEffectImage;
	}

	public SimpleImage GetEffectImageOn()
	{
		return m_effectImageOn;
	}

	public SimpleImage GetEffectImageOff()
	{
		return m_effectImageOff;
	}

	public AudioClip GetDingSound()
	{
		return m_dingSound;
	}
}
