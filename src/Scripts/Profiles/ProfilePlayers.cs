/// <summary>
/// Holds three player profile slots as parallel arrays indexed by slot. m_curPlayer selects the
/// active slot (−1 for none), and an empty name marks a free slot. Load and Save map each array
/// entry to a BinaryStorage key made from a prefix plus the suffix "01", "02" or "03". Most
/// getters, setters and the volume, music and cursor properties act only on the current slot, so a
/// slot must be selected before they are used. CreatePlayer and ChangePlayer push that slot's
/// volumes and cursor choice into ProfileSettings, SoundManager and MainManager. The
/// ProfileSettings setters in turn write the same values back into the current slot here.
/// </summary>
public class ProfilePlayers : IStorable
{
    /// <summary>
    /// −1 means no player is selected. In that state, every member that indexes the current slot
    /// throws IndexOutOfRangeException.
    /// </summary>
    private int      m_curPlayer = -1;
    private string[] m_players   = new string[] { string.Empty, string.Empty, string.Empty };
    private int[]    m_avatars   = new int[3];
    private int[]    m_money     = new int[3];
    private int[]    m_scoops    = new int[3];
    private int[]    m_mode      = new int[3];

    /// <summary>
    /// Per-slot audio volumes; Load uses 1.0 when nothing is stored.
    /// </summary>
    private float[] m_soundVs = new float[3];
    private float[] m_musicVs = new float[3];
    /// <summary>
    /// 1 selects the system cursor, as in ProfileSettings.SetCursor; this is also the default for
    /// each slot.
    /// </summary>
    private int[]   m_cursors = new int[3] { 1, 1, 1 };

    #region keys

    /// <summary>
    /// Storage key prefixes; slot keys append "01" to "03", so slot 0's name lives under
    /// "player_01". Changing any prefix leaves previously saved data unread.
    /// </summary>
    private static string sm_current_player    = "current_player";
    private static string sm_player_name       = "player_";
    private static string sm_player_avatar     = "avatar_";
    private static string sm_player_coins_count   = "money_";
    private static string sm_player_scoops_count = "scoops_";
    private static string sm_player_mode       = "mode_";
    private static string sm_player_soundV     = "sound_";
    private static string sm_player_musicV     = "music_";
    private static string sm_player_cursor     = "cursor_";

    #endregion

    #region IStorable
    public void Load()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        m_curPlayer  = storage.GetInt(sm_current_player, -1);
        m_players[0] = storage.GetString(sm_player_name + "01");
        m_players[1] = storage.GetString(sm_player_name + "02");
        m_players[2] = storage.GetString(sm_player_name + "03");

        m_avatars[0] = storage.GetInt(sm_player_avatar + "01");
        m_avatars[1] = storage.GetInt(sm_player_avatar + "02");
        m_avatars[2] = storage.GetInt(sm_player_avatar + "03");

        m_money[0] = storage.GetInt(sm_player_coins_count + "01");
        m_money[1] = storage.GetInt(sm_player_coins_count + "02");
        m_money[2] = storage.GetInt(sm_player_coins_count + "03");

        m_scoops[0] = storage.GetInt(sm_player_scoops_count + "01");
        m_scoops[1] = storage.GetInt(sm_player_scoops_count + "02");
        m_scoops[2] = storage.GetInt(sm_player_scoops_count + "03");

        m_mode[0] = storage.GetInt(sm_player_mode + "01");
        m_mode[1] = storage.GetInt(sm_player_mode + "02");
        m_mode[2] = storage.GetInt(sm_player_mode + "03");

        m_soundVs[0] = storage.GetFloat(sm_player_soundV + "01", 1.0f);
        m_soundVs[1] = storage.GetFloat(sm_player_soundV + "02", 1.0f);
        m_soundVs[2] = storage.GetFloat(sm_player_soundV + "03", 1.0f);

        m_musicVs[0] = storage.GetFloat(sm_player_musicV + "01", 1.0f);
        m_musicVs[1] = storage.GetFloat(sm_player_musicV + "02", 1.0f);
        m_musicVs[2] = storage.GetFloat(sm_player_musicV + "03", 1.0f);

