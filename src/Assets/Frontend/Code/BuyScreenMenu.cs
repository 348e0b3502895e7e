/*
 * Runs the money shop. Init prepares the back and buy buttons, the price labels and the screen
 * rectangles for the coin effect. Draw renders them together with the player's money, and Tick
 * routes the back button and hands buy presses to the store. Each buy button's array index is the
 * product index passed to StoreManager, so the order of m_buyButtons must match the store's
 * product order. The coin effect comes from a scene object named Coins, which Init finds and
 * DeInit releases.
 */
using System;
using UnityEngine;

public class BuyScreenMenu : FrontendPanel
{
	[Serializable]
	private class ShopItem
	{
		[SerializeField]
		public Label m_label;

		[SerializeField]
		private int m_count;

		public void Init()
		{
			m_label.Init();
			// Labels show the configured amount with a dollar prefix, so a count of 500 reads "$
			// 500".
			m_label.SetText("$ " + m_count);
		}
	}

	[SerializeField]
	private DynamicButton m_backButton;

	[SerializeField]
	private DynamicButton[] m_buyButtons;

	[SerializeField]
	private Label m_moneyLabel;

	[SerializeField]
	private Label m_moneyCount;

	[SerializeField]
	private Rect[] m_coinsPosition;

	[SerializeField]
	private ShopItem[] m_shopItemLabel;

	/// <summary>
	/// Screen-space copies of m_coinsPosition, converted once in Init so Draw does no conversion
	/// per frame.
	/// </summary>
	private Rect[] m_coinsRects;

	private CoinsEffect m_coins;

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_backButton.Init(atlas, frontendEffectSource);
		DynamicButton[] buyButtons = m_buyButtons;
		foreach (DynamicButton dynamicButton in buyButtons)
		{
			dynamicButton.Init(atlas, frontendEffectSource);
		}
		m_moneyLabel.Init();
		m_moneyCount.Init();
		m_coinsRects = new Rect[m_coinsPosition.Length];
		for (int j = 0; j < m_coinsPosition.Length; j++)
		{
			m_coinsRects[j] = Util.ConvertToScreen(new Vector2(m_coinsPosition[j].x, m_coinsPosition[j].y), new Vector2(m_coinsPosition[j].width, m_coinsPosition[j].height));
		}
		ShopItem[] shopItemLabel = m_shopItemLabel;
		foreach (ShopItem shopItem in shopItemLabel)
		{
			shopItem.Init();
		}
		m_coins = GameObject.Find("Coins").GetComponent<CoinsEffect>();
	}

	public void DeInit()
	{
		m_coins = null;
	}

	public override void Show()
	{
		m_backButton.SetState(active: false);
		m_moneyCount.SetText("$ " + SingletonGameObject<Profile>.Instance().Players().GetMoney());
	}

	public override void Draw()
	{
		base.Draw();
		m_backButton.Draw();
		DynamicButton[] buyButtons = m_buyButtons;
		foreach (DynamicButton dynamicButton in buyButtons)
		{
			dynamicButton.Draw();
		}
		ShopItem[] shopItemLabel = m_shopItemLabel;
		foreach (ShopItem shopItem in shopItemLabel)
		{
			shopItem.m_label.Draw();
		}
		for (int j = 0; j < m_coinsPosition.Length; j++)
		{
			m_coins.Draw(m_coinsRects[j]);
		}
		m_moneyCount.Draw();
		m_moneyLabel.Draw();
	}

	public override FrontendManager.Action Tick(float delta)
	{
		if (m_backButton.Tick(delta))
		{
			// While a game is running, the back button always returns to the upgrade screen.
			// Otherwise it returns to whichever of the upgrade screen or the main menu opened the
			// shop.
			if (SingletonGameObject<GameManager>.IsAlive())
			{
				return FrontendManager.Action.UpgradeScreen;
			}
			if (SingletonGameObject<FrontendManager>.Instance().PreviousMenu == FrontendManager.Menu.UpgradeScreen)
			{
				return FrontendManager.Action.UpgradeScreen;
			}
			return FrontendManager.Action.MainMenu;
		}
		for (int i = 0; i < m_buyButtons.Length; i++)
		{
			if (m_buyButtons[i].Tick(delta))
			{
				SingletonGameObject<SystemMessageManager>.Instance().StartWait();
				Singleton<StoreManager>.Instance().BuyProduct(i);
			}
		}
		if (!(m_moneyCount.GetText() == SingletonGameObject<Profile>.Instance().Players().GetMoney().ToString()))
		{
			m_moneyCount.SetText("$ " + SingletonGameObject<Profile>.Instance().Players().GetMoney());
		}
		return FrontendManager.Action.Default;
	}
}
