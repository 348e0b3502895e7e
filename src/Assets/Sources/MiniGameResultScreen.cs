/*
 * Result screen shown after a mini-game. Show reads today's profit and the current balance. Tick
 * counts both labels up in steps and handles Continue, which advances to the next location or, at
 * location 4, plays the ending cutscene once and records that.
 */
using UnityEngine;

[System.Serializable]
public class MiniGameResultScreen : FrontendPanel 
{
	[SerializeField]
	private Label m_earnTodayTitle;

	[SerializeField]
	private Label m_earnTodayLabel;

	[SerializeField]
	private Label m_curBalanceTitle;

	[SerializeField]
	private Label m_curBalanceLabel;

	[SerializeField]
	private DynamicButton m_continueButton;

	[SerializeField]
	private Label m_label1;
	[SerializeField]
	private Label m_label2;


	[SerializeField]
	private Vector2 m_coinsPosition;

	[SerializeField]
	private Vector2 m_coinsSize;

	/// <summary>
	/// Vertical offsets, as fractions of screen height, for repeated draws of the coin effect.
	/// </summary>
	[SerializeField]
	private float[] m_coinsOffset;

	private int m_earnToday;
	private int m_curBalance;

	private CoinsEffect m_coins;
	private Rect m_coinsRect;

	private int m_curFrame;
	private float m_curTime;

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_earnTodayTitle.Init();
		m_earnTodayLabel.Init();
		m_curBalanceTitle.Init();
		m_curBalanceLabel.Init();


		m_continueButton.Init(atlas, frontendEffectSource);

		m_label1.Init();
		m_label2.Init();

		m_coinsRect = Util.ConvertToScreen(m_coinsPosition, m_coinsSize);
		m_coins = GameObject.Find("Coins").GetComponent<CoinsEffect>();
	}

	public void DeInit()
	{
		m_coins = null;
	}

	public override void Show()
	{
		m_earnToday = Singleton<ProgressManager>.Instance().GetProfit();
		m_curBalance = SingletonGameObject<Profile>.Instance().Players().GetMoney();

		m_curTime = 0.0f;
		m_curFrame = 0;

		if(SingletonGameObject<MainManager>.Instance().GetCurrentLocation() == 4 && !SingletonGameObject<Profile>.Instance().Progress().GameEnded)
		{
			Singleton<CutsceneManager>.Instance().OnGameOver();
		}
	}

	public override FrontendManager.Action Tick(float delta)
	{
		m_curTime += delta;
		// The counter advances by 2 per tick and both labels use it. With 10 earned and a 50
		// balance, after three ticks they show $ 6 and $ 46, and they reach $ 10 and $ 50
		// together.
		if (m_curTime > 0.0f)
		{
			m_curFrame += 2;
			m_earnTodayLabel.SetText("$ " + Mathf.Clamp(m_curFrame, 0, m_earnToday));
			m_curBalanceLabel.SetText("$ " + Mathf.Clamp(m_curFrame + m_curBalance - m_earnToday, 0, m_curBalance));

		}

		if (m_continueButton.Tick(delta))
		{
			// Any location other than 4 moves on to the next location at level 0. At 4, the
			// cutscene and save happen only while GameEnded is unset.
			if(SingletonGameObject<MainManager>.Instance().GetCurrentLocation() != 4)
			{
				SingletonGameObject<MainManager>.Instance().SetCurrentLocation(SingletonGameObject<MainManager>.Instance().GetCurrentLocation() + 1);
				SingletonGameObject<MainManager>.Instance().SetCurrentLevel(0);
			}
			else if(!SingletonGameObject<Profile>.Instance().Progress().GameEnded)
			{
				Singleton<CutsceneManager>.Instance().PlayCutscene();
				SingletonGameObject<Profile>.Instance().Progress().GameEnded = true;
				SingletonGameObject<Profile>.Instance().Progress().Save();
			}

			return FrontendManager.Action.PlayMenu;
		}

		return FrontendManager.Action.Default;
	}

	public override void Draw()
	{
		base.Draw();

		m_label1.Draw();
		m_label2.Draw();

		m_earnTodayTitle.Draw();
		m_earnTodayLabel.Draw();
		m_curBalanceTitle.Draw();
		m_curBalanceLabel.Draw();

		m_continueButton.Draw();

		// Each offset shifts the shared rect temporarily (0.1 on a 1080-high screen gives 108
		// pixels), and then the original y is restored.
		float y = m_coinsRect.y;
		for (int i = 0; i < m_coinsOffset.Length; ++i)
		{
			m_coinsRect.y += m_coinsOffset[i] * Screen.height;
			m_coins.Draw(m_coinsRect);
			m_coinsRect.y = y;			
		}
	}
}
