/*
 * Builds one regular level or mini-game for MainManager's current location and level, and drives
 * the gameplay managers' per-frame ticks. CreateLevel cleans the previous level and loads the
 * location's CommonSettings, reusing the loaded copy when the path is unchanged. It then loads
 * either a numbered LevelSettings or the location's MiniGameConfig and passes the result to the
 * scene, customers, progress, HUD, tutorial and a new CurrentSession. OnGameEnd tears that state
 * down and clears the session. Other code checks GetCurrentSession against null to know whether a
 * game is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameManager : SingletonGameObject<GameManager>
{
    // Fields
    [SerializeField]
    private LevelItem m_levelItem;
    private string m_commonSettingsPath = string.Empty;
    private LevelSettings m_levelSettings;
    private CommonSettings m_commonSettings;
    private MoneyCollector m_moneyCollector = new MoneyCollector();
    private CurrentSession m_currentSession;
    private bool m_isMiniGame;
    private bool m_isPaused;
    /// <summary>
    /// Indexed by the current location, so valid locations are 0 to 4.
    /// </summary>
    private static string[] sm_envs = new string[] { "Italy", "Tropics", "USA", "Oriental", "France" };
    [SerializeField]
    private float m_starGoalCoef = 0.67f;

    // Methods
    private void Update()
    {
        // Update does nothing when the time scale is 0 but deltaTime is not. When both are 0, the
        // ticks still run with a delta of 0.
        if ((Time.timeScale == 0f) && (Time.deltaTime != 0f))
        {
            return;
        }
        float delta = Time.deltaTime;
        // Input is handled before the kitchen, customers, HUD and progress tick in the same frame.
        ElementsManager.Instance().Tick(delta);
        KitchenManager.Instance().Tick(delta);
        if (this.m_isMiniGame)
        {
            MiniGameManager.Instance().Tick(delta);
        }
        else
        {
            CustomerManager.Instance().Tick();
            this.m_moneyCollector.Tick(delta);
        }
        HudManager.Instance().Tick();
        ProgressManager.Instance().Tick();
    }

    public void AddCoinsToCollect(CoinsItem coins)
    {
        this.m_moneyCollector.AddCoinsToCollect(coins);
    }

    public void CreateLevel()
    {
        this.Clean();
        this.LoadCommon();
        this.LoadGame();
    }

    private void Clean()
    {
        ElementsManager.Instance().Clean();
        KitchenManager.Instance().Clean();
        // m_isMiniGame still holds the previous level's kind here, because LoadGame sets it
        // afterwards.
        if (this.m_isMiniGame)
        {
            MiniGameManager.FreeInstance();
        }
    }

    public CurrentSession GetCurrentSession()
    {
        return this.m_currentSession;
    }

    public float GetStarGoalCoef()
    {
        return this.m_starGoalCoef;
    }

    protected override void Init()
    {
        this.CreateLevel();
        SoundManager.Instance().RegisterSound(base.audio, true);
    }

    private void LoadCommon()
    {
        int currentLocation = MainManager.Instance().GetCurrentLocation();
        string path = "Levels/" + sm_envs[currentLocation] + "/CommonSettings";
        // CommonSettings is instantiated, and the theme clip swapped, only when the location
        // changes. Init still runs on the kept copy for every level.
        if (path != this.m_commonSettingsPath)
        {
            CommonSettings original = Resources.Load(path) as CommonSettings;
            this.m_commonSettings = UnityEngine.Object.Instantiate(original) as CommonSettings;
            this.m_commonSettingsPath = path;
            base.audio.clip = this.m_commonSettings.GetMainTheme();
        }
        this.m_commonSettings.Init();
    }

    private void LoadGame()
    {
        int currentLocation = MainManager.Instance().GetCurrentLocation();
        int currentLevel = MainManager.Instance().GetCurrentLevel();
        // Levels below CountButtonsInFrontend are regular levels, and any higher index loads the
        // mini-game. Level 0 loads "Level_01" and level 9 loads "Level_10".
        if (currentLevel < Consts.CountButtonsInFrontend)
        {
            string levelNumber = (currentLevel + 1).ToString();
            if (levelNumber.Length < 2)
            {
                levelNumber = "0" + levelNumber;
            }
            string path = "Levels/" + sm_envs[currentLocation] + "/Level_" + levelNumber;
            LevelSettings original = Resources.Load(path) as LevelSettings;
            this.m_levelSettings = UnityEngine.Object.Instantiate(original) as LevelSettings;
            MessageManager.Instance().StartGame();
            SceneHelper.Instance().SetLevelConfig(this.m_levelSettings, this.m_commonSettings);
            SceneHelper.Instance().CreateLevel();
            List<Customer> customers = this.m_levelSettings.GetCustomers();
            CustomerManager.Instance().Init(customers, null, this.m_commonSettings.GetAtlas());
            ProgressManager.Instance().SetGoal(this.m_levelSettings.GetCoinGoal(), this.m_levelSettings.GetCoinStarGoal());
            // The level time comes from CustomerManager, so it must be read after
            // CustomerManager.Init has received the customers.
            ProgressManager.Instance().SetLevelTime(CustomerManager.Instance().GetLevelTime());
            Profile.Instance().Progress().OnStartGame(MainManager.Instance().GetRealLevel());
            this.m_isMiniGame = false;
        }
        else
        {
            string path = "Levels/" + sm_envs[currentLocation] + "/MiniGame";
            MiniGameConfig config = Resources.Load(path) as MiniGameConfig;
            SceneHelper.Instance().CreateMiniGame(config, this.m_commonSettings);
            ProgressManager.Instance().SetLevelTime(config.m_gameTime);
            this.m_isMiniGame = true;
        }
        ProgressManager.Instance().StartGame();
        HudManager.Instance().StartGame();
        // Each start creates a fresh session, which OnGameEnd later ends and nulls.
        this.m_currentSession = new CurrentSession();
        this.m_currentSession.StartGame();
        AchievementManager.Instance().StartGame();
        TutorialManager.Instance().StartGame(MainManager.Instance().GetCurrentLevel(), MainManager.Instance().GetCurrentLocation());
        base.audio.Play();
        this.m_moneyCollector.Init();
    }

    public void OnCoinsTake(CoinsItem coins)
    {
        this.m_moneyCollector.OnCoinsTake(coins);
    }

    private void OnGUI()
    {
        // GUI depth 105 is behind the HUD, which HudManager draws at depth 4 or 1.
        if ((Event.current.type == EventType.Repaint) || (Event.current.type == EventType.MouseDown))
        {
            GUI.depth = 105;
            if (!this.m_isMiniGame)
            {
                CustomerManager.Instance().Draw();
            }
        }
    }

    public void OnGameEnd()
    {
        TutorialManager.Instance().EndGame();
        KitchenManager.Instance().CleanFood();
        UpgradesManager.Instance().Clean();
        CustomerManager.Instance().EndGame();
        this.m_currentSession.EndGame();
        AchievementManager.Instance().EndGame();
        if (this.m_isMiniGame)
        {
            MiniGameManager.Instance().Clean();
        }
        this.m_currentSession = null;
    }

    private void OnApplicationFocus(bool focus)
    {
        // The pause flag follows focus at all times, but the music is only stopped or restarted
        // while a session exists.
        this.m_isPaused = !focus;
        if (GameManager.Instance().GetCurrentSession() != null)
        {
            if (!focus)
            {
                base.audio.Stop();
            }
            else
            {
                base.audio.Play();
            }
        }
    }

    protected override void DeInit()
    {
        this.Clean();
        SoundManager.Instance().DeregisterSound(base.audio, true);
        base.DeInit();
    }

    public LevelItem GetProtoLevelItem()
    {
        return this.m_levelItem;
    }

    static GameManager()
    {
        // The static constructor sets this flag to false for GameManager before the type is first
        // used.
        SingletonGameObject<GameManager>.sm_dontDestoyOnLoad = false;
    }
    public bool IsPaused()
    {
        return this.m_isPaused;
    }
}
