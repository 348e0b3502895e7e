/*
 * Plays a flipbook of atlas frames in a screen rect. Init loads the frames and sizes the rect, and
 * Play starts playback. Tick steps frames every m_animationSpeed seconds, and Draw shows the
 * current frame while active. Frame pixel sizes are divided by a 1920x1080 reference before
 * Util.ConvertToScreen maps them to the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
[Serializable]
public class HudAnimation
{
	[SerializeField]private string m_textureName;
	[SerializeField]private bool m_loop;
	[SerializeField]private int m_frameCount;
	[SerializeField]private Vector2 m_position;
	[SerializeField]private float m_animationSpeed;
	[SerializeField]private bool m_config;
	private List<TextureAtlas.Entry> m_frames;
	private Rect m_ScreenRect;
	private Texture2D m_image;
	private int m_currentFrame;
	private float m_curTime;
	private bool m_active;
	private float m_prevTime;
	private bool m_inited=false;
	private bool m_isManualDestroy=false;
	public bool IsManualDestroy
	{
		get
		{
			return m_isManualDestroy;
		}
		set
		{
			m_isManualDestroy=value;
		}
	}
	/// <summary>
	/// Copies the serialized setup and starts stopped and unloaded, so Init must run before Tick or
	/// Draw. This constructor also subscribes RePosition to resolution changes, which DeInit
	/// removes.
	/// </summary>
	public HudAnimation(HudAnimation animation)
	{
		m_textureName=animation.m_textureName;
		m_loop=animation.m_loop;
		m_frameCount=animation.m_frameCount;
		m_position=animation.m_position;
		m_animationSpeed=animation.m_animationSpeed;
		m_frames=null;
		m_image=null;
		m_currentFrame=0;
		m_curTime=0;
		m_active=false;
		ResolutionHelper.OnResolutionChanged+=RePosition;
	}
	public void Init(TextureAtlas atlas)
	{
		m_frames=new List<TextureAtlas.Entry>(m_frameCount);
		// Frames are looked up as name_1.png through name_N.png, so "star" with m_frameCount 3
		// loads star_1.png to star_3.png. At least one frame is needed, because the rect size
		// comes from frame 0.
		for(int i=1;i<m_frameCount+1;++i)
		{
			m_frames.Add(atlas.GetEntry(m_textureName+"_"+i+".png"));
		}
		m_image=atlas.GetAtlas();
		m_ScreenRect=Util.ConvertToScreen(m_position,new Vector2(m_frames[0].m_originalSize.x/1920.0f,m_frames[0].m_originalSize.y/1080.0f));
		m_inited=true;
	}
	public void SetPos(Vector2 position)
	{
		// Treats position as the centre by subtracting half the frame size in reference units
		// (size/3840 is half of size/1920). A 200 px wide frame at x 0.5 starts at about 0.448.
		Vector2 moveVal=new Vector2(position.x-m_frames[0].m_originalSize.x/3840.0f,position.y-m_frames[0].m_originalSize.y/2160.0f);
		m_ScreenRect=Util.ConvertToScreen(moveVal,new Vector2(m_frames[0].m_originalSize.x/1920.0f,m_frames[0].m_originalSize.y/1080.0f));
		m_position=moveVal;
	}
	public void RePosition()
	{
		if(!m_inited)
			return;
		m_ScreenRect=Util.ConvertToScreen(m_position,new Vector2(m_frames[0].m_originalSize.x/1920.0f,m_frames[0].m_originalSize.y/1080.0f));
	}
	public void DeInit()
	{
		m_inited=false;
		m_frames.Clear();
		ResolutionHelper.OnResolutionChanged-=RePosition;
		m_image=null;
	}
	public void Tick(float delta)
	{
		if(m_active)
		{
			if(SingletonGameObject<TutorialManager>.Instance().Active())
			{
				// While the tutorial is active, delta is replaced by real time since the previous
				// such tick; the first one measures from m_prevTime 0.
				delta=Time.realtimeSinceStartup-m_prevTime;
				m_prevTime=Time.realtimeSinceStartup;
			}
			if(m_config)
			{
				m_ScreenRect=Util.ConvertToScreen(m_position,new Vector2(m_frames[0].m_originalSize.x/1920.0f,m_frames[0].m_originalSize.y/1080.0f));
			}
			m_curTime+=delta;
			if(m_curTime>=m_animationSpeed)
			{
				// The timer is reset to 0 rather than reduced, so at most one frame advances per
				// tick and any time past m_animationSpeed is dropped.
				m_curTime=0.0f;
				++m_currentFrame;
				if(m_currentFrame==m_frameCount)
				{
					if(m_loop)
					{
						m_currentFrame=0;
					}
					else
					{
						// A finished one-shot keeps m_currentFrame at m_frameCount; Draw skips
						// while inactive, and Play resets the frame.
						m_active=false;
					}
				}
			}
		}
	}
	public void Draw()
	{
		if(m_active)
		{
			GUI.DrawTextureWithTexCoords(m_ScreenRect,m_image,m_frames[m_currentFrame].m_textCoords);
		}
	}
	public void Draw(Rect rect)
	{
		if(m_active)
		{
			GUI.DrawTextureWithTexCoords(rect,m_image,m_frames[m_currentFrame].m_textCoords);
		}
	}
	public void Play()
	{
		m_active=true;
		if(!m_loop)
		{
			m_currentFrame=0;
		}
		else
		{
			m_currentFrame=UnityEngine.Random.Range(0,m_frameCount);
		}
		m_curTime=0;
	}
	public void Stop()
	{
		m_active=false;
	}
	public bool IsPlaying()
	{
		return m_active;
	}
	public Vector2 GetPos()
	{
		return m_position;
	}
	public Rect GetRect()
	{
		return m_ScreenRect;
	}
	public int GetFrameCount()
	{
		return m_frameCount;
	}
	public void SetCurrentFrame(int frame)
	{
		m_currentFrame=frame;
	}
	public void SetLooped(bool looped)
	{
		m_loop=looped;
	}
	public void SetRect(Rect rect)
	{
		m_ScreenRect=rect;
	}
}
