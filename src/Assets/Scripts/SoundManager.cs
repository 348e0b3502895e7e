/*
 * Holds the game's music and effect audio sources and applies the saved volumes to them. Sources
 * registered later take the current cached volume, and a volume change updates every source of
 * that kind. The frontend effect source follows the effect volume. Pausing pauses only effect
 * sources that are playing and remembers them, so unpausing plays exactly those again.
 */
using UnityEngine;

/// <summary>
/// Sound manager
/// Keeps the sound sources and setting it's volumes
/// </summary>

using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
	private List<AudioSource> m_musicSources = new List<AudioSource>(4);
	private List<AudioSource> m_effectSources = new List<AudioSource>(20);

	private AudioSource m_frontendSource;
	
	private List<AudioSource> m_pausedSources = new List<AudioSource>(10);
		
	// cachedValues
	private float m_curMusicVolume = 1.0f;
	private float m_curEffectVolume = 1.0f;
	
	protected override void Init()
	{
		base.Init();
		m_musicSources.Add(SingletonGameObject<FrontendManager>.Instance().GetFrontendMainThemeSource());
		m_frontendSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		ProfileSettings settings = SingletonGameObject<Profile>.Instance().Settings();
		SetMusicVolume(settings.GetMusicVolume());
		SetEffectVolume(settings.GetSoundVolume());
		// Set directly because SetEffectVolume does nothing when the saved volume equals the
		// cached starting value of 1.0.
		m_frontendSource.volume = settings.GetSoundVolume();
	}
	
	protected override void DeInit()
	{
		m_musicSources.Clear();
		m_effectSources.Clear();
		m_frontendSource = null;
		base.DeInit();
	}
	
	public void RegisterSound(AudioSource source, bool music = false)
	{
		if(music)
		{
			m_musicSources.Add(source);
			source.volume = m_curMusicVolume;
		}
		else
		{
			m_effectSources.Add(source);
			source.volume = m_curEffectVolume;
		}
	}
	
	public void DeregisterSound(AudioSource source, bool music = false)
	{
		if(music)
		{
			m_musicSources.Remove(source);
		}
		else
		{
			m_effectSources.Remove(source);
		}
	}
	
	public void SetMusicVolume(float volume)
	{
		// Volumes under 0.05 snap to silence, so 0.03 becomes 0.
		if(volume < 0.05f)
			volume = 0.0f;
		// An unchanged volume skips the loop over sources.
		if(volume != m_curMusicVolume)
		{
			m_curMusicVolume = volume;
			foreach(AudioSource source in m_musicSources)
			{
				source.volume = volume;
			}
		}
	}
	
	public void SetEffectVolume(float volume)
	{
		if(volume < 0.05f)
		{
			volume = 0;
		}
		if(volume != m_curEffectVolume)
		{
			m_curEffectVolume = volume;
			foreach(AudioSource source in m_effectSources)
			{
				source.volume = volume;
			}
			m_frontendSource.volume = volume;
		}
	}
	
	public void OnPause(bool pause)
	{
		if(pause)
		{
			// Music sources are not paused.
			foreach(AudioSource source in m_effectSources)
			{
				if(source.isPlaying)
				{
					source.Pause();
					m_pausedSources.Add(source);
				}
			}
		}
		else
		{
			foreach(AudioSource source in m_pausedSources)
			{
				source.Play();
			}
			// Cleared so that a later unpause does not replay these sources again.
			m_pausedSources.Clear();
		}
	}
}
