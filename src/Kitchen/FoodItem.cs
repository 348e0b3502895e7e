/*
 * A draggable food item that can take add-ins, tracks its wastebasket cost and may animate or
 * blink. SetAddins must come before Init, because Init wires the receive callbacks and builds one
 * FoodAddIn slot per entry only when m_addIns is set. Starting a drag swaps to the drag image and
 * pauses sound. A drop deinitialises the item, while a return puts it back at m_basePos on its
 * holder, or deinitialises it if it has no holder. Each accepted add-in sets a bit in m_addInsCode
 * and adds its cost to m_wastebasketCost, and Draw layers the filled add-in images over the base
 * sprite.
 */
using UnityEngine;

public class FoodItem : KitchenItem
{	
	private string m_id;
	// is Item on Drag
	private bool m_isDragging;
	// list of foodAddins
	private FoodAddinInfo[] m_addIns;
	/// <summary>
	/// Slots line up with m_addIns by index, and a slot's index is its bit position in
	/// m_addInsCode.
	/// </summary>
	private FoodItem.FoodAddIn[] m_foodAddIns;
	/// <summary>
	/// Captured in Init and Reset; OnReturn snaps the item back to this rect.
	/// </summary>
	private ScreenRect m_basePos;
	/// <summary>
	/// SetHolder frees this holder before replacing it, and DeInit clears it.
	/// </summary>
	private Holder m_holder;

	/// <summary>
	/// Starts at the cost given to Init and grows by each accepted add-in's own cost.
	/// </summary>
	private int m_wastebasketCost;
	private bool m_canBeWasted;

	// addins code for wastebasket check
	private int m_addInsCode;

	/// <summary>
	/// The blink tint, written by Tick and applied through GUI.color in Draw.
	/// </summary>
	private Color m_curColor = Color.white;

	//Image ot use on drag
	private SimpleImage m_imageOnDrag;
	private bool m_changeTexOnDrag = false;

	// Animation
	private HudAnimation m_animation;
	private Rect m_animationPosition;

	private HudAnimation m_ingridientAnimation;
	private Rect m_ingridientAnimationPosition;

	// diffs for collision rectangle
	private Rect m_collisionDiff;
	private Vector2 m_offsetDiff;

	// blink color
	private float m_curTime = 0;
	private bool m_blinking;

	// sound to play after init
	private AudioClip m_initSound;

	// time for 1 blinking
	private float m_foodBlinkDuration;

	/// <summary>
	/// The colour reached at the middle of each blink cycle.
	/// </summary>
	private Color m_blinkColor;

	private Vector2 m_wasteEffectPos;

// -------------- BEHAVIOR COMMANDS --------------
	// LMKB - ACTIVATE
    void Activate()
    {
        // Base Tick moves m_needHighlight into m_highlighed and clears it, so a highlight lasts
        // only while callbacks keep arriving.
        m_needHighlight = true;
    }
	
    // Mouse over - HIGHLGHIGHT
    void Highlight()
    {
        m_needHighlight = true;
    }

	// add - CANADDINS
	bool OnCanReceiveItem(ActiveItem item)
	{
		// Only the id is matched here; whether that slot is still free is checked later in
		// OnReceiveItem.
		string otherId = (item.GetOwner() as KitchenItem).GetId();

		foreach(FoodAddinInfo fai in m_addIns)
		{
			if(fai.m_id == otherId)
			{
				return true;
			}
		}
		return false;
	}
	
	// add - RECEIVEITEM
	void OnReceiveItem(ActiveItem item)
	{
		string otherId = (item.GetOwner() as KitchenItem).GetId();

		bool result = false;
		// result is false both for a slot that is already filled and for an unknown id; either way
		// the item is sent back.
		FoodItem.FoodAddIn fai = CheckCanTakeItemCreate(otherId, out result);

		if(result)
		{
			m_audioSource.clip = fai.m_sound;
			m_audioSource.Play();

			if(m_ingridientAnimation!=null)
			{
				m_ingridientAnimation.Play();
			}

			// Once a slot is marked filled, Draw shows its image and a second copy of the same
			// add-in is refused.
			fai.m_isEmpty = false;
			item.Drop();
			FoodItem foodItem = item.GetOwner() as FoodItem;
			// This is the add-in's accumulated cost, so an add-in that carries its own add-ins
			// passes their costs on too.
			int cost = foodItem.GetCost();
			m_wastebasketCost += cost;
		}
		else
		{
			item.Return();
		}
	}

