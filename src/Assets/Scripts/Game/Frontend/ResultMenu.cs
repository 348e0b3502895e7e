/*
 * End-of-level results panel. Show reads the outcome and totals: clients served and lost, earnings
 * and tips from the session, and profit and balance from progress and profile. It also picks the
 * happy or sad avatar and the hand image, may open a relaxed-mode offer, and rewinds six
 * ResultLine rows. Each Tick reveals another row every m_newLineTime seconds, counts the numbers
 * up, runs the hand, sound and star effects on a second timer, and maps continue and retry to the
 * next FrontendManager action. Draw renders only revealed rows.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ResultMenu : FrontendPanel {
	
	[SerializeField] private string[] m_happyPlayerIcons = new string[2];
	[SerializeField] private string[] m_sadPlayerIcons = new string[2];
	/// <summary>
	/// Seconds before the hand effect starts; Show sets m_curTime to minus this value.
	/// </summary>
	[SerializeField] private float m_delay = 0.5f;
	
	[SerializeField] private Label	m_custServedTitle		= null;
	[SerializeField] private Label	m_custServedLabel		= null;
							    
	[SerializeField] private Label	m_custLostTitle			= null;
	[SerializeField] private Label	m_custLostLabel			= null;
							    
	[SerializeField] private Label	m_earningsTitle			= null;
	[SerializeField] private Label	m_custEarningsLabel		= null;
							    
	[SerializeField] private Label	m_tipsTitle				= null;
	[SerializeField] private Label	m_tipsLabel				= null;
							    
	[SerializeField] private Label	m_earnTodayTitle		= null;
	[SerializeField] private Label	m_earnTodayLabel		= null;
	
	[SerializeField] private Label	m_curBalanceTitle		= null;
	[SerializeField] private Label	m_curBalanceLabel		= null;
	
	[SerializeField] private DynamicButton	m_retryButton	= null;
	[SerializeField] private DynamicButton	m_continueButton= null;
	
	[SerializeField] private SimpleImage	m_starWin			= null;
	[SerializeField] private SimpleImage	m_starFail			= null;
	[SerializeField] private SimpleImage	m_handImage			= null;
	[SerializeField] private string			m_handUp			= null;
	[SerializeField] private string			m_handDown			= null;
	
	[SerializeField] private SimpleImage	m_playerIcon		= null;
	
	[SerializeField] private float			m_handEffectDuration	= 0.0f;
	[SerializeField] private float			m_handMaxScale			= 0.0f;
	
	[SerializeField] private HudAnimation	m_starEffect			= null;
	[SerializeField] private HudAnimation	m_fingerEffect			= null;
	[SerializeField] private HudAnimation	m_digitEffect			= null;
	[SerializeField] private HudAnimation	m_balanceEffect			= null;
	
	[SerializeField] private TextureAtlas	m_effectAtlas			= null;
	[SerializeField] private TextureAtlas	m_fingerEffectAtlas		= null;
	[SerializeField] private TextureAtlas	m_digitEffectAtlas		= null;
	[SerializeField] private TextureAtlas	m_balanceEffectAtlas	= null;
	
	[SerializeField] private AudioClip		m_starSound				= null;
	[SerializeField] private AudioClip		m_winSound				= null;
	[SerializeField] private AudioClip		m_loseSound				= null;
	
	[SerializeField] private Vector2		m_coinsPosition;
	[SerializeField] private Vector2		m_coinsSize;
	/// <summary>
	/// Element 1 is the vertical step, as a fraction of screen height, between stacked coin rows.
	/// </summary>
	[SerializeField] private float[]		m_coinsOffset;
	
	/// <summary>
	/// Seconds between revealing consecutive rows, and also the time over which each row's title is
	/// typed in.
	/// </summary>
	[SerializeField] private float			m_newLineTime;
	
	/// <summary>
	/// Needs at least two sources: the earnings and tips rows play them when revealed.
	/// </summary>
	[SerializeField] private AudioSource[]	m_audioSourcesBang;
	
	private List<ResultLine> m_lines;
	
	/// <summary>
	/// Targets the rows count up to. Served, lost, earnings and tips keep their previous values
	/// when Show skips the session branch.
	/// </summary>
	private int		m_custServed		= 0;
	private int		m_custLost			= 0;
	private int		m_custEarnings		= 0;
	private int		m_tips				= 0;
	private int		m_earnToday			= 0;
	private int		m_curBalance		= 0;
	private float	m_curScale			= 1.0f;
	
	private bool	m_showStar			= false;
	private bool	m_soundPlayed 		= false;
	/// <summary>
	/// False while the relaxed-mode offer is open; Tick returns at once until OnModeChooesd sets it
	/// back.
	/// </summary>
	private bool	m_active			= true;
	
	private CoinsEffect	m_coins;
	private Rect		m_coinsRect;
	private float		m_curTime		= 0;

	/// <summary>
	/// Time since the row at m_currentLine began revealing.
	/// </summary>
	private float		m_lineCurTime	= 0;
	private bool		m_isWin			= false;
	
	/// <summary>
	/// Set when the offer was accepted; continue or retry then switches the profile mode.
	/// </summary>
	private bool		m_needSwitchMode;

	private int	m_currentLine	= 0;
	
	public ResultMenu() {}
	
	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		
		AudioSource fxSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		
		m_custServedTitle.Init();
		m_custServedLabel.Init();
		m_custLostTitle.Init();
		m_custLostLabel.Init();
		m_earningsTitle.Init();
		m_custEarningsLabel.Init();
		m_tipsTitle.Init();
		m_tipsLabel.Init();
		m_earnTodayTitle.Init();
		m_earnTodayLabel.Init();
		m_curBalanceTitle.Init();
		m_curBalanceLabel.Init();
		
		m_continueButton.Init(atlas, fxSource);
		m_retryButton.Init(atlas, fxSource);
		
		m_starWin.Init(atlas);
		m_starFail.Init(atlas);
		
		m_effectAtlas.Init();
		m_fingerEffectAtlas.Init();
		m_digitEffectAtlas.Init();
		m_balanceEffectAtlas.Init();
		
		m_starEffect.Init(m_effectAtlas);
		m_fingerEffect.Init(m_fingerEffectAtlas);
		m_digitEffect.Init(m_digitEffectAtlas);
		m_balanceEffect.Init(m_balanceEffectAtlas);
		
		// Requires a scene object named Coins with a CoinsEffect component; every coin row draws
		// through it.
		m_coins = GameObject.Find("Coins").GetComponent<CoinsEffect>();
		
		m_coinsRect = Util.ConvertToScreen(m_coinsPosition, m_coinsSize);
		
		// Row order fixes the indices Tick and ReCalc use: 0 served, 1 lost, 2 earnings, 3 tips, 4
		// earned today, 5 balance. Each coin row sits m_coinsOffset[1]·Screen.height below the
		// previous one.
		ResultLine custServed = new ResultLine(m_custServedTitle, m_custServedLabel);
		ResultLine custLost = new ResultLine(m_custLostTitle, m_custLostLabel);
		ResultLine custEarnings = new ResultLine(m_earningsTitle, m_coinsRect,m_custEarningsLabel, true, m_audioSourcesBang[0]);
		Rect tipsRect = m_coinsRect;
		tipsRect.y += m_coinsOffset[1] * Screen.height;
		ResultLine tips = new ResultLine(m_tipsTitle, tipsRect, m_tipsLabel, true, m_audioSourcesBang[1]);
		tipsRect.y += m_coinsOffset[1] * Screen.height;
		ResultLine earnToday = new ResultLine(m_earnTodayTitle, tipsRect ,m_earnTodayLabel, false, null);
		tipsRect.y += m_coinsOffset[1] * Screen.height;
		ResultLine curBalance = new ResultLine(m_curBalanceTitle, tipsRect, m_curBalanceLabel, false, null);

		ResultLine [] lines = { custServed, custLost, custEarnings, tips, earnToday, curBalance};
		
		m_lines = new List<ResultLine>(lines);

		// Removed only in DeInit, so each Init needs a matching DeInit.
		ResolutionHelper.OnResolutionChanged += ReCalc;

		foreach (AudioSource source in m_audioSourcesBang)
		{
			Singleton<SoundManager>.Instance().RegisterSound(source, false);
		}
	}

	/// <summary>
	/// Rebuilds the coin rectangles with Init's stacking, then lets labels and effects recompute
	/// for the new resolution.
	/// </summary>
	void ReCalc() {
		m_coinsRect = Util.ConvertToScreen (m_coinsPosition, m_coinsSize);
		m_lines [2].SetCoinsRect (m_coinsRect);
		var temp = m_coinsRect;
		temp.y += m_coinsOffset [1] * Screen.height;
		m_lines [3].SetCoinsRect (temp);
		temp.y += m_coinsOffset [1] * Screen.height;
		m_lines [4].SetCoinsRect (temp);
		temp.y += m_coinsOffset [1] * Screen.height;
		m_lines [5].SetCoinsRect (temp);
		foreach(var line in m_lines) {
			line.m_countLabel.RecalcRect();
			line.m_title.RecalcRect();
		}
		m_starEffect.RePosition();
		m_fingerEffect.RePosition();
		m_digitEffect.RePosition();
		m_balanceEffect.RePosition();
	}

	public void DeInit() {
		ResolutionHelper.OnResolutionChanged -= ReCalc;

		foreach (AudioSource source in m_audioSourcesBang)
		{
			Singleton<SoundManager>.Instance().DeregisterSound(source, false);
		}

		m_lines.Clear();
		m_lines = null;
	}
	
	public override void Show()
	{
		int currentLevel = SingletonGameObject<MainManager>.Instance().GetCurrentLevel();
		m_isWin = Singleton<ProgressManager>.Instance().IsGoalAchieved();
		string playerIcon;
		// The current player's avatar indexes both icon arrays, so it must be a valid index into
		// each.
		int avatar = SingletonGameObject<Profile>.Instance().Players().GetAvatars()
			[SingletonGameObject<Profile>.Instance().Players().GetCurrentPlayer()];
		string title = string.Empty;
		
		if (m_isWin)
		{
			playerIcon = m_happyPlayerIcons[avatar];
			title = Util.Translate("lbl_result_screen_win");
			m_handImage.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas(), m_handUp);
		}
		else
		{
			playerIcon = m_sadPlayerIcons[avatar];
			title = Util.Translate("lbl_result_screen_lose");
			m_handImage.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas(), m_handDown);
		}
		// Levels are stored from zero and shown from one, so level 4 reads as 5.
		title = title.Replace("{n}", (currentLevel+1).ToString());
		m_title.SetText(title);
		
		
		if (!SingletonGameObject<MainManager>.Instance().IsMiniGame()
			&& SingletonGameObject<GameManager>.TryInstance() != null && SingletonGameObject<GameManager>.Instance().GetCurrentSession() != null)
		{
			Statistics st = SingletonGameObject<GameManager>.Instance().GetCurrentSession().GetStatistics();
			m_custServed = st[Statistics.Key.st_clients_served];
			m_custLost = st[Statistics.Key.st_clients_lost];
			m_custEarnings = Singleton<ProgressManager>.Instance().GetEarnings();
			m_tips = Singleton<ProgressManager>.Instance().GetTips();
		}
		
		m_earnToday = Singleton<ProgressManager>.Instance().GetProfit();
		m_curBalance = SingletonGameObject<Profile>.Instance().Players().GetMoney();
		
		// The negative start leaves m_delay seconds before the hand effect begins.
		m_curTime = -m_delay;
		m_showStar = false;

		m_playerIcon.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas(), playerIcon);
		m_soundPlayed = false;

		// After a loss with the profile mode off, the loss chain is counted including this loss.
		// Every third count (3, 6, 9…) opens the offer and freezes Tick; for example, a stored
		// chain of 2 gives 3.
		if (!Singleton<ProgressManager>.Instance().IsGoalAchieved() && !SingletonGameObject<Profile>.Instance().Players().GetMode())
		{
			int memberCount = SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics()[Statistics.Key.st_cur_max_loose_chain] + 1;
			CrossPromoHelper.OnCheckBuyUpgrades(memberCount);
			if (memberCount % 3 == 0 && memberCount > 0)
			{
				SingletonGameObject<SystemMessageManager>.Instance().ShowMessage(SystemMessageManager.Type.relaxedMode);
				SingletonGameObject<SystemMessageManager>.Instance().OnSelected += OnModeChooesd;
				m_active = false;
			}
		}
		
		m_lineCurTime = 0;
		m_currentLine = 0;
		for(int i = 0; i < m_lines.Count; ++i)
		{
			m_lines[i].Reset();
		}
	}
	
	public override FrontendManager.Action Tick(float delta)
	{
		if (!m_active)
		{
			return FrontendManager.Action.Default;
		}
		
		m_curTime += delta;
		m_lineCurTime += delta;
		// Past m_newLineTime the current row activates and the index advances, and reaching the
		// last row starts the digit and balance effects. At the last row the index stops, so that
		// row is re-activated on later ticks.
		if (m_lineCurTime > m_newLineTime)
		{
			if (m_currentLine < m_lines.Count)
			{
				m_lines[m_currentLine].SetActive(true);
			}
			if (m_currentLine < m_lines.Count - 1)
			{
				m_currentLine++;
				m_lineCurTime = 0;
				
				if (m_currentLine == m_lines.Count - 1 )
				{
					m_digitEffect.Play();
					m_balanceEffect.Play();
				}
			}
		}
		
		int value;
		
		// An active row adds 2 per call rather than per second, and the clamp stops at the target,
		// e.g. tips of 7 show 2, 4, 6, 7.
		value = m_lines[0].Tick();
		m_custServedLabel.SetText("x " + Mathf.Clamp(value, 0, m_custServed));
		
		value = m_lines[1].Tick();
		m_custLostLabel.SetText("x " + Mathf.Clamp(value, 0, m_custLost));

		value = m_lines[2].Tick();
		m_custEarningsLabel.SetText("$ " + Mathf.Clamp(value, 0, m_custEarnings));

		value = m_lines[3].Tick();
		m_tipsLabel.SetText("$ " + Mathf.Clamp(value, 0, m_tips));
		
		value = m_lines[4].Tick();
		m_earnTodayLabel.SetText("$ " + Mathf.Clamp(value, 0, m_earnToday));

		value = m_lines[5].Tick();
		// Balance counts from the pre-level balance: with 500 now and 40 earned today it starts at
		// 462 and reaches 500 after 20 ticks.
		m_curBalanceLabel.SetText("$ " + Mathf.Clamp(value + m_curBalance - m_earnToday, 0, m_curBalance));
		
		if (m_curTime > 0)
		{
			if (m_curTime < m_handEffectDuration)
			{
				// The hand shrinks linearly from 1 + m_handMaxScale to 1; a max of 0.5 over 1 s
				// gives 1.25 at 0.5 s.
				m_curScale = m_handMaxScale *(1 - m_curTime / m_handEffectDuration) + 1;
			}
			else
			{
				// The win or lose sound plays once when the shrink ends; after twice the duration
				// the star and finger effects and the star sound start once.
				if (!m_soundPlayed)
				{
					m_soundPlayed = true;
					if (m_isWin)
					{
						HudManager.Instance().PlaySound(m_winSound);
					}
					else
					{
						HudManager.Instance().PlaySound(m_loseSound);
					}
				}
				
				if (m_curTime > m_handEffectDuration*2 && !m_showStar)
				{
					m_starEffect.Play();
					m_fingerEffect.Play();
					m_showStar = true;
					HudManager.Instance().PlaySound(m_starSound);
				}
			}
		}
		
		m_starEffect.Tick(delta);
		m_fingerEffect.Tick(delta);
		m_digitEffect.Tick(delta);
		m_balanceEffect.Tick(delta);
		
		if (m_continueButton.Tick(delta))
		{
			if (m_needSwitchMode)
			{
				SingletonGameObject<Profile>.Instance().Players().SetMode(1);
			}
			// Sums the eight upgrade grades of the current location: exactly 24 leads to the play
			// menu, any other total to the upgrade screen.
			int count = 0;
			for (int i = 0; i < 8; ++i)
			{
				count +=SingletonGameObject<UpgradesManager>.Instance().GetGrade (SingletonGameObject<MainManager>.Instance().GetCurrentLocation(), i);
			}
			// The level advances on a win, or on a loss with the profile mode on, but not on the
			// press that has just switched the mode on.
			if (m_isWin  || (SingletonGameObject<Profile>.Instance().Players().GetMode() && !m_needSwitchMode))
			{
				m_needSwitchMode = false;
				// After the last regular level the minigame slot (index N) is selected. If
				// progress equals this location's end or 74 and its minigame bit is clear, the
				// game starts immediately.
				if (SingletonGameObject<MainManager>.Instance().GetCurrentLevel() == Consts.CountButtonsInFrontend - 1)
				{
					int curLocation = SingletonGameObject<MainManager>.Instance().GetCurrentLocation();
					int curLevel = SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel(false);
					SingletonGameObject<MainManager>.Instance().SetCurrentLevel(Consts.CountButtonsInFrontend);
					int minigamesPlayed = SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics()[Statistics.Key.st_minigames_played];
					minigamesPlayed &= 1 << curLocation;
					if (curLevel == (curLocation + 1) * (Consts.CountButtonsInFrontend) || curLevel == 74)
					{
						if (minigamesPlayed == 0)
						{
							SingletonGameObject<MessageManager>.Instance().Clear();
							return FrontendManager.Action.StartGame;
						}
					}

					if (count == 24)
					{
						return FrontendManager.Action.PlayMenu;
					}
					else
					{
						return FrontendManager.Action.UpgradeScreen;
					}
				}
				else
				{
					SingletonGameObject<MainManager>.Instance().SetCurrentLevel(SingletonGameObject<MainManager>.Instance().GetCurrentLevel()  + 1);
					if (count == 24)
					{
						return FrontendManager.Action.PlayMenu;
					}
					else
					{
						return FrontendManager.Action.UpgradeScreen;
					}
				}
			}
			else
			{
				m_needSwitchMode = false;
				if (count == 24)
				{
					return FrontendManager.Action.PlayMenu;
				}
				else
				{
					return FrontendManager.Action.UpgradeScreen;
				}
			}
		}
		// Retry also applies a pending mode switch before the level restarts.
		if (m_retryButton.Tick(delta))
		{
			if (m_needSwitchMode)
			{
				m_needSwitchMode = false;
				SingletonGameObject<Profile>.Instance().Players().SetMode(1);
			} 
			return FrontendManager.Action.Retry;			
		}
		
		return FrontendManager.Action.Default;
	}
	
	public override void Draw()
	{
		base.Draw();
	
		m_balanceEffect.Draw();
		
		// Rows up to the current index are drawn; the row still within its reveal time gets a
		// partial typing fraction.
		for (int i = 0; i <= m_currentLine; ++i)
		{
			if (i == m_currentLine && m_lineCurTime < m_newLineTime)
			{
				m_lines[i].Draw(m_coins, m_lineCurTime / m_newLineTime);
			}
			else
			{
				m_lines[i].Draw(m_coins, 1);
			}
		}

		m_continueButton.Draw();
		m_retryButton.Draw();
		
		m_playerIcon.Draw();
		
		// The win star needs both the star goal and the started star effect; otherwise the fail
		// star is drawn.
		if (Singleton<ProgressManager>.Instance().IsStarGoalAchieved() && m_showStar)
		{
			m_starWin.Draw();
		}
		else
		{
			m_starFail.Draw();
		}
		
		if (m_isWin)
		{
			m_starEffect.Draw();
		}
		
		m_fingerEffect.Draw();
		
		// The hand is hidden during the delay, is scaled around its centre while shrinking, and is
		// drawn normally afterwards.
		if (m_curTime < m_handEffectDuration)
		{
			if (m_curTime > 0)
			{
				Rect r = m_handImage.GetRect();
				Vector2 centralPoint = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
				
				m_handImage.Draw(r, 0, m_curScale, centralPoint, 1);
			}
		}
		else
		{
			m_handImage.Draw();
		}
		
		m_digitEffect.Draw();
	}
	
	/// <summary>
	/// One-shot handler: resumes Tick, unsubscribes itself, and records a pending mode switch for
	/// action 1.
	/// </summary>
	private void OnModeChooesd(int action)
	{
		m_active = true;
		SingletonGameObject<SystemMessageManager>.Instance().OnSelected -= OnModeChooesd;
		if(action == 1)
		{
			m_needSwitchMode = true;
		}
	}
	
	private class ResultLine 
	{
		public Label	m_title;
		public Rect 	m_coinsRect;
		public Label	m_countLabel;
		/// <summary>
		/// A counted value, not a frame number; it grows by 2 per Tick while the row is active.
		/// </summary>
		public int		m_curFrame;
		public bool		m_active;
		public bool		m_hasCoins;
		private bool	m_needPlaySound;
		private AudioSource	m_audioSource;
		
		public ResultLine(Label title, Rect rect, Label countLabel, bool needPlaySound, AudioSource source)
		{
			m_title = title;
			m_coinsRect = rect;
			m_countLabel = countLabel;
			m_hasCoins = true;
			m_audioSource = source;
			m_needPlaySound = needPlaySound;
		}
		
		/// <summary>
		/// Row without coins or sound, used for the served and lost rows.
		/// </summary>
		public ResultLine(Label title, Label countLabel)
		{
			m_title = title;
			m_countLabel = countLabel;
		}
		
		public void SetCoinsRect(Rect rect)
		{
			m_coinsRect = rect;
		}
		
		public void SetActive(bool active)
		{
			m_active = active;	
			// Plays the row's sound on every activating call when the row was built with one.
			if (m_active && m_needPlaySound)
			{
				m_audioSource.Play();
			}
		}
		
		public void Reset()
		{
			m_curFrame = 0;	
			m_active = false;
		}
		
		public int Tick()
		{
			if (m_active)
			{
				m_curFrame += 2;
			}
			return m_curFrame; 
		}
		
		/// <summary>
		/// An active row draws in full. A hidden row draws only the leading share of its title,
		/// e.g. 10 characters at 0.35 show 3, and timeCoef must stay within 0 to 1 for Substring.
		/// </summary>
		public void Draw(CoinsEffect coins, float timeCoef)
		{
			if (m_active)
			{
				m_title.Draw();
				if (m_hasCoins)
				{
					coins.Draw(m_coinsRect);
				}
				m_countLabel.Draw();
			}
			else
			{
				string text = m_title.GetText();
				int count = (int)(text.Length * timeCoef);
				text = text.Substring(0, count);
				
				m_title.Draw(text);
			}
		}
	}
}
