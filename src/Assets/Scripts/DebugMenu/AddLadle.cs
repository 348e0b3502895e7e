/// <summary>
/// Debug button calling the player profile's AddScoop instead of opening a submenu.
/// </summary>
public class AddLadle : DebugSubMenu
{
    public AddLadle(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().Players().AddScoop();
    }
}
