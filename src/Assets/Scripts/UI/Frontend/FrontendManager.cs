/*
 * Scene singleton that owns the frontend menus and switches between them. Load fetches the
 * background texture, finds each menu panel by its GameObject name and picks the first panel. It
 * then calls Reset, which initializes every panel with the shared atlases and shows the current
 * one; Unload releases all of this. Each frame Update ticks the current panel and turns the Action
 * it returns into the next panel, while OnGUI draws the background and that panel. The
 * CurrentPanel setter keeps the current and previous Menu values in step and raises OnChangeMenu.
 */
using UnityEngine;

// class, which contain all data about frontend scene
public class FrontendManager : SingletonGameObject<FrontendManager>
{
    public  delegate void   OnChangeMenuDelegate();
    /// <summary>
    /// Returned by a panel's Tick; Default keeps the current panel, and a value with no case in
    /// Update leaves the panel unchanged but still calls Show on it again.
    /// </summary>
    public  enum    Action
    {
        Default,
        MainMenu,
        PlayMenu,
        Options,
        Achievements,
        Help,
        Pause,
        Coins,
        Ladles,
        ChangePlayer,
        Credits,
        CreatePlayer,
        UpgradeScreen,
        Retry,
        StartGame,
        ChooseLang,
        Exit,
    }
    /// <summary>
    /// Names the current and previous panel for OnChangeMenu listeners; None means no panel is set.
    /// </summary>
    public  enum    Menu
    {
        MainMenu,
        PlayMenu,
        Achievements,
        Help,
        Options,
        Credits,
        ChangePlayer,
        CreatePlayer,
        UpgradeScreen,
        ChooseLang,
        BuyMenu,
        None,
    }

    private SimpleImage             m_background;
    private MainMenu                m_mainMenu;
    private PlayMenu                m_playMenu;
    private AchievementMenu         m_achievementsMenu;
    private HelpMenu                m_helpMenu;
    private OptionsMenu             m_optionsMenu;
    private CreditsScreen           m_creditsMenu;
    private ChangePlayerMenu        m_changePlayerMenu;
    private CreatePlayer            m_createPlayer;
    private UpgradeMenu             m_upgradeMenu;
    private ChooseLanguagePanel     m_languageMenu;
    private BuyScreenMenu           m_buyMenu;

    [SerializeField]
    private string                  m_backgroundPath;
    [SerializeField]                
    private TextureAtlas            m_atlas;   
    [SerializeField]                
    private TextureAtlas            m_playMenuAtlas;
    [SerializeField]
    private Color                   m_creditsBackgroundColor        = new Color(0.6f, 0.6f, 0.6f, 0.9f);

    [SerializeField]
    private AudioSource             m_mainTheme;
    [SerializeField]
    private AudioSource             m_soundEffects;

    private FrontendPanel           m_curPanel;
    private Menu                    m_prevMenu                      = Menu.None;
    private Menu                    m_curMenu                       = Menu.None;

    /// <summary>
    /// Gates only Update and focus handling; OnGUI draws whenever a panel is set.
    /// </summary>
    private bool                    m_active                        = false;
    private Texture2D               m_backImage;

    /// <summary>
    /// Starts true and is read and written only through IsFirstLounch and SetFirstLounch.
    /// </summary>
    private bool                    m_firstLounch                   = true;

    public  event OnChangeMenuDelegate OnChangeMenu;    

    /// <summary>
    /// Both atlases are initialized once here, and Reset hands them to the panels.
    /// </summary>
    protected override void Init()
    {
        m_atlas.Init();
        m_playMenuAtlas.Init();   
    }
    
    public void Reset()
    {
        m_background = new SimpleImage(m_backImage, new Vector2(0.0f, 0.0f), new Vector2(1.0f, 1.0f));

        // The play menu and the upgrade menu get the play-menu atlas through their own setup call
        // before the shared Init.
        m_playMenu.InitPlayTable(m_playMenuAtlas);
        m_playMenu.Init(m_atlas);
        m_mainMenu.Init(m_atlas);
        m_achievementsMenu.Init(m_atlas);
        m_helpMenu.Init(m_atlas);
        m_optionsMenu.Init(m_atlas);
        m_changePlayerMenu.Init(m_atlas);
        m_createPlayer.Init(m_atlas);
        m_upgradeMenu.InitUpgradeMenu(m_playMenuAtlas);
        m_upgradeMenu.Init(m_atlas);
        m_languageMenu.Init(m_atlas);
        m_creditsMenu.Init(m_atlas);
        m_buyMenu.Init(m_atlas);

        // Shows whichever panel is current again, so CurrentPanel must be set before Reset runs.
        CurrentPanel.Show();
    }

