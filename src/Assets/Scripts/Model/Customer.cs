/*
 * Models one customer in a session. Tick drives its State: it walks in from a screen edge, waits
 * for its orders, then walks back out. Init sets appearance, orders and timings, and Start assigns
 * a seat and an entry side. CanReceiveFood and ReceiveFood match dishes to orders. When waiting
 * ends, earnings and tips from satisfied orders go to CustomerManager, which also supplies speeds,
 * offsets and blackout shading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Customer
{
	/// <summary>
	/// Appearance time. Init adds the previous customer's delay to it, so delays accumulate along
	/// the customer list.
	/// </summary>
	[SerializeField]
	private float 		m_delayTime;
	/// <summary>
	/// A fully served customer tips only when served before this much waiting time has passed.
	/// </summary>
	[SerializeField]
	private float 		m_tipTime;
	/// <summary>
	/// Base patience; Init adds the time bonus to get m_totalWaitTime.
	/// </summary>
	[SerializeField]
	private float 		m_exitTime;
	[SerializeField]
	private CustomerObject m_customerObject;
	[SerializeField]
	private Order[] 	m_orders;

	public enum State
	{
		Inactive,
		Coming,
		Waiting,
		Queue,
		Leaving,
		/// <summary>
		/// Out is an alias of Inactive and compares equal to it.
		/// </summary>
		Out = Inactive
	}

	/// <summary>
	/// Stays -1 until Start assigns a seat.
	/// </summary>
	private int 		m_place = -1;
	private HudAnimation 	m_servedEffect;

	private int 		m_appearence;
	private int 		m_accessory;
	private float 		m_curWaitTime;
	private float 		m_totalWaitTime;
	private State 		m_state;

	/// <summary>
	/// Horizontal start distance from the seat; it is negative when entering from the left. Leaving
	/// walks the same distance back to that side.
	/// </summary>
	private float 		m_offset;

	private float 		m_stepVelocity;
	private float 		m_shakeVelocity;
	private float 		m_offsetVelocity;

	private float 		m_curStepProgress;
	private float 		m_curShakeProgress;

	/// <summary>
	/// Current horizontal displacement from the seat, shared by walking and by the impatience
	/// shake.
	/// </summary>
	private float 		m_curOffset;
	private float 		m_curStepOffset;

	private int			m_number;

	private bool		m_satisfied;
	private bool		m_halfSatisfied;
	private bool		m_coinsTaken;

	/// <summary>
	/// Highlight sets m_needHighlight, and the next Waiting tick moves it into m_highlighed.
	/// m_lighted, set by CanReceiveFood, is cleared on any tick without a request.
	/// </summary>
	private bool 		m_highlighed;
	private bool 		m_needHighlight;
	private bool 		m_lighted;

	private int 		m_earned;
	private int 		m_tips;

	public void Init(TextureAtlas customersAtlas, TextureAtlas foodAtlas, float prevDelayTime, float timeBonus, bool first = false)
	{
		// Random.Range with integer arguments excludes the upper bound, so appearance is 0 to 3
		// and accessory ranges from -1 to count-1.
		m_customerObject.Init();

		m_appearence = Random.Range(0, 4);
		m_accessory = Random.Range(-1, m_customerObject.GetAccessoriesCount());

		foreach (Order o in m_orders)
		{
			o.Init(foodAtlas);
		}

		// Example: m_delayTime 2, prevDelayTime 5, timeBonus 3 gives 10, or 7 when first is true.
		if (first)
		{
			m_delayTime += prevDelayTime;
		}
		else
		{
			m_delayTime += prevDelayTime + timeBonus;
		}
		m_totalWaitTime = m_exitTime + timeBonus;
	}

	public void Reset()
	{
		m_customerObject.Init();
	}

	public float GetAppearTime()
	{
		return m_delayTime;
	}

	public Order[] GetOrders()
	{
		return m_orders;
	}

	public int GetPlace()
	{
		return m_place;
	}

	public State GetState()
	{
		return m_state;
	}

	public void SetState(State state)
	{
		m_state = state;
	}

	public bool CoinsTaken()
	{
		return m_coinsTaken;
	}

	public bool IsHalfSatisfied()
	{
		return m_halfSatisfied;
	}

	public bool IsSatisfied()
	{
		return m_satisfied;
	}

	public void TakeMoney()
	{
		m_coinsTaken = true;
	}

	public float GetExitTime()
	{
		return m_totalWaitTime;
	}

	public int GetEarned()
	{
		return m_earned;
	}

	public int GetTips()
	{
		return m_tips;
	}

	public int GetNumber()
	{
		return m_number;
	}

	public void Draw(Rect rect)
	{
		Vector2 pos = new Vector2(rect.x, rect.y);
		if (m_state != State.Inactive)
		{
			pos.x += m_curOffset;
			pos.y += m_curStepOffset;

			// Unlit customers are tinted grey by the manager's blackout level, and GUI.color is
			// restored afterwards. A lit customer is drawn in full colour with frame 0.
			if (!m_lighted)
			{
				float blackout = CustomerManager.Instance().GetBlackout();

				Color color = GUI.color;

				GUI.color = new Color(blackout, blackout, blackout, 1.0f);
				// Frame = floor(waitFraction / 0.25). For example, 6 s of 20 s is 0.3, giving
				// frame 1; a wait of 20 of 20 gives 4.
				m_customerObject.Draw(pos, m_appearence, Mathf.FloorToInt(m_curWaitTime / m_totalWaitTime / 0.25f), m_accessory);

				GUI.color = color;
			}
			else
			{
				m_customerObject.Draw(pos, m_appearence, 0, m_accessory);
			}
		}

		if (m_state == State.Waiting || m_state == State.Leaving)
		{
			// Shifts the served effect with the customer's current offset so it follows the walk
			// and shake.
			Rect r = m_servedEffect.GetRect();
			r.x += m_curOffset;
			m_servedEffect.Draw(r);
		}
	}

	public void Tick(float delta)
	{
		switch(m_state)
		{
			case State.Coming:
			{
				ProcessSteps(delta);

				// Walks at constant speed until within 10% of the screen width of the seat, then
				// eases in and snaps to 0 below one pixel. On a 1000-pixel screen, easing starts
				// at 100.
				if (Mathf.Abs(m_curOffset) < 0.1f * Screen.width)
				{
					m_curOffset = Mathf.SmoothDamp(m_curOffset, 0.0f, ref m_offsetVelocity, CustomerManager.Instance().GetSmooth());
					
					if (Mathf.Abs(m_curOffset) < 1.0f)
					{
						m_curOffset = 0.0f;
						m_state = State.Waiting;
						CustomerManager.Instance().OnCustomerCame(this);
					}
				}
				else
				{
					// The offset's sign tells the side, so the step always moves toward 0.
					if (m_curOffset < 0.0f)
					{
						m_curOffset += CustomerManager.Instance().GetMovingSpeed() * Screen.width * delta;
					}
					else
					{
						m_curOffset -= CustomerManager.Instance().GetMovingSpeed() * Screen.width * delta;
					}
				}
				break;
			}

			case State.Waiting:
			{
				ProcessSteps(delta);
				ProcessShake(delta);
				m_curWaitTime += delta;

				m_highlighed = m_needHighlight;
				m_needHighlight = false;

				if (!m_highlighed)
				{
					m_lighted = false;
				}

				// Leaves either when patience runs out or when every order is served.
				if (m_curWaitTime >= m_totalWaitTime || m_satisfied)
				{
					m_state = State.Leaving;
					// Pays only if at least one order was served, summing the cost of each
					// satisfied order.
					if (m_halfSatisfied)
					{
						foreach (Order o in m_orders)
						{
							if (o.IsSatisfied())
							{
								m_earned += o.GetCost();
							}
						}
						
						if (m_satisfied && m_curWaitTime < m_tipTime)
						{
							// Tip shrinks linearly with waiting time. Earned 100, tip time 10 and
							// a wait of 4 give 100 * 0.6 = 60.
							m_tips = (int)(m_earned * (1.0f - (m_curWaitTime / m_tipTime)));
						}
						
						CustomerManager.Instance().GiveCoins(m_place, m_earned, m_tips);
					}
					// Reported for every leaving customer, served or not.
					CustomerManager.Instance().CustomerLeave( m_satisfied );
				}
				break;
			}

			case State.Leaving:
			{
				ProcessSteps(delta);

				// Walks back toward the side it came from, as given by m_offset's sign.
				if (m_offset < 0.0f)
				{
					m_curOffset -= CustomerManager.Instance().GetMovingSpeed() * Screen.width * delta;
				}
				else
				{
					m_curOffset += CustomerManager.Instance().GetMovingSpeed() * Screen.width * delta;
				}

				// Becomes inactive once it is as far from the seat as where it started.
				if (Mathf.Abs(m_curOffset) >= Mathf.Abs(m_offset))
				{
					CustomerManager.Instance().OnCustomerLeave();
					m_state = State.Inactive;
				}
				break;
			}

			// A queued customer spends the same patience without being shown and drops out when it
			// runs out.
			case State.Queue:
			{
				m_curWaitTime += delta;
				if (m_curWaitTime >= m_totalWaitTime)
				{
					m_state = State.Inactive;
				}
				break;
			}
		}

		if (m_state == State.Waiting || m_state == State.Leaving)
		{
			m_servedEffect.Tick(delta);
		}
	}

	/// <summary>
	/// Bobbing: within each amplitude period, the first half eases the step offset toward the
	/// manager's step height and the second half eases it back to 0. Outside walking states it just
	/// settles to 0.
	/// </summary>
	private void ProcessSteps(float delta)
	{
		if (m_state == State.Coming || m_state == State.Leaving)
		{
			CustomerManager cm = CustomerManager.Instance();
			m_curStepProgress += delta;
			if (m_curStepProgress >= cm.GetAmplitude())
			{
				m_curStepProgress = 0.0f;
			}
			
			if (m_curStepProgress < cm.GetAmplitude() / 2.0f)
			{
				float stepOffset = cm.GetStepOffset();
				if (m_state == State.Coming)
				{
					// Near the seat the step height shrinks linearly. On a 1000-pixel screen, 100
					// pixels away gives half height.
					if (Mathf.Abs(m_curOffset) < 0.2f * Screen.width)
					{
						stepOffset *= Mathf.Abs(m_curOffset) / (0.2f * Screen.width);
					}
				}

				m_curStepOffset = Mathf.SmoothDamp(m_curStepOffset, stepOffset, ref m_stepVelocity, 0.1f);
			}
			else
			{
				m_curStepOffset = Mathf.SmoothDamp(m_curStepOffset, 0.0f, ref m_stepVelocity, 0.1f);
			}
		}
		else
		{
			m_curStepOffset = Mathf.SmoothDamp(m_curStepOffset, 0.0f, ref m_stepVelocity, 0.1f);
		}
	}

	/// <summary>
	/// Once the waited fraction passes the manager's start-shake moment, m_curOffset swings toward
	/// the shake offset and back in each amplitude period. It uses its own velocity.
	/// </summary>
	private void ProcessShake(float delta)
	{
		CustomerManager cm = CustomerManager.Instance();
		if (m_curWaitTime / m_totalWaitTime > cm.GetStartShakeMoment())
		{
			m_curShakeProgress += delta; 
			if (m_curShakeProgress >= cm.GetShakeAmplitude())
				m_curShakeProgress = 0.0f;
			
			if (m_curShakeProgress < cm.GetShakeAmplitude() / 2.0f)
			{
				m_curOffset = Mathf.SmoothDamp(m_curOffset, cm.GetShakeOffset() * Screen.width, ref m_shakeVelocity, 0.2f);
			}
			else
			{
				m_curOffset = Mathf.SmoothDamp(m_curOffset, 0.0f, ref m_shakeVelocity, 0.2f);
			}
		}
	}

	public void Start(int place, int number, TextureAtlas atlas, HudAnimation anim)
	{
		Rect r = CustomerManager.Instance().GetCustomerPosition(place);

		m_state = State.Coming;
		m_servedEffect = new HudAnimation(anim);
		m_servedEffect.Init(atlas);
		Rect ret = m_servedEffect.GetRect();
		// The effect position is stored as screen fractions relative to the seat rect.
		ret.x = r.x + m_servedEffect.GetPos().x * Screen.width;
		ret.y = r.y + m_servedEffect.GetPos().y * Screen.height;
		m_servedEffect.SetRect(ret);
		// Random.Range(0, 2) gives 0 or 1, so each side has equal odds.
		bool fromRight = Random.Range(0, 2) == 1;

		m_number = number;
		m_place = place;
		if (!fromRight)
		{
			// From the left, x + offset = -width, so the right edge starts at the screen's left
			// edge. From the right, x + offset = Screen.width.
			m_offset = -r.width - r.x;

		}
		else
		{
			m_offset = Screen.width - r.x;
		}

		m_curOffset = m_offset;
	}

	public float GetProgress()
	{
		// Remaining patience, from 1 when fresh down to 0 when the wait time is used up.
		return 1.0f - m_curWaitTime / m_totalWaitTime;
	}

	public bool CanReceiveFood(string id, int addins)
	{
		foreach(Order o in m_orders)
		{
			// A match needs the same id and addins code, an unsatisfied order and the Waiting
			// state. Matching also lights the customer for Draw.
			if (id == o.GetId() && addins == o.GetCode() && !o.IsSatisfied() && m_state == State.Waiting)
			{
				m_lighted = true;
				return true;
			}
		}

		return false;
	}

	public void ReceiveFood(string id, int addins)
	{
		foreach(Order o in m_orders)
		{
			// Only the first matching unsatisfied order is served; the customer's state is not
			// checked here.
			if (id == o.GetId() && addins == o.GetCode() && !o.IsSatisfied())
			{
				// Assumes full satisfaction, then clears it if any order remains unserved.
				m_satisfied = true;
				o.Satisfy();
				m_lighted = false;
				m_halfSatisfied = true;
				foreach(Order o1 in m_orders)
				{
					if (!o1.IsSatisfied())
					{
						m_satisfied = false;
					}
				}

				if(!m_satisfied)
				{
					// A partial serving restores 10 s of patience, clamped to the range 0 to
					// total. Waiting 12 s drops to 2 s; waiting 4 s drops to 0.
					m_curWaitTime -= 10.0f;
					m_curWaitTime = Mathf.Clamp(m_curWaitTime, 0.0f, m_totalWaitTime);
				}

				// Passes the dish's statistics key and whether the customer is now fully served.
				CustomerManager.Instance().OnDishServed(o.GetObject().GetStatisticsKey(), m_satisfied);

				m_servedEffect.Play();
				break;
			}
		}
	}

	public void Highlight()
	{
		// The request lasts one Waiting tick, so it must be repeated every frame to keep the
		// highlight.
		m_needHighlight = true;
	}
}
