/*
 * Shows a message and later auto-collects coins once every customer has been served. Tick runs a
 * three-state machine: idle, waiting, and message shown. One timer, m_curTime, counts from the
 * moment the machine activates. Other code registers coins with AddCoinsToCollect and drops them
 * with OnCoinsTake.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoneyCollector
{
	private List<CoinsItem> m_coinsToCollect = new List<CoinsItem>(5);

	private float m_curTime;

	private bool m_active;

	private bool m_messageActive;

	public void Init()
	{
		this.m_curTime = 0f;
		this.m_active = false;
		this.m_messageActive = false;
		this.m_coinsToCollect.Clear();
	}

	/// <summary>
	/// Idle: activates only when there is at least one customer and none is unserved, then returns
	/// for this frame. Active: after more than 2 s, if customers still exist, it adds the message.
	/// The timer is not reset, so the 6 s check also counts from activation and the message is up
	/// for about 4 s before the coins are collected.
	/// </summary>
	public void Tick(float delta)
	{
		if (!this.m_active)
		{
			CustomerManager customerManager = CustomerManager.Instance();
			if (customerManager.GetUnservedCustomersCount() == 0 && customerManager.GetCustomersCount() > 0)
			{
				this.m_active = true;
				this.m_curTime = 0f;
			}
			return;
		}
		if (!this.m_messageActive)
		{
			this.m_curTime += delta;
			if (this.m_curTime > 2f && CustomerManager.Instance().GetCustomersCount() > 0)
			{
				this.m_messageActive = true;
				SingletonGameObject<MessageManager>.Instance().AddMessage();
			}
		}
		else
		{
			this.m_curTime += delta;
			// If the game stops being in progress, the message is removed and the machine resets
			// without collecting; the coin list is kept.
			if (!Singleton<ProgressManager>.Instance().IsGameInProgress())
			{
				SingletonGameObject<MessageManager>.Instance().RemoveMessage();
				this.m_active = false;
				this.m_messageActive = false;
			}
			else if (this.m_curTime > 6f)
			{
				// The count is read before the loop, so Collect runs once per coin present when
				// the timer ran out, each time on the entry at index 0. The list is then cleared.
				int count = this.m_coinsToCollect.Count;
				for (int i = 0; i < count; i++)
				{
					this.m_coinsToCollect[0].Collect();
				}
				this.m_coinsToCollect.Clear();
				SingletonGameObject<MessageManager>.Instance().RemoveMessage();
				this.m_active = false;
				this.m_messageActive = false;
			}
		}
	}

	public void AddCoinsToCollect(CoinsItem coins)
	{
		this.m_coinsToCollect.Add(coins);
	}

	public void OnCoinsTake(CoinsItem coins)
	{
		this.m_coinsToCollect.Remove(coins);
	}
}
