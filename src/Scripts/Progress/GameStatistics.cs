/*
 * Statistics holds one integer per Key in a dictionary, all created at zero, and Merge combines
 * another instance into it by key category. Keys before st_max_win_chain, plus st_levels_played,
 * are added; st_max_win_chain through st_max_earned_per_level are overwritten; the remaining keys
 * are left unchanged. Merge therefore depends on declaration order. ProfileStatistics also stores
 * values under the member names, so reordering members changes merge behaviour and renaming them
 * leaves saved data unread.
 */
using System;
using System.Collections.Generic;

public class Statistics
{
    public enum Key : int
    {
        st_served_pizza,
        st_served_pasta,
        st_served_lemonade,
        st_served_soup,
        st_served_icecream,
        st_served_cake,
        st_served_shake,
        st_served_cocktails,
        st_served_cola,
        st_served_nuggets,
        st_served_big_plate,
        st_served_pancakes,
        st_served_bow_plate,
        st_served_pelmeni,
        st_served_tea,
        st_served_coffee,
        st_served_france_plate,
        st_served_onion_rings,
        st_served_shrimp,
        st_served_drinks,

        st_clients_served,
        st_clients_lost,
        st_money_earned,
        st_money_tips,
        st_cur_max_win_chain,
        st_cur_max_loose_chain,
        st_cur_max_all_client_served_chain,
        st_max_win_chain,
        st_max_loose_chain,
        st_max_all_clients_served_chain,
        st_max_earned_per_level,
        st_levels_played,
        st_quits_after_rateus,
        st_rateus_shown,
        st_levels_free,
        st_buy_upgrades,
        st_minigames_played,
    }

    private Dictionary<Key, int> m_values = new Dictionary<Key, int>(Enum.GetValues(typeof(Key)).Length);


    public int this[Key key]
    {
        get
        {
            return m_values[key];
        }

        set
        {
            m_values[key] = value;
        }
    }

    public Statistics()
    {
        int count = Enum.GetValues(typeof(Key)).Length;

        // Casting 0..count−1 reaches every member because the enum declares no explicit values and
        // runs contiguously from 0.
        for (int i = 0; i < count; ++i)
        {
            m_values.Add((Key)i, 0);
        }
    }

    public void Merge(Statistics stat)
    {
        foreach (Key key in Enum.GetValues(typeof(Key)))
        {
            // For example, st_served_pizza and st_levels_played accumulate, while
            // st_max_loose_chain takes the incoming value.
            if ((int)key < ((int)Key.st_max_win_chain) || key == Key.st_levels_played)
            {
                m_values[key] += stat[key];
            }
            else if ((int)key < ((int)Key.st_levels_played))
            {
                m_values[key] = stat[key];
            }
        }
    }
}
