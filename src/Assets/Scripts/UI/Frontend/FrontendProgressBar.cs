/*
 * Acts as a slider that pairs a ProgressBar with a ButtonArea: while the area is in its Active
 * state, the pointer's horizontal position within the area's rect sets the progress. Draw also
 * shows the area when IsConfig is true, and Init must run before Tick and Draw.
 */
using System;

using UnityEngine;

[System.Serializable]
public class FrontendProgressBar
{
    [SerializeField]
    private ProgressBar         m_bar;

    [SerializeField]
    private ButtonArea          m_area;

    #region Implementation

    public  void    Init(TextureAtlas atlas)
    {
        m_bar.Init(atlas);
        m_area.Init();
    }

    public  void    Tick()
    {
        m_area.Tick();

        Vector2 pos = Vector2.zero;

        if(m_area.GetState() == ButtonArea.State.Active)
            pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        if(pos != Vector2.zero)
        {
            // Example: an area at x 100 with width 200 and the pointer at 150 gives (150 - 100) /
            // 200 = 0.25.
            float progress = (pos.x - m_area.GetAreaRect().x) / m_area.GetAreaRect().width;
            m_bar.SetProgress(progress);
        }
    }

    public  void    Draw()
    {  
        m_bar.Draw();

        if(m_area.IsConfig())
            m_area.Draw();
    }

    public  float   GetProgress()
    {
        return m_bar.GetProgress();
    }

    public  void    SetProgress(float progress)
    {
        m_bar.SetProgress(progress);
    }

    #endregion
}
