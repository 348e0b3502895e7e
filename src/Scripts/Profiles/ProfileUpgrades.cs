/// <summary>
/// Stores the current player's upgrade state: a grade for each of 8 upgrades at each of 5
/// locations, plus three kitchen upgrade flags. Each value has its own BinaryStorage key built from
/// the player's name and a prefix, for example &lt;name&gt;_upgrades_2_7 for location 2, upgrade 7.
/// Kitchen flags are stored as 1 or 0. The setters only change memory, so Save must be called to
/// persist.
/// </summary>
public class ProfileUpgrades : IStorable
{
    private int[,]  m_locationUpgrades = new int[5, 8];
    private bool[]  m_kitchenUpgrades = new bool[3];
    
    #region keys
    private static string sm_location_upgrades = "_upgrades_";
    /// <summary>
    /// Used exactly as spelled; changing the text would leave saved kitchen flags unread.
    /// </summary>
    private static string sm_kitchen_upgrades = "_kitchen_pgrades_";
    #endregion

    #region IStorable
    public void Load()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
        
        for (int i = 0; i < 5; ++i)
            for (int j = 0; j < 8; ++j)
                m_locationUpgrades[i, j] = storage.GetInt(playerName + sm_location_upgrades + i + "_" + j, 0);

        for(int i = 0; i < m_kitchenUpgrades.Length; ++i)
            m_kitchenUpgrades[i] = storage.GetInt(playerName + sm_kitchen_upgrades + i, 0) == 1;

    }

    public void Save()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
        
        for (int i = 0; i < 5; ++i)
            for (int j = 0; j < 8; ++j)
                storage.SetInt(playerName + sm_location_upgrades + i + "_" + j, m_locationUpgrades[i, j]);
        
        for(int i = 0; i < m_kitchenUpgrades.Length; ++i)
            storage.SetInt(playerName + sm_kitchen_upgrades + i, m_kitchenUpgrades[i] ? 1 : 0);
    }

    public void Reset()
    {
        for (int i = 0; i < 5; ++i)
            for (int j = 0; j < 8; ++j)
                m_locationUpgrades[i, j] = 0;
        for(int i = 0; i < m_kitchenUpgrades.Length; ++i)
            m_kitchenUpgrades[i] = false;
    }
    #endregion

    public void CreatePlayer()
    {
        Reset();
        Save();
    }

    /// <summary>
    /// The name is passed in explicitly; removes all 40 grade keys and every kitchen key.
    /// </summary>
    public void DeletePlayer(string player)
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();

        for (int i = 0; i < 5; ++i)
            for (int j = 0; j < 8; ++j)
                storage.DeleteKey(player + sm_location_upgrades + i + "_" + j);

        for(int i = 0; i < m_kitchenUpgrades.Length; ++i)
            storage.DeleteKey(player + sm_kitchen_upgrades + i);
    }

    /// <summary>
    /// loc must be 0..4 and num 0..7; anything outside throws IndexOutOfRangeException.
    /// </summary>
    public void SetGrade(int loc, int num, int grade)
    {
        m_locationUpgrades[loc, num] = grade;
    }

    public int GetGrade(int loc, int num)
    {
        return m_locationUpgrades[loc, num];
    }

    public void SetKitchenUpgrade(int num, bool got)
    {
        m_kitchenUpgrades [num] = got;
    }

    public bool GetKitchenUpgrade(int num)
    {
        return m_kitchenUpgrades [num];
    }
}
