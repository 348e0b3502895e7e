/// <summary>
/// Debug button that unlocks the next level in profile progress when pressed.
/// </summary>
public class UnlockLevel : DebugSubMenu
{
    public UnlockLevel(string name)
        : base(name)
    {

    }

    protected override void OnAction()
    {
        Profile.Instance().Progress().UnlockNextLevel();
    }
}
