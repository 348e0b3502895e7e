/*
 * Options panel. Show copies the stored volume, mode, fullscreen and cursor settings into the
 * widgets, and Tick applies volume, fullscreen and cursor changes as they happen. Settings are
 * written to the profile when leaving through back or the language button. The play mode is stored
 * only on back.
 */
using UnityEngine;

[System.Serializable]
public class OptionsMenu : FrontendPanel
{
	[SerializeField]
	private DynamicButton m_backButton;
	[SerializeField]
	private DynamicButton m_languageButton;

	[SerializeField]
	private Label m_musicLabel;
	[SerializeField]
	private Label m_fulsceenLabel;
	[SerializeField]
	private ComboBox m_fulscreenButton;
	[SerializeField]
	private Label m_cursorLabel;
	[SerializeField]
	private ComboBox m_cursorButton;
	[SerializeField]
	private Label m_soundLabel;

	[SerializeField]
	private FrontendProgressBar m_musicBar;

	[SerializeField]
	private FrontendProgressBar m_soundBar;

	[SerializeField]
	private SimpleImage m_box;
	/// <summary>
	/// Screen-space rectangle of the tinted mode box, converted once in Init from m_modeBoxPos.
	/// </summary>
	private Rect m_boxPos;

	[SerializeField]
	private Color m_modeBoxColor;
	[SerializeField]
	private Rect m_modeBoxPos;

	[SerializeField]
	private Label m_normalModeLabel;

	[SerializeField]
	private Label m_relaxedModeLabel;

	[SerializeField]
	private RadioButton m_modeButton;
	

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();

		m_musicBar.Init(atlas);
		m_soundBar.Init(atlas);
		m_musicLabel.Init();
		m_soundLabel.Init();

		m_backButton.Init(atlas, frontendEffectSource);

		m_normalModeLabel.Init();
		m_relaxedModeLabel.Init();
		
		m_modeButton.Init(atlas, frontendEffectSource);

		m_box.Init(atlas);
		m_boxPos = Util.ConvertToScreen(new Vector2(m_modeBoxPos.x, m_modeBoxPos.y), new Vector2(m_modeBoxPos.width, m_modeBoxPos.height));

		m_fulsceenLabel.Init();

		m_fulscreenButton.Init(atlas, frontendEffectSource);

		m_cursorLabel.Init();

		m_cursorButton.Init(atlas, frontendEffectSource);

		m_languageButton.Init(atlas, frontendEffectSource);

		var locConfig = Singleton<TextHelper>.Instance().GetLocsConfig();
		// With a single-language configuration the language button is hidden.
		if(locConfig == TextHelper.LocsConfig.LC_One)
		{
			m_languageButton.SetVisible(false);
		}
	}

	public void DeInit()
	{

	}
	public override void Show()
	{
		m_backButton.SetState(false);
		m_languageButton.SetState(false);

		ProfileSettings settings = SingletonGameObject<Profile>.Instance().Settings();
		
		m_musicBar.SetProgress(settings.GetMusicVolume());
		m_soundBar.SetProgress(settings.GetSoundVolume());
		// Mode false maps to radio state 0 and true maps to 1.
		m_modeButton.SetCurrentState(SingletonGameObject<Profile>.Instance().Players().GetMode() == false ? 0 : 1);

		m_fulscreenButton.SetState(settings.GetFullScreen());
		m_cursorButton.SetState(settings.GetCursor());

	}
	

	public override void Draw()
	{
		base.Draw();
		m_backButton.Draw();
		m_musicBar.Draw();
		m_soundBar.Draw();
		m_musicLabel.Draw();
		m_soundLabel.Draw();

		// GUI.color is restored after the box so the tint does not spread to the labels and
		// buttons drawn after it.
		Color clr = GUI.color;
		GUI.color = m_modeBoxColor;
		m_box.Draw(m_boxPos);
		GUI.color = clr;
		m_relaxedModeLabel.Draw();
		m_normalModeLabel.Draw();
		m_modeButton.Draw();

		m_languageButton.Draw();

		m_fulsceenLabel.Draw();
		m_fulscreenButton.Draw();
		m_cursorLabel.Draw();
		m_cursorButton.Draw();
	}

	/// <summary>
	/// Persists widget values through ProfileSettings; the caller writes the mode separately.
	/// </summary>
	private void SaveSettings()
	{
		ProfileSettings settings = SingletonGameObject<Profile>.Instance().Settings();
		settings.SetMusicVolume(m_musicBar.GetProgress());
		settings.SetSoundVolume(m_soundBar.GetProgress());
		settings.SetFullScreen(m_fulscreenButton.GetState());
		settings.SetCursor(m_cursorButton.GetState());
		settings.Save();
	}

	public override FrontendManager.Action  Tick(float delta)
	{
	 	if (m_backButton.Tick(delta))
		{
			SaveSettings();
			// Back saves settings before storing the mode, then returns to the pause menu if the
			// panel was opened from a paused game or a tutorial.
			SingletonGameObject<Profile>.Instance().Players().SetMode(m_modeButton.GetCurrentState());
			if(SingletonGameObject<MainManager>.Instance().IsPause() || SingletonGameObject<TutorialManager>.Instance().Active()) return FrontendManager.Action.Pause;
			return FrontendManager.Action.MainMenu;
		}

		SoundManager soundManager = Singleton<SoundManager>.Instance();
		// Volumes are pushed to the sound manager every frame, so a bar change is heard before the
		// settings are saved.
		soundManager.SetMusicVolume(m_musicBar.GetProgress());
		soundManager.SetEffectVolume(m_soundBar.GetProgress());

		m_musicBar.Tick();
		m_soundBar.Tick();
		m_modeButton.Tick(delta);
		if (m_languageButton.Tick(delta))
		{
			// Settings are saved before switching to language selection, because this exit does
			// not pass through the back branch.
			SaveSettings();
			return FrontendManager.Action.ChooseLang;
		}

		if (m_fulscreenButton.Tick(delta))
		{
			bool state = m_fulscreenButton.GetState();

			// Fullscreen and cursor take effect at once but reach the profile only through
			// SaveSettings.
			ResolutionHelper.ChangeResolution(state);
		}
		if (m_cursorButton.Tick(delta))
		{
			SingletonGameObject<MainManager>.Instance().SetCursor(m_cursorButton.GetState());
		}
		return FrontendManager.Action.Default;
	}

}
