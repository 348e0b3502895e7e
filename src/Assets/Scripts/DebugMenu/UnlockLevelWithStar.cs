/// <summary>
/// Debug button that calls UnlockNextLevelWithStar on profile progress instead of opening a
/// submenu.
/// </summary>
public class UnlockLevelWithStar : DebugSubMenu
{
    public UnlockLevelWithStar(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().Progress().UnlockNextLevelWithStar();
    }
}
