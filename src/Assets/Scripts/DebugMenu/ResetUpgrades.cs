/// <summary>
/// Debug button that resets profile upgrades, reloads UpgradesManager, then pops back to the
/// previous menu.
/// </summary>
public class ResetUpgrades : DebugMenuItem
{
    public ResetUpgrades(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().Upgrades().Reset();
        UpgradesManager.Instance().Load();
        m_parent.PopMenu();
    }
}
