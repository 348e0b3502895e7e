/*
 * Mirrors an animated 3D transform onto a 2D GUI plate. The Animation component moves, scales and
 * rotates the transform, and OnGUI reads localPosition, localScale and rotation to place and
 * rotate a HUD image with text lines on it. Which lines appear depends on the open/closed state
 * and on mini-game mode. Play starts the clip, and on close, when the star goal is met, it also
 * starts a firework and a sound. AnimationEnd hands control back through AnimationEnded. Until
 * Init runs, m_enabled is false, so OnGUI and Tick do nothing.
 */
using UnityEngine;

public class Animation3dTo2d : MonoBehaviour
{
    public delegate void Delegate();  

	[SerializeField]
	private SimpleImage m_image; 

	[SerializeField]
	private Label m_line1;
	[SerializeField]
	private Label m_line2;
	[SerializeField]
	private Label m_line3;
	[SerializeField]
	private Label m_line4;
    [SerializeField]
    private Label m_lineLetsGo;
    [SerializeField]
    private Label m_lineTimeOut;
	[SerializeField]
	private Firework m_firework;
	
	/// <summary>
	/// Screen rect of the plate image; label rects are expressed relative to it.
	/// </summary>
	private Rect m_rect = new Rect();
	
	private Vector2 m_pivot;
	
	private Matrix4x4 m_matrix;
	
	private Vector2 m_pos;
	
	private bool m_active = false;
	
	private float m_prevTime;
	
	private bool m_open;

	private bool m_enabled;
	
	public Delegate AnimationEnded;
	
	public void Init()
	{
		m_image.Init(HudManager.Instance().GetHudAtlas());
		m_rect = Util.ConvertToScreen(m_pos, m_image.GetSize());			
		m_firework.Init();

		m_line1.Init();
		m_line2.Init();
		m_line3.Init();
		m_line4.Init();
        m_lineLetsGo.Init();
        m_lineTimeOut.Init();

		// Label positions are fractions of the plate size, so x 0.1 on a 400-pixel-wide plate
		// gives 40 pixels, measured inside the GUI group begun in OnGUI.
		m_line1.SetRect(new Rect(m_line1.GetPosition().x * m_rect.width,
			m_line1.GetPosition().y * m_rect.height,
			m_line1.GetPosition().width * m_rect.width,
			m_line1.GetPosition().height * m_rect.height));
		m_line2.SetRect(new Rect(m_line2.GetPosition().x * m_rect.width,
			m_line2.GetPosition().y * m_rect.height,
			m_line2.GetPosition().width * m_rect.width,
			m_line2.GetPosition().height * m_rect.height));
		m_line3.SetRect(new Rect(m_line3.GetPosition().x * m_rect.width,
			m_line3.GetPosition().y * m_rect.height,
			m_line3.GetPosition().width * m_rect.width,
			m_line3.GetPosition().height * m_rect.height));
		m_line4.SetRect(new Rect(m_line4.GetPosition().x * m_rect.width,
			m_line4.GetPosition().y * m_rect.height,
			m_line4.GetPosition().width * m_rect.width,
			m_line4.GetPosition().height * m_rect.height));				
        m_lineLetsGo.SetRect(new Rect(m_lineLetsGo.GetPosition().x * m_rect.width,
            m_lineLetsGo.GetPosition().y * m_rect.height,
            m_lineLetsGo.GetPosition().width * m_rect.width,
            m_lineLetsGo.GetPosition().height * m_rect.height));
        m_lineTimeOut.SetRect(new Rect(m_lineTimeOut.GetPosition().x * m_rect.width,
            m_lineTimeOut.GetPosition().y * m_rect.height,
            m_lineTimeOut.GetPosition().width * m_rect.width,
            m_lineTimeOut.GetPosition().height * m_rect.height));        

        // Only from here on do OnGUI and Tick run.
        m_enabled = true;
    }

    private void Start()
    {
        // The audio source is registered with the sound manager for this object's lifetime and
        // deregistered in OnDestroy.
        Singleton<SoundManager>.Instance().RegisterSound(audio, false);
    }

    private void OnDestroy()
    {
        Singleton<SoundManager>.Instance().DeregisterSound(audio, false);
    }

    private void OnGUI()
	{	
		if (m_enabled == false)
		{
			return;
		}
		if (m_active == true) 
		{
			m_pos.Set(1 - 1.5f * transform.localPosition.x, 
					1 - 1.5f * transform.localPosition.y);
            // The plate position is 1 minus local position minus half the scale; a transform at
            // (0.2, 0.3) with scale (0.4, 0.4) gives (0.6, 0.5).
            m_pos.Set(1 - transform.localPosition.x - transform.localScale.x / 2,
                    1 - transform.localPosition.y - transform.localScale.y / 2);
			m_rect = Util.ConvertToScreen(m_pos, m_image.GetSize());
			
			GUI.depth = 2;
			// Scales the quaternion's y component by degrees per radian, so y 0.5 gives about 28.6
			// degrees.
			float angle = 57.2957795f * transform.rotation.y;			
			m_pivot.Set(m_rect.x + m_rect.width / 2, m_rect.y + m_rect.height / 2);
			// Saves the GUI matrix so the rotation affects only the image and labels; it is
			// restored before the firework draws.
			m_matrix = GUI.matrix;
			GUIUtility.RotateAroundPivot(angle, m_pivot);
			
			m_image.Draw(m_rect);
			
			// Inside the group, label rects are offset from the plate's top-left corner.
			GUI.BeginGroup(m_rect);
			if (m_open == true)
			{ 
                if (MainManager.Instance().IsMiniGame() == false)
                {
				    m_line1.Draw();
				    m_line2.Draw();
				    m_line3.Draw();
                }
                else
                {
                    m_lineLetsGo.Draw();
                }
			}
			else
			{
                if (MainManager.Instance().IsMiniGame() == false)
                {
                    m_line4.Draw();
                }
                else
                {
                    m_lineTimeOut.Draw();
                }
			}
			
			GUI.EndGroup();
            GUI.matrix = m_matrix;

            m_firework.Draw();
		}
    }

	public void Play(bool open)
	{
		m_active = true;
		m_open = open;
        // The firework and sound play only when closing with the star goal achieved. Resetting
        // m_prevTime keeps the first Tick delta from spanning the time since the last play.
        if (open == false)
        {
            if (ProgressManager.Instance().IsStarGoalAchieved() == true)
            {
                m_firework.Play();
                audio.Play();
                m_prevTime = Time.realtimeSinceStartup;
            }
        }
        // Any clip still running is stopped before playing again.
        if (animation.isPlaying)
        {
            animation.Stop();
        }
		animation.Play();
	}
	
	public void AnimationEnd()
	{
		// Expects a subscriber on AnimationEnded; hiding happens only after the handler returns.
		AnimationEnded();
		m_active = false;
	}

	public void Tick()
	{		
		if (m_enabled == false)
		{
			return;
		}
		// Uses real time so the firework keeps moving while timeScale is 0. The clamp limits a 0.5
		// s stall to a 0.1 s step.
		float delta = Time.realtimeSinceStartup - m_prevTime;
        if (delta > 0.1f)
        {
            delta = 0.1f;
        }
        m_prevTime = Time.realtimeSinceStartup;        
		m_firework.Tick(delta);
	}
	
	public void SetEnabled(bool enabled)
	{
		if (enabled)
		{
            // Speed 0 freezes new_Open in place rather than stopping it; disabling also stops
            // drawing and Tick.
            animation["new_Open"].speed = 1;
        }
        else
        {
            animation["new_Open"].speed = 0;
        }
		m_enabled = enabled;
	}

}
