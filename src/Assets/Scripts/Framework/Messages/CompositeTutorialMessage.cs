/*
 * Runs a list of tutorial items in sequence. Game notifications, Draw, Tick and input go to the
 * current item only. The composite first checks its own start, fail and end events, and forwards
 * notifications only while it is active. A handshake follows each item: the composite waits for
 * the item's EventStarted, then listens for achieved or failed. Achieving an item moves to the
 * next one, and failing steps back one (never below 0) and restarts it. The composite achieves
 * itself when the list runs out, or early at index 7 under the Autofill condition.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/**
 * Tutorial composite message class. It can concatenate different messages
 */
[Serializable]
public class CompositeTutorialMessage : TutorialMessage
{
    // Tutorial subitems  
    [SerializeField]
    protected List<TutorialItem> m_tutorialMessages;

    /// <summary>
    /// Index of the current subitem; it briefly equals Count after the last item is achieved.
    /// </summary>
    protected int m_currentMessage;

    public override void Init()
    {
        foreach (TutorialMessage message in m_tutorialMessages)
        {
            message.Init();
        }

        // Needs at least one item; only the first item's start is watched initially.
        m_tutorialMessages[0].EventStarted += OnSubitemStarted;
        m_currentMessage = 0;

        // An item with a Default start event starts at once instead of waiting for a game
        // notification.
        if (m_tutorialMessages[0].m_startEvent == Type.Default)
        {
            m_tutorialMessages[0].Start();
        }
    }

    public override void DeInit()
    {
        // The base call clears the composite's own events and active flag before the subitems are
        // unhooked.
        base.DeInit();

        m_tutorialMessages[0].EventStarted -= OnSubitemStarted;

        foreach (TutorialMessage message in m_tutorialMessages)
        {
            message.DeInit();
        }
    }

    public override void ResetPosition()
    {
        foreach (TutorialMessage message in m_tutorialMessages)
        {
            message.ResetPosition();
        }
    }

    public override void Draw()
    {
        // While m_config is set, every subitem is re-initialised on every draw.
        if (m_config == true)
        {
            foreach (TutorialMessage message in m_tutorialMessages)
            {
                message.Init();
            }
        }

        m_tutorialMessages[m_currentMessage].Draw();
    }

    public override void Reset()
    {
        // An active current item has its achieved/failed handlers removed, and the first item's
        // start is re-hooked, because the index goes back to 0.
        if (m_tutorialMessages[m_currentMessage].IsActive())
        {
            m_tutorialMessages[m_currentMessage].EventAchieved -= OnSubitemAchieved;
            m_tutorialMessages[m_currentMessage].EventFailed -= OnSubitemFailed;

            m_tutorialMessages[0].EventStarted += OnSubitemStarted;
        }

        foreach (TutorialMessage message in m_tutorialMessages)
        {
            message.Reset();
        }

        m_currentMessage = 0;
    }

    public override void OnSpawn()
    {
        // The composite's own start/fail/end check comes first, and the notification reaches the
        // subitem only while the composite is active.
        Check(Type.OnSpawn);

        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnSpawn();
        }
    }

    public override void OnPrepared()
    {
        Check(Type.OnPrepared);

        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnPrepared();
        }
    }

    public override void OnCustomerCame(int customer, int level)
    {
        // The customer and the level must both match the configured params.
        if ((m_param == customer) && (m_param2 == level))
        {
            Check(Type.OnCustomerCame);
        }

        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnCustomerCame(customer, level);
        }
    }

    public override void OnCustomerServed()
    {
        Check(Type.OnCustomerServed);
        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnCustomerServed();
        }
    }

    public override void OnButtonPressed()
    {
        Check(Type.OnButtonPressed);
        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnButtonPressed();
        }
    }

    public override void OnDropItem()
    {
        Check(Type.OnDropItem);

        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnDropItem();
        }
    }

    public override void OnItemReturn()
    {
        Check(Type.OnItemReturn);

        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnItemReturn();
        }
    }

    public override void OnTakeItem()
    {
        Check(Type.OnTakeItem);

        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnTakeItem();
        }
    }

    public override void OnSpoiled(Vector2 pos, ActiveItem ai)
    {
        // With OnSpoiled as the start event and the DustBin upgrade owned, the end event is
        // changed to OnSpoiled, and the change persists in this instance.
        if ((m_startEvent == Type.OnSpoiled) && (SingletonGameObject<UpgradesManager>.Instance().GetKitchenUpgrade((int)KitchenUpgrade.Type.DustBin) == true))
        {
            m_endEvent = Type.OnSpoiled;
        }
        Check(Type.OnSpoiled);
        if (m_active == true)
        {
            m_tutorialMessages[m_currentMessage].OnSpoiled(pos, ai);
        }
    }

    // Callback for handling subitem states changes
    private void OnSubitemStarted(TutorialMessage item)
    {
        // The item has started, so its achieved/failed results are watched now and its start is no
        // longer needed.
        m_tutorialMessages[m_currentMessage].EventAchieved += OnSubitemAchieved;
        m_tutorialMessages[m_currentMessage].EventFailed += OnSubitemFailed;

        m_tutorialMessages[m_currentMessage].EventStarted -= OnSubitemStarted;
    }

    private void OnSubitemAchieved(TutorialMessage item)
    {
        m_tutorialMessages[m_currentMessage].EventAchieved -= OnSubitemAchieved;
        // The post-increment moves on to the next item after unhooking the finished one.
        m_tutorialMessages[m_currentMessage++].EventFailed -= OnSubitemFailed;

        // With 5 items, achieving index 4 makes the index 5, which equals Count and ends the
        // sequence.
        if (m_tutorialMessages.Count == m_currentMessage)
        {
            Achieve();
        }
        else if ((m_param == 0) && (m_param2 == 0) && (m_currentMessage ==7) &&
                 (SingletonGameObject<UpgradesManager>.Instance().GetKitchenUpgrade((int)KitchenUpgrade.Type.Autofill) == true))
        {
            // Reached when both params are 0, index 7 is next and the Autofill upgrade is owned;
            // the remaining items are skipped.
            Achieve();
        }
        else
        {
            // The hook comes before Start because Start raises EventStarted synchronously.
            m_tutorialMessages[m_currentMessage].EventStarted += OnSubitemStarted;
            m_tutorialMessages[m_currentMessage].Start();
        }
    }

    private void OnSubitemFailed(TutorialMessage item)
    {
        m_tutorialMessages[m_currentMessage].EventAchieved -= OnSubitemAchieved;
        // The post-decrement steps back, so failing index 3 restarts index 2.
        m_tutorialMessages[m_currentMessage--].EventFailed -= OnSubitemFailed;

        if (m_currentMessage < 0)
        {
            // Failing the first item leaves the index at 0 and restarts it.
            m_currentMessage++;
        }

        m_tutorialMessages[m_currentMessage].EventStarted += OnSubitemStarted;
        m_tutorialMessages[m_currentMessage].Start();
    }

    public override bool HandleInput()
    {
        return m_tutorialMessages[m_currentMessage].HandleInput();
    }

    public override void Tick()
    {
        // The base Tick handles the composite's own tap-to-finish case before the current item
        // ticks.
        base.Tick();
        m_tutorialMessages[m_currentMessage].Tick();
    }

    public override void ResetText()
    {
        foreach (TutorialMessage message in m_tutorialMessages)
        {
            message.ResetText();
        }
    }
}
