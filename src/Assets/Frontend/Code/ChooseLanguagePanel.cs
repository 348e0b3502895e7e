/*
 * Shows one flag button per language and switches the game language when one is pressed. Each time
 * the panel opens, Show loads the flag atlas and its layout file from Resources and builds the
 * buttons from them. Hide unloads both, and Tick calls it on every exit path. The localisation
 * configuration decides which buttons appear, and the button index decides the language code.
 */
using System;
using UnityEngine;

[Serializable]
public class ChooseLanguagePanel : FrontendPanel
{
	[SerializeField]
	private DynamicButton m_backButton;

	[SerializeField]
	private DynamicButton[] m_langButtons;

	private Texture2D m_flagAtlas;

	private TextAsset m_flagAsset;

	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		m_backButton.Init(atlas, SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource());
	}

	public void DeInit()
	{
	}

	public override void Show()
	{
		m_backButton.SetState(active: false);
		m_flagAtlas = (Resources.Load("Graphics/Frontend/Flag") as Texture2D);
		m_flagAsset = (Resources.Load("Graphics/Frontend/Flag_xml") as TextAsset);
		// The language buttons use this atlas rather than the frontend atlas passed to Init, which
		// is why they are initialised here instead of in Init.
		TextureAtlas atlas = new TextureAtlas(m_flagAsset, m_flagAtlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		foreach (DynamicButton dynamicButton in m_langButtons)
		{
			dynamicButton.Init(atlas, frontendEffectSource);
		}
		TextHelper.LocsConfig locsConfig = Singleton<TextHelper>.Instance().GetLocsConfig();
		if (locsConfig == TextHelper.LocsConfig.LC_FrEn)
		{
			m_langButtons[2].SetVisible(visible: false);
			m_langButtons[3].SetVisible(visible: false);
			m_langButtons[4].SetVisible(visible: false);
			m_langButtons[5].SetVisible(visible: false);
		}
		else if (locsConfig == TextHelper.LocsConfig.LC_DeEn)
		{
			SimpleImage activeImage = m_langButtons[1].GetActiveImage();
			SimpleImage normalImage = m_langButtons[1].GetNormalImage();
			SimpleImage germanActiveImage = m_langButtons[4].GetActiveImage();
			SimpleImage germanNormalImage = m_langButtons[4].GetNormalImage();
			germanActiveImage.SetRect(activeImage.GetRect());
			germanNormalImage.SetRect(normalImage.GetRect());
			m_langButtons[4].SetActiveImage(germanActiveImage);
			m_langButtons[4].SetNormalImage(germanNormalImage);
			Rect rect = m_langButtons[1].GetRect();
			m_langButtons[4].SetRect(rect);
			m_langButtons[1].SetVisible(visible: false);
			m_langButtons[2].SetVisible(visible: false);
			m_langButtons[3].SetVisible(visible: false);
			m_langButtons[5].SetVisible(visible: false);
		}
	}

	private void Hide()
	{
		Resources.UnloadAsset(m_flagAsset);
		Resources.UnloadAsset(m_flagAtlas);
		m_flagAtlas = null;
		m_flagAsset = null;
	}

	public override void Draw()
	{
		base.Draw();
		m_backButton.Draw();
		foreach (DynamicButton dynamicButton in m_langButtons)
		{
			dynamicButton.Draw();
		}
	}

	public override FrontendManager.Action Tick(float delta)
	{
		if (m_backButton.Tick(delta))
		{
			Hide();
			return FrontendManager.Action.Options;
		}
		for (int i = 0; i < m_langButtons.Length; i++)
		{
			if (m_langButtons[i].Tick(delta))
			{
				Hide();
				string lang_ = string.Empty;
				// The button index maps to a language code, so index 3 gives "es". Any index past
				// 5 falls back to "en".
				switch (i)
				{
				case 0:
					lang_ = "en";
					break;
				case 1:
					lang_ = "fr";
					break;
				case 2:
					lang_ = "it";
					break;
				case 3:
					lang_ = "es";
					break;
				case 4:
					lang_ = "de";
					break;
				case 5:
					lang_ = "ru";
					break;
				default:
					lang_ = "en";
					break;
				}
				// Only an actual change of language triggers the reload. The unload and garbage
				// collection that follow free the assets left unused by the switch.
				if (lang_ != Singleton<TextHelper>.Instance().GetLanguage())
				{
					Singleton<TextHelper>.Instance().SetLanguage(lang_);
					SingletonGameObject<MainManager>.Instance().SwitchLanguage();
					Resources.UnloadUnusedAssets();
					GC.Collect();
				}
				return FrontendManager.Action.Options;
			}
		}
		return FrontendManager.Action.Default;
	}
}
