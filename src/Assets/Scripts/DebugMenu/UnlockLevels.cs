/*
 * Debug button that calls UnlockLevels on profile progress instead of opening a submenu.
 */
using System;

public class UnlockLevels : DebugSubMenu
{
    public UnlockLevels(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().Progress().UnlockLevels();
    }
}
