/*
 * Collects a new player's name, avatar and play mode, then creates the player in the profile. Show
 * resets the avatar choice and proposes the first translated player name not already in use. Tick
 * keeps m_choosed true while the name field is non-empty. On the OK button or Enter, it either
 * reports a duplicate name, or creates and saves the player, plays the cutscene and returns to the
 * main menu. Draw detects Enter during GUI events and passes it to Tick through m_enterPressed.
 */
using System;
using UnityEngine;

[Serializable]
public class CreatePlayer : FrontendPanel
{
	[SerializeField]
	private RadioButton m_avatarButtons;

	[SerializeField]
	private RadioButton m_modeButtons;

	[SerializeField]
	private TextArea m_textArea;

	[SerializeField]
	private DynamicButton m_backButton;

	[SerializeField]
	private DynamicButton m_okButton;

	[SerializeField]
	private SimpleImage[] m_avatarImages;

	[SerializeField]
	private SimpleImage m_modeBack;

	[SerializeField]
	private SimpleImage m_nameBack;

	[SerializeField]
	private Label m_choosePlayerLabel;

	[SerializeField]
	private Label m_normalLabel;

	[SerializeField]
	private Label m_relaxedLabel;

	[SerializeField]
	private ButtonArea m_activeArea;

	[SerializeField]
	private ButtonArea m_inactiveArea;

	/// <summary>
	/// Set by Draw when Enter is pressed and cleared in Tick when the confirm runs with a name
	/// present.
	/// </summary>
	private bool m_enterPressed;

	/// <summary>
	/// True while the name field holds text; it gates both drawing and pressing of the OK button.
	/// </summary>
	private bool m_choosed;

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_avatarButtons.Init(atlas, frontendEffectSource);
		m_textArea.Init();
		m_modeButtons.Init(atlas, frontendEffectSource);
		m_modeButtons.SetCurrentState(0);
		m_backButton.Init(atlas, frontendEffectSource);
		m_okButton.Init(atlas, frontendEffectSource);
		foreach (SimpleImage simpleImage in m_avatarImages)
		{
			simpleImage.Init(atlas);
		}
		m_choosePlayerLabel.Init();
		m_normalLabel.Init();
		m_relaxedLabel.Init();
		m_modeBack.Init(atlas);
		m_nameBack.Init(atlas);
	}

	public void DeInit()
	{
	}

	public override void Show()
	{
		m_choosed = false;
		m_avatarButtons.SetCurrentState(0);
		int playerNumber = 1;
		string[] playerNames = SingletonGameObject<Profile>.Instance().Players().GetPlayerNames();
		for (int j = 0; j < playerNames.Length; j++)
		{
			// Resetting j to -1 rescans every name after each match. So if the translated prefix
			// reads Player and the slots hold Player2, Player1 and an empty name, the proposal
			// becomes Player3 whatever the slot order.
			if (playerNames[j] == Util.Translate("lbl_player") + playerNumber)
			{
				playerNumber++;
				j = -1;
			}
		}
		m_textArea.SetText(Util.Translate("lbl_player") + playerNumber);
		m_backButton.SetState(active: false);
		m_okButton.SetState(active: false);
		m_textArea.SetFirstTick();
	}

	public override void Draw()
	{
		base.Draw();
		m_avatarButtons.Draw();
		m_backButton.Draw();
		if (m_choosed)
		{
			m_okButton.Draw();
		}
		foreach (SimpleImage simpleImage in m_avatarImages)
		{
			simpleImage.Draw();
		}
		m_modeBack.Draw();
		m_nameBack.Draw();
		Event current = Event.current;
		if (current.type == EventType.KeyDown && (current.keyCode == KeyCode.Return || Input.GetKeyDown(KeyCode.KeypadEnter)))
		{
			// Enter confirms only when a name is present, and the text area is skipped on that
			// event.
			m_enterPressed = m_choosed;
		}
		else
		{
			// Naming the text field and focusing it after each draw keeps keyboard input going to
			// the name field.
			GUI.SetNextControlName("TextField");
			m_textArea.Draw();
			GUI.FocusControl("TextField");
		}
		m_choosePlayerLabel.Draw();
		m_normalLabel.Draw();
		m_relaxedLabel.Draw();
		m_modeButtons.Draw();
	}

	public override FrontendManager.Action Tick(float delta)
	{
		m_textArea.Tick();
		if (!m_choosed && m_textArea.GetText() != string.Empty)
		{
			m_choosed = true;
		}
		if (m_choosed && m_textArea.GetText() == string.Empty)
		{
			m_choosed = false;
		}
		if (m_backButton.Tick(delta))
		{
			return FrontendManager.Action.ChangePlayer;
		}
		if (m_choosed && (m_okButton.Tick(delta) || m_enterPressed))
		{
			m_enterPressed = false;
			m_textArea.SetFirstTick();
			string[] playerNames = SingletonGameObject<Profile>.Instance().Players().GetPlayerNames();
			bool nameExists = false;
			foreach (string playerName in playerNames)
			{
				if (playerName == m_textArea.GetText())
				{
					nameExists = true;
				}
			}
			if (nameExists)
			{
				SingletonGameObject<SystemMessageManager>.Instance().ShowMessage(SystemMessageManager.Type.nameAlreadyExist);
			}
			else
			{
				// Mode state 0 is passed as false and any other state as true.
				SingletonGameObject<Profile>.Instance().CreatePlayer(m_textArea.GetText(), m_avatarButtons.GetCurrentState(), m_modeButtons.GetCurrentState() != 0);
				SingletonGameObject<UpgradesManager>.Instance().Load();
				Singleton<CutsceneManager>.Instance().PlayCutscene();
				SingletonGameObject<FrontendManager>.Instance().SetFirstLounch(firstLounch: true);
				SingletonGameObject<Profile>.Instance().Save();
				return FrontendManager.Action.MainMenu;
			}
		}
		if (m_avatarButtons.Tick(delta))
		{
			m_textArea.MoveCursorToCurrentPos();
		}
		if (m_modeButtons.Tick(delta))
		{
			m_textArea.MoveCursorToCurrentPos();
		}
		return FrontendManager.Action.Default;
	}

	private void OnTextChanged(string text)
	{
	}
}
