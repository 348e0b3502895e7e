/// <summary>
/// Debug button that calls the profile's UnlockFullGame instead of opening a submenu.
/// </summary>
public class UnlockFullGame : DebugSubMenu
{
    public UnlockFullGame(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().UnlockFullGame();
    }
}
