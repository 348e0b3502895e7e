/*
 * Gathers the achievement assets assigned in the inspector into one ordered list. Each one is
 * initialized, and only those not yet achieved are subscribed to. StartGame and EndGame are
 * forwarded only to unachieved entries, while language changes go to all entries. When an
 * achievement fires, OnAchieved shows its description, adds a scoop to the player, saves
 * achievement progress, plays the shared sound and reports the achievement to Game Center by its
 * position in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : SingletonGameObject<AchievementManager>
{
	private List<Achievement> m_achievements;
	
	[SerializeField]
	private AllStarsAchievements m_allStars;
	[SerializeField]
	private ServeFoodAchievement m_serveDrink; 
	[SerializeField]
	private ServeFoodAchievement m_servePizza; 
	[SerializeField]
	private ServeFoodAchievement m_serveCoffee; 
	[SerializeField]
	private ServeFoodAchievement m_servePancakes; 
	[SerializeField]
	private ServeFoodAchievement m_serveCocktails; 
	[SerializeField]
	private ServeFoodAchievement m_serveMeals; 
	[SerializeField]
	private ServeClientAchievement m_serveClient1;
	[SerializeField]
	private ServeClientAchievement m_serveClient2;
	[SerializeField]
	private ServeClientAchievement m_serveClient3;
	[SerializeField]
	private EarnMoneyAchievement m_recieveCoins1;
	[SerializeField]
	private EarnMoneyAchievement m_recieveCoins2;
	[SerializeField]
	private EarnMoneyAchievement m_recieveCoins3;
	[SerializeField]
	private EarnMoneyAchievement m_recieveTips;
	[SerializeField]
	private EarnMoneyAchievement m_earnMoneyPerLevel;
	[SerializeField]
	private ServeClientChainAchievement m_serveClientChain;
	[SerializeField]
	private ServeClientChainAchievement m_serveAllClients;
	[SerializeField]
	private CompleteGameAchievement m_completeGame;
	[SerializeField]
	private CompleteGameWithStarAchievement m_completeGameWithStars;
	[SerializeField]
	private BuyUpgradesAchievement m_buyUpgrades;
	
	public AchievementManager()
	{		
	}
	
	protected override void Init()
	{
		// This order differs from the field order and matters: a list position is the number
		// reported to Game Center, so inserting or reordering entries changes which achievement is
		// reported. There are 20 entries, indices 0 to 19.
		List<Achievement> achievements = new List<Achievement>();
		achievements.Add(m_allStars);
		achievements.Add(m_serveAllClients);
		achievements.Add(m_serveDrink);
		achievements.Add(m_servePizza);
		achievements.Add(m_serveCoffee);
		achievements.Add(m_servePancakes);
		achievements.Add(m_serveCocktails);
		achievements.Add(m_serveMeals);
		achievements.Add(m_recieveCoins1);
		achievements.Add(m_recieveCoins2);
		achievements.Add(m_recieveTips);
		achievements.Add(m_buyUpgrades);
		achievements.Add(m_recieveCoins3);
		achievements.Add(m_serveClientChain);
		achievements.Add(m_serveClient1);
		achievements.Add(m_serveClient2);
		achievements.Add(m_serveClient3);
		achievements.Add(m_earnMoneyPerLevel);
		achievements.Add(m_completeGame);
		achievements.Add(m_completeGameWithStars);
		
		m_achievements = achievements;
		
		foreach (Achievement a in m_achievements)
		{
			a.Init();
			// Achievements that are already achieved are still initialized but never subscribed,
			// so they cannot fire OnAchieved again.
			if (!a.IsAchieved())
			{
				a.EventAchieved += OnAchieved;
			}
		}
		
		// The component's AudioSource is registered with SoundManager here and deregistered in
		// DeInit.
		Singleton<SoundManager>.Instance().RegisterSound(audio);
	}
	
	protected override void DeInit()
	{
		Singleton<SoundManager>.Instance().DeregisterSound(audio);
		
		foreach (Achievement a in m_achievements)
		{
			a.DeInit();
		}
	}
	
	private void OnAchieved(Achievement achievement)
	{
		SingletonGameObject<MessageManager>.Instance().AddMessage(achievement.GetDesc());
		SingletonGameObject<Profile>.Instance().Players().AddScoop();
		SingletonGameObject<Profile>.Instance().Achievements().Save();
		
		audio.Play();
		
		// The index comes from the list built in Init; for example, m_serveAllClients reports 1
		// and m_completeGameWithStars reports 19.
		int gameCenterNumber = m_achievements.IndexOf(achievement);
		Singleton<GameCenterManager>.Instance().ReportAcievement(gameCenterNumber);
	}
	
	public void StartGame()
	{
		foreach (Achievement a in m_achievements)
		{
			if (!a.IsAchieved())
			{
				a.StartGame();
			}
		}
	}
	
	public void OnLanguageChange()
	{
		foreach (Achievement a in m_achievements)
		{
			a.OnLanguageChange();
		}
	}
	
	public void EndGame()
	{
		foreach (Achievement a in m_achievements)
		{
			if (!a.IsAchieved())
			{
				a.EndGame();
			}
		}
	}
	
	public AudioSource GetAudioSource()
	{
		return audio;
	}
	
	public List<Achievement> GetAchievements()
	{
		return m_achievements;
	}
}
