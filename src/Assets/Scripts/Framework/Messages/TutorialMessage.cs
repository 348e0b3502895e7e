/*
 * A tutorial step that reacts to game notifications. Check maps each notification to Start, Fail
 * or Achieve by comparing it with the configured start, fail and end events. Start, Fail and
 * Achieve switch m_active and raise EventStarted, EventFailed or EventAchieved synchronously to
 * whatever owns the message. When m_pauseGame is set, Start sets timeScale to 0, and Achieve or
 * Fail restores it to 1. While active, Draw shows the translated label over a background, with an
 * optional arrow, all shifted by m_offset. A step whose end event is Default is achieved in Tick
 * by a tap on m_tapRect.
 */
using UnityEngine;

using System;

/**
 * Tutorial message class. It shows a hint text with an optional arrow
 * and reacts to game events that start, achieve or fail the message.
 *
 * Example of use:
 * TutorialMessage message = new TutorialMessage();
 * message.Init();
 */
[Serializable]
public class TutorialMessage
{
    // Message types enum
    public enum Type
    {
        /// <summary>
        /// Default stands for no event. As an end event it means the step is finished by a tap; in
        /// a composite's first item, as a start event, it means the item starts at once.
        /// </summary>
        OnStartGame = 0,
        OnShowPlayMenu,
        OnSpawn,
        OnPrepared,
        OnCustomerCame,
        OnCustomerServed,
        OnTakeItem,
        OnItemReturn,
        OnDropItem,
        OnSpoiled,
        OnShowUpgradeMenu,
        OnButtonPressed,
        Default
    };

    [SerializeField]
    private string m_name;

    [SerializeField]
    private int m_arrowAngle;

    [SerializeField]
    private int m_number;
    [SerializeField]
    public Type m_startEvent;
    [SerializeField]
    protected Type m_endEvent;
    [SerializeField]
    protected Type m_failEvent;

    [SerializeField]
    private Label m_textLabel;

    /// <summary>
    /// The meaning of m_param depends on the event: customer, level, upgrade-menu mode, 100 for the
    /// relaxed-mode rule, or -1 for an immediate OnTakeItem end.
    /// </summary>
    [SerializeField]
    protected int m_param;

    [SerializeField]
    protected int m_param2;
    [SerializeField]
    private bool m_pauseGame;

    [SerializeField]
    private Rect m_arrowPosition;

    [SerializeField]
    private bool m_inGame;

    /// <summary>
    /// While set, Draw re-runs Init every frame.
    /// </summary>
    [SerializeField]
    protected bool m_config;
    private Rect m_textRect;
    private Rect m_arrowRect;
    /// <summary>
    /// Assigned by subclasses; Tick tests taps against it.
    /// </summary>
    protected Rect m_tapRect;

    [SerializeField]
    protected Vector2 m_offset;

    [SerializeField]
    private float m_percentHeightOffset = 0.025f;

    /// <summary>
    /// The unscaled offset, kept so ResetPosition can rescale it to the current screen.
    /// </summary>
    protected Vector2 m_startOffset = Vector2.zero;

    // Message active flag
    protected bool m_active = false;

    // Define event handlers interface
    public event Action<TutorialMessage> EventStarted;    
    public event Action<TutorialMessage> EventAchieved;
    public event Action<TutorialMessage> EventFailed;

    /**
     * Init this instance.
     */
    public virtual void Init()
    {
        m_textLabel.Init();
        m_textLabel.SetText(Util.Translate(m_textLabel.GetID()));

        // A zero-width arrow position turns the arrow off.
        if (m_arrowPosition.width > 0)
        {
            m_arrowRect = Util.ConvertToScreen(new Vector2(m_arrowPosition.x, m_arrowPosition.y),
                                              new Vector2(m_arrowPosition.width, m_arrowPosition.height));
        }
    }

    public virtual void DeInit()
    {
        EventStarted = null;
        EventAchieved = null;
        EventFailed = null;

        m_active = false;
    }

