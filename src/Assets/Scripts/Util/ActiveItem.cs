/*
 * An input target attached to a game object. It holds a collision rect plus optional callbacks for
 * activation, touch, drag, drop, return, receiving another item and highlight. Each trigger method
 * checks its delegate and does nothing when it is unset, except CanReceiveItem, which then answers
 * false. SetCollisionDiff resizes and shifts the rect and remembers the screen-space shift, so
 * later SetResultPos calls keep the rect offset from the owner's position.
 */
using UnityEngine;

public class ActiveItem
{
    public delegate void Delegate();
    public delegate void DelegateItem(ActiveItem item);
    public delegate bool DelegateItembool(ActiveItem item);
    public delegate void DelegatePos(Vector2 pos);

    public ActiveItem.Delegate OnActivate;
    public ActiveItem.Delegate OnTouch;
    public ActiveItem.DelegatePos OnDrag;
    public ActiveItem.Delegate OnDrop;
    public ActiveItem.Delegate OnReturn;
    public ActiveItem.DelegateItem OnReceiveItem;
    public ActiveItem.DelegateItembool OnCanReceiveItem;
    public ActiveItem.Delegate OnHighLight;

    private ScreenRect m_collisRect;
    private bool m_draggable;
    /// <summary>
    /// Whatever object created this item, returned by GetOwner so handlers can reach it.
    /// </summary>
    private object m_owner;
    private bool m_registerInput = true;
    private Vector2 m_diff = Vector2.zero;
    private Vector2 m_offsetDiff = Vector2.zero;

    /// <summary>
    /// One texture shared by every instance, loaded on the first Draw call.
    /// </summary>
    private static Texture2D m_gizmo = null;

    public ActiveItem(object owner, ScreenRect sourceRect)
    {
        m_owner = owner;
        // Stores a new ScreenRect built from sourceRect rather than the argument itself.
        m_collisRect = new ScreenRect(sourceRect);
    }

    public ActiveItem(object owner)
        : this(owner, new ScreenRect())
    {
    }


    public void SetCollisionRect(ScreenRect sourceRect)
    {
        m_collisRect = new ScreenRect(sourceRect);
    }

    public void Activate()
    {
        if (OnActivate != null)
        {
            OnActivate();
        }
    }

    public void Touch()
    {
        if (OnTouch != null)
        {
            OnTouch();
        }
    }

    public void Drag(Vector2 pos)
    {
        if (OnDrag != null)
        {
            OnDrag(pos);
        }
    }

    public void Drop()
    {
        if (OnDrop != null)
        {
            OnDrop();
        }
    }

    public void Return()
    {
        if (OnReturn != null)
        {
            OnReturn();
        }
    }

    public void ReceiveItem(ActiveItem item)
    {
        if (OnReceiveItem != null)
        {
            OnReceiveItem(item);
        }
    }

    public bool CanReceiveItem(ActiveItem item)
    {
        if (OnCanReceiveItem != null)
        {
            return OnCanReceiveItem(item);
        }
        // With no handler set, nothing can be dropped on this item.
        return false;
    }

    public void HighLight()
    {
        if (OnHighLight != null)
        {
            OnHighLight();
        }
    }

    public ScreenRect GetCollisionRect()
    {
        return m_collisRect;
    }

    /// <summary>
    /// diff.width and diff.height are size multipliers, and diff.x and diff.y are a position
    /// offset. The rect is converted before and after moving, so m_diff holds the shift in screen
    /// space. For example, CoinsItem passes (0, 0, 2, 2), so the size doubles and m_diff is zero. A
    /// second call multiplies the size again.
    /// </summary>
    public void SetCollisionDiff(Rect diff)
    {
        m_collisRect.size = new Vector2(m_collisRect.size.x * diff.width, m_collisRect.size.y * diff.height);
        m_collisRect.ConvertToScreen();
        Vector2 oldPos = m_collisRect.resultPos;
        m_collisRect.position = m_collisRect.position + new Vector2(diff.x, diff.y);
        m_collisRect.ConvertToScreen();
        m_diff = m_collisRect.resultPos - oldPos;
    }

    public void SetOffsetDiff(Vector2 diff)
    {
        m_offsetDiff = diff;
    }

    public Vector2 GetOffsetDiff()
    {
        return m_offsetDiff;
    }

    public void InitRect(Vector2 pos, Vector2 size)
    {
        m_collisRect.position = pos;
        m_collisRect.size = size;
        m_collisRect.ConvertToScreen();
    }

    public void InitCollisionRect(ScreenRect srect)
    {
        // Stores srect directly, unlike SetCollisionRect, which builds a new ScreenRect from it.
        m_collisRect = srect;
    }

    public void SetResultPos(Vector2 pos)
    {
        // Adds the m_diff from SetCollisionDiff so the collision rect stays offset from the
        // owner's drawn position.
        m_collisRect.resultPos = pos + m_diff;
    }

    public void SetResultPosFromRect(ScreenRect rect)
    {
        m_collisRect.resultPos = rect.resultPos + m_diff;
    }

    public bool isDraggable
    {
        get
        {
            return m_draggable;
        }
        set
        {
            m_draggable = value;
        }
    }

    public bool IsRegisterInput()
    {
        return m_registerInput;
    }

    public object GetOwner()
    {
        return m_owner;
    }

    public void Draw()
    {
        if (m_gizmo == null)
        {
            m_gizmo = Resources.Load("Graphics/Temp/gizmo_red") as Texture2D;
        }
        GUI.DrawTexture(m_collisRect.resultRect, m_gizmo);
    }
}
