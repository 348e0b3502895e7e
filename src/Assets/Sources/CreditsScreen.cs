/*
 * Builds a credits panel from an XML text asset. Init collects the text attribute of each word
 * element in document order and gives the nth one to the nth static label. Tick leaves for the
 * main menu on any left mouse release.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections.Generic;

[System.Serializable]
public class CreditsScreen : FrontendPanel
{

	[SerializeField]
	private TextAsset m_xml;

	[SerializeField]
	private Label[] m_staticTextItems;


	public override void Init(TextureAtlas atlas)
	{
		base.Init(atlas);
		XmlTextReader xmlReader = new System.Xml.XmlTextReader(new StringReader (m_xml.text));
		xmlReader.XmlResolver = null;
		xmlReader.WhitespaceHandling = WhitespaceHandling.None;
		List<string> labels = new List<string>(30);
		while (xmlReader.Read())
		{
			if(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "word")
			{			
				labels.Add(xmlReader.GetAttribute("text"));			
			}		
		}
	
		for (var i = 0; i < m_staticTextItems.Length; i++)
		{
			m_staticTextItems[i].Init();
			// Label index 5 is blanked when no store is set. The XML must hold at least as many
			// word elements as there are labels.
			if(i == 5 && Singleton<StoreManager>.Instance().CurrentStore == StoreManager.Store.NONE)
				labels[i] = string.Empty;
			m_staticTextItems[i].SetText(labels[i]);
		}		
	}
	public void DeInit()
	{

	}
	public override FrontendManager.Action Tick (float delta)
	{
		if (Input.GetMouseButtonUp(0))
		{
			return FrontendManager.Action.MainMenu;
		}
		return FrontendManager.Action.Default;
	}

	public override void Draw ()
	{
		foreach(var item in m_staticTextItems)
		{
			item.Draw();
		}
	}


}