	FoodItem.FoodAddIn CheckCanTakeItemCreate(string id,out bool result)
	{
		// The scan stops at the first matching id, so with duplicate ids only the first slot can
		// ever fill.
		for(int i=0;i<m_foodAddIns.Length;i++)
		{
			if(m_foodAddIns[i].m_id ==id)
			{
				if(m_foodAddIns[i].m_isEmpty)
				{
					result = true;
					// Example: filling slots 0 and 2 gives m_addInsCode = 1 | 4 = 5.
					m_addInsCode|=1<<i;
					return m_foodAddIns[i];
				}
				result = false;
				return null;
			}
		}
		Debug.Log("\n\n CheckCanTakeItem : out from array  food="+GetId()+" addin="+id+" \n\n");
		result = false;

		return null;
	}
	
	// add - TOUCH
	void OnTouch()
	{
		SingletonGameObject<TutorialManager>.Instance().OnTakeItem();
	}

	// -------------- DRAG COMMANDS --------------
	// LMKB Click - ONDRAG
	void OnDrag(Vector2 pos)
	{
		// The swap happens only on the first OnDrag of a drag; later calls just move the item.
		if(m_imageOnDrag!=null && !m_isDragging) // on Drag image exist
		{
			SimpleImage tmp = image;
			image = m_imageOnDrag;
			m_imageOnDrag = tmp;
		}

		if(!m_isDragging)
		{
			if(m_animation!=null)
			{
				m_animation.Stop();
			}
			m_audioSource.Pause();
		}
		
		m_isDragging = true;
		// The depth is fixed at 50 while dragging; OnReturn sets it back relative to the holder.
		m_depth = 50;
		m_screenRect.resultPos = pos;

		activeItem.SetResultPos(pos);
	}
	
	// LMKB Release after Drag - DROP
	void OnDrop()
	{
		// A drop ends the item: DeInit frees the holder, deregisters the item and destroys its
		// LevelItem.
		DeInit();
		SingletonGameObject<TutorialManager>.Instance().OnDropItem();
	}
	
	// LMKB Release - RETURN
	void OnReturn()
	{
		// Without a holder there is nowhere to return to, so the item is removed instead.
		if(m_holder!=null)
		{
			m_screenRect.SetPos(m_basePos);
			activeItem.SetResultPosFromRect(m_basePos);
			m_isDragging = false;
			m_depth = m_holder.depth-1;
			// This swaps back the drag image that the first OnDrag put in place.
			if(m_imageOnDrag!=null) // on Drag image exist
			{
				SimpleImage tmp = image;
				image = m_imageOnDrag;
				m_imageOnDrag = tmp;
			}

			if(m_animation!=null)
			{
				m_animation.Play();
			}

			m_audioSource.clip = m_initSound;
			m_audioSource.Play();
		}
		else
		{
			DeInit();
		}

		SingletonGameObject<TutorialManager>.Instance().OnReturnItem();
	}
	
	// -------------- DRAG COMMANDS END --------------
	public bool Prepare()
	{
		if(m_isDragging)
		{
			return false;
		}

		return true;
	}

	public void SetAddins(FoodAddinInfo[] addins)
	{
		m_addIns = addins;
	}

