/*
 * Runs a matching mini-game with nine static items on a three-by-three grid and five items
 * circling an ellipse, all drawn from five image ids. Exactly one id appears only once on the
 * grid. Touching an item with that id earns money, hides the matching items, and after a short
 * delay shows smoke and deals a fresh round; any other touch costs time. SetConfig must supply
 * images, layout and sounds before CreateGame. Tick only advances while ProgressManager reports
 * the game in progress.
 */
using System;
using UnityEngine;

public class MiniGameManager : Singleton<MiniGameManager> {

	private Rect m_statRect;
	private Rect m_rotRect;
	private float m_periodRot = 1.0f;
	private int m_moneyPrice;
	private float m_timePenalty;

	private MiniFoodItem[] m_itemsStatic;
	private MiniFoodItem[] m_itemsRotating;

	private AudioClip m_wrongSound;
	private AudioClip m_rightSound;
	private AudioSource m_audioSource;

	private SimpleImage[] m_images;

	private float m_timerRot;
	private string m_neededId = string.Empty;
	/// <summary>
	/// Per-id counts used while dealing. LocalInit must zero them before each CreateGame, or the
	/// dealing loops could find no free id and never end.
	/// </summary>
	private int[] m_statIds;
	private int[] m_rotIds;

	private BackgroundAnimation m_animations;

	private float m_timer;
	private bool m_needRecreate;
	private bool m_needSmoke;

	protected override void Init()
	{
		m_itemsStatic = new MiniFoodItem[9];
		m_itemsRotating = new MiniFoodItem[5];
		m_timerRot = 0.0f;
		LocalInit();

		m_neededId = string.Empty;
		
		m_audioSource = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
	}

	private void LocalInit()
	{
		m_statIds = new int[5];
		m_rotIds = new int[5];
	}

	protected override void DeInit()
	{
		if(m_animations != null && m_animations.gameObject != null)
		{
			UnityEngine.Object.Destroy(m_animations.gameObject);
		}
		m_animations = null;
		Clean();
		base.DeInit();
	}

	public void Clean()
	{
		foreach(var itr in m_itemsStatic)
		{
			if(itr != null)
			{
				itr.DeInit();
			}
		}
		foreach(var itr in m_itemsRotating)
		{
			if(itr != null)
			{
				itr.DeInit();
			}
		}
		m_timer = 0.0f;
	}

	private void CleanChosen()
	{
		foreach(var itr in m_itemsStatic)
		{
			if(itr.GetId() == m_neededId)
			{
				// A zero size hides the matched item until the round is rebuilt.
				itr.size = Vector2.zero;
				break;
			}
		}
		foreach(var itr in m_itemsRotating)
		{
			if(itr.GetId() == m_neededId)
			{
				itr.size = Vector2.zero;
				break;
			}
		}
	}

	public void SetConfig(MiniGameConfig config)
	{
		m_images = config.m_images;
		m_statRect = config.m_staticItems;
		m_rotRect = config.m_rotatingItems;
		m_periodRot = config.m_rotatingPeriod;
		m_moneyPrice = config.m_moneyPrice;
		m_timePenalty = config.m_timePenalty;

		GameObject go = new GameObject("BackgroundAnimations");
		go.AddComponent<BackgroundAnimation>();
		m_animations = go.GetComponent<BackgroundAnimation>();
		m_animations.SetAnimations(config.GetAnimations());
		
		m_wrongSound = config.m_wrongSound;
		m_rightSound = config.m_rightSound;
	}

	public void CreateGame()
	{
		for(int i = 0; i < 9; ++i)
		{
			MiniFoodItem item = new MiniFoodItem();
			// Maps i to a grid offset of -1 to 1 on each axis; for example, i = 5 gives px = 1 and
			// py = 0, one width to the right of the rect origin.
			int px = i % 3 - 1;
			int py = i / 3 - 1;
			int imageId = UnityEngine.Random.Range(0,5);

			// Each id is allowed at most twice, so nine items over five ids leave exactly one id
			// used once, and the next loop picks that id as the needed id.
			while(m_statIds[imageId] == 2)
			{
				imageId = UnityEngine.Random.Range(0,5);
			}
			m_statIds[imageId]++;

			string stringId = imageId.ToString();
			Vector2 pos = new Vector2(m_statRect.x + px * m_statRect.width, m_statRect.y + py * m_statRect.height);
			item.Init(stringId, pos, m_images[imageId], false);
			m_itemsStatic[i] = item;
		}
		for(int i = 0; i < 5; ++i)
		{
			if(m_statIds[i] == 1)
			{
				m_neededId = i.ToString();
				break;
			}
		}
		for(int i = 0; i < 5; ++i)
		{
			MiniFoodItem item = new MiniFoodItem();
			int imageId = UnityEngine.Random.Range(0,5);
			
			// Each id is allowed only once, so the five rotating items are a shuffle of all five
			// ids and one of them always matches the needed id.
			while(m_rotIds[imageId] == 1)
			{
				imageId = UnityEngine.Random.Range(0,5);
			}
			m_rotIds[imageId]++;
			
			string stringId = imageId.ToString();
			item.Init(stringId, Vector2.zero, m_images[imageId], true);
			m_itemsRotating[i] = item;
		}

		UpdatePositions();
	}
	