    /**
    * Resets the position.
    */
    public virtual void ResetPosition()
    {
        Init();
        // For a start offset of (0.1, 0.2) on a 1000x800 screen with coefficient 1, x becomes 100
        // and y becomes 0.2 * 820 = 164.
        m_offset = m_startOffset;
        m_offset.x *= Util.ResolutionCoef() * Screen.width;
        m_offset.y *= (Screen.height + m_percentHeightOffset * Screen.height);
    }

    /**
     * Tick this instance.
     */
    public virtual void Tick()
    {
        if ((m_active == true) && (m_endEvent == Type.Default))
        {
            Vector2 mousePos = Vector2.zero;
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
            {
                mousePos = Input.mousePosition;
            }
            // With no press or release this frame, the point tested is (0, Screen.height).
            mousePos.y = Screen.height - mousePos.y;
            if (m_tapRect.Contains(mousePos) == true)
            {
                // An OnStartGame step is achieved at once in a mini-game and after a 2-second
                // scheduled delay otherwise.
                if (m_startEvent == Type.OnStartGame)
                {
                    if (MainManager.Instance().IsMiniGame() == true)
                    {
                        Achieve();
                    }
                    else
                    {
                        Schedule.Action(Achieve, 2f);
                    }
                }
                else if (m_startEvent == Type.OnShowPlayMenu)
                {
                    // An OnShowPlayMenu step is not achieved if a system message was active.
                    if (SystemMessageManager.Instance().WasActive() != true)
                    {
                        Achieve();
                    }
                }
                else
                {
                    Achieve();
                }
            }
        }
    }

