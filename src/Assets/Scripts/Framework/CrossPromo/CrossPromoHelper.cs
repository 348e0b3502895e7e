/// <summary>
/// Shows the buy-upgrades system message after a losing streak longer than one, while the
/// st_buy_upgrades statistic is still 0. It does nothing while a system message or a cutscene is
/// active. Setting the statistic to 1 afterwards keeps the prompt from showing again.
/// </summary>
public class CrossPromoHelper : SingletonGameObject<CrossPromoHelper>
{
	public static void OnCheckBuyUpgrades(int loseschain)
    {
        bool isCutsceneActive = (SingletonGameObject<SystemMessageManager>.Instance().IsActive() ||
                Singleton<CutsceneManager>.Instance().IsActive());

        if (isCutsceneActive == true)
        {
            return;
        }
        bool isShowMessage = false;
        int upgraded = Profile.Instance().ProfStatistics().GetStatistics()[Statistics.Key.st_buy_upgrades];

        // For example, loseschain 2 with the statistic at 0 shows the message, while loseschain 1
        // never does.
        if ((loseschain > 1) && (upgraded == 0))
        {
            isShowMessage = true;
        }

        if (isShowMessage == true)
        {
            SingletonGameObject<SystemMessageManager>.Instance().ShowMessage(SystemMessageManager.Type.buyUpgrades);
            Profile.Instance().ProfStatistics().GetStatistics()[Statistics.Key.st_buy_upgrades] = 1;
        }
    }

}