	public void Tick(float delta)
	{
		if(Singleton<ProgressManager>.Instance().IsGameInProgress())
		{
			if(m_needRecreate)
			{
				m_timer += delta;
				// Smoke appears 0.7 s after a correct touch and the new round 0.85 s after it; the
				// timer then restarts for the next match.
				if(m_timer > 0.7f && m_needSmoke)
				{
					CreateSmokeEffects();
					m_needSmoke = false;
				}
				if(m_timer > 0.85f)
				{
					ReCreateGame();
					m_timer = 0;
				}
			}
			UpdatePositions();
			m_timerRot += delta;
			if(m_timerRot > m_periodRot)
			{
				// Wraps the rotation timer into one period while keeping the overshoot.
				m_timerRot -= m_periodRot;
			}
			foreach(var itr in m_itemsRotating)
			{
				itr.Tick(delta);
			}
			m_animations.Tick(delta);
		}
	}
	
	private void UpdatePositions()
	{
		for(int i = 0; i < 5; ++i)
		{
			MiniFoodItem item = m_itemsRotating[i];
			// Each item is offset by a fifth of a turn, and the fractional part keeps the phase
			// between 0 and 1. For example, item 0 at phase 0 sits at (x, y + height), with the
			// rect's width and height acting as the ellipse radii.
			float period = (m_timerRot / m_periodRot + 0.2f * i);
			period = period - (int) period;
			float posx = m_rotRect.x + m_rotRect.width * Mathf.Sin(period * Mathf.PI * 2);
			float posy = m_rotRect.y + m_rotRect.height * Mathf.Cos(period * Mathf.PI * 2);
			item.UpdatePosition(new Vector2(posx, posy));
		}
	}

	private void ReCreateGame()
	{
		Clean();
		LocalInit();
		CreateGame();
		m_needRecreate = false;
	}

	public bool OnTouchItem(string id, Rect rect)
	{
		// While a new round is pending, touches are ignored but reported as handled.
		if(m_needRecreate)
		{
			return true;
		}
		if(id == m_neededId)
		{
			Singleton<ProgressManager>.Instance().IncreaseProfit(m_moneyPrice, 0);
			CleanChosen();
			m_needRecreate = true;
			m_needSmoke = true;
			m_timer = 0;
			m_audioSource.clip = m_rightSound;
			m_audioSource.Play();

			Vector2 pos = new Vector2(rect.x,rect.y);
			HudManager.Instance().GetMiniGameHud().CreateEffect(m_moneyPrice, pos);

			CreateStarEffects();
			return true;
		}
		// The penalty is added to elapsed time, so it shortens the time left.
		Singleton<ProgressManager>.Instance().DescreaseTime(m_timePenalty);
		m_audioSource.clip = m_wrongSound;
		m_audioSource.Play();
		return false;
	}

	public void Reset()
	{
		foreach(var itr in m_itemsStatic)
		{
			itr.Reset();
		}
		foreach(var itr in m_itemsRotating)
		{
			itr.Reset();
		}
	}

	private void CreateStarEffects()
	{
		Vector2[] positions = new Vector2[2];
		foreach(var itr in m_itemsStatic)
		{
			if(itr.GetId() == m_neededId)
			{
				positions[0] = itr.position;
				break;
			}
		}
		foreach(var itr in m_itemsRotating)
		{
			if(itr.GetId() == m_neededId)
			{
				positions[1] = itr.position;
				break;
			}
		}

		HudManager.Instance().GetMiniGameHud().CreateStarEffects(positions);
	}

	private void CreateSmokeEffects()
	{
		// Twelve slots, because eight static items and four rotating items do not carry the needed
		// id.
		Vector2[] positions = new Vector2[12];
		int curArr = 0;
		foreach(var itr in m_itemsStatic)
		{
			if(itr.GetId() != m_neededId)
			{
				positions[curArr] = itr.position;
				curArr ++;
			}
		}
		foreach(var itr in m_itemsRotating)
		{
			if(itr.GetId() != m_neededId)
			{
				positions[curArr] = itr.position;
				curArr ++;
			}
		}
		HudManager.Instance().GetMiniGameHud().CreateSmokeEffects(positions);
	}
}
