/*
 * Level-select panel that shows one world's table of level cells at a time (m_curTable), with the
 * other worlds' tables drawn as selectors and a minigame button for each table. Show chooses the
 * table, and ResetTable builds the cell rectangles, unlocked buttons and hit areas from saved
 * progress. Draw and Tick then read those lists by the same cell index. Tick turns presses into
 * MainManager location and level writes and returns the FrontendManager action to take. Draw uses
 * objects that both Init and InitPlayTable initialise.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayMenu : FrontendPanel {
	[SerializeField] private SimpleImage	m_layout;
	
	[SerializeField] private DynamicButton	m_backButton;
	[SerializeField] private DynamicButton	m_playButton;
	[SerializeField] private DynamicButton	m_upgradeButton;
	
	[SerializeField] private SimpleImage	m_currentLevelFrame;
	[SerializeField] private SimpleImage	m_starIcon;
	[SerializeField] private SimpleImage	m_relaxedIcon;	
	
	[SerializeField] private PlayTable[]	m_table;
	/// <summary>
	/// Table area in the units Util.ConvertToScreen takes; ResetTable converts it to pixels each
	/// time it rebuilds the grid.
	/// </summary>
	[SerializeField] private Rect			m_tablePosition;
	/// <summary>
	/// Gap around each cell as a fraction of screen size: x is multiplied by Screen.width and y by
	/// Screen.height.
	/// </summary>
	[SerializeField] private Vector2		m_distance;
	
	[SerializeField] private AudioClip		m_hoverSound;
	[SerializeField] private AudioClip		m_clickSound;
	[SerializeField] private AudioClip		m_lockedSound;
		
	/// <summary>
	/// One shared button draws every locked cell in turn; Draw moves it and sets its text before
	/// each draw.
	/// </summary>
	private ButtonWithText	m_inactiveButton = new ButtonWithText();
	private Rect[] m_tableGrid = new Rect[Consts.CountButtonsInFrontend];
	/// <summary>
	/// Hit areas of unlocked cells only, added in cell order, so list position i is level i of the
	/// table; Tick relies on this when it starts a level.
	/// </summary>
	private List<ButtonArea> m_grid = new List<ButtonArea>(Consts.CountButtonsInFrontend);
	
	private List<DynamicButton>	m_activeButtons;
	/// <summary>
	/// Hit areas that only play the locked sound: locked cells plus selectors of tables ahead of
	/// progress.
	/// </summary>
	private List<ButtonArea>	m_inactiveGrid;
	
	/// <summary>
	/// Index into m_table of the shown table; Show and Tick keep it equal to MainManager's current
	/// location.
	/// </summary>
	private int		m_curTable;
	
	public PlayMenu() {}

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		
		AudioSource fxSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_backButton.Init(atlas, fxSource);
		m_upgradeButton.Init(atlas, fxSource);
		m_playButton.Init(atlas, fxSource);
		
		// The locked-cell label comes from whichever table m_curTable names when Init runs, and
		// nothing here refreshes it on a table change.
		m_inactiveButton.SetNormalLabel(m_table[m_curTable].GetInactiveLabel());
	}
	
	public void DeInit()
	{
		
	}

	protected override void Destroy()
	{
		base.Destroy();
		
		m_layout.DeInit();
	}
	
	public override void Show()
	{
		// On first launch the table and level are derived from saved progress; afterwards the
		// location already held by MainManager is reused.
		if(SingletonGameObject<FrontendManager>.Instance().IsFirstLounch())
		{
			SingletonGameObject<FrontendManager>.Instance().SetFirstLounch(false);
			int curLevel = SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel(false);
			
			// Progress exactly at a world boundary (e.g. level 20 with 10 cells per world) means
			// the previous world is finished. If that world's bit in st_minigames_played is clear,
			// the menu opens on that world with its minigame slot (level index
			// CountButtonsInFrontend) selected.
			if ((curLevel % Consts.CountButtonsInFrontend == 0) && curLevel != 0)
			{
				int minigamesPlayed = SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics()[Statistics.Key.st_minigames_played];
				int currentWorld = curLevel / Consts.CountButtonsInFrontend - 1;
				minigamesPlayed &= 1 << currentWorld;
				if (minigamesPlayed == 0)
				{
					m_curTable = currentWorld;
					SingletonGameObject<MainManager>.Instance().SetCurrentLocation (currentWorld);
					SingletonGameObject<MainManager>.Instance().SetCurrentLevel(Consts.CountButtonsInFrontend);
				}
				else
				{
					// Minigame already played: open the new world at its first cell, e.g. 20 gives
					// table 2, level 0.
					m_curTable = curLevel / Consts.CountButtonsInFrontend;
					SingletonGameObject<MainManager>.Instance().SetCurrentLocation (m_curTable);
					SingletonGameObject<MainManager>.Instance().SetCurrentLevel(curLevel % Consts.CountButtonsInFrontend);
				}
			}
			else
			{
				// Otherwise the table is the quotient and the level the remainder, e.g. 23 with 10
				// per world gives table 2, level 3.
				m_curTable = curLevel / Consts.CountButtonsInFrontend;
				SingletonGameObject<MainManager>.Instance().SetCurrentLocation (m_curTable);
				SingletonGameObject<MainManager>.Instance().SetCurrentLevel(curLevel % Consts.CountButtonsInFrontend);
			}
		}
		else
		{
			m_curTable = SingletonGameObject<MainManager>.Instance().GetCurrentLocation();
		}
		ResetTable();
	}
	
	private void ResetTable()
	{
		// Holds the last cell index treated as unlocked. It is the progress cell on the progress
		// table and N − 1 on an earlier table. It stays 0 on a later table, so that table's first
		// cell is still active.
		int firstInactive = 0;
		m_inactiveGrid = new List<ButtonArea>(Consts.CountButtonsInFrontend + 3);
		int curLevel = SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel(false);
		if (m_curTable == curLevel/ Consts.CountButtonsInFrontend)
		{
			firstInactive = curLevel % Consts.CountButtonsInFrontend;
		}
		else
		if (m_curTable < (curLevel / Consts.CountButtonsInFrontend))
		{
			firstInactive = Consts.CountButtonsInFrontend - 1;
		}
		
		Rect convertedTableRect = Util.ConvertToScreen(new Vector2(m_tablePosition.x, m_tablePosition.y),
													   new Vector2(m_tablePosition.width, m_tablePosition.height));
		
		// Cell size is an equal share of the table minus the gaps; each column loses one margin on
		// each side.
		float width = convertedTableRect.width / Consts.CountButtonColumnsInFrontend - m_distance.x * 2 * Screen.width; 
		float height = convertedTableRect.height / Consts.CountButtonMinRowsInFrontend - m_distance.y * ((Consts.CountButtonMinRowsInFrontend - 1)) * Screen.height; 
		
		{
			int index = 0;
			m_grid = new List<ButtonArea>(Consts.CountButtonsInFrontend);
			Rect r = new Rect(0, 0, width, height);
			for (int i = 0; i < Consts.CountButtonMinRowsInFrontend; ++i) 
			{
				for (int j = 0; j < Consts.CountButtonColumnsInFrontend; ++j)
				{
					// A cell is offset by the preceding cells, two margins per preceding cell and
					// one leading margin, e.g. column 2 starts at x + 2·width +
					// 5·distance.x·Screen.width.
					r.x = convertedTableRect.x + j * width + (j * m_distance.x * 2 + m_distance.x) * Screen.width;
					r.y = convertedTableRect.y + i * height + (i * m_distance.y * 2 + m_distance.y) * Screen.height;
					
					// Writes rows × columns entries, so that product must not exceed the array
					// length of CountButtonsInFrontend.
					m_tableGrid[index] = r;

					if (index <= firstInactive)
					{
						ButtonArea area = new ButtonArea();
						area.SetAreaRect(r);
						m_grid.Add(area);
					}
					
					index ++;
				}
			}
		}
		
		// Unlocked cells become clickable buttons with the table's active label; locked cells only
		// get a hit area.
		m_activeButtons	= new List<DynamicButton>(firstInactive + 1);
		for (int i = 0; i < m_tableGrid.Length; ++i)
		{
			if (i <= firstInactive)
			{
				DynamicButton button = new DynamicButton();
				button.SetRect(m_tableGrid[i]);
				button.SetNormalLabel(m_table[m_curTable].GetActiveLabel());
				button.SetActiveLabel(m_table[m_curTable].GetActiveLabel());
				button.SetType(true);
				button.SetSounds(m_hoverSound, m_clickSound, SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
				m_activeButtons.Add(button);
			}
			else
			{
				ButtonArea area = new ButtonArea();
				area.SetAreaRect(m_tableGrid[i]);
				m_inactiveGrid.Add(area);
			}
		}
		
		// Selectors of tables whose first level i·N is past firstInactive also become locked hit
		// areas.
		for (int i = 0; i < m_table.Length; ++i)
		{
			if (i*Consts.CountButtonsInFrontend > firstInactive)
			{
				ButtonArea area = new ButtonArea();
				area.SetAreaRect(m_table[i].GetButtonPosition());
				m_inactiveGrid.Add(area);
			}
		}
		
		// Same playable test Tick uses before starting the minigame; a minigame button that is not
		// playable clicks with the locked sound.
		if(SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel(true) / Consts.CountButtonsInFrontend > m_curTable
			|| SingletonGameObject<Profile>.Instance().Progress().IsLevelsCompleted())
		{
			m_table[m_curTable].GetMinigameButton().SetSounds(m_hoverSound, m_clickSound,
				SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
		}
		else
		{
			m_table[m_curTable].GetMinigameButton().SetSounds(m_hoverSound, m_lockedSound,
				SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
		}
		
		// Cutscene and tutorial managers are notified on every rebuild, including table switches
		// from Tick.
		Singleton<CutsceneManager>.Instance().OnShowPlayMenu();
		SingletonGameObject<TutorialManager>.Instance().OnShowPlayMenu();
	}
	
	public void InitPlayTable(TextureAtlas atlas)
	{
		m_layout.Init();
		m_currentLevelFrame.Init(atlas);
		m_starIcon.Init(atlas);
		m_relaxedIcon.Init(atlas);
		
		foreach (PlayTable table in m_table)
		{
			table.Init(atlas);
		}
	}
	
	public override void Draw()
	{
		base.Draw();
		
		m_layout.Draw();
		
		int currentLevel = SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel(true);
		// Other tables are drawn from last to first, then the current one last so it lands on top,
		// unlocked and highlighted.
		for (int i = m_table.Length - 1; i >= 0; --i )
		{
			if (m_curTable != i)
			{
				m_table[i].Draw((i*Consts.CountButtonsInFrontend <= currentLevel), false);
			}
		}
		m_table[m_curTable].Draw(true, true);
		
		m_backButton.Draw();
		m_upgradeButton.Draw();
		m_playButton.Draw();

		int currentWorld = SingletonGameObject<MainManager>.Instance().GetCurrentLocation();
		int curCurLevel = SingletonGameObject<MainManager>.Instance().GetCurrentLevel();
		
		SimpleImage image = null;
		for (int i = 0; i < m_tableGrid.Length; ++i)
		{
			// Cell i is global level i + m_curTable·N; every level up to progress is unlocked.
			if (i + m_curTable*Consts.CountButtonsInFrontend <= currentLevel)
			{
				// The cell at the progress level, the next one to play, uses the inactive image
				// unless all levels are completed.
				if (currentLevel == i + m_curTable*Consts.CountButtonsInFrontend 
					&& !SingletonGameObject<Profile>.Instance().Progress().IsLevelsCompleted())
				{
					image = m_table[m_curTable].GetInactiveImage();
				}
				else
				{
					image = m_table[m_curTable].GetButtonImage();	
				}
				
				
				// The table's image object is shared by all cells, so its rect is set just before
				// each button draws it.
				image.SetRect(m_tableGrid[i]);
				
				m_activeButtons[i].SetLabelRect(m_tableGrid[i]);
				m_activeButtons[i].SetNormalImage(image);
				m_activeButtons[i].SetActiveImage(image);
				m_activeButtons[i].SetText((i + 1).ToString());
				m_activeButtons[i].Draw();
				
				if (curCurLevel == i && m_curTable == currentWorld)
				{
					m_currentLevelFrame.Draw(m_tableGrid[i], 0, m_activeButtons[i].GetCurrentScale(), m_activeButtons[i].GetCentralPoint(), 1);
				}
				
				// A star takes precedence over the relaxed-mode icon, so a cell shows at most one
				// of them.
				if(SingletonGameObject<Profile>.Instance().Progress().IsComplitedWithStar(i + m_curTable*Consts.CountButtonsInFrontend))
				{
					m_starIcon.Draw(m_tableGrid[i], 0,  m_activeButtons[i].GetCurrentScale(), m_activeButtons[i].GetCentralPoint(), 1);
				}
				else if(SingletonGameObject<Profile>.Instance().Progress().IsComplitedInRelaxedMode(i + m_curTable*Consts.CountButtonsInFrontend))
				{
					m_relaxedIcon.Draw(m_tableGrid[i], 0,  m_activeButtons[i].GetCurrentScale(), m_activeButtons[i].GetCentralPoint(), 1);
				}
			}
			else
			{
				image = m_table[m_curTable].GetInactiveImage();
				
				image.SetRect(m_tableGrid[i]);
				
				m_inactiveButton.SetLabelRect(m_tableGrid[i]);
				m_inactiveButton.SetNormalImage(image);
				m_inactiveButton.SetActiveImage(image);
				m_inactiveButton.SetText((i + 1).ToString());
				m_inactiveButton.Draw();
			}
		}
		
		// Level index N is the minigame slot; the highlighted minigame button shows when that slot
		// of this world is selected.
		if (currentWorld == m_curTable && curCurLevel == Consts.CountButtonsInFrontend)
		{
			m_table[m_curTable].GetActiveMinigameButton().Draw();
		}
		else
		{
			m_table[m_curTable].GetMinigameButton().Draw();
		}
	}
	
	public override FrontendManager.Action Tick(float delta)
	{
		if (SingletonGameObject<SystemMessageManager>.Instance().IsActive())
		{
			return FrontendManager.Action.Default;
		}
		
		int currentWorld = SingletonGameObject<MainManager>.Instance().GetCurrentLocation();
		int curCurLevel = SingletonGameObject<MainManager>.Instance().GetCurrentLevel();
		
		foreach (DynamicButton button in m_activeButtons)
		{
			button.Tick(delta);
		}
		
		int currentLevel = SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel(false);
		for (int i = 0; i < m_table.Length; ++i)
		{
			// Tapping another table switches to it. The level becomes its last cell if progress is
			// past that world, else progress % N: with 10 per world and level 25, table 1 gets 9
			// and table 2 gets 5. ResetTable rebuilds the lists before the loops below read them.
			if (m_table[i].Tick(delta, (i*Consts.CountButtonsInFrontend <= currentLevel)) && i != m_curTable)
			{
				m_curTable = i;
				SingletonGameObject<MainManager>.Instance().SetCurrentLocation(i);
				if (currentLevel > (i + 1)*Consts.CountButtonsInFrontend)
					SingletonGameObject<MainManager>.Instance().SetCurrentLevel(Consts.CountButtonsInFrontend - 1);
				else
					SingletonGameObject<MainManager>.Instance().SetCurrentLevel(currentLevel%Consts.CountButtonsInFrontend);
				ResetTable();
			}
		}
		
		// Locked areas only play a sound and never return, so the later checks still run this
		// tick.
		for (int i = 0; i < m_inactiveGrid.Count; ++i)
		{
			m_inactiveGrid[i].Tick();
			if (m_inactiveGrid[i].GetState() == ButtonArea.State.Pressed)
			{
				SingletonGameObject<FrontendManager>.Instance().PlaySound(m_lockedSound);
			}
		}
		
		// The first pressed unlocked cell wins, and its list position is the level to start.
		for (int i = 0; i < m_grid.Count; ++i)
		{
			m_grid[i].Tick();
			if (m_grid[i].GetState() == ButtonArea.State.Pressed)
			{
				SingletonGameObject<MainManager>.Instance().SetCurrentLevel(i);
				return FrontendManager.Action.StartGame;
			}
		}
		
		if (currentWorld == m_curTable && curCurLevel == Consts.CountButtonsInFrontend)
		{
			if (m_table[m_curTable].GetActiveMinigameButton().Tick(delta))
			{
				SingletonGameObject<MainManager>.Instance().SetCurrentLevel(Consts.CountButtonsInFrontend);
				return FrontendManager.Action.StartGame;
			}
		}
		else
		{
			// This minigame button starts only once progress is past this world or all levels are
			// done.
			if(m_table[m_curTable].GetMinigameButton().Tick(delta))
			{
				int curLevel = SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel(true);
				if (curLevel / Consts.CountButtonsInFrontend > m_curTable
				    || SingletonGameObject<Profile>.Instance().Progress().IsLevelsCompleted())
				{
					SingletonGameObject<MainManager>.Instance().SetCurrentLevel(Consts.CountButtonsInFrontend);
					return FrontendManager.Action.StartGame;
				}
			}
		}
		
		
		// Back also unloads the cutscene before returning to the main menu.
		if(m_backButton.Tick(delta))
		{
			Singleton<CutsceneManager>.Instance().UnloadCutscene(false);
			return FrontendManager.Action.MainMenu;
		}
		
		if(m_upgradeButton.Tick(delta))
		{
			return FrontendManager.Action.UpgradeScreen;
		}
		
		if (m_playButton.Tick(delta))
		{
			return FrontendManager.Action.StartGame;
		}
		
		return FrontendManager.Action.Default;
	}
}
