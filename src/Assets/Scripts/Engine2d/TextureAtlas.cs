/*
 * Maps sprite names to their places in one packed texture, read from an XML frame list. The list
 * is parsed lazily on the first GetEntry, or at once by the two-argument constructor, and it is
 * kept until Unload. Unload releases both assets and drops the map. A later lookup then rebuilds
 * an empty map from the now-null XML, so every name gets the blank whole-texture entry.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

// A packed texture and its XML frame list: <TextureAtlas width height><sprite n x y w h oW oH/>...</TextureAtlas>.
[System.Serializable]
public class TextureAtlas
{
	public class Entry
	{
		public Rect m_textCoords;
		public Vector2 m_originalSize;
		public float m_sizeCoef = 1.0f;
	}

	[SerializeField]
	private TextAsset m_xml;
	[SerializeField]
	private Texture2D m_texture;

	private Dictionary<string, Entry> m_entries;
	private static readonly Entry sm_blank = new Entry { m_textCoords = new Rect(0.0f, 0.0f, 1.0f, 1.0f) };

	public TextureAtlas()
	{
	}

	public TextureAtlas(TextAsset xml, Texture2D image)
	{
		m_xml = xml;
		m_texture = image;
		Init();
	}

	public void Init()
	{
		// A non-null map means parsing already ran. A null XML still leaves an empty map, so this
		// check also stops repeated attempts.
		if (m_entries != null)
		{
			return;
		}
		m_entries = new Dictionary<string, Entry>();
		if (m_xml == null)
		{
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(m_xml.text);
		XmlElement root = doc.DocumentElement;
		float width = root.HasAttribute("width") ? float.Parse(root.GetAttribute("width")) : m_texture.width;
		float height = root.HasAttribute("height") ? float.Parse(root.GetAttribute("height")) : m_texture.height;
		foreach (XmlElement sprite in root.GetElementsByTagName("sprite"))
		{
			float x = float.Parse(sprite.GetAttribute("x"));
			float y = float.Parse(sprite.GetAttribute("y"));
			float w = float.Parse(sprite.GetAttribute("w"));
			float h = float.Parse(sprite.GetAttribute("h"));
			Entry entry = new Entry();
			// The XML measures y from the top and Rect from the bottom, so y is flipped. With
			// height 512, y 0 and h 64, the rect starts at 1 - 64/512 = 0.875 and is 0.125 tall.
			entry.m_textCoords = new Rect(x / width, 1.0f - (y + h) / height, w / width, h / height);
			entry.m_originalSize = new Vector2(float.Parse(sprite.GetAttribute("oW")), float.Parse(sprite.GetAttribute("oH")));
			// With oW 128 and w 64 the coefficient is 2. A zero width falls back to 1 rather than
			// dividing by zero.
			entry.m_sizeCoef = w > 0.0f ? entry.m_originalSize.x / w : 1.0f;
			// A repeated name keeps the last sprite read.
			m_entries[sprite.GetAttribute("n")] = entry;
		}
	}

	public void Unload()
	{
		if (m_texture != null)
		{
			Resources.UnloadAsset(m_texture);
		}
		if (m_xml != null)
		{
			Resources.UnloadAsset(m_xml);
		}
		m_texture = null;
		m_xml = null;
		m_entries = null;
	}

	public Entry GetEntry(string name)
	{
		Init();
		Entry entry;
		// An unknown name gives the shared blank entry, which covers the whole texture.
		return m_entries.TryGetValue(name, out entry) ? entry : sm_blank;
	}

	public Texture2D GetAtlas()
	{
		return m_texture;
	}
}
