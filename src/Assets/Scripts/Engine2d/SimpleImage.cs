/*
 * Draws a texture either whole or as one entry of a TextureAtlas, at a screen rect derived from a
 * fractional position and size. Both constructors subscribe RecalcRect to
 * ResolutionHelper.OnResolutionChanged, and DeInit removes it. The Init overloads choose atlas or
 * plain mode, and Draw overloads add an explicit rect, alpha, rotation or scale. An atlas image
 * with a size x of 0 takes its size from the entry's original pixel size divided by 1920 and 1080.
 * For example, 192x108 becomes (0.1, 0.1).
 */
using UnityEngine;

[System.Serializable]
public class SimpleImage
{
	[SerializeField]
	private Texture2D			m_image;
	[SerializeField]
	private Vector2				m_position;
	[SerializeField]
	private Vector2				m_size;
	[SerializeField]
	private bool				m_alphaBlend = true;
	[SerializeField]
	private	bool				m_config	 = false;
	[SerializeField]
	private	string				m_name;
	
	/// <summary>
	/// Null until an atlas Init. Any code reading m_atlasImage (GetSizeCoef, GetOriginalSize,
	/// atlas-mode drawing) needs an atlas Init first.
	/// </summary>
	private TextureAtlas.Entry	m_atlasImage;	
	private	Rect				m_ScreenRect;
	private	bool				m_isAtlasImage;
	/// <summary>
	/// Only stored and copied here. Other code reads it through IsManualDestroy.
	/// </summary>
	private	bool				m_isManualDestroy;

	public SimpleImage()
	{
		m_position = new Vector2(0.0f, 0.0f);
		m_size = new Vector2(0.0f, 0.0f);
		
		// Every instance, including clones, stays subscribed until DeInit is called.
		ResolutionHelper.OnResolutionChanged += RecalcRect;
	}
	
	public SimpleImage(Texture2D image, Vector2 pos, Vector2 size)
	{
		m_image = image;
		
		m_size = size;
		
		m_position = pos;
		
		m_ScreenRect = Util.ConvertToScreen(pos, size);
			
		m_isAtlasImage = false;
		
		ResolutionHelper.OnResolutionChanged += RecalcRect;
	}

	public void Init()
	{
		m_ScreenRect = Util.ConvertToScreen(m_position, m_size);
			
		m_isAtlasImage = false;
	}
	
	public void ReInit()
	{
		// Returns to plain mode. m_image is left as is, so it still holds the atlas texture if one
		// was loaded.
		m_atlasImage = null;
		m_ScreenRect = Util.ConvertToScreen(m_position, m_size);
			
		m_isAtlasImage = false;
	}
	
	public void Init(TextureAtlas atlas)
	{
		// Entries are looked up by name plus ".png", and the whole atlas becomes m_image.
		m_atlasImage = atlas.GetEntry(m_name+".png");

		m_image = atlas.GetAtlas();
		
		if(m_size.x == 0)
		{ 
			m_ScreenRect = Util.ConvertToScreen(m_position, new Vector2(m_atlasImage.m_originalSize.x / 1920.0f, m_atlasImage.m_originalSize.y / 1080.0f));
		}
		else
		{ 
			m_ScreenRect = Util.ConvertToScreen(m_position, m_size);
		}
			
		m_isAtlasImage = true;
	}
	
	public void Init(TextureAtlas atlas, string frameName)
	{
		m_name = frameName;
		
		Init(atlas);
	}
	
	public void DeInit()
	{
		ResolutionHelper.OnResolutionChanged -= RecalcRect;
	}
	
	/// <summary>
	/// Runs on resolution changes. The rect is rebuilt from position and size, so a rect set
	/// through SetRect or SetFrame is lost.
	/// </summary>
	public void RecalcRect()
	{
		if(m_size.x == 0 && m_isAtlasImage)
		{ 
			m_ScreenRect = Util.ConvertToScreen(m_position, new Vector2(m_atlasImage.m_originalSize.x / 1920.0f, m_atlasImage.m_originalSize.y / 1080.0f));
		}
		else
		{ 
			m_ScreenRect = Util.ConvertToScreen(m_position, m_size);
		}
	}

	public void Draw()
	{
		if(m_config)
		{
			// Config mode recomputes the rect every frame, so edits to position and size show
			// immediately.
			SetDebugPos();
		}
	
		if(m_isAtlasImage)
		{
			GUI.DrawTextureWithTexCoords(m_ScreenRect, m_image, m_atlasImage.m_textCoords, m_alphaBlend);
		}
		else
		{
			GUI.DrawTexture(m_ScreenRect, m_image, ScaleMode.StretchToFill, m_alphaBlend);
		}
	}
	
