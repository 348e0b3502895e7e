/// <summary>
/// Debug button that resets profile statistics and achievements, pops the menu, then asks
/// GameCenterManager to reset achievements.
/// </summary>
public class ResetStatistics : DebugSubMenu
{
    public ResetStatistics(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().ProfStatistics().Reset();
        Profile.Instance().Achievements().Reset();
        m_parent.PopMenu();

        GameCenterManager.Instance().ResetAchievs();
    }
}