    /// <summary>
    /// kio.Init must already have run, because image.GetOriginalSize is read at once to size the
    /// item.
    /// </summary>
    public void Init(Vector2 position, int depth, KitchenItemObject kio, int cost, bool wastable)
    {
		m_id = kio.GetID();
		image = kio.GetImage();

		// The item takes the image's original size, and m_basePos copies the resulting screen rect
		// for later returns.
		base.Init(position, image.GetOriginalSize(), depth, true);
		m_basePos = new ScreenRect(m_screenRect);

		activeItem.isDraggable = kio.IsDragable();

        activeItem.OnActivate = Activate;
        activeItem.OnHighLight = Highlight;

        activeItem.OnDrag = OnDrag;
        activeItem.OnDrop = OnDrop;
        activeItem.OnReturn = OnReturn;
		activeItem.OnTouch = OnTouch;

		// different collision sizes
		m_collisionDiff = kio.GetCollisionDiff();
		m_offsetDiff = kio.GetOffsetDiff();
		activeItem.SetCollisionDiff(m_collisionDiff);
		activeItem.SetOffsetDiff(m_offsetDiff);

		if(m_addIns!=null)
		{
			activeItem.OnCanReceiveItem = OnCanReceiveItem;
			activeItem.OnReceiveItem = OnReceiveItem;
			
			m_foodAddIns = new FoodAddIn[m_addIns.Length];
			for(int i=0;i<m_addIns.Length;i++)
			{
				m_foodAddIns[i] = new FoodAddIn(m_addIns[i]);
			}
		}

		if(kio.HaveOnDragImage())
		{
			SetImageDrag(kio.GetOnDragImage());
		}

		if(kio.HasAnimation())
		{
			m_animation = new HudAnimation(kio.GetAnimation());
			m_animation.Init(kio.GetAnimationAtlas());
			m_animationPosition = Util.ConvertToScreen(new Vector2(position.x+m_animation.GetPos().x,position.y+m_animation.GetPos().y),Vector2.zero);
			m_animationPosition.width = m_animation.GetRect().width;
			m_animationPosition.height = m_animation.GetRect().height;
			m_animation.Play();
		}

		if(kio.HasIngridientAnimation())
		{
			m_ingridientAnimation = new HudAnimation(kio.GetIngridientAnimation());
			m_ingridientAnimation.Init(kio.GetIngridientAnimationAtlas());
			m_ingridientAnimationPosition = Util.ConvertToScreen(new Vector2(position.x+m_ingridientAnimation.GetPos().x,position.y+m_ingridientAnimation.GetPos().y),Vector2.zero);
			m_ingridientAnimationPosition.width = m_ingridientAnimation.GetRect().width;
			m_ingridientAnimationPosition.height = m_ingridientAnimation.GetRect().height;
		}

		// The wastebasket cost comes from the caller, not from kio.
		m_wastebasketCost  =cost;
		m_canBeWasted = wastable;

		m_initSound = kio.GetSound();

		m_audioSource.clip = m_initSound;
		m_audioSource.Play();

		m_blinking = kio.IsBlinking();

		m_wasteEffectPos = kio.GetWasteEffectPos();
		// Blink colour and duration are read only for blinking items, and Tick uses them only
		// then.
		if(m_blinking)
		{
			m_blinkColor = kio.GetBlinkColor();
			m_foodBlinkDuration = kio.GetBlinkDuration();
		}
    }

	public override void Reset()
	{
		base.Reset();

		activeItem.SetCollisionDiff(m_collisionDiff);
		activeItem.SetOffsetDiff(m_offsetDiff);

		if(m_animation!=null)
		{
			m_animationPosition = Util.ConvertToScreen(new Vector2(position.x+m_animation.GetPos().x,position.y+m_animation.GetPos().y),Vector2.zero);
			m_animationPosition.width = m_animation.GetRect().width;
			m_animationPosition.height = m_animation.GetRect().height;

			m_animation.Play();
		}

		if(m_ingridientAnimation!=null)
		{
			m_ingridientAnimationPosition = Util.ConvertToScreen(new Vector2(position.x+m_ingridientAnimation.GetPos().x,position.y+m_ingridientAnimation.GetPos().y),Vector2.zero);
			m_ingridientAnimationPosition.width = m_ingridientAnimation.GetRect().width;
			m_ingridientAnimationPosition.height = m_ingridientAnimation.GetRect().height;
		}

		m_basePos = new ScreenRect(m_screenRect);
	}

	public override void DeInit ()
	{
		// The holder is freed first, so it is empty and drawn again before base cleanup runs.
		SetHolder(null);
		base.DeInit ();
	}

	public override void Tick(float delta)
	{
		base.Tick (delta);

		if(m_animation!=null)
		{
			m_animation.Tick(delta);
		}

		if(m_ingridientAnimation!=null)
		{
			m_ingridientAnimation.Tick(delta);
		}
		
		// One blink cycle lasts 2 × m_foodBlinkDuration. The first half fades from white to
		// m_blinkColor and the second half fades back. Example: duration 0.3 and blink red 0.4 at
		// m_curTime 0.15 give r = 0.6 × 0.5 + 0.4 = 0.7. The timer pauses while dragging.
		if(m_blinking && !m_isDragging)
		{
			m_curTime+=delta;
			if(m_curTime>=m_foodBlinkDuration*2.0f)
			{	
				m_curTime = 0.0f;
			}
			if(m_curTime>m_foodBlinkDuration)
			{
				m_curColor.r = (1.0f-m_blinkColor.r)*(m_curTime-m_foodBlinkDuration)/m_foodBlinkDuration +m_blinkColor.r;
				m_curColor.g = (1.0f-m_blinkColor.g)*(m_curTime-m_foodBlinkDuration)/m_foodBlinkDuration +m_blinkColor.g;
				m_curColor.b = (1.0f-m_blinkColor.b)*(m_curTime-m_foodBlinkDuration)/m_foodBlinkDuration +m_blinkColor.b;
			}
			else
			{
				m_curColor.r = (1.0f-m_blinkColor.r)*(1.0f-m_curTime/m_foodBlinkDuration) +m_blinkColor.r;
				m_curColor.g = (1.0f-m_blinkColor.g)*(1.0f-m_curTime/m_foodBlinkDuration) +m_blinkColor.g;
				m_curColor.b = (1.0f-m_blinkColor.b)*(1.0f-m_curTime/m_foodBlinkDuration) +m_blinkColor.b;
			}
		}
	}

