/*
 * Persists the current player's Statistics, one BinaryStorage integer per Statistics.Key. Each key
 * is built from the player's name, "_stat_" and the enum member name, such as
 * <name>_stat_st_served_pizza. Load and Save read the current player's name, so a player must be
 * selected first. Merge folds a session's statistics in and saves immediately.
 */
using System;

public class ProfileStatistics : IStorable
{
    private Statistics m_statistics = new Statistics();

    private static string sm_stat = "_stat_";
    
    #region IStorable
    public void Load()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
        
        foreach (Statistics.Key key in Enum.GetValues(typeof(Statistics.Key)))
        {
            m_statistics[key] = storage.GetInt(playerName + sm_stat + key.ToString(), 0);
        }
    }

    public void Save()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
        
        foreach (Statistics.Key key in Enum.GetValues(typeof(Statistics.Key)))
        {
            storage.SetInt(playerName + sm_stat + key.ToString(), m_statistics[key]);
        }
    }

    public void Reset()
    {
        foreach (Statistics.Key key in Enum.GetValues(typeof(Statistics.Key)))
            m_statistics[key] = 0;
    }
    #endregion

    /// <summary>
    /// Writes zeros for every key, so a new player never picks up values left under the same name.
    /// </summary>
    public void CreatePlayer()
    {
        Reset();
        Save();
    }

    /// <summary>
    /// Takes the name as an argument instead of reading the current player, which
    /// ProfilePlayers.DeletePlayer clears.
    /// </summary>
    public void DeletePlayer(string player)
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();

        foreach (Statistics.Key key in Enum.GetValues(typeof(Statistics.Key)))
        {
            storage.DeleteKey(player + sm_stat + key.ToString());
        }
    }

    public void Merge(Statistics stat)
    {
        m_statistics.Merge(stat);
        Save();
    }

    public Statistics GetStatistics()
    {
        return m_statistics;
    }
}
