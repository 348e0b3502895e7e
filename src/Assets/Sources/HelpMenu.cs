/*
 * Shows help tips as a scrolling list. Init loads numbered tip images from StreamingAssets into
 * m_images. Each Show rebuilds one list item per entry in m_positions, scales its layout to the
 * list frame and takes one or two images in turn. Tick scrolls with the arrow buttons; on back it
 * clears the items and returns to the pause or main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class HelpMenu : FrontendPanel
{
	[SerializeField]
	private DynamicButton m_backButton;

	[SerializeField]
	private DynamicButton m_arrowDown;

	[SerializeField]
	private DynamicButton m_arrowUp;

	[SerializeField]
	private ScrollList m_list;

	[SerializeField]
	private Label m_descLabel;

	[SerializeField]
	private Label m_nameLabel;

	[SerializeField]
	private HelpScreenItem.HelpItemPositions[] m_positions;

	[SerializeField]
	private int m_tipsCount;


	private List<IScrollListItem> m_scrollItems;
	private List<Texture2D> m_images = null;
	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		AudioSource frontendEffectSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
		m_backButton.Init(atlas, frontendEffectSource);
		m_list.Init(m_positions.Length,atlas);
		m_descLabel.Init();
		m_nameLabel.Init();
		m_arrowDown.Init(atlas,frontendEffectSource);
		m_arrowDown.SetType(true);
		m_arrowUp.Init(atlas,frontendEffectSource);
		m_arrowUp.SetType(true);

		m_images = new List<Texture2D>(m_tipsCount);		
		for(int i = 0; i < m_tipsCount;++i)
		{
			string imagePath = Application.dataPath;
			string imageName = "help_screen_" + i;
			imagePath += "/StreamingAssets/HelpScreens/" + imageName;
			FileStream fileStream = null;
			// A missing file logs an error and ends Init, so m_images keeps only the images loaded
			// before it.
			if(File.Exists(imagePath + ".png"))
			{					
				fileStream = File.OpenRead(imagePath + ".png");				
			}
			else
			{
				Debug.LogError("IO: not found " + imagePath + ".png");
				return;
			}
			byte[] buf = new byte[fileStream.Length];
			fileStream.Read(buf,0,buf.Length);
			// LoadImage replaces the 4x4 placeholder size with the decoded PNG's own size.
			Texture2D texture = new Texture2D(4,4);
			texture.LoadImage(buf);
			fileStream.Close();
			m_images.Add(texture);

		}
	}
	public void DeInit()
	{
		m_images.Clear();
	}
	public override void Show ()
	{
		m_scrollItems = new List<IScrollListItem>(m_positions.Length);
		int k = 0;
		// Each fraction is multiplied by the list frame size: an x of 0.25 on an 800-wide frame
		// becomes 200.
		Vector2 listSize = new Vector2(m_list.GetFrame().width, m_list.GetFrame().height);
		for(int i = 0; i < m_positions.Length; ++i)
		{			
			HelpScreenItem helpScreenItem = null;
			HelpScreenItem.HelpItemPositions itemPositions = new HelpScreenItem.HelpItemPositions();
			itemPositions.m_imagePosition1 = new Rect(m_positions[i].m_imagePosition1.x * listSize.x, m_positions[i].m_imagePosition1.y * listSize.y,	m_positions[i].m_imagePosition1.width * listSize.x, m_positions[i].m_imagePosition1.height * listSize.y);
			itemPositions.m_namePos1 = new Rect(m_positions[i].m_namePos1.x * listSize.x, m_positions[i].m_namePos1.y * listSize.y,	m_positions[i].m_namePos1.width * listSize.x, m_positions[i].m_namePos1.height * listSize.y);
			itemPositions.m_descPos1 = new Rect(m_positions[i].m_descPos1.x * listSize.x, m_positions[i].m_descPos1.y * listSize.y,	m_positions[i].m_descPos1.width * listSize.x, m_positions[i].m_descPos1.height * listSize.y);
			itemPositions.m_imagePosition2 = new Rect(m_positions[i].m_imagePosition2.x * listSize.x, m_positions[i].m_imagePosition2.y * listSize.y, m_positions[i].m_imagePosition2.width * listSize.x, m_positions[i].m_imagePosition2.height * listSize.y);
			itemPositions.m_namePos2 = new Rect(m_positions[i].m_namePos2.x * listSize.x, m_positions[i].m_namePos2.y * listSize.y, m_positions[i].m_namePos2.width * listSize.x, m_positions[i].m_namePos2.height * listSize.y);
			itemPositions.m_descPos2 = new Rect(m_positions[i].m_descPos2.x * listSize.x, m_positions[i].m_descPos2.y * listSize.y, m_positions[i].m_descPos2.width * listSize.x, m_positions[i].m_descPos2.height * listSize.y);

			// Images are consumed in order, and the second argument is evaluated after the first.
			// With entry 0 single and entry 1 double, entry 0 takes image 0 and entry 1 takes
			// images 1 and 2, so m_tipsCount must cover the total.
			if (m_positions[i].m_imagePosition2.width == 0.0f)
				helpScreenItem = new HelpScreenItem(m_descLabel, m_nameLabel, m_images[k++], null, itemPositions);
			else
				helpScreenItem = new HelpScreenItem(m_descLabel, m_nameLabel, m_images[k++], m_images[k++], itemPositions);

			// Keys take the form hlp_name_<item>_<slot>, e.g. hlp_desc_3_2 for item 3's second
			// description.
			string name1 = Util.Translate("hlp_name_" + i + "_" +1);
			string name2 = Util.Translate("hlp_name_" + i + "_" +2);
			string desc1 = Util.Translate("hlp_desc_" + i + "_" +1);
			string desc2 = Util.Translate("hlp_desc_" + i + "_" +2);
			// The last item's second tip is blanked when no store is set.
			if (i == m_positions.Length - 1)
			{
				if (Singleton<StoreManager>.Instance().CurrentStore == StoreManager.Store.NONE)
				{
					name2 = string.Empty;
					desc2 = string.Empty;
				}
			}
			helpScreenItem.SetText(desc1, desc2, name1, name2);		

			m_scrollItems.Add(helpScreenItem);		
		}
		
		m_backButton.SetState(false);
	}


	private void Hide()
	{
		m_scrollItems.Clear();
	}


	public override  void Draw()
	{
		base.Draw();

		m_backButton.Draw();
		m_list.Draw(m_scrollItems);
		if (!m_list.IsTheFirst())
		{
			m_arrowUp.Draw();
		}
		if (!m_list.IsTheLast())
		{
			m_arrowDown.Draw();
		}
	}
	public override FrontendManager.Action  Tick(float delta)
	{
		m_list.Tick(delta);
		// Each arrow is ticked only while the list can still move that way, matching Draw, which
		// hides it at that end.
		if (!m_list.IsTheFirst() && m_arrowUp.Tick(delta))
		{
			m_list.SetCurItem(m_list.GetCurItem() - 1);
		}
		if (!m_list.IsTheLast() && m_arrowDown.Tick(delta))
		{
			m_list.SetCurItem(m_list.GetCurItem() + 1);
		}

		if (m_backButton.Tick(delta))
		{
			Hide();	
			// Help can also be opened from the pause menu, so the panel returns there while the
			// game is paused or a tutorial is running.
			if(SingletonGameObject<MainManager>.Instance().IsPause() || SingletonGameObject<TutorialManager>.Instance().Active())
				return FrontendManager.Action.Pause;
			return FrontendManager.Action.MainMenu;
		}

		return FrontendManager.Action.Default;		
	}

}
