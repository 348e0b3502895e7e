/*
 * Slide-in HUD banner. A background and label cloned from a template drop into place over
 * m_downTime, stay for m_showTime, then slide back up over m_hideTime. Tick turns elapsed time
 * into a vertical offset, Draw shifts both rects up by it, and IsInactive reports when the whole
 * cycle is over.
 */
using System;
using UnityEngine;

[Serializable]
public class HudMessage
{
    public enum MessageType
    {
        Default,
        Goal,
        Achievement
    }

    [SerializeField]
    protected Label m_label;
    [SerializeField]
    protected SimpleImage m_background;

    [SerializeField]
    protected float m_downTime;
    [SerializeField]
    protected float m_showTime;
    [SerializeField]
    protected float m_hideTime;
    protected float m_offset;

    protected float m_curTime;
    protected float m_totalTime;

    protected Rect m_rect = default(Rect);
    protected MessageType m_type = MessageType.Default;

    /// <summary>
    /// Copies the timings and clones the template's images. It starts fully hidden: the offset
    /// equals the background's bottom edge, so Draw lifts the background just above the screen top.
    /// </summary>
    public virtual void Init(HudMessage m, string text)
    {
        m_background = m.m_background.Clone();
        m_downTime = m.m_downTime;
        m_showTime = m.m_showTime;
        m_hideTime = m.m_hideTime;

        m_label = m.m_label.Clone();

        m_totalTime = m_downTime + m_hideTime + m_showTime;

        m_background.Init(FrontendManager.Instance().GetFrontendAtlas());
        m_label.Init();

        m_offset = m_background.GetRect().y + m_background.GetRect().height; 

        // An empty text keeps the template label's text.
        if (text != string.Empty)
        {
            m_label.SetText(text);
        }
    }

    public virtual void Init()
    {
        m_background.Init(FrontendManager.Instance().GetFrontendAtlas());
        m_label.Init();
    }

    /// <summary>
    /// The offset is a 0..1 fraction times the background's bottom edge. With down 0.5, show 2 and
    /// hide 0.5 (total 3): time 0.25 gives 0.5, times 0.5 to 2.5 give 0, and 2.75 gives 1 -
    /// 0.25/0.5 = 0.5 on the way out.
    /// </summary>
    public virtual void Tick(float delta)
    {
        m_curTime += delta;
        m_offset = 0.0f;
        if (m_curTime <= m_downTime)
        {
            m_offset = 1f - (m_curTime / m_downTime);
        }
        else if (m_curTime >= m_downTime + m_showTime)
        {
            m_offset = 1f - ((m_totalTime - m_curTime) / m_hideTime);
        }

        m_offset *= m_background.GetRect().y + m_background.GetRect().height;
    }

    public virtual void Draw()
    {
        m_rect = m_background.GetRect();
        m_rect.y -= m_offset;
        m_background.Draw(m_rect);

        m_rect = m_label.GetRect();
        m_rect.y -= m_offset;
        m_label.Draw(m_rect);
    }

    /// <summary>
    /// True only after elapsed time exceeds the total of all three phases.
    /// </summary>
    public bool IsInactive()
    {
        return m_curTime > m_totalTime;
    }
}
