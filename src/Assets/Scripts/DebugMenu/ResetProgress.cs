/*
 * Debug button that resets profile level progress, then pops back to the previous menu.
 */
using System;

public class ResetProgress : DebugSubMenu
{
    public ResetProgress(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().Progress().Reset();
        m_parent.PopMenu();
    }
}
