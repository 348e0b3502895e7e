/*
 * Plays a timed cutscene made of up to five localized text pages, typed out one character at a
 * time over a background and the current player's image. Start runs Init, which prepares the
 * images and the skip button, registers the cutscene with CutsceneManager, and splits the duration
 * minus five seconds evenly among the pages it finds. Play must then be called to reset the
 * timers, choose the avatar image and start the audio. While the cutscene is active and not
 * paused, Update advances two clocks and handles the skip button and mouse clicks. It asks
 * CutsceneManager to unload the cutscene once the total time is reached, and subclasses do the
 * drawing.
 */
using UnityEngine;

// base cutscene class
public class Cutscene : MonoBehaviour
{
    #region Properties

    [SerializeField]
    protected DynamicButton m_skipButton;
    [SerializeField]
    protected SimpleImage   m_background;
    [SerializeField]
    protected SimpleImage   m_textBackground;
    [SerializeField]
    protected Label         m_label;
    /// <summary>
    /// Characters revealed per second of page time; at 20 per second, 30 characters show after 1.5
    /// seconds on a page.
    /// </summary>
    [SerializeField]
    private float           m_textAppearSpeed;

    [SerializeField]
    protected int           m_number            = 0;

    [SerializeField]
    protected SimpleImage[] m_players = new SimpleImage[2];
    [SerializeField]
    protected float         m_duration          = 0.0f;

    protected Vector2       m_centralPoint;
    /// <summary>
    /// m_curTime is the total elapsed time and ends the cutscene; m_curTextTime picks the page and
    /// typing position, and can run ahead of m_curTime when a click skips a page.
    /// </summary>
    protected float         m_curTime           = 0.0f;
    protected float         m_curTextTime       = 0.0f;
    protected bool          m_active            = false;
    protected bool          m_paused            = false;
    protected int           m_curPlayer         = 0;

    private string[]        m_text              = new string[5];
    private float           m_textDuration      = 0.0f;
    /// <summary>
    /// m_curTitle is the page shown last frame; m_typeAll shows that page's whole text at once
    /// until the page changes.
    /// </summary>
    private int             m_curTitle          = 0;
    private bool            m_typeAll           = false;
    private int             m_textCount         = 0;
    private bool            m_needExit          = false;

    #endregion
    #region Implementation

    private void    Start()
    {
        Init();
    }

    private void    OnDestroy()
    {
        DeInit();
    }

    protected virtual void  Init()
    {
        m_skipButton.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas(),
                          SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
        m_background.Init();
        Singleton<CutsceneManager>.Instance().RegisterCutscene(this);

        m_centralPoint = new Vector2(Screen.width / 2.0f, Screen.height / 2.0f);
        m_textBackground.Init();
        m_textCount = 0;
        m_label.Init();
        // Pages with no first-line key stay null and are not counted; the second line is optional.
        for(int i = 0; i < 5; i++)
        {
            if(Util.CanTranslate("cs_" + m_number + "_" + i + "0"))
            {
                m_text[i] = Util.Translate("cs_" + m_number + "_" + i + "0");
                m_text[i] += "\n";
                if(Util.CanTranslate("cs_" + m_number + "_" + i + "1"))
                    m_text[i] += Util.Translate("cs_" + m_number + "_" + i + "1");
                m_textCount++;
            }
        }
        // Example: a duration of 30 with 3 pages gives (30 - 5) / 3 ≈ 8.33 seconds per page; the
        // page index is clamped to the last page, so that page stays up for the final 5 seconds.
        m_textDuration = (m_duration - 5.0f) / m_textCount;

        m_skipButton.SetType(true);
        m_skipButton.SetManualDestroy();

        // These are marked for manual destroy, and DeInit, run from OnDestroy, tears them down.
        m_players[0].IsManualDestroy = true;
        m_players[1].IsManualDestroy = true;
        m_background.IsManualDestroy = true;
        m_textBackground.IsManualDestroy = true;

        return;
    }

    private void    DeInit()
    {
        m_players[0].DeInit();
        m_players[1].DeInit();
        m_background.DeInit();
        m_textBackground.DeInit();
        m_skipButton.DeInit();
    }

    public  void    ReCalcCentralPoint()
    {
        m_centralPoint = new Vector2(Screen.width / 2.0f, Screen.height / 2.0f);
        m_background.RecalcRect();
        // Only the avatar image chosen in Play is recalculated.
        m_players[m_curPlayer].RecalcRect();
        m_textBackground.RecalcRect();
        m_label.RecalcRect();
        m_skipButton.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas(),
                          SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
    }

    protected virtual void  Update()
    {
        if(m_active && !m_paused)
        {
            float delta = Time.deltaTime;
            m_curTime += delta;
            m_curTextTime += delta;

            if(m_skipButton.Tick(delta) || m_needExit)
            {    
                Singleton<CutsceneManager>.Instance().UnloadCutscene();
                m_needExit = false;
            }
            else if(Input.GetMouseButtonDown(0))
            {
                // A click first finishes typing the current page, and the next click jumps to the
                // following page; a click on a fully typed last page sets the total time to the
                // duration, so the check below unloads the cutscene in the same frame.
                int ind = Mathf.FloorToInt(m_curTextTime / m_textDuration);
                string text = ind < m_text.Length ? m_text[ind] : null;
                if(text == null)
                    m_typeAll = true;
                else
                {
                    // The page counts as typed once speed times the time spent on this page
                    // reaches the text length.
                    bool textTyped = (int)(m_textAppearSpeed * (m_curTextTime - m_textDuration * ind)) >= text.Length;
                    if(!textTyped && !m_typeAll)
                        m_typeAll = true;
                    else
                    {
                        m_curTextTime = (ind + 1) * m_textDuration;
                        if(ind + 1 == m_textCount)
                            m_curTime = m_duration;
                    }                    
                }
            }

            if(m_curTime >= m_duration)
            {
                Singleton<CutsceneManager>.Instance().UnloadCutscene();
                return;
            }    

            // The page comes from the text clock, clamped to the last page, and a page change
            // clears m_typeAll.
            int curInd = Mathf.FloorToInt(m_curTextTime / m_textDuration);
            if(curInd >= m_textCount)
                curInd = m_textCount - 1;
            if(curInd != m_curTitle)
            {
                m_curTitle = curInd;
                m_typeAll = false;
            }
            string curText = m_text[curInd];
            if(!m_typeAll)
                curText = curText.Substring(0, Mathf.Clamp((int)(m_textAppearSpeed * (m_curTextTime - m_textDuration * curInd)), 0, curText.Length));
            m_label.SetText(curText);
        }
    }

    public  void    Play()
    {
        m_curTime        = 0.0f;
        m_curTextTime    = 0.0f;
        m_active         = true;
        // The profile's avatar index selects which of the two player images is initialized and
        // drawn.
        m_curPlayer      = SingletonGameObject<Profile>.Instance().Players().GetAvatar();
        m_players[m_curPlayer].Init();
        m_typeAll        = false;
        m_curTitle       = 0;
        this.audio.Play();
        return;
    }

    public  void    Resume()
    {
        m_paused            = false;
    }

    public  void    Pause()
    {
        m_paused            = true;
    }

    public  bool    IsPaused()
    {
        return m_paused;
    }

    public  AudioSource GetSource()
    {
        return this.audio;
    }

    public  bool    IsActive()
    {
        return m_active;
    }

    #endregion
}
