/// <summary>
/// Debug entry whose OnAction override does nothing, so pressing it opens no submenu.
/// </summary>
public class SendMoney : DebugSubMenu
{
    public SendMoney(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
    }
}