    /**
     * Draw this instance.
     */
    public virtual void Draw()
    {
        if (m_config == true)
        {
            Init();
        }
        if (m_active == true)
        {            
            if (m_arrowPosition.width > 0)
            {
                SimpleImage arrow = SingletonGameObject<TutorialManager>.Instance().GetArrow();
                Rect rect = m_arrowRect;
                rect.x = rect.x + m_offset.x;
                rect.y = rect.y + m_offset.y;
                if (m_arrowAngle == 0)
                {
                    arrow.Draw(rect);
                }
                else
                {
                    arrow.Draw(rect, m_arrowAngle, 1,
                              new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2), 1);
                }
            }

            SimpleImage backimage = SingletonGameObject<TutorialManager>.Instance().GetBackground();
            Rect r = m_textLabel.GetRect();
            // The background reaches 2% of screen width to the left and is 4% wider than the
            // label; on a 1000-pixel screen that is 20 pixels left and 40 pixels wider.
            r.x = r.x + m_offset.x - 0.02f * Screen.width;
            r.y = r.y + m_offset.y;
            r.width = r.width + 0.04f * Screen.width;
            backimage.Draw(r);

            r = m_textLabel.GetRect();
            r.x = r.x + m_offset.x;
            r.y = r.y + m_offset.y;
            m_textLabel.Draw(r);
        }
    }

    public virtual void Reset()
    {
        m_active = false;
    }

    public virtual void StartGame(int level, int location)
    {
        // Both the level and the location must match the params.
        if ((level == m_param) && (location == m_param2))
        {
            Check(Type.OnStartGame);
        }
    }

    public virtual void EndGame()
    {
        if (m_inGame == true)
        {
            Fail();
        }
    }

    public void OnShowPlayMenu()
    {
        LevelProgress prog = SingletonGameObject<Profile>.Instance().Progress();

        int openLevel = prog.GetCurrentLevel(false);
        if (openLevel == m_param)
        {
            Check(Type.OnShowPlayMenu);
        }
        else
        {
            // m_param 100 matches any open level above 0 whose previous level
            // IsComplitedInRelaxedMode reports as completed.
            if ((m_param == 100) && (openLevel > 0))
            {
                if (prog.IsComplitedInRelaxedMode(openLevel-1) == true)
                {
                    Check(Type.OnShowPlayMenu);
                }
            }
        }
    }

    public void OnShowUpgradeMenu()
    {
        // Mode 0 needs at least 100 money at location 0 or 150 at location 1; mode 1 needs a level
        // above 2 and some scoops.
        if (m_param == 0)
        {
            int loc = MainManager.Instance().GetCurrentLocation();
            if (((Profile.Instance().Players().GetMoney() >= 100) && (loc == 0)) ||
                ((Profile.Instance().Players().GetMoney() >= 150) && (loc == 1)))
                 
            {
                Check(Type.OnShowUpgradeMenu);
            }
        }
        else if (m_param == 1)
        {
            if ((MainManager.Instance().GetCurrentLevel() > 2) &&
                (Profile.Instance().Players().GetScoops() > 0))
            {
                Check(Type.OnShowUpgradeMenu);
            }
        }
    }

    public virtual void OnSpawn()
    {
        Check(Type.OnSpawn);
    }

    public virtual void OnPrepared()
    {
        Check(Type.OnPrepared);
    }

    public virtual void OnCustomerCame(int customer, int level)
    {
        if ((customer == m_param) && (level == m_param2))
        {
            Check(Type.OnCustomerCame);
        }
    }

    public virtual void OnButtonPressed()
    {
        Check(Type.OnButtonPressed);
    }

    public virtual void OnCustomerServed()
    {
        Check(Type.OnCustomerServed);
    }

    public virtual void OnTakeItem()
    {
        Check(Type.OnTakeItem);
    }

    public virtual void OnItemReturn()
    {
        Check(Type.OnItemReturn);
    }

    public virtual void OnDropItem()
    {
        Check(Type.OnDropItem);
    }

    public virtual void OnSpoiled(Vector2 pos, ActiveItem ai)
    {
        if (Check(Type.OnSpoiled) == true)
        {
            if (ai != null)
            {
                // The offset is stored unscaled in m_startOffset; ResetPosition then derives the
                // scaled m_offset from it.
                m_startOffset = m_offset = ai.GetCollisionRect().position;
                m_offset.x *= Util.ResolutionCoef() * Screen.width;
                m_offset.y *= (Screen.height + m_percentHeightOffset * Screen.height);
            }
            else
            {
                m_startOffset = m_offset = pos;
                m_offset.x *= Util.ResolutionCoef() * Screen.width;
                m_offset.y *= (Screen.height + m_percentHeightOffset * Screen.height);
            }
            ResetPosition();
        }
    }

    /// <summary>
    /// Start takes priority over fail, and fail over end, so a type used in several roles triggers
    /// only the first. A match returns true even when the m_active guards leave the state
    /// unchanged.
    /// </summary>
    protected bool Check(Type type)
    {
        if (m_startEvent == type)
        {
            Start();
            return true;
        }
        if (m_failEvent == type)
        {
            Fail();
            return true;
        }
        if (m_endEvent == type)
        {
            Achieve();
            return true;
        }
        return false;
    }

    public void Achieve()
    {
        if (m_active == true)
        {
            m_active = false;
            // timeScale is set back to 1 whether or not this message paused the game.
            // EventAchieved expects a subscriber.
            Time.timeScale = 1;
            TutorialManager.Instance().SetTutorialPause(false);
            EventAchieved(this);
        }
    }

    public void Fail()
    {
        if (m_active == true)
        {
            m_active = false;
            Time.timeScale = 1;
            TutorialManager.Instance().SetTutorialPause(false);
            EventFailed(this);
        }
    }

    public void Start()
    {
        // The guard stops repeated start notifications from raising EventStarted again.
        if (m_active == false)
        {            
            m_active = true;
            ResetPosition();
            if (m_pauseGame == true)
            {
                Time.timeScale = 0;
                TutorialManager.Instance().SetTutorialPause(true);
            }
            EventStarted(this);
        }
        // An OnTakeItem end with m_param -1 achieves the step right away, even if it was already
        // active.
        if ((m_endEvent == TutorialMessage.Type.OnTakeItem) && (m_param == -1))
        {
            Achieve();
        }
    }

    public virtual bool HandleInput()
    {
        // The base class lets all input through; TutorialItem narrows this to its tap rect.
        return true;
    }

    public virtual void ResetText()
    {
        m_textLabel.SetText(Util.Translate(m_textLabel.GetID()));
    }

    public int GetNumber()
    {
        return m_number;
    }

    public bool IsActive()
    {
        return m_active;
    }

    public Rect GetTapRect()
    {
        return m_tapRect;
    }
}
