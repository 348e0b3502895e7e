/*
 * Tracks one level's timer, earnings and goals, and opens and closes play with the plate
 * animation. StartGame resets the totals and hooks the plate's AnimationEnded event. Tick plays
 * the plate once no cutscene is running, and play begins when that animation ends with zero
 * elapsed time. Play ends when time runs out or, outside the mini-game, when no customers remain.
 * OnGameOver then plays the plate backwards, and the end of that animation calls EndGame, which
 * pays the total into the profile and records progress.
 */
using System;

using UnityEngine;

public class ProgressManager : Singleton<ProgressManager> {
	private float m_totalTime;
	private int m_goal;
	private int m_starGoal;
	
	private int m_earnings;
	private int m_tips;
	private int m_total;
	
	private float m_curTime;
	
	private bool m_isGoalAchieved;
	private bool m_isStarGoalAchieved;
	private bool m_isGameInProgress;
	private bool m_isGameEnded;
	private bool m_gameStarted;
	
	private float m_deltaTime;
	private Animation3dTo2d m_plate;

	public void StartGame()
	{
		m_earnings = 0;
		m_tips = 0;
		m_total = 0;

		m_isGoalAchieved = false;
		m_isStarGoalAchieved = false;
		m_isGameInProgress = false;

		m_curTime = 0.0f;
		// Needs a scene object named Plate that carries an Animation3dTo2d.
		m_plate = GameObject.Find("Plate").GetComponent<Animation3dTo2d>();
		m_plate.AnimationEnded += OnAnimationEnded;
		m_plate.Init();
		
		m_isGameEnded = false;
		m_gameStarted = false;
	}

	private void EndGame()
	{
		m_isGameEnded = true;
		SingletonGameObject<Profile>.Instance().Players().AddMoney(m_total);

		HudManager.Instance().ShowResultScreen();

		SingletonGameObject<GameManager>.Instance().OnGameEnd();
		if(!SingletonGameObject<MainManager>.Instance().IsMiniGame())
		{
			SingletonGameObject<Profile>.Instance().Progress().UpdateProgress(SingletonGameObject<MainManager>.Instance().GetRealLevel());
		}

		SingletonGameObject<AchievementManager>.Instance().EndGame();
	}
	
	public void OnAnimationEnded()
	{
		// Elapsed time is still zero only after the opening animation, which tells the opening
		// animation from the closing one.
		if(m_curTime == 0.0f)
		{
			m_isGameInProgress = true;
		}
		else
		{
			EndGame();
		}

		// The handler is removed after each animation; OnGameOver adds it again for the closing
		// one.
		m_plate.AnimationEnded -= OnAnimationEnded;
	}
	
	public void OnGameOver()
	{
		m_plate.Play(false);
		m_plate.AnimationEnded += OnAnimationEnded;
		m_isGameInProgress = false;
		HudManager.Instance().OnGameEnd(m_isGoalAchieved);
	}

	public void Tick()
	{
		if(m_isGameEnded)
		{
			return;
		}

		// Zeroed first so that GetDeltaTime reports 0 on paused or idle frames.
		m_deltaTime = 0.0f;
		if(!m_gameStarted && !Singleton<CutsceneManager>.Instance().IsActive())
		{
			m_plate.Play(true);
			m_gameStarted = true;
		}
		if(m_isGameInProgress && !SingletonGameObject<MainManager>.Instance().IsPause())
		{
			m_deltaTime = Time.deltaTime;
			m_curTime += m_deltaTime;

			if((!SingletonGameObject<MainManager>.Instance().IsMiniGame() 
			   && CustomerManager.Instance().GetUnservedCustomersCount() == 0 && CustomerManager.Instance().GetCustomersCount() == 0) 
			   || m_curTime >= m_totalTime)
			{
				OnGameOver();
			}
		}
		else
		{
			m_plate.Tick();
		}
	}

	public void IncreaseProfit(int earnings, int tips)
	{
		m_total += earnings + tips;
		// Each goal is announced once when it is reached; the mini-game skips goals.
		if(m_total >= m_goal && !m_isGoalAchieved && !SingletonGameObject<MainManager>.Instance().IsMiniGame())
		{
			m_isGoalAchieved = true;
			HudManager.Instance().ProgressBar().OnGoalAchived();
		}
		if(m_total >= m_starGoal && !m_isStarGoalAchieved && !SingletonGameObject<MainManager>.Instance().IsMiniGame())
		{
			m_isStarGoalAchieved = true;
			HudManager.Instance().ProgressBar().OnStarGoalAchived();
		}
		m_tips += tips;
		m_earnings += earnings;
	}

	public void DecreaseProfit(int amount)
	{
		// For example, with total 95 and goal 100, earning 10 gives 105 and sets the goal; losing
		// 10 drops the total to 95 and clears it, so reaching it again announces it again.
		// Earnings and tips are not reduced.
		m_total -= amount;
		if(m_total < 0)
			m_total = 0;
		if(m_isGoalAchieved && m_total < m_goal)
		{
			m_isGoalAchieved = false;
		}
		if(m_isStarGoalAchieved && m_total < m_starGoal)
		{
			m_isStarGoalAchieved = false;
		}
	}

	public void SetGoal(int goal, int starGoal)
	{
		m_goal = goal;
		m_starGoal = starGoal;
		SingletonGameObject<MessageManager>.Instance().AddMessage(goal, starGoal);
	}
	
	public void GraphicReset()
	{
		if(m_plate != null)
		{
			m_plate.Init();
		}
	}
	
	public void SetLevelTime(float time)
	{
		m_totalTime = time;
	}

	public int GetProfit()
	{
		return m_total;
	}
	public int GetEarnings()
	{
		return m_earnings;
	}
	
	public int GetTips()
	{
		return m_tips;
	}
	
	public int GetGoal()
	{
		return m_goal;
	}
	
	public int GetStarGoal()
	{
		return m_starGoal;
	}
	
	public float GetLevelTime()
	{
		return m_totalTime;
	}
	
	public float GetCurrentTime()
	{
		return m_curTime;
	}
	
	public bool IsGoalAchieved()
	{
		return m_isGoalAchieved;
	}
	
	public bool IsStarGoalAchieved()
	{
		return m_isStarGoalAchieved;
	}
	
	public float GetDeltaTime()
	{
		return m_deltaTime;
	}
	
	public bool IsGameInProgress()
	{
		return m_isGameInProgress;
	}

	public bool IsGameEnded()
	{
		return m_isGameEnded;
	}

	public void DescreaseTime(float time)
	{
		// Adds to elapsed time; with 60 s of level time and 50 s elapsed, a 5 s penalty leaves 5
		// s.
		m_curTime += time;
	}

	public Animation3dTo2d GetPlate()
	{
		return m_plate;
	}
}
