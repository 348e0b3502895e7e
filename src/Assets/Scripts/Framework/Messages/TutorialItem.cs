/*
 * A tutorial step tied to a tap rectangle. The rectangle comes either from m_tapPosition through
 * Util.ConvertToScreen, or from a spoiled ActiveItem's collision rect once OnSpoiled supplies one.
 * When the step has an end event, HandleInput lets input through only for clicks inside that
 * rectangle; in config mode the rectangle is drawn as a box.
 */
using UnityEngine;
using System;

/**
 * Tutorial item class is used for highlighting item on screen (arrow, lens etc.)
 */
[Serializable]
public class TutorialItem :  TutorialMessage
{
    // Tip rectangle
    [SerializeField]
    private Rect m_tapPosition;

    private ActiveItem m_ai;
    /// <summary>
    /// Once set by OnSpoiled, Init and ResetPosition follow m_ai's collision rect, and m_offset is
    /// no longer added.
    /// </summary>
    private bool m_useExternalRect;

    /**
     * Init this instance.
     */
    public override void Init()
    {
        base.Init();
        if (m_useExternalRect == false)
        {
            // A fixed rect converted from the serialized m_tapPosition.
            m_tapRect = Util.ConvertToScreen(new Vector2(m_tapPosition.x, m_tapPosition.y),
                                            new Vector2(m_tapPosition.width, m_tapPosition.height));
        }
        else
        {
            m_tapRect = m_ai.GetCollisionRect().resultRect;
        }
    }

    /**
     * DeInit this instance.
     */
    public override void DeInit()
    {
    }

    public override void ResetPosition()
    {
        base.ResetPosition();
        if (m_useExternalRect == false)
        {
            m_tapRect = Util.ConvertToScreen(new Vector2(m_tapPosition.x, m_tapPosition.y),
            new Vector2(m_tapPosition.width, m_tapPosition.height));
        }
        else
        {
            m_tapRect = m_ai.GetCollisionRect().resultRect;
        }
    }

    /**
     * Draw this instance.
     */
    public override void Draw()
    {
        base.Draw();

        if (m_config == true)
        {
            // In config mode the item re-initialises and outlines its tap rect as an empty GUI
            // box.
            Init();
            Rect rect = m_tapRect;
            if (m_useExternalRect == false)
            {
                rect.x = rect.x + m_offset.x;
                rect.y = rect.y + m_offset.y;
            }
            GUI.Box(rect, string.Empty);
        }
    }

    public override void OnSpoiled(Vector2 pos, ActiveItem ai)
    {
        base.OnSpoiled(pos, ai);
        // The item's rect is taken over only when it uses OnSpoiled as its start, fail or end
        // event.
        if (ai != null)
        {
            if ((m_startEvent == Type.OnSpoiled) || (m_failEvent == Type.OnSpoiled) || (m_endEvent == Type.OnSpoiled))
            {
                m_ai = ai;
                m_tapRect = ai.GetCollisionRect().resultRect;
                m_useExternalRect = true;
            }
        }
    }

    /**
     * Handles the input.
     */
    public override bool HandleInput()
    {
        if ((m_active == false) || (MainManager.Instance().IsPause() == true))
        {
            return false;
        }
        // With no end event, the step finishes on a tap in the base Tick, and input passes only
        // while a game is in progress.
        if (m_endEvent == Type.Default)
        {
            if (ProgressManager.Instance().IsGameInProgress() == true)
            {
                return true;
            }
            return false;
        }

        Vector2 mousePos = Vector2.zero;
        // With no press or release this frame, the tested point stays at zero, which becomes (0,
        // Screen.height) after the flip.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            mousePos = Input.mousePosition;
        }
        mousePos.y = Screen.height - mousePos.y;
        Rect tmpRect = m_tapRect;
        if (m_useExternalRect == false)
        {
            tmpRect.x = tmpRect.x + m_offset.x;
            tmpRect.y = tmpRect.y + m_offset.y;
        }

        if (tmpRect.Contains(mousePos))
        {
            return true;
        }
        return false;       
    }
}