	public override void Draw()
	{
		// fix for ice
		bool drawIceWithHolder = false;
		if(m_highlighed)
		{
			// For these ids, a highlighted item lowers its depth by 10 for both the base sprite
			// and its add-ins.
			if(m_id=="f13" || m_id=="f11" || m_id=="f51")
			{
				drawIceWithHolder = true;
				SetDepthDelta(10);
			}
		}

		// The old colour is restored after the add-ins, so the blink tint doesn't reach the
		// animations or other items.
		Color oldColor = GUI.color;

		if(!m_isDragging && m_blinking)
		{
			GUI.color = m_curColor;
		}
		base.Draw ();

		if(m_foodAddIns!=null)
		{
			for(int i=0;i<m_foodAddIns.Length;i++)
			{
				if(!m_foodAddIns[i].m_isEmpty)
				{
					// Base Draw already cleared m_depthDelta, so the same offset is applied here
					// by hand.
					GUI.depth = m_depth-(drawIceWithHolder?10:0);
					if(m_highlighed)
					{
						// When highlighted, add-ins scale by 1.2 around m_centerPoint, matching
						// the base sprite.
						m_foodAddIns[i].m_image.Draw(m_screenRect.resultRect,0.0f,1.2f,m_centerPoint, 1.0f);
					}
					else
					{
						m_foodAddIns[i].m_image.Draw(m_screenRect.resultRect);
					}
				}
			}
		}

		GUI.color = oldColor;

		if(m_animation!=null)
		{
			m_animation.Draw(m_animationPosition);
		}

		if(m_ingridientAnimation!=null)
		{
			m_ingridientAnimation.Draw(m_ingridientAnimationPosition);
		}
	}
	
	public override string GetId()
	{
		return m_id;
	}

	public void SetHolder(Holder holder)
	{
		if(m_holder!=null)
		{
			// Because the previous holder is freed first, SetHolder(null) only releases the
			// current holder.
			m_holder.FreeHolder();
		}
		m_holder = holder;
	}

	private void SetImageDrag(SimpleImage im)
	{
		m_imageOnDrag = im;
		m_changeTexOnDrag = true;
	}

	public bool isDragging
	{
		get
		{ 
			return m_isDragging;
		}
	}

	public int GetAddinsCode()
	{
		return m_addInsCode;
	}

	public bool IsChangeTexOnDrag()
	{
		return m_changeTexOnDrag;
	}

	public int GetCost()
	{
		return m_wastebasketCost;
	}

	public bool CanBeWasted()
	{
		return m_canBeWasted;
	}

	public Vector2 GetWasteEffectPos()
	{
		return m_wasteEffectPos;
	}

	/// <summary>
	/// Slot state for each item; m_isEmpty lives here, so filling a slot leaves the FoodAddinInfo
	/// it was built from unchanged.
	/// </summary>
	private class FoodAddIn
	{
		public bool m_isEmpty;
		public string m_id;
		public SimpleImage m_image;
		public AudioClip m_sound;

		public FoodAddIn(FoodAddinInfo fai)
		{
			m_isEmpty = true;
			m_id = fai.m_id;
			m_image = fai.m_image;
			m_sound = fai.m_sound;
		}
	}
}


//addin class
public class FoodAddinInfo
{
	public string m_id;
	public SimpleImage m_image;
	public bool m_isEmpty;
	public AudioClip m_sound;

	public FoodAddinInfo(string id,SimpleImage image,AudioClip clip)
	{
		this.m_id = id;
		this.m_image = image;
		this.m_sound = clip;
	}
}
