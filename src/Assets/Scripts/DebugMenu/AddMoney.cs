/// <summary>
/// Debug button that adds 200 money to the player profile when pressed.
/// </summary>
public class AddMoney : DebugSubMenu
{
    public AddMoney(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().Players().AddMoney(200);       
    }
}
