/*
 * Controls top-level game flow and display settings. It loads the menu and game scenes, applies
 * the saved cursor and full-screen choice, and holds the current location, level and pause state
 * that other managers read. Update catches a full-screen change made outside the logo scene and
 * saves it. It then schedules GraphicReset one second later, which rebuilds whichever screen is
 * showing.
 */
using UnityEngine;

// SingletonGameObject
public class MainManager : SingletonGameObject<MainManager>
{
	// classData
	private int m_currentLocation;
	private int m_curLevel;
	
	// usedInspector
	[SerializeField]
	private bool m_collisionDraw;
	
	// logic
	private bool m_isPause = false;
	
	[SerializeField]
	private Cursor m_cursor;
	private bool m_fullScreen;
	
	// Initialization
	protected override void Init()
	{
		SetSettings();
		WindowRenamer.Init();
	}

	#region gameFlow
	public void LoadGame()
	{
		SingletonGameObject<LoadingScreen>.Instance().Load("MainGame");
	}
	public void LoadMenu()
	{
		// Pending messages are dropped so that none carry over into the menu.
		SingletonGameObject<MessageManager>.Instance().Clear();
		SingletonGameObject<LoadingScreen>.Instance().Load("Frontend");
	}
	public void SetSettings()
	{
		m_cursor.Init();
		ProfileSettings settings = SingletonGameObject<Profile>.Instance().Settings();
		m_cursor.SetCursor(settings.GetCursor());
		m_fullScreen = settings.GetFullScreen();

		ResolutionHelper.ChangeResolution(m_fullScreen);

	}
	public void StartGame()
	{
		SingletonGameObject<GameManager>.Instance().CreateLevel();
	}
	#endregion

	#region drawCalls
	public void OnGUI()
	{
		// Depth 0 draws the cursor above GUI drawn at higher depths, such as messages at depth 2.
		GUI.depth = 0;		
		m_cursor.Draw();
	}
	public void OnGameOver()
	{
		Singleton<CutsceneManager>.Instance().OnGameOver();
		m_curLevel = 14;
	}


	#endregion

	#region accessors

	public bool IsCollisionDraw()
	{
		return m_collisionDraw;
	}
	public void SetCursor(bool system)
	{
		m_cursor.SetCursor(system);
	}
	public bool IsMiniGame()
	{
		// hack
		return m_curLevel == Consts.CountButtonsInFrontend;
	}
	public int GetCurrentLevel()
	{
		return m_curLevel;
	}
	public int GetRealLevel()
	{
		// Levels are numbered within each location; for example, if CountButtonsInFrontend were
		// 10, level 3 at location 2 would give 23.
		return m_curLevel + Consts.CountButtonsInFrontend*m_currentLocation;
	}
	public void SetCurrentLevel(int level)
	{
		m_curLevel = level;
	}
	public int GetCurrentLocation()
	{
		return m_currentLocation;
	}
	public void SetCurrentLocation(int location)
	{
		// Out-of-range locations are clamped, so 7 becomes 4 and -1 becomes 0.
		m_currentLocation = Mathf.Clamp(location, 0, 4);
	}
	public bool IsPause()
	{
		return m_isPause;
	}
	public void SetPause(bool pause)
	{
		// Unpausing when not paused does nothing, so the time scale is left as it is.
		if (!pause && !m_isPause) {
			return;
		}

		Singleton<SoundManager>.Instance().OnPause(pause);
		m_isPause = pause;
		if(pause)
		{
			// A time scale of zero halts progress driven by Time.deltaTime.
			Time.timeScale = 0.0f;
		}
		else if(!SingletonGameObject<TutorialManager>.Instance().IstutorialPause())
		{
			// The time scale stays at zero while the tutorial holds its own pause.
			Time.timeScale = 1.0f;
		}
	}
	#endregion

	public void Update()
	{
		// Compares the screen with the cached flag, and flipping the flag brings them back in
		// line, so each change is handled once.
		if(Application.loadedLevelName != "LogoMenu" && Screen.fullScreen != m_fullScreen)
		{
			m_fullScreen = ! m_fullScreen;
			ProfileSettings settings = SingletonGameObject<Profile>.Instance().Settings();
			settings.SetFullScreen(m_fullScreen);
			settings.Save();
			SingletonGameObject<ScheduleHelper>.Instance().ScheduleAction(GraphicReset, 1.0f);
		}
	}

	private void GraphicReset()
	{
		// Only one screen is rebuilt: the frontend if it is active; otherwise a running session
		// when no cutscene or loading is in progress. The session resets the mini-game, or the
		// customers and progress plate, and then the kitchen.
		if(SingletonGameObject<FrontendManager>.Instance().IsActive())
		{
			SingletonGameObject<FrontendManager>.Instance().GraphicReset();
		}
		else if(!Singleton<CutsceneManager>.Instance().IsActive() && !SingletonGameObject<LoadingScreen>.Instance().IsLoading())
		{
			if(SingletonGameObject<GameManager>.IsAlive())
			{
				if(SingletonGameObject<GameManager>.Instance().GetCurrentSession() != null)
				{
					if(IsMiniGame())
					{
						Singleton<MiniGameManager>.Instance().Reset();
					}
					else
					{
						CustomerManager.Instance().Reset();
						Singleton<ProgressManager>.Instance().GraphicReset();
					}
					Singleton<KitchenManager>.Instance().Reset();
				}
			}
		}
		if(SingletonGameObject<GameManager>.IsAlive())
		{
			HudManager.Instance().GraphicReset();
		}
		SingletonGameObject<TutorialManager>.Instance().ResetPosition();
		SingletonGameObject<SystemMessageManager>.Instance().Reset();
		SingletonGameObject<MessageManager>.Instance().GraphicReset();
	}
	
	public void SwitchLanguage()
	{
		if(SingletonGameObject<FrontendManager>.Instance().IsActive())
		{
			SingletonGameObject<FrontendManager>.Instance().GraphicReset();
			SingletonGameObject<TutorialManager>.Instance().Reset();
		}
		else
		{
			HudManager.Instance().GraphicReset();
			SingletonGameObject<TutorialManager>.Instance().ResetText();
		}
		SingletonGameObject<AchievementManager>.Instance().OnLanguageChange();
	}
}
