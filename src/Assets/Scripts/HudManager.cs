/*
 * Draws the in-game HUD widgets and at most one frontend panel, and turns the panel's returned
 * action into navigation. m_curPanel being null means gameplay is showing. Otherwise a dimmed
 * layout and that panel are drawn, and the widgets are hidden. Init finds the panels by GameObject
 * name and Reset initialises them with the HUD and frontend atlases. GraphicReset repeats that
 * after DeInitAll and reshows the open panel. Tick advances widgets on real time, handles Escape,
 * and either processes a pending exit or the action returned by the open panel.
 */
using System;
using UnityEngine;

public class HudManager : SingletonGameObject<HudManager>
{
    // Fields
    [SerializeField]
    private CustomerCounter m_customerCounter;
    [SerializeField]
    private IngameProgressBar m_progressBar;
    [SerializeField]
    private Clock m_clock;
    [SerializeField]
    private FlyingScore m_flyingScore;
    [SerializeField]
    private MiniGameHud m_miniGame;
    [SerializeField]
    private SimpleImage m_layout;
    [SerializeField]
    private TextureAtlas m_hudAtlas;
    [SerializeField]
    private float m_layoutOpacity;
    [SerializeField]
    private AudioSource m_soundEffects;
    [SerializeField]
    private AudioClip m_winSound;
    [SerializeField]
    private AudioClip m_loseSound;
    [SerializeField]
    private AudioClip m_startGame;
    private ResultMenu m_resultScreen;
    private UpgradeMenu m_upgradeScreen;
    private PlayMenu m_playScreen;
    private PauseMenu m_pauseMenu;
    private OptionsMenu m_optionsMenu;
    private HelpMenu m_helpMenu;
    private ChooseLanguagePanel m_changeLanguage;
    private MiniGameResultScreen m_minigameResultScreen;
    private BuyScreenMenu m_buyMenu;
    /// <summary>
    /// Holds the realtimeSinceStartup value from the last Tick that got past the cutscene check. It
    /// is used for a real-time delta that keeps running when the time scale is 0.
    /// </summary>
    private float m_prevTime;
    private bool m_enabled;
    private FrontendPanel m_curPanel;
    private bool m_needExit;

    // Methods
    private void DeInitAll()
    {
        // The mini-game HUD and its result screen are not listed here. GraphicReset re-initialises
        // them separately.
        this.m_customerCounter.DeInit();
        this.m_progressBar.DeInit();
        this.m_clock.DeInit();
        this.m_flyingScore.DeInit();
        this.m_resultScreen.DeInit();
        this.m_upgradeScreen.DeInit();
        this.m_playScreen.DeInit();
        this.m_pauseMenu.DeInit();
        this.m_optionsMenu.DeInit();
        this.m_helpMenu.DeInit();
        this.m_changeLanguage.DeInit();
        this.m_buyMenu.DeInit();
    }

    public void GraphicReset()
    {
        this.DeInitAll();
        this.Reset();
        // Reset does not cover mini-game widgets or the customer indicator, so they are
        // re-initialised here. The indicator is only re-initialised when a regular-level session
        // is running.
        if (MainManager.Instance().IsMiniGame())
        {
            this.m_miniGame.Init(this.m_hudAtlas);
            this.m_minigameResultScreen.Init(FrontendManager.Instance().GetFrontendAtlas());
        }
        else if (GameManager.TryInstance() && (GameManager.Instance().GetCurrentSession() != null))
        {
            CustomerManager.Instance().GetIndicator().Init();
        }
        if (this.m_curPanel != null)
        {
            // Show is called again so the open panel stays shown after Reset has re-initialised
            // it.
            this.m_curPanel.Show();
        }
    }

    static HudManager()
    {
        SingletonGameObject<HudManager>.sm_dontDestoyOnLoad = false;
    }

    protected override void DeInit()
    {
        this.DeInitAll();
        // A new delegate for the same target and method compares equal, so this removes the
        // handler that Init added.
        ResolutionHelper.OnResolutionChanged -= new ResolutionHelper.OnResolutionChangedDelegate(this.ReCalc);
        SoundManager.Instance().DeregisterSound(this.m_soundEffects, false);
    }

    private void ReCalc()
    {
        KitchenManager.Instance().Reset();
    }

    protected override void Init()
    {
        base.Init();
        // GameObject.Find only returns active objects with these exact names. Every panel must
        // exist and be active in the scene when Init runs.
        this.m_resultScreen = GameObject.Find("ResultScreen").GetComponent<ResultMenu>();
        this.m_upgradeScreen = GameObject.Find("UpgradeScreen").GetComponent<UpgradeMenu>();
        this.m_playScreen = GameObject.Find("PlayScreen").GetComponent<PlayMenu>();
        this.m_pauseMenu = GameObject.Find("PauseMenu").GetComponent<PauseMenu>();
        this.m_helpMenu = GameObject.Find("HelpScreen").GetComponent<HelpMenu>();
        this.m_optionsMenu = GameObject.Find("OptionsScreen").GetComponent<OptionsMenu>();
        this.m_changeLanguage = GameObject.Find("ChangeLanguage").GetComponent<ChooseLanguagePanel>();
        this.m_buyMenu = GameObject.Find("BuyScreen").GetComponent<BuyScreenMenu>();
        SoundManager.Instance().RegisterSound(this.m_soundEffects, false);
        this.m_hudAtlas.Init();
        // Reset uses the panels found above, so it must come after the lookups.
        this.Reset();
        this.m_enabled = true;
        ResolutionHelper.OnResolutionChanged += new ResolutionHelper.OnResolutionChangedDelegate(this.ReCalc);
    }

