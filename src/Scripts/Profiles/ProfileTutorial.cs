/// <summary>
/// Tracks which tutorial messages the current player has completed, using one int flag per message
/// (1 done, 0 not). Each flag is stored under the player's name, "_tutorial_" and the message
/// index. The number of flags comes from TutorialManager.GetMessageCount, and Load and Reset also
/// call TutorialManager's own Load and Reset. CompliteTutorialItem and IsTutorialItemComplited load
/// lazily on first use, and completing an item saves immediately.
/// </summary>
public class ProfileTutorial : IStorable
{
    private int[] m_tutorialItemList;
    
    private string sm_tutorial = "_tutorial_";

    #region IStorable
    public void Load()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
        int tutorialItemCount = SingletonGameObject<TutorialManager>.Instance().GetMessageCount();

        // Reallocated on every Load and sized from the current message count.
        m_tutorialItemList = new int[tutorialItemCount];

        for (int i = 0; i < tutorialItemCount; ++i)
        {
            m_tutorialItemList[i] = storage.GetInt(playerName + sm_tutorial + i, 0);
        }

        SingletonGameObject<TutorialManager>.Instance().Load();
    }

    public void Save()
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
        int tutorialItemCount = SingletonGameObject<TutorialManager>.Instance().GetMessageCount();

        // Needs the list to hold at least GetMessageCount entries, so Load or Reset must have run
        // first.
        for (int i = 0; i < tutorialItemCount; ++i)
        {
            storage.SetInt(playerName + sm_tutorial + i, m_tutorialItemList[i]);
        }
    }

    public void Reset()
    {
        int tutorialItemCount = SingletonGameObject<TutorialManager>.Instance().GetMessageCount();

        m_tutorialItemList = new int[tutorialItemCount];

        for (int i = 0; i < tutorialItemCount; ++i)
        {
            m_tutorialItemList[i] = 0;
        }

        SingletonGameObject<TutorialManager>.Instance().Reset();
    }
    #endregion

    public void CreatePlayer()
    {
        Reset();
        Save();
    }

    public void ChangePlayer()
    {
        Load();
    }

    public void DeletePlayer(string player)
    {
        BinaryStorage storage = Singleton<BinaryStorage>.Instance();
        int tutorialItemCount = SingletonGameObject<TutorialManager>.Instance().GetMessageCount();

        for (int i = 0; i < tutorialItemCount; ++i)
        {
            storage.DeleteKey(player + sm_tutorial + i);
        }
    }

    public void CompliteTutorialItem(int n)
    {
        // n must be in 0..count−1.
        if (m_tutorialItemList == null) Load();
        m_tutorialItemList[n] = 1;
        Save();
    }

    public bool IsTutorialItemComplited(int n)
    {
        if (m_tutorialItemList == null) Load();
        return (m_tutorialItemList [n] == 1);
    }
}