        m_cursors[0] = storage.GetInt(sm_player_cursor + "01", 1);
        m_cursors[1] = storage.GetInt(sm_player_cursor + "02", 1);
        m_cursors[2] = storage.GetInt(sm_player_cursor + "03", 1);

        // A stored selection that points at an empty slot is dropped, so a selected slot always
        // has a name after Load.
        if (m_curPlayer >= 0 && m_players[m_curPlayer] == string.Empty)
        {
            m_curPlayer = -1;
        }
    }
    public void Save()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        storage.SetInt(sm_current_player, m_curPlayer);
        storage.SetString(sm_player_name + "01", m_players[0]);
        storage.SetString(sm_player_name + "02", m_players[1]);
        storage.SetString(sm_player_name + "03", m_players[2]);

        storage.SetInt(sm_player_avatar + "01", m_avatars[0]);
        storage.SetInt(sm_player_avatar + "02", m_avatars[1]);
        storage.SetInt(sm_player_avatar + "03", m_avatars[2]);

        storage.SetInt(sm_player_coins_count + "01", m_money[0]);
        storage.SetInt(sm_player_coins_count + "02", m_money[1]);
        storage.SetInt(sm_player_coins_count + "03", m_money[2]);

        storage.SetInt(sm_player_scoops_count + "01", m_scoops[0]);
        storage.SetInt(sm_player_scoops_count + "02", m_scoops[1]);
        storage.SetInt(sm_player_scoops_count + "03", m_scoops[2]);

        storage.SetInt(sm_player_mode + "01", m_mode[0]);
        storage.SetInt(sm_player_mode + "02", m_mode[1]);
        storage.SetInt(sm_player_mode + "03", m_mode[2]);

        storage.SetFloat(sm_player_soundV + "01", m_soundVs[0]);
        storage.SetFloat(sm_player_soundV + "02", m_soundVs[1]);
        storage.SetFloat(sm_player_soundV + "03", m_soundVs[2]);

        storage.SetFloat(sm_player_musicV + "01", m_musicVs[0]);
        storage.SetFloat(sm_player_musicV + "02", m_musicVs[1]);
        storage.SetFloat(sm_player_musicV + "03", m_musicVs[2]);

        storage.SetInt(sm_player_cursor + "01", m_cursors[0]);
        storage.SetInt(sm_player_cursor + "02", m_cursors[1]);
        storage.SetInt(sm_player_cursor + "03", m_cursors[2]);
    }

    /// <summary>
    /// Clears names, avatars, money and scoops for every slot and deselects. The mode, volume and
    /// cursor arrays keep their values.
    /// </summary>
    public void Reset()
    {
        m_curPlayer = -1;
        for (int i = 0; i < 3; ++i)
        {
            m_players[i] = string.Empty;
            m_avatars[i] = 0;
            m_money[i]   = 0;
            m_scoops[i]  = 0;            
        }
    }
    #endregion

    /// <summary>
    /// Fills the current slot, so SetCurrentPlayer must choose a slot first. Volumes reset to 1.0
    /// and the system cursor is selected. The Settings calls also write these values into this
    /// slot's volume and cursor entries through Profile.Players(). Nothing is saved here.
    /// </summary>
    public void CreatePlayer(string playerName, int avatar, bool mode)
    {
        m_mode[m_curPlayer] = mode ? 1 : 0;
        m_players[m_curPlayer] = playerName;
        m_avatars[m_curPlayer] = avatar;
        m_money[m_curPlayer]   = 0;
        m_scoops[m_curPlayer]  = 0;
        SingletonGameObject<Profile>.Instance().Settings().SetSoundVolume(1.0f);
        SingletonGameObject<Profile>.Instance().Settings().SetMusicVolume(1.0f);
        Singleton<SoundManager>.Instance().SetEffectVolume(1.0f);
        Singleton<SoundManager>.Instance().SetMusicVolume(1.0f);
        SingletonGameObject<Profile>.Instance().Settings().SetCursor(true);
        SingletonGameObject<MainManager>.Instance().SetCursor(true);
    }

    /// <summary>
    /// Clears the given slot and always deselects, even when a different slot was current.
    /// </summary>
    public void DeletePlayer(int player)
    {
        m_players[player] = string.Empty;
        m_avatars[player] = 0;
        m_money[player]   = 0;
        m_scoops[player]  = 0;
        m_mode[player]    = 0;
        m_curPlayer = -1;
    }

    /// <summary>
    /// The slot is set before the Settings calls because their write-back goes to the current slot.
    /// In the other order, the old slot would receive the new slot's values. The index is also
    /// written to storage immediately instead of waiting for Save.
    /// </summary>
    public void ChangePlayer(int player)
    {
        m_curPlayer = player;

        Singleton<BinaryStorage>.Instance().SetInt(sm_current_player, m_curPlayer);

        SingletonGameObject<Profile>.Instance().Settings().SetSoundVolume(m_soundVs[player]);
        SingletonGameObject<Profile>.Instance().Settings().SetMusicVolume(m_musicVs[player]);

        Singleton<SoundManager>.Instance().SetEffectVolume(m_soundVs[player]);
        Singleton<SoundManager>.Instance().SetMusicVolume(m_musicVs[player]);

        SingletonGameObject<Profile>.Instance().Settings().SetCursor(m_cursors[player] == 1);
        SingletonGameObject<MainManager>.Instance().SetCursor(m_cursors[player] == 1);
    }

    public int GetCurrentPlayer()
    {
        return m_curPlayer;
    }

    /// <summary>
    /// Returns the internal array itself, so writes by the caller change the stored names directly.
    /// </summary>
    public string [] GetPlayerNames()
    {
        return m_players;
    }

    public string GetPlayerName()
    {
        return m_players[m_curPlayer];
    }

    /// <summary>
    /// Returns the internal array, shared in the same way as the names.
    /// </summary>
    public int [] GetAvatars()
    {
        return m_avatars;
    }

    public int GetAvatar()
    {
        return m_avatars[m_curPlayer];
    }

    public void SetMoney(int value)
    {
        m_money[m_curPlayer] = value;
    }

    public void AddScoop()
    {
        m_scoops[m_curPlayer]++;        
    }

    public void AddScoops(int scoops)
    {
        m_scoops[m_curPlayer] += scoops;
    }

    public void SetScoops(int value)
    {
        m_scoops[m_curPlayer] = value;
    }
    public int GetMoney()
    {
        return m_money[m_curPlayer];
    }

    public bool GetMode()
    {
        return m_mode[m_curPlayer] == 1;
    }

    public int GetScoops()
    {
        return m_scoops[m_curPlayer];
    }

    /// <summary>
    /// Adds to the current slot's money through GetMoney and SetMoney; a negative value subtracts.
    /// </summary>
    public void AddMoney(int value)
    {
        SetMoney(value + GetMoney());
    }

    /// <summary>
    /// Unlike ChangePlayer, only selects the slot: nothing is persisted and no audio or cursor
    /// settings are applied.
    /// </summary>
    public void SetCurrentPlayer(int n)
    {
        m_curPlayer = n;
    }

    /// <summary>
    /// Stored as given; GetMode treats only 1 as true.
    /// </summary>
    public void SetMode(int mode)
    {
        m_mode[m_curPlayer] = mode;
    }

    public float SoundVolume
    {
        get { return m_soundVs[m_curPlayer]; }
        set { m_soundVs[m_curPlayer] = value; }
    }

    public float MusicVolume
    {
        get { return m_musicVs[m_curPlayer]; }
        set { m_musicVs[m_curPlayer] = value; }
    }

    /// <summary>
    /// 1 for the system cursor and 0 otherwise, matching ProfileSettings.
    /// </summary>
    public int Cursor
    {
        get { return m_cursors[m_curPlayer]; }
        set { m_cursors[m_curPlayer] = value; }
    }
}
