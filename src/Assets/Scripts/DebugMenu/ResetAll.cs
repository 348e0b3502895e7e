/// <summary>
/// Debug button that deletes all binary storage, reloads upgrades, then pops back to the previous
/// menu.
/// </summary>
public class ResetAll : DebugMenuItem
{
    public ResetAll(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        BinaryStorage.Instance().DeleteAll();
        UpgradesManager.Instance().Load();
        m_parent.PopMenu();
    }
}
