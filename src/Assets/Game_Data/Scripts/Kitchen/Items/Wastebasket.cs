/*
 * A drop target that discards food. It accepts a dragged item only if the item has a nonzero cost
 * and allows wasting. On receipt it subtracts that cost from profit, shows a money effect,
 * destroys the food, notifies the tutorial and plays a sound.
 */
using UnityEngine;

public class Wastebasket : KitchenItem
{
	private string m_id;
	
	public Wastebasket()
	{
	}
	
	private bool OnCanReceive(ActiveItem item)
	{
		// Expects the dragged item's owner to be a FoodItem. Zero-cost food is refused without
		// highlighting, while other food highlights the basket even when CanBeWasted then refuses
		// it.
		FoodItem food = item.GetOwner() as FoodItem;
		int cost = food.GetCost();
		if (cost == 0)
		{
			return false;
		}
		m_needHighlight = true;
		return food.CanBeWasted();
	}
	
	private void OnActivate()
	{
		m_needHighlight = true;
	}
	
	private void OnReceive(ActiveItem item)
	{
		FoodItem food = item.GetOwner() as FoodItem;
		int cost = food.GetCost();
		Singleton<ProgressManager>.Instance().DecreaseProfit(cost);
		HudManager.Instance().MoneyEffect().CreateEffect(cost, GetRect());
		food.DeInit();
		SingletonGameObject<TutorialManager>.Instance().OnDropItem();
		m_audioSource.Play();
	}
	
	public void Init(WastebasketConfig conf)
	{
		m_id = conf.m_id;
		image = conf.GetImage();
		// Placed and sized from the config image at a fixed depth of 98.
		base.Init(image.GetPosition(), image.GetSize(), 98, true, false);
		activeItem.OnCanReceiveItem = new ActiveItem.DelegateItembool(OnCanReceive);
		activeItem.OnReceiveItem = new ActiveItem.DelegateItem(OnReceive);
		activeItem.OnActivate = new ActiveItem.Delegate(OnActivate);
		m_audioSource.clip = conf.GetSound();
		activeItem.SetCollisionDiff(conf.m_collisionDiff);
	}
	
	public override void DeInit()
	{
		base.DeInit();
	}
	
	public override void Tick(float delta)
	{
		base.Tick(delta);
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