    public static HudManager Instance()
    {
        return SingletonGameObject<HudManager>.Instance();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // An application pause opens the pause menu only during a session that is not already
        // paused.
        if ((pauseStatus && !MainManager.Instance().IsPause()) && (GameManager.Instance().GetCurrentSession() != null))
        {
            this.PauseButtonPressed(true);
        }
    }

    public void OnGUI()
    {
        // Drawing happens only for Repaint and MouseDown events. Depth 4 draws in front of the
        // customers that GameManager draws at depth 105.
        if (this.m_enabled && ((Event.current.type == EventType.Repaint) || (Event.current.type == EventType.MouseDown)))
        {
            GUI.depth = 4;
            if (!MainManager.Instance().IsPause() && (this.m_curPanel == null))
            {
                if (MainManager.Instance().IsMiniGame())
                {
                    this.m_miniGame.Draw();
                }
                else
                {
                    this.m_customerCounter.Draw();
                    this.m_progressBar.Draw();
                    this.m_clock.Draw();
                    this.m_flyingScore.Draw();
                }
            }
            if (this.m_curPanel != null)
            {
                // The pause, help, options and language panels are drawn at depth 1, in front of
                // the other panels.
                if (((this.m_curPanel == this.m_pauseMenu) || (this.m_curPanel == this.m_helpMenu)) || ((this.m_curPanel == this.m_optionsMenu) || (this.m_curPanel == this.m_changeLanguage)))
                {
                    GUI.depth = 1;
                }
                // GUI.color is copied, faded to m_layoutOpacity for the layout only, then restored
                // to full alpha for the panel. With an opacity of 0.5, the layout draws at half
                // alpha.
                Color color = GUI.color;
                color.a = this.m_layoutOpacity;
                GUI.color = color;
                this.m_layout.Draw();
                color.a = 1f;
                GUI.color = color;
                this.m_curPanel.Draw();
            }
        }
    }

    /// <summary>
    /// Unpausing clears whichever panel is open, not just the pause menu.
    /// </summary>
    public void PauseButtonPressed(bool pause)
    {
        if (pause)
        {
            MainManager.Instance().SetPause(true);
            this.m_curPanel = this.m_pauseMenu;
        }
        else
        {
            MainManager.Instance().SetPause(false);
            this.m_curPanel = null;
        }
    }

    public void PlaySound(AudioClip clip)
    {
        this.m_soundEffects.clip = clip;
        this.m_soundEffects.Play();
    }

    public TextureAtlas GetHudAtlas()
    {
        return this.m_hudAtlas;
    }

    public IngameProgressBar ProgressBar()
    {
        return this.m_progressBar;
    }

    public void Reset()
    {
        this.m_customerCounter.Init(this.m_hudAtlas);
        this.m_progressBar.Init(this.m_hudAtlas);
        this.m_clock.Init(this.m_hudAtlas);
        this.m_flyingScore.Init();
        TextureAtlas frontendAtlas = FrontendManager.Instance().GetFrontendAtlas();
        this.m_upgradeScreen.InitUpgradeMenu(FrontendManager.Instance().GetPlayMenuAtlas());
        this.m_upgradeScreen.Init(frontendAtlas);
        this.m_playScreen.InitPlayTable(FrontendManager.Instance().GetPlayMenuAtlas());
        this.m_playScreen.Init(frontendAtlas);
        this.m_resultScreen.Init(frontendAtlas);
        this.m_pauseMenu.Init(frontendAtlas);
        this.m_helpMenu.Init(frontendAtlas);
        this.m_optionsMenu.Init(frontendAtlas);
        this.m_layout.Init(frontendAtlas);
        this.m_changeLanguage.Init(frontendAtlas);
        this.m_buyMenu.Init(frontendAtlas);
    }

    public FlyingScore MoneyEffect()
    {
        return this.m_flyingScore;
    }

    public MiniGameHud GetMiniGameHud()
    {
        return this.m_miniGame;
    }

    /// <summary>
    /// m_minigameResultScreen is only set by StartGame's mini-game branch, so a mini-game must have
    /// started before its result screen is shown.
    /// </summary>
    public void ShowResultScreen()
    {
        if (MainManager.Instance().IsMiniGame())
        {
            this.m_curPanel = this.m_minigameResultScreen;
        }
        else
        {
            this.m_curPanel = this.m_resultScreen;
        }
        this.m_curPanel.Show();
    }

    public void OnGameEnd(bool win)
    {
        if (win)
        {
            this.m_soundEffects.clip = this.m_winSound;
        }
        else
        {
            this.m_soundEffects.clip = this.m_loseSound;
        }
        this.m_soundEffects.Play();
    }

