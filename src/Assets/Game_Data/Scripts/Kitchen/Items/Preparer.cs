/*
 * A holder that cooks its item over time. While the held item reports Prepare(), a timer drives a
 * three-step sequence. After m_tready seconds the item is replaced by the ready food, a ding plays
 * and the tutorial is notified; after a further m_tover seconds it is replaced by the over food,
 * unless the over ID is "no". FreeHolder resets the sequence, so the next item starts cooking from
 * the beginning. Init subscribes to resolution changes and DeInit unsubscribes, so every Init
 * needs a matching DeInit.
 */
using UnityEngine;

public class Preparer : Holder
{
	private string m_readyId;
	private string m_overId;
	private float m_tready;
	private float m_tover;
	private bool m_hasEffectImage;
	private SimpleImage m_effectImage;
	private bool m_needShowEffect;
	private float m_timer;
	
	/// <summary>
	/// 0 means cooking toward ready, 1 means ready and counting toward over, and 2 means finished;
	/// nothing further happens until FreeHolder resets it to 0.
	/// </summary>
	private int m_foodState;
	
	public Preparer()
	{
	}
	
	public void Init(Vector2 pos, int depth, PreparerConfig pc)
	{
		if (pc.m_haveImage)
		{
			image = pc.m_image;
		}
		else
		{
			image = null;
		}
		
		if (pc.m_hasEffect)
		{
			m_effectImage = pc.m_effectImage;
			m_hasEffectImage = true;
		}
		else
		{
			m_effectImage = null;
		}
		
		// Without an image the holder has zero size.
		Vector2 size = Vector2.zero;
		if (image != null)
		{
			size = image.GetOriginalSize();
		}
		
		Init(pos, size, depth, pc.m_id);
		m_readyId = pc.m_readyId;
		m_overId = pc.m_overId;
		m_tready = pc.m_timeReady;
		m_tover = pc.m_timeOver;
		
		m_audioSource.clip = pc.GetDingSound();
		
		ResolutionHelper.OnResolutionChanged += ReCalc;
	}
	
	private void ReCalc()
	{
		if (m_effectImage != null)
		{
			m_effectImage.RecalcRect();
		}
	}
	
	public override void DeInit()
	{
		base.DeInit();
		ResolutionHelper.OnResolutionChanged -= ReCalc;
	}
	
	public override void Tick(float delta)
	{
		if (!m_isEmpty)
		{
			if (m_holdingItem.Prepare())
			{
				HandleFood(delta);
			}
		
			// For items that change texture while dragged, m_needDraw is true only during the
			// drag.
			if (m_holdingItem.IsChangeTexOnDrag())
			{
				if (m_holdingItem.isDragging)
				{
					m_needDraw = true;
				}
				else
				{
					m_needDraw = false;
				}
			}
		}
		
		base.Tick(delta);
	}
	
	private void HandleFood(float delta)
	{
		m_timer += delta;
		// The effect flag is cleared on every tick and set again only in state 0, so the effect
		// shows only while the food is cooking.
		m_needShowEffect = false;
		switch (m_foodState)
		{
			case 0:
				m_needShowEffect = true;
				if (m_timer > m_tready)
				{
					m_holdingItem.DeInit();
					
					// Depth - 1 places the new food in front of the holder, because lower
					// GUI.depth values draw on top.
					FoodItem newItem = Singleton<SceneHelper>.Instance().CreateFoodItem(m_readyId, position, depth - 1);
					// Resetting the timer means m_tover is measured from the moment the food
					// became ready, not from when it was placed.
					m_timer = 0.0f;
					m_foodState = 1;
					PutItem(newItem);
					
					SingletonGameObject<TutorialManager>.Instance().OnPrepared();
					m_audioSource.Play();
				}
				break;
			
			case 1:
				if (m_timer > m_tover)
				{
					bool spoiled = false;
					FoodItem newItem = null;
					// An over ID of "no" marks food that never spoils. The state still advances to
					// 2, and the tutorial receives a null item with spoiled false.
					if (m_overId != "no")
					{
						m_holdingItem.DeInit();
					
						newItem = Singleton<SceneHelper>.Instance().CreateFoodItem(m_overId, position, depth - 1);
						PutItem(newItem);
						spoiled = true;
					
						SingletonGameObject<UpgradesManager>.Instance().AddItemToUtilize(newItem);
					}
					
					m_foodState = 2;
					SingletonGameObject<TutorialManager>.Instance().OnSpoiled(position, spoiled ? newItem.activeItem : null);
				}
				break;
			
			case 2:
				break;
				
		}
	}
	
	public override void FreeHolder()
	{
		base.FreeHolder();
		
		m_foodState = 0;
		m_timer = 0.0f;
	}
	
	public override void Draw()
	{
		base.Draw();
		
		if (m_hasEffectImage && m_needShowEffect)
		{
			GUI.depth = depth;
			Rect resultrect = m_effectImage.GetRect();
			float resRatio = Util.ResolutionCoef();
			// The effect's stored position is a fraction of the screen. x is scaled by the width
			// and the resolution coefficient, y only by the height, and both are offset from the
			// holder's current rect.
			resultrect.x = m_screenRect.resultRect.x + m_effectImage.GetPosition().x * Screen.width * resRatio;
			resultrect.y = m_screenRect.resultRect.y + m_effectImage.GetPosition().y * Screen.height;
			m_effectImage.Draw(resultrect);
		}
	}
}
