/*
 * A non-interactive slot that holds one FoodItem. PutItem links the item back through SetHolder
 * and hides the holder's own image. FreeHolder, called by FoodItem.SetHolder when the item moves
 * on or is deinitialised, empties the slot and shows the image again.
 */
using UnityEngine;

// ------------- Holder -------------
public class Holder : KitchenItem
{
	private string m_id;
	
	//item on this holder
	protected FoodItem m_holdingItem;
	
	// check if kitchenObject on Holder
	protected bool m_isEmpty = true;
	
	public Holder()
	{
	}
	
	public void Init(Vector2 position,Vector2 size,int depth, string id)
	{
		base.Init(position,size,depth,false);
		m_id = id;
	}
	
	public override void DeInit ()
	{
		base.DeInit ();
	}
	
	public override void Tick (float delta)
	{
		base.Tick (delta);
	}
	
	public override void Draw()
	{
		base.Draw();
	}

	public override string GetId()
	{
		return m_id;
	}
	
	public bool isEmpty
	{
		get{return m_isEmpty;}
	}
	
	public FoodItem HoldingItem
	{
		get{return m_holdingItem;}
	}
	
	public void PutItem(FoodItem itm)
	{
		m_holdingItem = itm;
		m_isEmpty = false;
		itm.SetHolder(this);
		m_needDraw = false;
    }
	
	public virtual void FreeHolder()
	{
		m_holdingItem = null;
		m_isEmpty = true;
		m_needDraw = true;
    }
}
