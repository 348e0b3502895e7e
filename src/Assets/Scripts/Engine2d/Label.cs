/*
 * Draws one line of GUI text, with an optional drop shadow, from serialized settings. Init turns
 * m_position into a screen rect through Util.ConvertToScreen and derives the shadow rect from it.
 * It also fills the text from the id through Util.Translate and sets font, color, alignment and
 * word wrap on a single shared GUIStyle. Init (or RecalcRect) must run before any Draw. Every Draw
 * overload paints the shadow first in m_backColor, restores m_fontColor on the style, then paints
 * the text on top.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Label
{
	[SerializeField]
	private string				m_id;
	[SerializeField]
	private int					m_textSize;
	/// <summary>
	/// Not serialized: filled by Init or SetDefaultText from the id, or by SetText.
	/// </summary>
	private string				m_text;
	[SerializeField]
	private HUDFont				m_font;
	[SerializeField]
	private Color				m_fontColor;
	[SerializeField]
	private Color				m_backColor;
	[SerializeField]
	private Rect				m_position;
	[SerializeField]
	private TextAnchor			m_alignment;
	[SerializeField]
	private bool				m_config		= false;
	private Rect				m_rect			= default(Rect);
	private Rect				m_backRect		= default(Rect);
	/// <summary>
	/// Shadow shift in pixels: the shadow rect moves 2 left and 2 down, since GUI y grows downward.
	/// </summary>
	private const float			m_offset		= 2.0f;
	private GUIStyle			m_style			= new GUIStyle();
	
	public void Init()
	{
		m_font.Init();
		
		m_rect = Util.ConvertToScreen(new Vector2(m_position.x, m_position.y), 
                                      new Vector2(m_position.width, m_position.height));
								
		m_backRect = m_rect;
		
		m_backRect.x -= m_offset;
		m_backRect.y += m_offset;
		
		// Without an id, m_text keeps whatever SetText stored.
		if(m_id != string.Empty)
		{
			m_text = Util.Translate(m_id);
		}
		
		// A size of 0 leaves the style's font and text color at their defaults.
		if(m_textSize != 0)
		{
			m_style.normal.textColor 	= m_fontColor;
			m_style.font				= FontManager.Instance().GetFont(m_textSize);
		}
		
		m_style.alignment	= m_alignment;
		m_style.wordWrap 	= true;
	}
	
	public void Draw()
	{
		if(m_config)
		{
			Init();
			GUI.Box(m_rect, string.Empty);
		}
		
		// A fully transparent back color skips the shadow pass entirely.
		if(m_backColor.a > 0.0f)
		{
			m_style.normal.textColor = m_backColor;
			GUI.Label(m_backRect, m_text, m_style);
			m_style.normal.textColor = m_fontColor;
		}
		
		GUI.Label(m_rect, m_text, m_style);
	}
	
	/// <summary>
	/// Draws the given text without storing it, so m_text and GetText are unchanged.
	/// </summary>
	public void Draw(string text)
	{
		if(m_backColor.a > 0.0f)
		{
			m_style.normal.textColor = m_backColor;
			GUI.Label(m_backRect, text, m_style);
			m_style.normal.textColor = m_fontColor;
		}
		
		GUI.Label(m_rect, text, m_style);
	}
	
	/// <summary>
	/// Only this call uses rect for the text. The shadow rect recomputed from it is kept in
	/// m_backRect, while m_rect stays as it was.
	/// </summary>
	public void Draw(Rect rect)
	{
		if(m_backColor.a > 0.0f)
		{
			m_style.normal.textColor = m_backColor;
			m_backRect = rect;
			
			m_backRect.x -= m_offset;
			m_backRect.y += m_offset;	
			
			GUI.Label(m_backRect, m_text, m_style);
			m_style.normal.textColor = m_fontColor;
		}
		
		GUI.Label(rect, m_text, m_style);
	}
	
	public void RecalcRect()
	{
		m_rect = Util.ConvertToScreen(new Vector2(m_position.x, m_position.y),
                                      new Vector2(m_position.width, m_position.height));
		
		m_backRect = m_rect;
		
		m_backRect.x -= m_offset;
		m_backRect.y += m_offset;
		
		// Unlike Init, this refetches the font even when m_textSize is 0.
		m_style.font = FontManager.Instance().GetFont(m_textSize);
	}
	
	public Rect GetRect()
	{
		return m_rect;
	}
	
	public void SetRect(Rect rect)
	{
		m_rect = rect;
		m_backRect = m_rect;
		
		m_backRect.x -= m_offset;
		m_backRect.y += m_offset;
	}
	
	public Rect GetPosition()
	{
		return m_position;
	}
	
	public void SetDefaultText()
	{
		if(m_id != string.Empty)
		{
			m_text = Util.Translate(m_id);
		}
	}
	
	public void SetAlignement(TextAnchor alignement)
	{
		m_style.alignment = alignement;
	}
	
	/// <summary>
	/// This color lasts only until a draw with a visible back color, which resets the style to
	/// m_fontColor.
	/// </summary>
	public void SetColor(Color color)
	{
		m_style.normal.textColor = color;
	}
	
	public void SetText(string text)
	{
		m_text = text;
	}
	
	/// <summary>
	/// Overwrites content.text with this label's text, so the caller's GUIContent is modified.
	/// </summary>
	public Vector2 CalcSize(GUIContent content)
	{
		content.text = m_text;
		return m_style.CalcSize(content);
	}
	
	public Font GetFont()
	{
		return m_style.font;
	}
	
	public Color GetTextColor()
	{
		return m_fontColor;
	}
	
	public string GetText()
	{
		return m_text;
	}
	
	public string GetID()
	{
		return m_id;
	}
	
	public void SetTextSize(int size)
	{
		// The font is refetched only when the size actually changes.
		if(size != m_textSize)
		{
			m_style.font 	= FontManager.Instance().GetFont(size);
			m_textSize		= size;
		}
	}
	
	public int GetTextSize()
	{
		return m_textSize;
	}
	
	/// <summary>
	/// m_config is not copied, so a clone starts with it false. The style is copied into a new
	/// GUIStyle, so the clone's color and alignment can change independently.
	/// </summary>
	public Label Clone()
	{
		Label label = new Label();
		
		label.m_id				= m_id;
		label.m_textSize		= m_textSize;
		label.m_text			= m_text;
		label.m_font			= m_font;
		label.m_fontColor		= m_fontColor;
		label.m_backColor		= m_backColor;
		label.m_position		= m_position;
		label.m_alignment		= m_alignment;
		label.m_rect			= m_rect;
		label.m_backRect		= m_backRect;
		label.m_style			= new GUIStyle(m_style);
		
		return label;
	}
}
