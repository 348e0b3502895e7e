/*
 * Holds one row of the achievements list: a description, a progress count and an icon, drawn with
 * the labels and bar images passed to the constructor. SetText and SetImage must be called before
 * Draw.
 */
using UnityEngine;

// achievement list item class
public class FrontendAchivement : IScrollListItem
{
    public FrontendAchivement(Label descLabel, Label progressLabel, SimpleImage bar, SimpleImage barBack)
    {
        m_descLabel = descLabel;
        m_progressLabel = progressLabel;
        m_bar = bar;
        m_barBack = barBack;
    }

    public  void SetText(string desc, int current, int goal)
    {
        m_desc = desc;
        m_current = current;
        m_goal = goal;
    }

    public  void SetImage(SimpleImage icon)
    {
        m_icon = icon;
    }

    public  void    Draw(Rect rect)
    {
        // The labels receive this item's text during Draw, not when SetText runs.
        m_descLabel.SetText(m_desc);
        m_descLabel.Draw();

        m_barBack.Draw();
        Rect barRect = m_bar.GetRect();
        // The fill fraction is clamped to 0–1, so 3 of 10 gives 0.3.
        float progress = Mathf.Clamp01((float)m_current / m_goal);
        m_frame = new Rect(barRect.x, barRect.y, barRect.width * progress, barRect.height);
        // The group clips to the filled width, and the bar is drawn at the group's origin so only
        // its left part shows.
        GUI.BeginGroup(m_frame);
        barRect.x = 0;
        barRect.y = 0;
        m_bar.Draw(barRect);
        GUI.EndGroup();
        m_progressLabel.SetText(m_current + "/" + m_goal);
        m_progressLabel.Draw();

        m_icon.Draw();
    }

    #region Properties

    private Label           m_descLabel;
    private Label           m_progressLabel;
    private SimpleImage     m_icon;
    private SimpleImage     m_bar;
    private SimpleImage     m_barBack;

    private string          m_desc;
    private int             m_goal;
    private int             m_current;

    private Rect            m_frame;

    #endregion
}
