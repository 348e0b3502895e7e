/*
 * Main menu panel. Init prepares buttons and labels, finds the coin effect object and swaps the
 * background for a logo picked by language. Show refreshes the player name, the money and the
 * avatar picture. Tick maps button presses to frontend actions. Show must run before Draw, because
 * the avatar image is created only there.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class MainMenu : FrontendPanel
{
	[SerializeField]
	private DynamicButton m_playButton;

	[SerializeField]
	private DynamicButton m_achievementsButton;

	[SerializeField]
	private DynamicButton m_helpButton;

	[SerializeField]
	private DynamicButton m_optionsButton;

	[SerializeField]
	private DynamicButton m_creditsButton;

	[SerializeField]
	private DynamicButton m_exitButton;

	[SerializeField]
	private DynamicButton m_getCoinsButton;
	[SerializeField]
	private DynamicButton m_changePlayerButton;
	[SerializeField]
	private DynamicButton m_buyFullButton;
	[SerializeField]
	private Label m_playerName;

	[SerializeField]
	private Label m_coinsLabel;

	[SerializeField]
	private SimpleImage m_playerNameBack;

	[SerializeField]
	private Vector2 m_coinsPosition;
	[SerializeField]
	private Vector2 m_coinsSize;

	[SerializeField]
	private DynamicButton m_restoreButton;

	[SerializeField]
	private DynamicButton m_gameCenter;

	[SerializeField]
	private Vector2 m_girlPos;

	[SerializeField]
	private Vector2 m_girlSize;

	/// <summary>
	/// Created lazily in Show. Init resets it to null, so the next Show loads the picture again.
	/// </summary>
	private SimpleImage m_girl = null;
	/// <summary>
	/// Avatar index the loaded picture belongs to, compared on each Show to detect a change.
	/// </summary>
	private int m_curAvatar;
	private Texture2D m_girlImage = null;

	private CoinsEffect m_coins;
	private Rect m_coinsRect;

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_playButton.Init(atlas, frontendEffectSource);
		m_achievementsButton.Init(atlas, frontendEffectSource);
		m_helpButton.Init(atlas, frontendEffectSource);
		m_optionsButton.Init(atlas, frontendEffectSource);
		m_creditsButton.Init(atlas, frontendEffectSource);
		m_exitButton.Init(atlas, frontendEffectSource);
		m_changePlayerButton.Init(atlas, frontendEffectSource);
		
		m_playerName.Init();

		m_girl = null;

		m_playerNameBack.Init(atlas);

		m_coinsLabel.Init();
		m_coinsRect = Util.ConvertToScreen(m_coinsPosition, m_coinsSize);
		// Expects a scene object named Coins that carries a CoinsEffect.
		m_coins = GameObject.Find("Coins").GetComponent<CoinsEffect>();

		string imagePath = Application.dataPath;
		// The file name embeds the current language, so each language needs its own logo;
		// File.OpenRead throws if the file is absent.
		string imageName = "Happy_chef_2_inscription_" + Singleton<TextHelper>.Instance().GetLanguage() + ".png";
		imagePath += "/StreamingAssets/Logos/" + imageName;
		FileStream fileStream = File.OpenRead(imagePath);
		byte[] buf = new byte[fileStream.Length];
		fileStream.Read(buf,0,buf.Length);
		Texture2D texture = new Texture2D(4,4);
		texture.LoadImage(buf);
		fileStream.Close();

		// Background size is the logo's pixel size divided by Util.GetDefaultRes(), so the frame
		// keeps the logo's pixel proportions relative to that resolution.
		Vector2 frameSize = new Vector2(texture.width / Util.GetDefaultRes().x ,texture.height / Util.GetDefaultRes().y);
		m_background.SetSize(frameSize);
		m_background.SetImage(texture);
		m_background.ReInit();
	}

	public void DeInit()
	{
		if (m_girlImage != null)
		{
			Resources.UnloadAsset(m_girlImage);
			m_girlImage = null;
		}
	}
	public override void Show()
	{
		m_playerName.SetText(SingletonGameObject<Profile>.Instance().Players().GetPlayerName());
		// Looks up the avatar chosen by the current player in the avatar list.
		int avatar = SingletonGameObject<Profile>.Instance().Players().GetAvatars()[SingletonGameObject<Profile>.Instance().Players().GetCurrentPlayer()];		
		m_coinsLabel.SetText( "$ " + SingletonGameObject<Profile>.Instance().Players().GetMoney().ToString());
		
		m_playButton.SetState(false);
		m_achievementsButton.SetState(false);
		m_helpButton.SetState(false);
		m_optionsButton.SetState(false);
		m_creditsButton.SetState(false);
		m_exitButton.SetState(false);
		m_getCoinsButton.SetState(false);
		m_restoreButton.SetState(false);
		
		if (m_girl == null)
		{
			// Avatar indices start at 0 while resource names count from 1, so avatar 0 loads
			// Girl_01.
			m_girlImage = Resources.Load("Graphics/Frontend/Girl_0" + (avatar + 1)) as Texture2D;
			m_girl = new SimpleImage(m_girlImage, m_girlPos, m_girlSize);
			m_curAvatar = avatar;
		}
		// On a change the old picture is unloaded before the new one loads, so only one avatar
		// texture is held at a time.
		if (avatar != m_curAvatar)
		{
			Resources.UnloadAsset(m_girlImage);

			m_girlImage = Resources.Load("Graphics/Frontend/Girl_0" + (avatar + 1)) as Texture2D;
			m_girl = new SimpleImage(m_girlImage, m_girlPos, m_girlSize);
			m_curAvatar = avatar;
		}
	}


	
	public override void Draw()
	{
		base.Draw();
		m_girl.Draw();
		m_playButton.Draw();
		m_achievementsButton.Draw();
		m_helpButton.Draw();
		m_optionsButton.Draw();
		m_creditsButton.Draw();
		m_exitButton.Draw();
		m_playerNameBack.Draw();
		m_changePlayerButton.Draw();
		m_playerName.Draw();
		m_coinsLabel.Draw();
		m_coins.Draw(m_coinsRect);

	}


	
	public override FrontendManager.Action  Tick(float delta)
	{
		// Buttons are tested in order and the first press returns at once, so later buttons are
		// not ticked that frame.
		if (m_playButton.Tick(delta))
			return FrontendManager.Action.PlayMenu;

		if (m_achievementsButton.Tick(delta))
			return FrontendManager.Action.Achievements;

		if (m_helpButton.Tick(delta))
			return FrontendManager.Action.Help;

		if (m_optionsButton.Tick(delta))
			return FrontendManager.Action.Options;
		
		if (m_creditsButton.Tick(delta))
			return FrontendManager.Action.Credits;
		
		if (m_exitButton.Tick(delta))
			return FrontendManager.Action.Exit;

		if (m_changePlayerButton.Tick(delta))
			return FrontendManager.Action.ChangePlayer;

		// The purchase button is ticked only while the full game is not owned. After starting the
		// purchase of product 3 the panel stays put.
		if (!SingletonGameObject<Profile>.Instance().IsFullGame() && m_buyFullButton.Tick(delta))			
			Singleton<StoreManager>.Instance().BuyProduct(3);
		
		return FrontendManager.Action.Default;

	}

}
