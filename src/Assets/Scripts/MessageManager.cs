/*
 * Shows queued HUD messages one at a time. Each AddMessage overload builds a message from a
 * serialized template and appends it. Update ticks only the first message and drops it once it is
 * inactive, and OnGUI draws only that first message at GUI depth 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MessageManager : SingletonGameObject<MessageManager>
{
	[SerializeField]
	private AchievementMessage m_achievementMessage;
	[SerializeField]
	private HudMessage m_moneyMessage;
	[SerializeField]
	private GoalMessage m_goalMessage;

	private List<HudMessage> m_activeMessages = new List<HudMessage>(5);

	protected override void Init()
	{
		base.Init();
	}

	protected override void DeInit()
	{

	}

	public void Clear()
	{
		m_activeMessages.Clear();
	}

	public void AddMessage(string text)
	{
		AchievementMessage msg = new AchievementMessage();
		msg.Init(m_achievementMessage, text);
		m_activeMessages.Add(msg);
	}

	public void AddMessage(int goal, int starGoal)
	{
		GoalMessage msg = new GoalMessage();
		// The goal and star-goal numbers are appended to translated labels.
		msg.Init(m_goalMessage, Util.Translate("msg_goal") + goal);
		msg.SetStarText(Util.Translate("msg_star_goal") + starGoal);
		m_activeMessages.Add(msg);
	}

	public void AddMessage()
	{
		HudMessage msg = new HudMessage();
		msg.Init(m_moneyMessage, string.Empty);
		m_activeMessages.Add(msg);
	}

	public void Update()
	{
		if(m_activeMessages.Count > 0)
		{
			HudMessage msg = m_activeMessages[0];
			msg.Tick(Time.deltaTime);
			if(msg.IsInactive())
			{
				// Removing the head lets the next queued message start ticking on the following
				// frame.
				m_activeMessages.RemoveAt(0);
			}
		}
	}

	public void OnGUI()
	{
		if(m_activeMessages.Count > 0)
		{
			GUI.depth = 2;
			m_activeMessages[0].Draw();
		}
	}

	public void RemoveMessage()
	{
		if(m_activeMessages.Count > 0)
			m_activeMessages.RemoveAt(0);
	}

	public void GraphicReset()
	{
		// Re-initialises every queued message, not only the one on screen.
		foreach(var itr in m_activeMessages)
		{
			itr.Init();
		}
	}

	public void StartGame()
	{
		m_activeMessages.Clear();
	}
}