    /// <summary>
    /// Tears down every panel and rebuilds it through Reset, keeping the current panel.
    /// </summary>
    public  void    GraphicReset()
    {
        m_playMenu.DeInit();
        m_mainMenu.DeInit();
        m_achievementsMenu.DeInit();
        m_helpMenu.DeInit();
        m_optionsMenu.DeInit();
        m_changePlayerMenu.DeInit();
        m_createPlayer.DeInit();
        m_upgradeMenu.DeInit();
        m_languageMenu.DeInit();
        m_creditsMenu.DeInit();
        m_buyMenu.DeInit();

        Reset();
    }

    public void Load()
    {
        m_backImage = Resources.Load(m_backgroundPath) as Texture2D;

        m_playMenu          = GameObject.Find("PlayScreen").GetComponent<PlayMenu>();
        m_mainMenu          = GameObject.Find("MainScreen").GetComponent<MainMenu>();
        m_achievementsMenu  = GameObject.Find("AchieventScreen").GetComponent<AchievementMenu>();
        m_helpMenu          = GameObject.Find("HelpScreen").GetComponent<HelpMenu>();
        m_buyMenu           = GameObject.Find("BuyScreen").GetComponent<BuyScreenMenu>();
        m_optionsMenu       = GameObject.Find("OptionsScreen").GetComponent<OptionsMenu>();
        m_changePlayerMenu  = GameObject.Find("ChangePlayerScreen").GetComponent<ChangePlayerMenu>();
        m_createPlayer      = GameObject.Find("CreatePlayerScreen").GetComponent<CreatePlayer>();
        m_upgradeMenu       = GameObject.Find("UpgradeScreen").GetComponent<UpgradeMenu>();
        m_languageMenu      = GameObject.Find("ChangeLanguage").GetComponent<ChooseLanguagePanel>();
        m_creditsMenu       = GameObject.Find("Credits").GetComponent<CreditsScreen>();

        // -1 means no player is selected, so the player chooser opens first.
        if(SingletonGameObject<Profile>.Instance().Players().GetCurrentPlayer() == -1)
            CurrentPanel = m_changePlayerMenu;
        else
            CurrentPanel = m_mainMenu;

        // The panels must be found and CurrentPanel set before Reset, which uses both.
        m_active = true;
        Reset();
        m_mainTheme.Play();
    }

    public void Unload()
    {
        m_playMenu.DeInit();
        m_mainMenu.DeInit();
        m_achievementsMenu.DeInit();
        m_helpMenu.DeInit();
        m_optionsMenu.DeInit();
        m_changePlayerMenu.DeInit();
        m_createPlayer.DeInit();
        m_creditsMenu.DeInit();
        m_buyMenu.DeInit();
        m_upgradeMenu.DeInit();
        m_languageMenu.DeInit();

        // The panel fields are cleared before CurrentPanel is set to null, and because the setter
        // checks for null first, the menu still becomes None.
        m_playMenu              = null;
        m_mainMenu              = null;
        m_achievementsMenu      = null;
        m_helpMenu              = null;
        m_optionsMenu           = null;
        m_changePlayerMenu      = null;
        m_createPlayer          = null;
        m_creditsMenu           = null;
        m_buyMenu               = null;
        m_upgradeMenu           = null;
        m_languageMenu          = null;

        // Once the texture is unloaded, IsActive returns false.
        Resources.UnloadAsset(m_backImage);
        m_backImage = null;

        m_background = null;
        m_mainTheme.Stop();
        CurrentPanel = null;
        m_active = false;
    }

    /// <summary>
    /// Handler for SystemMessageManager.OnSelected; it unsubscribes itself on the first call and
    /// quits when the selection is 1.
    /// </summary>
    private void OnQuit(int sel)
    {
        SingletonGameObject<SystemMessageManager>.Instance().OnSelected -= OnQuit;
        if(sel == 1)
            Application.Quit();
    }

    private void Update()
    {
        if(!m_active)
            return;

        // Default means the panel stays as it is, so Show is not called again.
        Action action = CurrentPanel.Tick(Time.deltaTime);

        if(action == Action.Default)
            return;

        switch(action)
        {
        case Action.PlayMenu:
            CurrentPanel = m_playMenu;
            break;
        case Action.MainMenu:
            CurrentPanel = m_mainMenu;
            break;
        case Action.Achievements:
            CurrentPanel = m_achievementsMenu;
            break;
        case Action.Help:
            CurrentPanel = m_helpMenu;
            break;
        case Action.Options:
            CurrentPanel = m_optionsMenu;
            break;
        case Action.Credits:
            CurrentPanel = m_creditsMenu;
            break;
        case Action.ChangePlayer:
            // Leaving player creation also unloads the cutscene that CreatePlayer loaded.
            if(CurrentPanel == m_createPlayer)
                Singleton<CutsceneManager>.Instance().UnloadCutscene();
            CurrentPanel = m_changePlayerMenu;
            break;
        case Action.CreatePlayer:
            // Cutscene 0 is loaded together with the player-creation panel.
            Singleton<CutsceneManager>.Instance().LoadScene(0);
            CurrentPanel = m_createPlayer;
            break;
        case Action.UpgradeScreen:
            CurrentPanel = m_upgradeMenu;
            break;
        case Action.Exit:
            Application.Quit();
            break;
        case Action.ChooseLang:
            CurrentPanel = m_languageMenu;
            break;
        case Action.Coins:
            CurrentPanel = m_buyMenu;
            break;
        case Action.StartGame:
            // Unload sets the panel to null, so no Show follows; the game is loaded directly only
            // when CutsceneManager.OnGameStart returns false.
            Unload();
            if(!Singleton<CutsceneManager>.Instance().OnGameStart())
                SingletonGameObject<MainManager>.Instance().LoadGame();
            break;
        }

        if(CurrentPanel != null)
            CurrentPanel.Show();      
    }

