/*
 * Keeps the global settings: sound and music volume, full screen, cursor choice and language. They
 * are read and written through BinaryStorage under fixed keys that are not tied to any player. The
 * volume and cursor setters also copy their value into the current player's slot in
 * ProfilePlayers, so a player must be selected when they are called.
 */
using UnityEngine;

public class ProfileSettings : IStorable
{
    private int m_cursor;
    private float m_soundVolume = 1;
    private float m_musicVolume = 1;
    private string m_language = string.Empty;
    /// <summary>
    /// Stored as 1 or 0; GetFullScreen treats only 1 as true.
    /// </summary>
    private int m_fullScreen = 1;

    #region keys
    static private string sm_sound      = "_sound";
    static private string sm_music      = "_music";
    static private string sm_fullScreen = "_full_screen";
    static private string sm_cursor     = "_cursor";
    static private string sm_language   = "_language";
    #endregion

    #region IStorable
    public void Load()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        m_soundVolume = storage.GetFloat(sm_sound, 1);
        m_musicVolume = storage.GetFloat(sm_music, 1);
        m_fullScreen  = storage.GetInt(sm_fullScreen, 1);
        m_cursor      = storage.GetInt(sm_cursor, 1);
        m_language    = storage.GetString(sm_language);
        
        // With no stored language, a code is picked from the system language. Any language outside
        // the six listed falls back to "en".
        if (m_language == string.Empty)
        {
            switch(Application.systemLanguage)
            {
                case SystemLanguage.English:
                    m_language = "en";
                    break;
                case SystemLanguage.Italian:
                    m_language = "it";
                    break;
                case SystemLanguage.French:
                    m_language = "fr";
                    break;
                case SystemLanguage.Spanish:
                    m_language = "es";
                    break;
                case SystemLanguage.German:
                    m_language = "de";
                    break;
                case SystemLanguage.Russian:
                    m_language = "ru";
                    break;
                default:
                    m_language = "en";
                    break;
            }
        }
    }
    public void Save()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        storage.SetFloat(sm_sound, m_soundVolume);
        storage.SetFloat(sm_music, m_musicVolume);
        storage.SetInt(sm_fullScreen, m_fullScreen);
        storage.SetInt(sm_cursor, m_cursor);
        storage.SetString(sm_language, m_language);
    }

    /// <summary>
    /// Leaves every setting unchanged.
    /// </summary>
    public void Reset()
    {
    }
    #endregion

    public void SetLanguage(string language)
    {
        m_language = language;
    }
    public string GetLanguage()
    {
        return m_language;
    }

    /// <summary>
    /// Also copies the value to Profile.Players().MusicVolume, which indexes the current slot.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        m_musicVolume = volume;
        SingletonGameObject<Profile>.Instance().Players().MusicVolume = volume;
    }
    public float GetMusicVolume()
    {
        return m_musicVolume;
    }

    public void SetSoundVolume(float volume)
    {
        m_soundVolume = volume;
        SingletonGameObject<Profile>.Instance().Players().SoundVolume = volume;
    }
    public float GetSoundVolume()
    {
        return m_soundVolume;
    }

    public void SetFullScreen(bool fullScreen)
    {
        m_fullScreen = fullScreen ? 1 : 0;
    }
    public bool GetFullScreen()
    {
        return (m_fullScreen == 1);
    }

    /// <summary>
    /// true stores 1 (system cursor) and false stores 0. The int is also copied to the current
    /// player's Cursor.
    /// </summary>
    public void SetCursor(bool system)
    {
        m_cursor = system ? 1 : 0;
        SingletonGameObject<Profile>.Instance().Players().Cursor = m_cursor;
    }
    public bool GetCursor()
    {
        return (m_cursor == 1);
    }
}
