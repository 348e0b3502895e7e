/*
 * Lets the user pick, create or delete one of the profile's player slots, where an empty name
 * marks a free slot. For a free slot, Show hides the delete button and gives the slot button its
 * default text, Draw skips the avatar, and pressing the slot makes it current and opens player
 * creation. Pressing a used slot switches the profile to that player and reloads upgrades.
 * Deleting goes through a confirmation message whose answer arrives in OnDeletePlayerMessage.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangePlayerMenu : FrontendPanel
{
	[SerializeField]
	private SimpleImage[] m_avatars;

	/// <summary>
	/// Slot index remembered between the delete press and the confirmation callback.
	/// </summary>
	private int m_selectedPlayer;

	/// <summary>
	/// Three slots; these arrays are indexed by the same slot index as the profile's player names.
	/// </summary>
	[SerializeField]
	private Rect[] m_avatarPositions = new Rect[3];

	[SerializeField]
	private DynamicButton[] m_playerButtons = new DynamicButton[3];

	[SerializeField]
	private DynamicButton[] m_deleteButtons = new DynamicButton[3];

	private Rect[] m_rects = new Rect[3];

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		for (int i = 0; i < m_playerButtons.Length; i++)
		{
			m_playerButtons[i].Init(atlas, frontendEffectSource);
			m_deleteButtons[i].Init(atlas, frontendEffectSource);
			m_rects[i] = Util.ConvertToScreen(new Vector2(m_avatarPositions[i].x, m_avatarPositions[i].y), new Vector2(m_avatarPositions[i].width, m_avatarPositions[i].height));
		}
		foreach (SimpleImage simpleImage in m_avatars)
		{
			simpleImage.Init(atlas);
		}
	}

	public void DeInit()
	{
	}

	public override void Show()
	{
		base.Show();
		string[] playerNames = SingletonGameObject<Profile>.Instance().Players().GetPlayerNames();
		for (int i = 0; i < playerNames.Length; i++)
		{
			if (playerNames[i] == string.Empty)
			{
				m_deleteButtons[i].SetVisible(visible: false);
				m_playerButtons[i].SetDefaultText();
				continue;
			}
			m_deleteButtons[i].SetVisible(visible: true);
			m_playerButtons[i].SetText(playerNames[i]);
		}
	}

	public override void Draw()
	{
		base.Draw();
		string[] playerNames = SingletonGameObject<Profile>.Instance().Players().GetPlayerNames();
		for (int i = 0; i < m_playerButtons.Length; i++)
		{
			m_playerButtons[i].Draw();
			m_deleteButtons[i].Draw();
			if (playerNames[i] != string.Empty)
			{
				// The profile stores an avatar number per slot, which picks the image from
				// m_avatars, so every stored avatar number must be a valid index there.
				m_avatars[SingletonGameObject<Profile>.Instance().Players().GetAvatars()[i]].Draw(m_rects[i]);
			}
		}
	}

	public override FrontendManager.Action Tick(float delta)
	{
		for (int i = 0; i < m_playerButtons.Length; i++)
		{
			if (m_playerButtons[i].Tick(delta))
			{
				if (SingletonGameObject<Profile>.Instance().Players().GetPlayerNames()[i] == string.Empty)
				{
					SingletonGameObject<Profile>.Instance().Players().SetCurrentPlayer(i);
					SingletonGameObject<FrontendManager>.Instance().SetFirstLounch(firstLounch: true);
					return FrontendManager.Action.CreatePlayer;
				}
				SingletonGameObject<Profile>.Instance().ChangePlayer(i);
				SingletonGameObject<UpgradesManager>.Instance().Load();
				SingletonGameObject<FrontendManager>.Instance().SetFirstLounch(firstLounch: true);
				return FrontendManager.Action.MainMenu;
			}
			if (m_deleteButtons[i].Tick(delta))
			{
				m_selectedPlayer = i;
				SingletonGameObject<SystemMessageManager>.Instance().ShowMessage(SystemMessageManager.Type.deletePlayer);
				SingletonGameObject<SystemMessageManager>.Instance().OnSelected += OnDeletePlayerMessage;
			}
		}
		return FrontendManager.Action.Default;
	}

	private void OnDeletePlayerMessage(int action)
	{
		// Only answer 1 deletes the player. The handler then unsubscribes, saves the profile and
		// calls Show so the slot buttons reflect the freed slot.
		if (action == 1)
		{
			SingletonGameObject<SystemMessageManager>.Instance().OnSelected -= OnDeletePlayerMessage;
			SingletonGameObject<Profile>.Instance().DeletePlayer(m_selectedPlayer);
			SingletonGameObject<Profile>.Instance().Save();
			Show();
		}
	}
}