    public void SetEnabled(bool enabled)
    {
        this.m_enabled = enabled;
    }

    public void StartGame()
    {
        this.m_clock.Reset();
        this.m_soundEffects.clip = this.m_startGame;
        this.m_soundEffects.Play();
        if (MainManager.Instance().IsMiniGame())
        {
            // The mini-game result screen is looked up, and the mini-game HUD initialised, only on
            // the first mini-game start.
            if (this.m_minigameResultScreen == null)
            {
                this.m_minigameResultScreen = GameObject.Find("MiniGameResultMenu").GetComponent<MiniGameResultScreen>();
                this.m_miniGame.Init(this.m_hudAtlas);
                this.m_minigameResultScreen.Init(FrontendManager.Instance().GetFrontendAtlas());
            }
        }
        else
        {
            CustomerManager.Instance().GetIndicator().Init();
        }
    }

    public void Tick()
    {
        FrontendManager.Action action;
        if (this.m_enabled)
        {
            // Tick returns before updating m_prevTime while a cutscene plays. The first delta
            // afterwards is large and gets capped below.
            if (CutsceneManager.Instance().IsActive())
            {
                return;
            }
            float delta = Time.realtimeSinceStartup - this.m_prevTime;
            // Caps hitches, so a 0.25 s gap advances widgets by only 0.1 s.
            if (delta > 0.1f)
            {
                delta = 0.1f;
            }
            this.m_prevTime = Time.realtimeSinceStartup;
            // The mini-game HUD keeps ticking under an open panel, but regular widgets tick only
            // when no panel is open.
            if (MainManager.Instance().IsMiniGame())
            {
                this.m_miniGame.Tick(delta);
            }
            else if (this.m_curPanel == null)
            {
                this.m_customerCounter.Tick();
                this.m_progressBar.Tick(delta);
                this.m_clock.Tick(delta);
                this.m_flyingScore.Tick(delta);
            }
            // Escape opens the pause menu when nothing is open and closes only the four pause-type
            // panels. The result, upgrade, play and buy panels ignore it.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.m_curPanel == null)
                {
                    this.PauseButtonPressed(true);
                }
                else if (((this.m_curPanel == this.m_pauseMenu) || (this.m_curPanel == this.m_helpMenu)) || ((this.m_curPanel == this.m_optionsMenu) || (this.m_curPanel == this.m_changeLanguage)))
                {
                    this.PauseButtonPressed(false);
                }
            }
            if (this.m_needExit)
            {
                // Unless a post-game panel is already open, the game is unpaused and ended before
                // going to the main menu.
                if (((this.m_curPanel != this.m_resultScreen) && (this.m_curPanel != this.m_upgradeScreen)) && ((this.m_curPanel != this.m_playScreen) && (this.m_curPanel != this.m_minigameResultScreen) && (this.m_curPanel != this.m_buyMenu)))
                {
                    Instance().PauseButtonPressed(false);
                    GameManager.Instance().OnGameEnd();
                }
                action = FrontendManager.Action.MainMenu;
                this.m_needExit = false;
            }
            else
            {
                if (this.m_curPanel == null)
                {
                    return;
                }
                // Default from a panel means no navigation this frame.
                action = this.m_curPanel.Tick(delta);
                if (action == FrontendManager.Action.Default)
                {
                    return;
                }
            }
            switch (action)
            {
                case FrontendManager.Action.Pause:
                    // Pause switches panels without calling Show, unlike the other actions.
                    this.m_curPanel = this.m_pauseMenu;
                    break;

                case FrontendManager.Action.UpgradeScreen:
                    this.m_curPanel = this.m_upgradeScreen;
                    this.m_curPanel.Show();
                    break;

                case FrontendManager.Action.PlayMenu:
                    this.m_curPanel = this.m_playScreen;
                    this.m_curPanel.Show();
                    break;

                case FrontendManager.Action.Help:
                    this.m_curPanel = this.m_helpMenu;
                    this.m_curPanel.Show();
                    break;

                case FrontendManager.Action.Options:
                    this.m_curPanel = this.m_optionsMenu;
                    this.m_curPanel.Show();
                    break;

                case FrontendManager.Action.StartGame:
                    this.m_curPanel = null;
                    // If OnGameStart plays an intro cutscene, MainManager.StartGame is not called
                    // here.
                    if (!CutsceneManager.Instance().OnGameStart())
                    {
                        MainManager.Instance().StartGame();
                    }
                    break;

                case FrontendManager.Action.Retry:
                    this.m_curPanel = null;
                    // Retry restarts directly, without the cutscene check that StartGame performs.
                    MainManager.Instance().StartGame();
                    break;

                case FrontendManager.Action.MainMenu:
                    this.m_curPanel = null;
                    MainManager.Instance().LoadMenu();
                    break;

                case FrontendManager.Action.ChooseLang:
                    this.m_curPanel = this.m_changeLanguage;
                    this.m_curPanel.Show();
                    break;

                case FrontendManager.Action.Coins:
                    this.m_curPanel = this.m_buyMenu;
                    this.m_curPanel.Show();
                    break;
            }
        }
    }
}
