/*
 * Collects statistics for one played level and folds them into the player's profile at the end.
 * StartGame creates a fresh Statistics and subscribes to CustomerManager's served and handled
 * events. Their handlers count dishes, drinks and clients and re-raise the results as
 * EventServedFood and EventServedClient. EndGame unsubscribes, so the two calls must come in
 * pairs. EndGame then fills in the chain and record fields so that Statistics.Merge, which adds
 * some keys and overwrites others, leaves correct totals, streaks and records in the profile.
 */
using System;

using UnityEngine;

public class CurrentSession
{
    #region events
    public event Action<Statistics.Key> EventServedFood;
    public event Action<int>            EventServedClient;
    #endregion

    private Statistics m_statistics = new Statistics();

    public CurrentSession()
    {

    }


    #region Events via CustomerManager
    public void StartGame()
    {
        // A new object for each level, so counts never carry over between levels.
        m_statistics = new Statistics();
        CustomerManager.Instance().EventCustomerServed += OnCustomerServed;
        CustomerManager.Instance().EventCustomerHandeled += OnCustomerHandeled;
    }

    public void EndGame()
    {
        CustomerManager.Instance().EventCustomerServed -= OnCustomerServed;
        CustomerManager.Instance().EventCustomerHandeled -= OnCustomerHandeled;

        ProgressManager progress = Singleton<ProgressManager>.Instance();
        Statistics profileStatistics = SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics();


        // Profile records are copied in first because Merge overwrites these keys. If the level
        // did not end, the unchanged copies leave the records as they were.
        m_statistics[Statistics.Key.st_max_earned_per_level] = profileStatistics[Statistics.Key.st_max_earned_per_level];
        m_statistics[Statistics.Key.st_max_all_clients_served_chain] = profileStatistics[Statistics.Key.st_max_all_clients_served_chain];
        m_statistics[Statistics.Key.st_max_loose_chain] = profileStatistics[Statistics.Key.st_max_loose_chain];
        if (progress.IsGameEnded())
        {
            m_statistics[Statistics.Key.st_money_earned] += progress.GetProfit();
            m_statistics[Statistics.Key.st_money_tips] += progress.GetTips();
            m_statistics[Statistics.Key.st_max_earned_per_level] = Mathf.Max(profileStatistics[Statistics.Key.st_max_earned_per_level], progress.GetProfit());
            if (!SingletonGameObject<MainManager>.Instance().IsMiniGame())
            {
                // A level with no lost client adds 1 to the profile streak. Otherwise the negated
                // profile value cancels the streak when Merge adds it. Example: streak 3 and
                // record 4 with no losses gives streak 4 and record max(4, 4) = 4; a later loss
                // stores −4, bringing the streak back to 0.
                if (m_statistics[Statistics.Key.st_clients_lost] == 0)
                {
                    m_statistics[Statistics.Key.st_cur_max_all_client_served_chain] = 1;
                    m_statistics[Statistics.Key.st_max_all_clients_served_chain] = Mathf.Max(profileStatistics[Statistics.Key.st_max_all_clients_served_chain], profileStatistics[Statistics.Key.st_cur_max_all_client_served_chain] + 1);
                }
                else
                {
                    m_statistics[Statistics.Key.st_max_all_clients_served_chain] = profileStatistics[Statistics.Key.st_max_all_clients_served_chain];
                    m_statistics[Statistics.Key.st_cur_max_all_client_served_chain] = -profileStatistics[Statistics.Key.st_cur_max_all_client_served_chain];
                }
                // The losing streak grows only when the goal was missed and GetMode is false; any
                // other outcome resets it the same way.
                if (!progress.IsGoalAchieved() && !SingletonGameObject<Profile>.Instance().Players().GetMode())
                {
                    m_statistics[Statistics.Key.st_cur_max_loose_chain] = 1;
                    m_statistics[Statistics.Key.st_max_loose_chain] = Mathf.Max(profileStatistics[Statistics.Key.st_max_loose_chain], profileStatistics[Statistics.Key.st_cur_max_loose_chain] + 1);
                }
                else
                {
                    m_statistics[Statistics.Key.st_max_loose_chain] = profileStatistics[Statistics.Key.st_max_loose_chain];
                    m_statistics[Statistics.Key.st_cur_max_loose_chain] = -profileStatistics[Statistics.Key.st_cur_max_loose_chain];
                }
            }
            else
            {
                // Sets bit curLocation directly in the profile value because Merge leaves this key
                // untouched. For example, location 2 sets the bit worth 4.
                int minigames_played = SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics() [Statistics.Key.st_minigames_played];
                int curLocation = SingletonGameObject<MainManager>.Instance().GetCurrentLocation();
                minigames_played |= 1 << curLocation;

                SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics() [Statistics.Key.st_minigames_played] = minigames_played;
            }

            // Merge adds this 1, so each finished level is counted once.
            m_statistics[Statistics.Key.st_levels_played] = 1;
        }

        SingletonGameObject<Profile>.Instance().ProfStatistics().Merge(m_statistics);
    }

    private void OnCustomerHandeled(bool satisfied)
    {
        if (satisfied)
        {
            // The session count plus the profile total gives the lifetime number passed to
            // EventServedClient.
            int clientServed = ++m_statistics[Statistics.Key.st_clients_served];
            clientServed += SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics()[Statistics.Key.st_clients_served];

            if (EventServedClient != null)
                EventServedClient(clientServed);
        }
        else
        {
            ++m_statistics[Statistics.Key.st_clients_lost];
        }
    }

    private void OnCustomerServed(Statistics.Key key)
    {
        ++m_statistics[key];

        // Drink keys also increment the combined drinks counter.
        switch (key)
        {
            case Statistics.Key.st_served_lemonade:
            case Statistics.Key.st_served_shake:
            case Statistics.Key.st_served_cocktails:
            case Statistics.Key.st_served_cola:
            case Statistics.Key.st_served_tea:
            case Statistics.Key.st_served_coffee:
                ++m_statistics[Statistics.Key.st_served_drinks];
                break;
        }

        if (EventServedFood != null)
            EventServedFood(key);
    }

    #endregion Events via CustomerManager

    public Statistics GetStatistics()
    {
        return m_statistics;
    }
}
