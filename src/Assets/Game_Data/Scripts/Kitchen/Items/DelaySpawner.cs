/*
 * Adds a cooldown to Spawner. A touch that passes CanSpawn swaps in the delay image, turns the
 * spawner inactive and starts m_timer. Tick counts the timer down, spawns three items if
 * m_spawnOnClick is off, swaps the images back and plays the ding. Targets beginning with '_' skip
 * all of this and spawn once per touch. Init must run first, because it wires Touch and reads
 * every setting from the config. AutoSpawn sends outside requests through the same Touch path.
 */
using UnityEngine;

/// <summary>
/// дополнительные параметры:
/// время, через которое родится продукт, во сколько спавнит продукт
/// </summary>

public class DelaySpawner : Spawner
{
	private SimpleImage m_imageDelay;
	private bool m_spawnOnClick;
	private float m_spawnTime;
	private float m_timer;
	private HudAnimation m_animation;
	private Rect m_animationPosition;
	private SimpleImage m_effectImageOn;
	private SimpleImage m_effectImageOff;
	private bool m_needShowEffect;
	private AudioClip m_dingSound;


	public DelaySpawner()
	{
	}

    public void Init(Vector2 pos, int depth, DelaySpawnerConfig sc)
    {
		base.Init (pos, depth,sc);

        // Touches on the active item now run Touch, which applies the cooldown rules.
        activeItem.OnTouch = Touch;

		m_spawnTime = sc.GetDelayTime();
		m_imageDelay = sc.GetDelayImage();
		m_spawnOnClick = sc.SpawnOnClick();
		m_dingSound = sc.GetDingSound();

		if(sc.HasAnimation())
		{
			m_animation = new HudAnimation(sc.GetAnimation());
			m_animation.Init(sc.GetAnimationAtlas());
			// The animation offset is added to the spawner position before conversion; width and
			// height come from the animation rect, not from the conversion.
			m_animationPosition = Util.ConvertToScreen(new Vector2(position.x+m_animation.GetPos().x,position.y+m_animation.GetPos().y),Vector2.zero);
			m_animationPosition.width = m_animation.GetRect().width;
			m_animationPosition.height = m_animation.GetRect().height;

			// Only these ids start their animation looping at Init; for the rest, Touch starts it
			// and Tick stops it.
			if(m_id=="s59" || m_id=="s512" || m_id=="s49")
			{
				m_animation.SetLooped(true);
				m_animation.Play();
			}
		}
		
		if(sc.HasStaticEffectImage())
		{
			m_effectImageOn = sc.GetEffectImageOn();
			m_effectImageOff = sc.GetEffectImageOff();
		}
    }

	public override void Reset()
	{
		base.Reset();

		if(m_animation!=null)
		{
			// Base Reset rebuilds the screen rect, so the animation rect must be recomputed from
			// the new position.
			m_animationPosition = Util.ConvertToScreen(new Vector2(position.x+m_animation.GetPos().x,position.y+m_animation.GetPos().y),Vector2.zero);
			m_animationPosition.width = m_animation.GetRect().width;
			m_animationPosition.height = m_animation.GetRect().height;
		}
	}

    void Touch()
    {
		if(!m_active)
			return;
        if (CanSpawn())
        {
			// Targets starting with '_' never enter the cooldown: each touch spawns once and
			// m_active stays true.
			if(m_targetId[0]!='_')
			{
				m_active = false;
				m_timer = m_spawnTime;

				// This swap shows the delay image now, and Tick swaps it back when the timer ends,
				// so the two swaps must stay paired.
				SimpleImage tmp = image;
				image = m_imageDelay;
				m_imageDelay = tmp;

				if(m_spawnOnClick)
				{
					// With m_spawnOnClick on, all three items appear at the touch; otherwise Tick
					// spawns them when the timer runs out.
					for(int i=0;i<3;i++)
					{
						Spawn();
					}
				}

				if(m_animation!=null)
				{
					m_animation.Play();
				}
			}
			else
			{
				Spawn();
			}
			
            m_audioSource.clip = m_sound;
            m_audioSource.Play();

            SingletonGameObject<TutorialManager>.Instance().OnSpawn();
        }
    }

    /// <summary>
    /// A '_' target always passes. An id starting with 'h' needs an empty holder with that id, and
    /// any other id needs an empty preparer.
    /// </summary>
    bool CanSpawn()
    {
		if(m_targetId[0] == '_')
			return true;

        if (m_targetId[0] == 'h')
        {
            Holder h = Singleton<KitchenManager>.Instance().FindEmptyHolderWithId(m_targetId);
            if (h != null)
                return true;
        }
        else
        {
            Preparer p = Singleton<KitchenManager>.Instance().FindEmptyPreparerWithId(m_targetId);
            if (p != null)
                return true;
        }

        return false;
    }

	public override void Tick(float delta)
	{
		base.Tick (delta);

		// This is cleared every tick, so the effect shows only on ticks where the spawner is
		// inactive.
		m_needShowEffect = false;

		if(!m_active)
		{
			m_needShowEffect = true;

			// Example: with m_spawnTime 2 and delta 0.5, the timer reaches 0 on the fourth tick
			// after the touch.
			m_timer-=delta;
			if(m_timer<=0)
			{
				// The tutorial is told here only for delayed spawns, since a click-time spawn
				// already told it in Touch.
				if(!m_spawnOnClick)
				{
					for(int i=0;i<3;i++)
					{
						Spawn();
					}

					SingletonGameObject<TutorialManager>.Instance().OnSpawn();
				}

				m_active = true;

				SimpleImage tmp = image;
				image = m_imageDelay;
				m_imageDelay = tmp;

				if(m_animation!=null)
				{
					m_animation.Stop();
				}

				m_audioSource.clip = m_dingSound;
				m_audioSource.Play();
			}
		}

		if(m_animation!=null)
		{
			m_animation.Tick(delta);
		}
	}

	public override void Draw()
	{
		// The on and off effect images are set together in Init, so checking one of them covers
		// both.
		if(m_effectImageOn!=null)
		{
			if(m_needShowEffect)
			{
				m_effectImageOn.Draw();
			}
			else
			{
				m_effectImageOff.Draw();
			}
		}

		base.Draw ();

		if(m_animation!=null)
		{
			m_animation.Draw(m_animationPosition);
		}
	}

	public void AutoSpawn()
	{
		// AutoSpawn never fires for '_' targets. It acts only for an 'h' or 'p' target that has an
		// empty match, and Touch still checks m_active and CanSpawn.
		if(m_targetId[0] == '_')
		{
			return;
		}

		bool canSpawn = false;

		if(m_targetId[0] == 'h')
		{
			if(Singleton<KitchenManager>.Instance().TereAreEmtyHoldersWithId(m_targetId))
			{
				canSpawn = true;
			}
		}
		else if(m_targetId[0] == 'p')
		{
			if(Singleton<KitchenManager>.Instance().TereAreEmtyPreparersWithId(m_targetId))
			{
				canSpawn = true;
			}
		}

		if(canSpawn)
		{
			Touch();
		}
	}
}