	public void Draw(Rect rect)
	{
		if(m_isAtlasImage)
		{
			GUI.DrawTextureWithTexCoords(rect, m_image, m_atlasImage.m_textCoords, m_alphaBlend);
		}
		else
		{
			GUI.DrawTexture(rect, m_image, ScaleMode.StretchToFill, m_alphaBlend);
		}
	}
	
	/// <summary>
	/// Always draws the given texture coordinates of m_image, with alpha blending off.
	/// </summary>
	public void Draw(Rect rect, Rect tiledRect)
	{		
		GUI.DrawTextureWithTexCoords(rect, m_image, tiledRect, false);
	}
	
	public void Draw(float alpha)
	{
		// Alpha is changed only for this call, and the previous GUI.color alpha is put back
		// afterwards.
		var color 		= GUI.color;
		var prevAlpha 	= color.a;
		
		color.a = alpha;
		
		GUI.color = color;
		
		Draw();
		
		color.a = prevAlpha;
		
		GUI.color = color;
	}
	
	public void Draw(Rect rect, float angle, float scale, Vector2 point, float alpha = 1.0f)
	{
		var color = GUI.color;
		var prevAlpha = color.a;
		
		color.a = alpha;
		GUI.color = color;

		// The matrix is saved first because pivot rotation and scaling change GUI.matrix, which is
		// restored after drawing.
		var matrix = GUI.matrix;
		
		if(angle != 0)
		{
			GUIUtility.RotateAroundPivot(angle, point);
		}
		
		if(scale != 1.0f)
		{
			var scaleVec = new Vector2(scale, scale);
			GUIUtility.ScaleAroundPivot(scaleVec, point);
		}
		
		Draw(rect);
		
		GUI.matrix = matrix;
			
		color.a = prevAlpha;
		GUI.color = color;
	}
	
	public Vector2 GetPosition()
	{
		return m_position;
	}
	
	public void SetSize(Vector2 size)
	{
		m_size = size;
	}
	
	public Vector2 GetSize()
	{
		return m_size;
	}
	
	public Rect GetRect()
	{
		return m_ScreenRect;
	}
	
	public float GetSizeCoef()
	{
		return m_atlasImage.m_sizeCoef;
	}
	
	public void SetImage(Texture2D image)
	{
		m_image = image;
	}
	
	public void SetRect(Rect rect)
	{
		m_ScreenRect = rect;
	}
	
	public void SetFrame(Vector2 frame)
	{
		// Scales position and size directly by frame without ConvertToScreen. For example,
		// position (0.1, 0.2) with frame (1000, 500) gives x 100 and y 100.
		m_ScreenRect.Set(m_position.x  * frame.x ,m_position.y * frame.y, m_size.x * frame.x, m_size.y * frame.y);
	}
	
	public bool HasImage()
	{
		return m_image != null;
	}
	
	public bool HasAtlas()
	{
		return m_atlasImage != null;
	}
	
	public Vector2 GetOriginalSize()
	{
		return m_atlasImage.m_originalSize;
	}
	
	public Texture2D GetImage()
	{
		return m_image;
	}
	
	public bool IsManualDestroy
	{
		get
		{
			return m_isManualDestroy;
		}
			
		set
		{
			m_isManualDestroy = value;
		}
	}
	
	public SimpleImage Clone()
	{
		// The default constructor also subscribes the clone to resolution events. m_config is not
		// copied.
		var image = new SimpleImage();
		
		image.m_image					= m_image;
		image.m_position				= m_position;
		image.m_size					= m_size;
		image.m_alphaBlend				= m_alphaBlend;
		image.m_name					= m_name;
		image.m_atlasImage				= m_atlasImage;
		image.m_ScreenRect				= m_ScreenRect;
		image.m_isAtlasImage			= m_isAtlasImage;
		image.m_isManualDestroy			= m_isManualDestroy;

		return image;
	}
	
	private void SetDebugPos()
	{
		if(m_isAtlasImage)
		{
			if(m_size.x == 0)
			{ 
				m_ScreenRect = Util.ConvertToScreen(m_position, new Vector2(m_atlasImage.m_originalSize.x / 1920.0f, m_atlasImage.m_originalSize.y / 1080.0f));
			}
			else
			{ 
				m_ScreenRect = Util.ConvertToScreen(m_position, m_size);
			}
		}
		else
		{
			Init();
		}
	}
}
