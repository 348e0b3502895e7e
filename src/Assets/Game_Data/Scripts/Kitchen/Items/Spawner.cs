/*
 * A touchable source that creates food. A tap calls Spawn to create an item with the configured
 * spawn ID and place it; the sound and the tutorial notification happen only when Spawn succeeds.
 * The first character of the target ID picks the destination: 'h' means an empty holder with that
 * ID, 'p' means an empty preparer, and '_' means the item is created at the spawner and handed to
 * ElementsManager as the carried item. A config without a spawn object gives an inactive spawner
 * that is only drawn.
 */
using UnityEngine;

public class Spawner : KitchenItem
{
	protected string m_id;
	protected string m_spawnId;
	protected string m_targetId;
	protected AudioClip m_sound;
	/// <summary>
	/// The touch rect relative to the sprite: x and y are added to the position, while width and
	/// height multiply the sprite size.
	/// </summary>
	protected Rect m_collisionDiff;
	
	public Spawner()
	{
	}
	
	public void Init(Vector2 pos, int depth, SpawnerConfig sc)
	{
		m_id = sc.m_id;
		if (sc.m_spawnObject == null)
		{
			m_active = false;
		}
		else
		{
			m_active = true;
			m_spawnId = sc.m_spawnObject.GetID();
		}
		
		m_targetId = sc.m_targetId;
		
		image = sc.GetImage();
		
		if (!m_active)
		{
			base.Init(pos, image.GetOriginalSize(), depth, false);
		}
		else
		{
			base.Init(pos, image.GetOriginalSize(), depth, true);
			activeItem.OnActivate = new ActiveItem.Delegate(Activate);
			activeItem.OnTouch = new ActiveItem.Delegate(Touch);
			Vector2 collisionPos = new Vector2(pos.x + sc.m_collisionDiff.x, pos.y + sc.m_collisionDiff.y);
			// For example, a 100×80 sprite with diff width 0.5 and height 1 gets a 50×80 touch
			// area.
			Vector2 collisionSize = new Vector2(size.x * sc.m_collisionDiff.width, size.y * sc.m_collisionDiff.height);
			activeItem.InitRect(collisionPos, collisionSize);
		}
		
		m_sound = sc.GetSound();
		m_audioSource.clip = m_sound;
		// Stored so that Reset can rebuild the same touch rect from m_pos.
		m_collisionDiff = sc.m_collisionDiff;
	}
	
	public override void Reset()
	{
		base.Reset();
		if (m_active)
		{
			Vector2 collisionPos = new Vector2(m_pos.x + m_collisionDiff.x, m_pos.y + m_collisionDiff.y);
			Vector2 collisionSize = new Vector2(size.x * m_collisionDiff.width, size.y * m_collisionDiff.height);
			activeItem.InitRect(collisionPos, collisionSize);
		}
	}
	
	private void Activate()
	{
		m_needHighlight = true;
	}
	
	private void Touch()
	{
		if (Spawn())
		{
			m_audioSource.Play();
			SingletonGameObject<TutorialManager>.Instance().OnSpawn();
		}
	}
	
	protected virtual bool Spawn()
	{
		// m_targetId must be non-empty because its first character is read. Any first character
		// other than 'h', 'p' or '_' spawns nothing and returns false.
		if (m_targetId[0] == 'h')
		{
			Holder freeHolder = Singleton<KitchenManager>.Instance().FindEmptyHolderWithId(m_targetId);
			// When every holder with that ID is occupied, nothing is created and the tap plays no
			// sound.
			if (freeHolder != null)
			{
				FoodItem item = Singleton<SceneHelper>.Instance().CreateFoodItem(m_spawnId, freeHolder.position, freeHolder.depth - 1);
				freeHolder.PutItem(item);
				return true;
			}
		}
		else if (m_targetId[0] == 'p')
		{
			Preparer freePreparer = Singleton<KitchenManager>.Instance().FindEmptyPreparerWithId(m_targetId);
			if (freePreparer != null)
			{
				FoodItem item = Singleton<SceneHelper>.Instance().CreateFoodItem(m_spawnId, freePreparer.position, freePreparer.depth - 1);
				freePreparer.PutItem(item);
				return true;
			}
		}
		else if (m_targetId[0] == '_')
		{
			// Created at the spawner's own position with a fixed depth of 50 and attached straight
			// to the carry, so this branch never fails.
			FoodItem item = Singleton<SceneHelper>.Instance().CreateFoodItem(m_spawnId, position, 50);
			Singleton<ElementsManager>.Instance().SetCarryingItem(item.activeItem);
			return true;
		}
		
		return false;
	}
	
	public override void DeInit()
	{
		base.DeInit();
	}

	public override void Draw()
	{
		base.Draw();
	}
	
	public override string GetId()
	{
		return m_id;
	}
}
