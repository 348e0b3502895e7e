/*
 * Routes mouse input each frame to registered ActiveItems under the pointer and manages dragging
 * one carried item onto items that can receive it. Tick derives an InputState from the left button
 * and m_wasClicked, flips the mouse y into top-left coordinates, and passes that state to
 * HandleInput for every input-enabled item whose collision rect holds the pointer. Register and
 * deregister requests are queued and applied only at the end of Tick, so m_elements is never
 * changed while it is being iterated. Clean resets the lists and all drag state. Init only creates
 * lists that are still null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ElementsManager : Singleton<ElementsManager>
{
    // Nested Types
    public enum InputState
    {
        IN_Move,
        IN_ClickIn,
        IN_Drag,
        IN_ClickOut,
    }

    // Fields
    private List<ActiveItem> m_elements;
    private List<ActiveItem> m_elementsToAdd;
    private List<ActiveItem> m_elementsToDelete;
    /// <summary>
    /// True from the frame the button goes down until the frame it is seen released. This lets Tick
    /// tell a new press (ClickIn) from a held one (Drag or Move).
    /// </summary>
    private bool m_wasClicked;
    private bool m_isCarryingItem;
    private ActiveItem m_carryingItem;
    private InputState m_inputState;

    // Methods
    public void Clean()
    {
        this.m_elements.Clear();
        this.m_elementsToAdd.Clear();
        this.m_elementsToDelete.Clear();
        this.m_carryingItem = null;
        this.m_wasClicked = false;
        this.m_isCarryingItem = false;
        this.m_inputState = InputState.IN_Move;
    }

    protected override void DeInit()
    {
        this.Clean();
    }

    public void DeregisterItem(ActiveItem dobj)
    {
        this.m_elementsToDelete.Add(dobj);
    }

    public float GetYOffset()
    {
        return 0f;
    }

    /// <summary>
    /// Hover activates the item. A click touches it, and also picks it up if it is draggable. A
    /// drag highlights other items able to take the carried one. A release hands the carried item
    /// to such an item. Clicks and releases also need TutorialManager.HandleInput to return true.
    /// </summary>
    private void HandleInput(ActiveItem itm, Vector2 inputPos)
    {
        if (Singleton<ProgressManager>.Instance().IsGameInProgress() && !MainManager.Instance().IsPause())
        {
            switch (this.m_inputState)
            {
                case InputState.IN_Move:
                    itm.Activate();
                    break;

                case InputState.IN_ClickIn:
                {
                    if (TutorialManager.Instance().HandleInput())
                    {
                        if (!itm.isDraggable)
                        {
                            itm.Touch();
                        }
                        else
                        {
                            if (this.m_isCarryingItem)
                            {
                                // Only one item can be carried. Other draggable items under the
                                // same click are ignored once one is picked up.
                                return;
                            }
                            itm.Touch();
                            this.m_carryingItem = itm;
                            this.m_isCarryingItem = true;
                            itm.Drag(inputPos);
                        }
                    }
                    break;
                }
                case InputState.IN_Drag:
                    if (!ReferenceEquals(itm, this.m_carryingItem) && itm.CanReceiveItem(this.m_carryingItem))
                    {
                        itm.HighLight();
                    }
                    break;

                case InputState.IN_ClickOut:
                    // When the receiving item takes the carried item, the carry state is cleared
                    // here. Tick then skips Return for it.
                    if ((TutorialManager.Instance().HandleInput() && this.m_isCarryingItem) && (!ReferenceEquals(itm, this.m_carryingItem) && itm.CanReceiveItem(this.m_carryingItem)))
                    {
                        itm.ReceiveItem(this.m_carryingItem);
                        this.m_carryingItem = null;
                        this.m_isCarryingItem = false;
                    }
                    break;
            }
        }
    }

    protected override void Init()
    {
        if (this.m_elements == null)
        {
            this.m_elements = new List<ActiveItem>();
        }
        if (this.m_elementsToAdd == null)
        {
            this.m_elementsToAdd = new List<ActiveItem>(2);
        }
        if (this.m_elementsToDelete == null)
        {
            this.m_elementsToDelete = new List<ActiveItem>(2);
        }
    }

    public void RegisterItem(ActiveItem dobj)
    {
        this.m_elementsToAdd.Add(dobj);
    }

    /// <summary>
    /// Lets other code start a drag directly. Tick recomputes m_inputState from the mouse on its
    /// next run, so only the carry fields set here last beyond this frame.
    /// </summary>
    public void SetCarryingItem(ActiveItem itm)
    {
        this.m_inputState = InputState.IN_Drag;
        this.m_isCarryingItem = true;
        this.m_carryingItem = itm;
    }

    public void Tick(float delta)
    {
        // While no game is in progress or the game is paused, nothing runs, including the queued
        // add and remove requests.
        if (Singleton<ProgressManager>.Instance().IsGameInProgress() && !MainManager.Instance().IsPause())
        {
            Vector2 screenPos = new Vector2(-200f, 0f);
            bool isMouseDown = false;
            screenPos = Input.mousePosition;
            isMouseDown = Input.GetMouseButton(0);
            if (this.m_wasClicked)
            {
                if (isMouseDown)
                {
                    if (this.m_isCarryingItem)
                    {
                        this.m_inputState = InputState.IN_Drag;
                    }
                    else
                    {
                        this.m_inputState = InputState.IN_Move;
                    }
                }
                else
                {
                    if (this.m_isCarryingItem)
                    {
                        this.m_inputState = InputState.IN_ClickOut;
                    }
                    else
                    {
                        this.m_inputState = InputState.IN_Move;
                    }
                    this.m_wasClicked = false;
                }
            }
            else if (isMouseDown)
            {
                this.m_inputState = InputState.IN_ClickIn;
                this.m_wasClicked = true;
            }
            else
            {
                this.m_inputState = InputState.IN_Move;
            }
            // Input reports y from the bottom of the screen, but collision rects are tested from
            // the top. With a screen 768 tall, mouse y 700 becomes 68.
            screenPos = new Vector2(screenPos.x, Util.GetScreenVect().y - screenPos.y);
            // Captured before the item loop because a receiving item clears m_isCarryingItem
            // during that loop. If the flag is still set after the loop, no item took the dropped
            // item.
            bool isDropping = (this.m_isCarryingItem && (this.m_inputState == InputState.IN_ClickOut));
            foreach (ActiveItem item in this.m_elements)
            {
                if (item.IsRegisterInput() && item.GetCollisionRect().resultRect.Contains(screenPos))
                {
                    this.HandleInput(item, screenPos);
                }
            }
            if (this.m_isCarryingItem)
            {
                if (isDropping)
                {
                    // A release over no receiving item sends the item back through Return and ends
                    // the carry.
                    this.m_carryingItem.Return();
                    this.m_isCarryingItem = false;
                    this.m_carryingItem = null;
                }
                else
                {
                    // While held, the carried item follows the pointer every frame, even when it
                    // is over no registered item.
                    this.m_carryingItem.Drag(screenPos);
                }
            }
            // Removals run before additions. An item registered and deregistered in the same frame
            // is not yet in m_elements when Remove runs, so that Remove does nothing and the item
            // is then added.
            if (this.m_elementsToDelete.Count > 0)
            {
                for (int i = 0; i < this.m_elementsToDelete.Count; i++)
                {
                    this.m_elements.Remove(this.m_elementsToDelete[i]);
                }
                this.m_elementsToDelete.Clear();
            }
            if (this.m_elementsToAdd.Count > 0)
            {
                for (int j = 0; j < this.m_elementsToAdd.Count; j++)
                {
                    this.m_elements.Add(this.m_elementsToAdd[j]);
                }
                this.m_elementsToAdd.Clear();
            }
        }
    }
}
