/*
 * Pairs a colour with the font a FontAsset picks for the screen; GetFont returns null until Init
 * runs with an asset assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class HUDFont
{
	[SerializeField]private FontAsset m_fontAsset;
	[SerializeField]private Color m_color=Color.white;
	private Font m_font;
	public void Init()
	{
		if(m_fontAsset!=null)
		{
			m_font=m_fontAsset.GetFont();
		}
	}
	public Font GetFont()
	{
		return m_font;
	}
	public Color GetColor()
	{
		return m_color;
	}
}
