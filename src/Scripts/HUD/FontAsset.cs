/*
 * Chooses one of ten serialized fonts from the screen height in pixels alone, taking the first
 * threshold that the height does not exceed; the widths in the field names are never read. The
 * choice is redone on every GetFont call, so a resolution change is picked up at the next call.
 */
using UnityEngine;

[System.Serializable]
public class FontAsset : ScriptableObject
{
	[SerializeField]private Font m_1920x1080;
	[SerializeField]private Font m_2560x2048;
	[SerializeField]private Font m_2048x1536;
	[SerializeField]private Font m_1920x1200;
	[SerializeField]private Font m_1280x960;
	[SerializeField]private Font m_1280x854;
	[SerializeField]private Font m_1024x768;
	[SerializeField]private Font m_960x640;
	[SerializeField]private Font m_640x480;
	[SerializeField]private Font m_480x320;
	private Font m_fontForThisDevice;
	public Font GetFont()
	{
		// A height of 768 falls into the 800 step and returns m_1024x768, 1440 returns
		// m_2048x1536, and anything above 1600 returns m_2560x2048.
		if(Screen.height<=320)
		{
			m_fontForThisDevice=m_480x320;
		}
		else
		if(Screen.height<=480)
		{
			m_fontForThisDevice=m_640x480;
		}
		else
		if(Screen.height<=640)
		{
			m_fontForThisDevice=m_960x640;
		}
		else
		if(Screen.height<=800)
		{
			m_fontForThisDevice=m_1024x768;
		}
		else
		if(Screen.height<=854)
		{
			m_fontForThisDevice=m_1280x854;
		}
		else
		if(Screen.height<=960)
		{
			m_fontForThisDevice=m_1280x960;
		}
		else
		if(Screen.height<=1080)
		{
			m_fontForThisDevice=m_1920x1080;
		}
		else
		if(Screen.height<=1200)
		{
			m_fontForThisDevice=m_1920x1200;
		}
		else
		if(Screen.height<=1600)
		{
			m_fontForThisDevice=m_2048x1536;
		}
		else
		{
			m_fontForThisDevice=m_2560x2048;
		}
		return m_fontForThisDevice;
	}
}
