/*
 * Pause menu panel: Tick turns button presses into frontend actions. Options and Help come back
 * here because those panels report Pause while the game is paused.
 */
using UnityEngine;

public class PauseMenu : FrontendPanel 
{
	

	[SerializeField]
	private DynamicButton m_resumeButton;

	[SerializeField]
	private DynamicButton m_restartButton;

	[SerializeField]
	private DynamicButton m_optionsButton;

	[SerializeField]
	private DynamicButton m_helpButton;

	[SerializeField]
	private DynamicButton m_mainMenuButton;


	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();

		m_resumeButton.Init(atlas, frontendEffectSource);
		m_restartButton.Init(atlas, frontendEffectSource);
		m_optionsButton.Init(atlas, frontendEffectSource);
		m_helpButton.Init(atlas, frontendEffectSource);
		m_mainMenuButton.Init(atlas, frontendEffectSource);
	}

	public void DeInit()
	{

	}

	public override void Draw()
	{
		base.Draw();
		m_resumeButton.Draw();
		m_restartButton.Draw();
		m_optionsButton.Draw();
		m_helpButton.Draw();
		m_mainMenuButton.Draw();
	}
	

	public override FrontendManager.Action Tick(float delta)
	{
		// Resume only unpauses and does not return, so the remaining buttons are still checked and
		// Default is returned.
		if (m_resumeButton.Tick(delta))
			HudManager.Instance().PauseButtonPressed(false);

		if (m_restartButton.Tick(delta))
		{
			// Restart and main menu both unpause and end the current game before handing the
			// action to the frontend.
			HudManager.Instance().PauseButtonPressed(false);
			SingletonGameObject<GameManager>.Instance().OnGameEnd();
			return FrontendManager.Action.Retry;
		}

		// Options and Help leave the game paused while the frontend switches panels.
		if (m_optionsButton.Tick(delta))
			return FrontendManager.Action.Options;

		if (m_helpButton.Tick(delta))
			return FrontendManager.Action.Help;

		if (m_mainMenuButton.Tick(delta))
		{
			HudManager.Instance().PauseButtonPressed(false);
			SingletonGameObject<GameManager>.Instance().OnGameEnd();
			return FrontendManager.Action.MainMenu;
		}
		
		return FrontendManager.Action.Default;
	}

}
