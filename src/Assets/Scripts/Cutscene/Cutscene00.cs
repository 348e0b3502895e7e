/*
 * Intro cutscene that adds drawing to the base playback: over the duration the background scale
 * falls from 1 + the start scale to 1 around the screen center, and the player image shifts along
 * x by up to the maximum offset. Example: a start scale of 0.5 gives 0.5 × 0.5 + 1 = 1.25 at the
 * halfway point.
 */
using UnityEngine;

// intro cutscene
public class Cutscene00 : Cutscene
{
    #region Properties

    [SerializeField]
    private float   m_startBackgroundScale  = 0.0f;

    [SerializeField]
    private Color   m_layoutColor;

    private float   m_curBackgroundScale    = 0.0f;

    [SerializeField]
    private float   m_maxPlayerOffset       = 0.0f;

    /// <summary>
    /// Becomes row 0 of the GUI matrix, where the w component is the x translation.
    /// </summary>
    private Vector4 m_offsrtVector          = new Vector4(1.0f, 0.0f, 0.0f, 0.0f);
    private Matrix4x4 m_matrix              = Matrix4x4.identity;

    #endregion
    #region Implementation

    protected override void  Update()
    {
        if(m_active && !m_paused)
        {
            base.Update();

            m_curBackgroundScale = m_startBackgroundScale * (1 - m_curTime / m_duration) + 1.0f;
            m_offsrtVector.w = m_maxPlayerOffset * (m_curTime / m_duration);
            
            m_matrix.SetRow(0, m_offsrtVector);
        }
    }

    private void    OnGUI()
    {
        if(m_active && !m_paused)
        {
            GUI.depth = 1;
            m_background.Draw(m_background.GetRect(), 0.0f, m_curBackgroundScale, m_centralPoint);
            // Only the player image is drawn with the offset matrix; resetting to identity keeps
            // the skip button and the text in place.
            GUI.matrix = m_matrix;

            m_players[m_curPlayer].Draw();
            GUI.matrix = Matrix4x4.identity;

            m_skipButton.Draw();

            Color col = GUI.color;
            // Tints only the text background, and the previous color is restored before the label
            // draws.
            GUI.color = m_layoutColor;
            m_textBackground.Draw();
            GUI.color = col;
            m_label.Draw();
        }
    }

    #endregion
}
