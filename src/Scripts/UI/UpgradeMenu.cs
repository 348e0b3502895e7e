/*
 * Runs the upgrade screen, which has two tabs chosen by m_switchButton. State 0 shows eight
 * location upgrades in a 4x2 table; other states show three kitchen upgrades with scoop costs.
 * Init and InitUpgradeMenu set up the widgets, and Show refreshes the counters on entry. Each
 * frame, Tick handles purchases and Draw renders the current tab. A purchase plays effects and a
 * buy sound and sets m_changed, so UpgradesManager.Save runs once when Continue is pressed, which
 * returns PlayMenu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UpgradeMenu : FrontendPanel
{
	[SerializeField]private DynamicButton m_continueButton;
	[SerializeField]private RadioButton m_switchButton;
	[SerializeField]private Rect m_tablePosition;
	private Rect m_realTablePosition;
	/// <summary>
	/// One cell per location upgrade. Draw indexes m_upgradeButtons by this array's length, so both
	/// need eight entries.
	/// </summary>
	private Rect[] m_tableGrid=new Rect[8];
	[SerializeField]private UpgradeTableItem m_tableItem;
	[SerializeField]private SimpleImage m_background1;
	[SerializeField]private SimpleImage m_background2;
	[SerializeField]private SimpleImage m_background3;
	[SerializeField]private DynamicButton[] m_upgradeButtons=new DynamicButton[8];
	[SerializeField]private SimpleImage m_scoop;
	[SerializeField]private Label m_moneyLabel;
	[SerializeField]private Label m_scoopLabel;
	[SerializeField]private AudioClip m_buySound;
	[SerializeField]private SimpleImage[] m_greenCheck=new SimpleImage[3];
	/// <summary>
	/// Temporary objects that each hold one buy sound. Tick destroys them after they finish, or
	/// DeInit destroys them all at once.
	/// </summary>
	private List<GameObject> m_audioSources=new List<GameObject>(9);
	[SerializeField]private HudAnimation m_starEffect;
	[SerializeField]private TextureAtlas m_effectAtlas;
	[SerializeField]private HudAnimation m_secondEffect;
	[SerializeField]private TextureAtlas m_secondEffectAtlas;
	/// <summary>
	/// Width and height are copied from the effects in Init; x and y are set at each purchase so
	/// the effect appears beside the bought button.
	/// </summary>
	private Rect m_effectRect=new Rect();
	private Rect m_secondEffectRect=new Rect();
	[SerializeField]private float m_effectOffset;
	[SerializeField]private Vector2 m_coinsPosition;
	[SerializeField]private Vector2 m_coinsSize;
	private CoinsEffect m_coins;
	private Rect m_coinsRect;
	public bool m_config;
	[SerializeField]private Rect[] m_scoopsPosition=new Rect[3];
	private Rect[] m_scoopsRect=new Rect[3];
	[SerializeField]private Label[] m_scoopsCostLabel=new Label[3];
	[SerializeField]private DynamicButton[] m_upgradeKitchenButtons=new DynamicButton[3];
	[SerializeField]private Tooltip[] m_commonTooltips;
	[SerializeField]private Tooltip[] m_kitchenTooltips;
	[SerializeField]private Vector2 m_kitchenEffectPos;
	bool m_changed;
	[SerializeField]private DynamicButton m_getCoinsButton;
	[SerializeField]private DynamicButton m_getLadlesButton;
	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource src=SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_continueButton.Init(atlas,src);
		// SetTablePosition sizes the cells from m_realTablePosition, which only InitUpgradeMenu
		// assigns, so the cells get a non-zero size only if InitUpgradeMenu has already run.
		SetTablePosition();
		m_switchButton.Init(atlas,src);
		m_coinsRect=Util.ConvertToScreen(m_coinsPosition,m_coinsSize);
		m_coins=GameObject.Find("Coins").GetComponent<CoinsEffect>();
		m_scoop.Init(atlas);
		m_moneyLabel.Init();
		m_scoopLabel.Init();
		m_effectAtlas.Init();
		m_secondEffectAtlas.Init();
		m_starEffect.Init(m_effectAtlas);
		m_secondEffect.Init(m_secondEffectAtlas);
        	m_effectRect.width = m_starEffect.GetRect().width;
        	m_effectRect.height = m_starEffect.GetRect().height;
        	m_secondEffectRect.width = m_secondEffect.GetRect().width;
        	m_secondEffectRect.height = m_secondEffect.GetRect().height;
		for(int i=0;i<m_scoopsRect.Length;++i)
		{
			m_scoopsRect[i]=Util.ConvertToScreen(new Vector2(m_scoopsPosition[i].x,m_scoopsPosition[i].y),new Vector2(m_scoopsPosition[i].width,m_scoopsPosition[i].height));
			m_scoopsCostLabel[i].Init();
			// Cost labels are filled once here, as "x " followed by the UpgradesManager cost for
			// slot i.
			m_scoopsCostLabel[i].SetText("x "+SingletonGameObject<UpgradesManager>.Instance().GetUpgradeCost(i).ToString());
		}
		foreach(Tooltip tooltip in m_commonTooltips)
		{
			tooltip.Init(atlas);
		}
		foreach(Tooltip tooltip in m_kitchenTooltips)
		{
			tooltip.Init(atlas);
		}
	}
	public void DeInit()
	{
		// Deregisters each buy sound from SoundManager before destroying its object, including
		// sounds that are still playing.
		if(m_audioSources.Count>0)
		{
			foreach(GameObject go in m_audioSources)
			{
				Singleton<SoundManager>.Instance().DeregisterSound(go.audio,false);
				GameObject.Destroy(go);
			}
			m_audioSources.Clear();
		}
	}
	public void InitUpgradeMenu(TextureAtlas atlas)
	{
		AudioSource src=SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_realTablePosition=Util.ConvertToScreen(new Vector2(m_tablePosition.x,m_tablePosition.y),new Vector2(m_tablePosition.width,m_tablePosition.height));
		m_tableItem.Init(atlas,m_realTablePosition);
		foreach(DynamicButton button in m_upgradeButtons)
		{
			button.Init(atlas,src);
		}
		m_background1.Init(atlas);
		m_background2.Init(atlas);
		m_background3.Init(atlas);
		foreach(DynamicButton button in m_upgradeKitchenButtons)
		{
			button.Init(atlas,src);
		}
		foreach(SimpleImage image in m_greenCheck)
		{
			image.Init(atlas);
		}
		SingletonGameObject<UpgradesManager>.Instance().ResetIcons();
	}
	public override void Show()
	{
		SingletonGameObject<UpgradesManager>.Instance().LoadAtlas(SingletonGameObject<MainManager>.Instance().GetCurrentLocation());
		m_moneyLabel.SetText("$ "+SingletonGameObject<Profile>.Instance().Players().GetMoney().ToString());
		m_scoopLabel.SetText("x "+SingletonGameObject<Profile>.Instance().Players().GetScoops().ToString());
		// Each visit opens on tab 0, the location upgrade table.
		m_switchButton.SetCurrentState(0);
		SingletonGameObject<TutorialManager>.Instance().OnShowUpgradeMenu();
		m_getCoinsButton.SetState(false);
		m_getLadlesButton.SetState(false);
	}
	private void SetTablePosition()
	{
		// Splits the table into 4 columns by 2 rows. The rects are relative to the table origin
		// because Draw places them inside GUI.BeginGroup. An 800x300 table gives 200x150 cells,
		// and index 5 (row 1, column 1) sits at (200,150).
		float x=m_realTablePosition.width/4;
		float y=m_realTablePosition.height/2;
		int count=0;
		Rect rect=new Rect(0.0f,0.0f,x,y);
		for(int i=0;i<2;++i)
			for(int j=0;j<4;++j)
			{
				rect.x=j*x;
				rect.y=i*y;
				m_tableGrid[count]=rect;
				++count;
			}
	}
	public override void Draw()
	{
		base.Draw();
		m_continueButton.Draw();
		m_switchButton.Draw();
		if(m_switchButton.GetCurrentState()==0)
		{
			GUI.BeginGroup(m_realTablePosition);
			for(int i=0;i<m_tableGrid.Length;++i)
			{
				m_tableItem.Draw(m_tableGrid[i],i);
			}
			GUI.EndGroup();
			for(int i=0;i<m_tableGrid.Length;++i)
			{
				// Grade 3 is the top grade, so a maxed upgrade hides its button; Tick applies the
				// same test before it reads clicks.
				if(SingletonGameObject<UpgradesManager>.Instance().GetGrade(SingletonGameObject<MainManager>.Instance().GetCurrentLocation(),i)<3)
				{
					m_upgradeButtons[i].Draw();
				}
			}
			// Tooltips are hidden while a system message is shown, the same condition that makes
			// Tick ignore input.
			if(!SingletonGameObject<SystemMessageManager>.Instance().IsActive())
			{
				foreach(Tooltip tooltip in m_commonTooltips)
				{
					tooltip.Draw();
				}
			}
		}
		else
		{
			m_background1.Draw();
			m_background2.Draw();
			m_background3.Draw();
			for(int i=0;i<m_upgradeKitchenButtons.Length;++i)
			{
				// An unowned kitchen upgrade shows its button, scoop icon and cost; an owned one
				// shows only its green check in that place.
				if(!SingletonGameObject<UpgradesManager>.Instance().GetKitchenUpgrade(i))
				{
					m_upgradeKitchenButtons[i].Draw();
					m_scoop.Draw(m_scoopsRect[i]);
					m_scoopsCostLabel[i].Draw();
				}
				else
				{
					m_greenCheck[i].Draw();
				}
			}
			if(!SingletonGameObject<SystemMessageManager>.Instance().IsActive())
			{
				foreach(Tooltip tooltip in m_kitchenTooltips)
				{
					tooltip.Draw();
				}
			}
		}
		m_coins.Draw(m_coinsRect);
		// Without a rect, the scoop icon draws at its own position next to the scoop counter. The
		// two effects draw only while they are playing.
		m_scoop.Draw();
		m_moneyLabel.Draw();
		m_scoopLabel.Draw();
		m_starEffect.Draw(m_effectRect);
		m_secondEffect.Draw(m_secondEffectRect);
	}
	public override FrontendManager.Action Tick(float delta)
	{
		// While the tutorial blocks input or a system message is shown, Tick returns before
		// anything else, so sound cleanup and the effects also pause.
		if(!SingletonGameObject<TutorialManager>.Instance().HandleInput())
		{
			return FrontendManager.Action.Default;
		}
		if(SingletonGameObject<SystemMessageManager>.Instance().IsActive())
		{
			return FrontendManager.Action.Default;
		}
		if(m_switchButton.Tick(delta))
		{
			SingletonGameObject<TutorialManager>.Instance().OnButtonPressed();
		}
		if(m_audioSources.Count>0)
		{
			// Only the oldest buy sound is checked, and at most one finished object is removed per
			// tick.
			if(!m_audioSources[0].audio.isPlaying)
			{
				Singleton<SoundManager>.Instance().DeregisterSound(m_audioSources[0].audio,false);
				GameObject.Destroy(m_audioSources[0]);
				m_audioSources.RemoveAt(0);
			}
		}
		if(m_switchButton.GetCurrentState()==0)
		{
			int curLocation=SingletonGameObject<MainManager>.Instance().GetCurrentLocation();
			for(int i=0;i<m_upgradeButtons.Length;++i)
			{
				int lvl=SingletonGameObject<UpgradesManager>.Instance().GetGrade(curLocation,i);
				if(lvl<3 && m_upgradeButtons[i].Tick(delta))
				{
					// ++lvl passes the next grade and leaves lvl holding it for the offset below.
					// Any false result shows the not-enough-money message.
					if(SingletonGameObject<UpgradesManager>.Instance().BuyLocationUpgrade(curLocation,i,++lvl))
					{
                				m_starEffect.Play();	
                				m_secondEffect.Play();	
                				// The effect's stored x is multiplied by Screen.width, so it acts
                				// as a screen-width fraction offset from the button's left edge.
                				m_effectRect.x = m_upgradeButtons[i].GetRect().x+m_starEffect.GetPos().x*Screen.width;
                				m_effectRect.y = m_upgradeButtons[i].GetRect().y+m_starEffect.GetRect().y;
                				// Each grade lifts the star higher: m_effectOffset 0.02 on a 1080
                				// px screen raises it 21.6 px per grade, so 43.2 px after buying
                				// grade 2.
                				m_effectRect.y-=m_effectOffset*Screen.height*lvl;
                				m_secondEffectRect.x = m_upgradeButtons[i].GetRect().x+m_secondEffect.GetPos().x*Screen.width;
                				m_secondEffectRect.y = m_upgradeButtons[i].GetRect().y+m_secondEffect.GetRect().y;
						// Each purchase gets its own AudioSource object, so overlapping buy sounds
						// play together. It is registered with SoundManager and kept in
						// m_audioSources until Tick or DeInit destroys it.
						GameObject go=new GameObject();
						go.AddComponent<AudioSource>();
						go.audio.clip=m_buySound;
						go.audio.Play();
						Singleton<SoundManager>.Instance().RegisterSound(go.audio,false);
						m_audioSources.Add(go);
						m_moneyLabel.SetText("$ "+SingletonGameObject<Profile>.Instance().Players().GetMoney());
						m_changed=true;
						SingletonGameObject<TutorialManager>.Instance().OnButtonPressed();
					}
					else
					{
						SingletonGameObject<SystemMessageManager>.Instance().ShowMessage(SystemMessageManager.Type.notEnoughMoney);
					}
				}
			}
			foreach(Tooltip tooltip in m_commonTooltips)
			{
				tooltip.Tick(delta);
			}
		}
		else
		{
			for(int i=0;i<m_upgradeKitchenButtons.Length;++i)
			{
				if(!SingletonGameObject<UpgradesManager>.Instance().GetKitchenUpgrade(i) && m_upgradeKitchenButtons[i].Tick(delta))
				{
					if(SingletonGameObject<UpgradesManager>.Instance().SetKitchenUpgrade(i))
					{
           					m_starEffect.Play();	
           					// Kitchen purchases play only the star effect. It is placed at the
           					// button corner plus m_kitchenEffectPos scaled by the screen width and
           					// height.
           					m_effectRect.x = m_upgradeKitchenButtons[i].GetRect().x+m_kitchenEffectPos.x*Screen.width;
           					m_effectRect.y = m_upgradeKitchenButtons[i].GetRect().y+m_kitchenEffectPos.y*Screen.height;
						m_scoopLabel.SetText("x "+SingletonGameObject<Profile>.Instance().Players().GetScoops().ToString());
						m_changed=true;
						GameObject go=new GameObject();
						go.AddComponent<AudioSource>();
						go.audio.clip=m_buySound;
						go.audio.Play();
						Singleton<SoundManager>.Instance().RegisterSound(go.audio,false);
						m_audioSources.Add(go);
					}
					else
					{
						SingletonGameObject<SystemMessageManager>.Instance().ShowMessage(SystemMessageManager.Type.notEnoughLadles);
					}
				}
			}
			foreach(Tooltip tooltip in m_kitchenTooltips)
			{
				tooltip.Tick(delta);
			}
		}
		// Recomputed every tick so any change in the scoop count shows; SetText runs only when the
		// text differs.
		string scoopsStr="x "+SingletonGameObject<Profile>.Instance().Players().GetScoops().ToString();
		if(m_scoopLabel.GetText()!=scoopsStr)
		{
			m_scoopLabel.SetText(scoopsStr);
		}
		m_starEffect.Tick(delta);
		m_secondEffect.Tick(delta);
		if(m_continueButton.Tick(delta))
		{
			// Saves once per batch of purchases, and only when something was bought since the last
			// save.
			if(m_changed)
			{
				SingletonGameObject<UpgradesManager>.Instance().Save();
				m_changed=false;
			}
			return FrontendManager.Action.PlayMenu;
		}
		return FrontendManager.Action.Default;
	}
}
