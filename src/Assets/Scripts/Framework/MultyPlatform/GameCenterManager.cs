// Stand-in for the Game Center achievements service: this PC build has no such service, so a report goes nowhere.
public class GameCenterManager : Singleton<GameCenterManager>
{
	public void ReportAcievement(int achievement)
	{
	}

	public void ResetAchievs()
	{
	}
}
