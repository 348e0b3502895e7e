/*
 * Base debug-menu button: Draw shows a GUILayout button and calls the overridable OnAction when it
 * is clicked; m_parent lets actions push or pop the menu stack.
 */
using UnityEngine;

public class DebugMenuItem
{
    public DebugMenuItem(string name)
    {
        m_name = name;
    }

    public void SetParent(DebugMenu parent)
    {
        m_parent = parent;
    }

    public virtual void Draw(float height)
    {
        if (GUILayout.Button(m_name, GUILayout.Height(height)))
        {
            OnAction();
        }
    }

    protected virtual void OnAction()
    {

    }

    protected string m_name;
    protected DebugMenu m_parent;
}