    private void OnApplicationFocus(bool focus)
    {
        if(!m_active)
            return;

        // The music follows focus only while no GameManager instance exists; Stop followed by Play
        // restarts the theme from the beginning.
        if(SingletonGameObject<GameManager>.TryInstance() == null)
        {
            if(!focus)
                m_mainTheme.Stop();
            else
                m_mainTheme.Play();
        }
    }

    private void OnGUI()
    {
        if(CurrentPanel == null)
            return;

        // Unity draws lower depth values on top, so cutscenes at depth 1 appear above the
        // frontend.
        GUI.depth = 10;

        // The credits show the background tinted with m_creditsBackgroundColor, and the previous
        // GUI color is restored before the panel draws.
        if(CurrentPanel == m_creditsMenu)
        {
            Color col = GUI.color;
            GUI.color = m_creditsBackgroundColor;
            m_background.Draw();
            GUI.color = col;
        }
        else
            m_background.Draw();
        CurrentPanel.Draw();
    }

    #region Propperties

    public  TextureAtlas    GetFrontendAtlas()
    {
        return m_atlas;
    }

    public  TextureAtlas    GetPlayMenuAtlas()
    {
        return m_playMenuAtlas;
    }

    public  AudioSource     GetFrontendMainThemeSource()
    {
        return m_mainTheme;
    }

    public  AudioSource     GetFrontendEffectSource()
    {
        return m_soundEffects;
    }

    public bool IsFirstLounch()
    {
        return m_firstLounch;
    }

    public  void            SetFirstLounch(bool firstLounch)
    {
        m_firstLounch = firstLounch;
    }

    public  Menu            CurrentMenu
    {
        get { return m_curMenu; }
    }

    public  Menu            PreviousMenu
    {
        get { return m_prevMenu; }
    }

    private  FrontendPanel CurrentPanel
    {
        get { return m_curPanel; }
        set 
        {  
            m_curPanel = value;
            // The previous menu is recorded on every assignment, so assigning the same panel again
            // makes both values equal.
            m_prevMenu = m_curMenu;

            // Menus are matched by reference to the loaded panel fields; a panel that matches none
            // is logged and the old menu value stays.
            if(m_curPanel == null)
                m_curMenu = Menu.None;
            else if(m_curPanel == m_mainMenu)
                m_curMenu = Menu.MainMenu;
            else if(m_curPanel == m_playMenu)
                m_curMenu = Menu.PlayMenu;
            else if(m_curPanel == m_achievementsMenu)
                m_curMenu = Menu.Achievements;
            else if(m_curPanel == m_helpMenu)
                m_curMenu = Menu.Help;
            else if(m_curPanel == m_optionsMenu)
                m_curMenu = Menu.Options;
            else if(m_curPanel == m_creditsMenu)
                m_curMenu = Menu.Credits;
            else if(m_curPanel == m_changePlayerMenu)
                m_curMenu = Menu.ChangePlayer;
            else if(m_curPanel == m_createPlayer)
                m_curMenu = Menu.CreatePlayer;
            else if(m_curPanel == m_upgradeMenu)
                m_curMenu = Menu.UpgradeScreen;
            else if(m_curPanel == m_languageMenu)
                m_curMenu = Menu.ChooseLang;
            else if(m_curPanel == m_buyMenu)
                m_curMenu = Menu.BuyMenu;
            else
                Debug.Log("unknown menu");

            if(OnChangeMenu != null)
                OnChangeMenu();
        }
    }
    
    /// <summary>
    /// True between Load and Unload, judged by the background texture rather than by m_active.
    /// </summary>
    public bool IsActive()
    {
        return m_backImage != null;
    }

    /// <summary>
    /// Does nothing when no panel is current; pauseMusic pauses or resumes the theme along with the
    /// input state, and false leaves the music as it is.
    /// </summary>
    public void SetActive(bool active, bool pauseMusic = false)
    {
        if(CurrentPanel != null)
        {
            m_active = active;
            if(!active && pauseMusic)
                m_mainTheme.Pause();
            else if(active && pauseMusic)
                m_mainTheme.Play();
        }
    }

    /// <summary>
    /// All effects share one source, so a new clip cuts off the one that is playing.
    /// </summary>
    public  void            PlaySound(AudioClip clip)
    {
        m_soundEffects.clip = clip;
        m_soundEffects.Play();
    }

    #endregion
}
