/// <summary>
/// Debug button that pops the current submenu, returning to the one shown before it.
/// </summary>
public class BackItem : DebugMenuItem
{
    public BackItem(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        m_parent.PopMenu();
    }
}
