/*
 * Draws a string of digits and '+'/'-' signs from per-glyph atlas images named m_name followed by
 * 0–9, "Minus" or "Plus". SetText converts characters to glyph indices once per text change. Draw
 * lays the glyphs out in a row centered horizontally in m_rect, spaced by m_digitOffset times the
 * screen width. Init must run before Draw, and DeInit releases the glyph images.
 */
using UnityEngine;

[System.Serializable]
public class StrokedFont
{
	[SerializeField]
	private float 		m_digitOffset;
	[SerializeField]
	private string 		m_name;
	[SerializeField]
	private Vector2 	m_position;
	[SerializeField]
	private Vector2 	m_size;
	
	private SimpleImage[]	m_digits;
	private int[]	 		m_digitIndices;
	private float 			m_opacity = 1.0f;
	private Vector2			m_offset;
	private Rect			m_rect;
	private Rect			m_currentRect;
	private string			m_text;

	public void Init(TextureAtlas atlas)
	{
		// Slots 0–9 hold digits, 10 holds minus and 11 holds plus. The sign slots are filled only
		// when m_name is non-empty.
		m_digits = new SimpleImage[12];
		
		for(int i = 0; i < 10; i++)
		{
			m_digits[i] = new SimpleImage();
			m_digits[i].Init(atlas, m_name + i.ToString());
		}
		
		if(m_name != string.Empty)
		{
			m_digits[10] = new SimpleImage();
			m_digits[10].Init(atlas, m_name + "Minus");
			
			m_digits[11] = new SimpleImage();
			m_digits[11].Init(atlas, m_name + "Plus");
		}
		
		m_rect = Util.ConvertToScreen(m_position, m_size);

		// Every glyph cell takes the size of glyph 0.
		m_currentRect.width = m_digits[0].GetRect().width;
		m_currentRect.height = m_digits[0].GetRect().height;
		m_currentRect.y = m_rect.y;
	}
	
	
	public void DeInit()
	{
		foreach(var digit in m_digits)
		{
			if(digit != null)
			{
				digit.DeInit();
			}
		}
		m_digits = null;
	}
	
	public void SetAlpha(float a)
	{
		m_opacity = a;
	}

	public void SetText(string text)
	{	
		// Repeating the same text skips the rebuild.
		if(m_text != text)
		{
			m_digitIndices = new int[text.Length];
			var i = 0;
			
			foreach(var c in text)
			{
				switch(c)
				{
					case '0':
					{
						m_digitIndices[i] = 0;
						break;
					}
					
					case '1':
					{
						m_digitIndices[i] = 1;
						break;
					}
					
					case '2':
					{
						m_digitIndices[i] = 2;
						break;
					}
					
					case '3':
					{
						m_digitIndices[i] = 3;
						break;
					}
					
					case '4':
					{
						m_digitIndices[i] = 4;
						break;
					}
					
					case '5':
					{
						m_digitIndices[i] = 5;
						break;
					}
					
					case '6':
					{
						m_digitIndices[i] = 6;
						break;
					}
					
					case '7':
					{
						m_digitIndices[i] = 7;
						break;
					}
					
					case '8':
					{
						m_digitIndices[i] = 8;
						break;
					}
					
					case '9':
					{
						m_digitIndices[i] = 9;
						break;
					}
					
					case '-':
					{
						m_digitIndices[i] = 10;
						break;
					}
					
					case '+':
					{
						m_digitIndices[i] = 11;
						break;
					}
				
					default:
					{
						// Unsupported characters map to -1: they take a cell's width but draw
						// nothing.
						m_digitIndices[i] = -1;
						break;
					}
				}
				
				++i;
			}
			
			m_text = text;
		}
	}
	
	public void SetOffset(Vector2 v)
	{
		m_offset = v;
	}

	public void Draw()
	{
		if(m_opacity < 1.0f)
		{
			var color = GUI.color;
			color.a = m_opacity;
			
			GUI.color = color;
		}
		
		if(m_digitIndices != null)
		{
			for(int i = 0; i < m_digitIndices.Length; ++i)
			{
				// Centers the row and steps by glyph width plus spacing. For example, rect x 100,
				// width 300, glyph 20 px, 3 glyphs and spacing 5 give a row of 70. The row starts
				// at 215, with glyphs at 215, 240 and 265.
				m_currentRect.x = m_rect.x + m_offset.x + 
					(m_rect.width - m_currentRect.width * m_digitIndices.Length - m_digitOffset * Screen.width * (m_digitIndices.Length-1)) / 2 + 
					(m_currentRect.width + m_digitOffset * Screen.width) * i;
				m_currentRect.y = m_rect.y + m_offset.y;

				if(m_digitIndices[i] >= 0)
				{
					m_digits[m_digitIndices[i]].Draw(m_currentRect);
				}
			}
		}
		
		if(m_opacity < 1.0f)
		{
			// Afterwards alpha is set to 1.0, not to the value it had before Draw.
			var color = GUI.color;
			color.a = 1.0f;
			
			GUI.color = color;
		}
	}
	
	public Vector2 GetPos()
	{
		return m_position;
	}
	
	public Rect GetRect()
	{
		return m_rect;
	}
	
	public void SetPos(Vector2 pos)
	{
		// Moves the drawn rect in pixels only. m_position is unchanged, so GetPos still returns
		// the configured value.
		m_rect.x = pos.x;
		m_rect.y = pos.y;
	}
}
