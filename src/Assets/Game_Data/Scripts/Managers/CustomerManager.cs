/*
 * Runs a level's customer flow. Customers wait in m_customers in arrival order and move to
 * m_activeCustomers once the level time passes the head customer's appear time; each takes a free
 * seat or queues if none is free. Tick advances active customers, frees a seat when a leaving
 * customer has been released, and seats queued customers as seats open. Draw paints seated
 * customers and then waiting ones on top. Init(customers, ...) must run before Tick or Draw, Clean
 * empties the lists, and events report arrivals, served dishes and handled customers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class CustomerManager : SingletonGameObject<CustomerManager>
{
	[SerializeField]
	private float m_movingSpeed = 1.0f;
	
	[SerializeField]
	private CustomerIndicator m_customerIndicator;
	[SerializeField]
	private float m_clientBlackout = 0.4f;
	[SerializeField]
	private UnityEngine.Vector2 m_coinsPosition;
	
	[SerializeField]
	private float m_moovementSmooth = 0.4f;
	[SerializeField]
	private float m_stepOffset;
	[SerializeField]
	private float m_shakeOffset;
	[SerializeField]
	private float m_amplitude;
	[SerializeField]
	private float m_shakeAmplitude;
	[SerializeField]
	private float m_startShakeMoment = 0.1f;
	
	/// <summary>
	/// One rect per seat. Init builds CustomerPlace i from index i of both arrays, so m_placesRects
	/// needs at least as many entries as m_customerRects, and both must cover seat indices 0 to 4.
	/// </summary>
	[SerializeField]
	private UnityEngine.Rect[] m_customerRects = new UnityEngine.Rect[5];
	[SerializeField]
	private UnityEngine.Rect[] m_placesRects = new UnityEngine.Rect[5];
	
	[SerializeField]
	private AudioClip m_cameSound;
	[SerializeField]
	private AudioClip m_servedSound;
	
	[SerializeField]
	private AudioSource m_audioSource;
	
	[SerializeField]
	private TextureAtlas m_effectAtlas;
	[SerializeField]
	private HudAnimation m_servedEffect;
	
	private int m_customersCount;
	private int m_customersSatisfied;
	private int m_customersUnserved;
	/// <summary>
	/// Indices of unoccupied seats. The front entry is handed out next, and freed seats are
	/// appended to the back.
	/// </summary>
	private List<int> m_freePlaces = new List<int>(5);
	private List<Customer> m_activeCustomers = new List<Customer>(10);
	private List<Customer> m_customers = new List<Customer>(40);
	
	/// <summary>
	/// Running number given to each customer as it is seated, so numbers follow seating order
	/// rather than list order.
	/// </summary>
	private int m_currentCustomer;
	
	private CustomerPlace[] m_customerPlaces;

	
	/// <summary>
	/// Customers leaving during this tick. Removal is deferred because m_activeCustomers is being
	/// enumerated, and removing items while enumerating would throw.
	/// </summary>
	private List<Customer> m_customersToDelete = new List<Customer>(5);
	
	private bool m_enabled;
	
	public event Action<Statistics.Key> EventCustomerServed;
	public event Action<bool> EventCustomerHandeled;
	
	public event Action<int, int> EventCustomerCame;
	
	public CustomerManager()
	{
	}
	
	static CustomerManager()
	{
		// Clears the base class's sm_dontDestoyOnLoad flag for this type before any instance is
		// created.
		sm_dontDestoyOnLoad = false;
	}
	
	public static CustomerManager Instance()
	{
		return SingletonGameObject<CustomerManager>.Instance();
	}
	
	protected override void Init()
	{
		Singleton<SoundManager>.Instance().RegisterSound(m_audioSource);
	}
	
	public void Init(List<Customer> customers, TextureAtlas customerAtlas, TextureAtlas foodAtlas)
	{
		// Initial seat order is 2, 0, 4, 3, 1, so the first arrival takes seat 2 and the second
		// takes seat 0. Clean empties this list, so Init must not run twice without a Clean in
		// between.
		m_freePlaces.Add(2);
		m_freePlaces.Add(0);
		m_freePlaces.Add(4);
		m_freePlaces.Add(3);
		m_freePlaces.Add(1);
		
		m_customersCount = m_customersUnserved = customers.Count;
		m_customersSatisfied = 0;
		m_customers = customers;
		float appearTime = 0.0f;
		
		m_effectAtlas.Init();
		
		m_currentCustomer = 0;
		float timeBonus = SingletonGameObject<UpgradesManager>.Instance().GetTimeBonus();
		// The customer list must be non-empty. Only the first customer gets the extra true
		// argument and appear time 0; each later customer receives the previous one's appear time,
		// so the arrival times chain along the list.
		m_customers[0].Init(customerAtlas, foodAtlas, 0.0f, timeBonus, true);
		for (int i = 1; i < m_customers.Count; i++)
		{
			appearTime = m_customers[i - 1].GetAppearTime();
			m_customers[i].Init(customerAtlas, foodAtlas, appearTime, timeBonus);
		}
		
		int count = m_customerRects.Length;
		m_customerPlaces = new CustomerPlace[count];
		for (int i = 0; i < count; i++)
		{
			m_customerPlaces[i] = new CustomerPlace(m_customerRects[i], m_placesRects[i]);
		}
		
		m_customersToDelete.Clear();
		m_enabled = true;
	}
	
	public void Reset()
	{
		for (int i = 0; i < m_customerPlaces.Length; i++)
		{
			m_customerPlaces[i].Reset(m_customerRects[i], m_placesRects[i]);
		}
		
		foreach (Customer cust in m_activeCustomers)
		{
			cust.Reset();
		}
		
		foreach (Customer cust in m_customers)
		{
			cust.Reset();
		}
	}
	
	public void Clean()
	{
		m_customerPlaces = null;
		
		m_activeCustomers.Clear();
		m_freePlaces.Clear();
		m_customers.Clear();
	}
	
	protected override void DeInit()
	{
		Singleton<SoundManager>.Instance().DeregisterSound(m_audioSource);
		
		Clean();
		
		base.DeInit();
	}
	
	public float GetLevelTime()
	{
		// Reads the last entry of m_customers, which Tick empties from the front as customers
		// arrive, so the value reflects the final customer only while it has not yet arrived. The
		// level time is its appear time plus its exit time plus 1.5 s.
		Customer lastCust = m_customers[m_customers.Count - 1];
		return lastCust.GetAppearTime() + lastCust.GetExitTime() + 1.5f;
	}
	
	public void Tick()
	{
		float delta = UnityEngine.Time.deltaTime;
		if (!m_enabled)
		{
			return;
		}
		foreach (Customer c in m_activeCustomers)
		{
			c.Tick(delta);
			if (c.GetState() == Customer.State.Out)
			{
				// A customer in state Out is released only if it was not half satisfied, or if it
				// was half satisfied and its coins have been taken through OnCoinsTake; otherwise
				// it stays active until then.
				if (c.IsHalfSatisfied() && c.CoinsTaken() || !c.IsHalfSatisfied())
				{
					// A negative place means the customer was never seated and counts as unserved
					// here. A seated customer returns its seat to the back of m_freePlaces.
					if (c.GetPlace() >= 0)
					{
						m_freePlaces.Add(c.GetPlace());
					}
					else
					{
						m_customersUnserved--;
					}
					
					if (!c.IsSatisfied())
					{
						if (EventCustomerHandeled != null)
						{
							EventCustomerHandeled(false);
						}
					}
					m_customersToDelete.Add(c);
					int place = c.GetPlace();
					if (place >= 0)
					{
						m_customerPlaces[place].RemoveCustomer();
					}
				}
			}
			else if (c.GetState() == Customer.State.Queue)
			{
				// A queued customer takes the front free seat as soon as one exists, including a
				// seat freed earlier in this same loop.
				if (m_freePlaces.Count != 0)
				{
					c.Start(m_freePlaces[0], m_currentCustomer++, m_effectAtlas, m_servedEffect);
					m_customerPlaces[m_freePlaces[0]].SetCustomer(c);
					m_freePlaces.RemoveAt(0);
				}
			}
		}
		
		if (m_customersToDelete.Count > 0)
		{
			foreach (Customer c in m_customersToDelete)
			{
				m_activeCustomers.Remove(c);
			}
		}
		
		if (m_customers.Count > 0)
		{
			// Only the head of m_customers is checked, so at most one customer arrives per tick,
			// and only while it is still in state Out.
			if (Singleton<ProgressManager>.Instance().GetCurrentTime() > m_customers[0].GetAppearTime() && m_customers[0].GetState() == Customer.State.Out)
			{
				// With no free seat the newcomer is queued but still joins the active list, so
				// later ticks can seat it.
				if (m_freePlaces.Count == 0)
				{
					m_customers[0].SetState(Customer.State.Queue);
				}
				else
				{
					m_customers[0].Start(m_freePlaces[0], m_currentCustomer++, m_effectAtlas, m_servedEffect);
					m_customerPlaces[m_freePlaces[0]].SetCustomer(m_customers[0]);
					m_freePlaces.RemoveAt(0);
				}
					
				m_activeCustomers.Add(m_customers[0]);
				m_customers.RemoveAt(0);
				
			}
		}
		
		m_customerIndicator.Tick(delta);
		
		m_customersToDelete.Clear();
	}
	
	public void EndGame()
	{
		// Every customer still active at the end counts once as not handled.
		for (int i = 0; i < m_activeCustomers.Count; i++)
		{
			if (EventCustomerHandeled != null)
			{
				EventCustomerHandeled(false);
			}
		}
		
		Clean();
	}
	
	public void OnCustomerLeave()
	{
	}
	
	public void SetEnabled(bool enabled)
	{
		m_enabled = enabled;
	}
	
	public void Draw()
	{
		if (!m_enabled)
		{
			return;
		}
		foreach (Customer c in m_activeCustomers)
		{
			// Two passes make waiting customers draw after all the others so they appear on top;
			// queued customers have no seat and are skipped.
			if (c.GetState() != Customer.State.Queue)
			{
				if (c.GetState() != Customer.State.Waiting)
				{
					c.Draw(m_customerPlaces[c.GetPlace()].GetScreenRect().resultRect);
				}
			}
		}
		
		foreach (Customer c in m_activeCustomers)
		{
			if (c.GetState() == Customer.State.Waiting)
			{
				c.Draw(m_customerPlaces[c.GetPlace()].GetScreenRect().resultRect);
			}
		}
		
		m_customerIndicator.Draw();
	}
	
	public CustomerIndicator GetIndicator()
	{
		return m_customerIndicator;
	}
	
	public float GetMovingSpeed()
	{
		return m_movingSpeed;
	}
	
	public float GetStepOffset()
	{
		return m_stepOffset;
	}
	
	public float GetShakeOffset()
	{
		return m_shakeOffset;
	}
	
	public float GetAmplitude()
	{
		return m_amplitude;
	}
	
	public float GetShakeAmplitude()
	{
		return m_shakeAmplitude;
	}
	
	public float GetStartShakeMoment()
	{
		return m_startShakeMoment;
	}
	
	public Rect GetCustomerPosition(int i)
	{
		return m_customerPlaces[i].GetScreenRect().resultRect;
	}
	
	public int GetTotalCustomersCount()
	{
		return m_customersCount;
	}
	
	public int GetUnservedCustomersCount()
	{
		return m_customersUnserved;
	}
	
	public int GetCustomersCount()
	{
		// Customers still to arrive plus those currently active.
		return m_activeCustomers.Count + m_customers.Count;
	}
	
	public float GetBlackout()
	{
		return m_clientBlackout;
	}
	
	public float GetSmooth()
	{
		return m_moovementSmooth;
	}
	
	public AudioSource GetAudioSource()
	{
		return m_audioSource;
	}
	
	public List<Customer> GetActiveCustomers()
	{
		return m_activeCustomers;
	}
	
	public void GiveCoins(int place, int amount, int tips)
	{		
		// Coins spawn at the seat's screen position shifted by m_coinsPosition.
		Vector2 pos = m_customerPlaces[place].GetScreenRect().position;
		pos.x += m_coinsPosition.x;
		pos.y += m_coinsPosition.y;
		
		Singleton<SceneHelper>.Instance().CreateCoins(pos, amount, tips, place);
	}
	
	public void CustomerLeave(bool satisfied)
	{
		if (satisfied)
		{
			m_customersSatisfied++;
		}
		// Every leave lowers the unserved count, whether or not the customer was satisfied.
		m_customersUnserved--;
	}
	
	public void OnCoinsTake(int place)
	{
		foreach (Customer c in m_activeCustomers)
		{
			// Every active customer at that seat is paid, not only the first match.
			if (c.GetPlace() == place)
			{
				c.TakeMoney();
			}
		}
	}
	
	public void OnCustomerCame(Customer customer)
	{
		if (EventCustomerCame != null)
		{
			EventCustomerCame(customer.GetNumber(), SingletonGameObject<MainManager>.Instance().GetRealLevel());
		}
		
		m_audioSource.clip = m_cameSound;
		m_audioSource.Play();
	}
	
	public void OnDishServed(Statistics.Key key, bool clientSatisfied)
	{	
		m_audioSource.clip = m_servedSound;
		m_audioSource.Play();
		
		// Unlike the other events, these two are raised without a null check, so both need a
		// subscriber before any dish is served.
		EventCustomerServed(key);
		
		if (clientSatisfied)
		{
			EventCustomerHandeled(true);
		}
	}
}
