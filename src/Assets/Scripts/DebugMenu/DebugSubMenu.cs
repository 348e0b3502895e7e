/*
 * Item holding child items: clicking it pushes it onto the DebugMenu stack, and DrawElements draws
 * the children in order. Add gives each child this submenu's current parent, so set that parent
 * first.
 */
using System.Collections;

public class DebugSubMenu : DebugMenuItem
{
    public DebugSubMenu()
        : base(string.Empty)
    {
    }

    public DebugSubMenu(string name)
        :base(name)
    {
    }

    public void Add(DebugMenuItem item)
    {
        m_elements.Add(item);
        item.SetParent(m_parent);
    }

    public virtual void DrawElements(float height)
    {
        foreach (DebugMenuItem item in m_elements)
        {
            item.Draw(height);
        }
    }

    protected override void OnAction()
    {
        m_parent.PushMenu(this);
    }

    private ArrayList m_elements = new ArrayList();
}
