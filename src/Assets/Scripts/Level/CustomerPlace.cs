/*
 * Links one customer slot on screen to a drop area that receives food. The constructor converts
 * both rects to screen space and registers an ActiveItem with ElementsManager, whose callbacks
 * route drag-and-drop events back here. Items are accepted only while a customer is seated,
 * waiting, and able to take the food's id and add-ins code. SetCustomer and RemoveCustomer toggle
 * the occupied state that guards every callback, and DeInit deregisters the item.
 */
using UnityEngine;

// this class contain area, where customer is on you, so player can put food in it
public class CustomerPlace
{
    #region Properties

    private ActiveItem      m_activeItem;
    private ScreenRect      m_screenRect;
    private ScreenRect      m_placeRect;
    private Customer        m_customer;
    private bool            m_isEmpty       = true;

    #endregion
    #region Implementation

    public CustomerPlace(Rect customerRect, Rect placeRect)
    {
        m_screenRect = new ScreenRect(customerRect);
        m_screenRect.ConvertToScreen();

        m_placeRect = new ScreenRect(placeRect);
        m_placeRect.ConvertToScreen();

        // The ActiveItem collides with the place rect, not the customer rect.
        m_activeItem = new ActiveItem(this, m_placeRect);

        m_activeItem.OnCanReceiveItem = CanReceiveItem;
        m_activeItem.OnHighLight = Highlight;
        m_activeItem.OnReceiveItem = ReceiveItem;
        Singleton<ElementsManager>.Instance().RegisterItem(m_activeItem);
    }

    /// <summary>
    /// Rebuilds both screen rects and moves the existing item's collision rect without registering
    /// it again.
    /// </summary>
    public void Reset(Rect customerRect, Rect placeRect)
    {
        m_screenRect = new ScreenRect(customerRect);
        m_screenRect.ConvertToScreen();

        m_placeRect = new ScreenRect(placeRect);
        m_placeRect.ConvertToScreen();

        m_activeItem.SetCollisionRect(m_placeRect);
    }

    public void DeInit()
    {
        Singleton<ElementsManager>.Instance().DeregisterItem(m_activeItem);
        m_customer = null;
        m_isEmpty = true;
    }

    private bool    CanReceiveItem(ActiveItem item)
    {
        if(m_isEmpty)
            return false;
        if(m_customer.GetState() != Customer.State.Waiting)
            return false;

        // The dragged item's owner is read as a FoodItem, and its id and add-ins code together are
        // checked against the customer's order.
        FoodItem foodItem = item.GetOwner() as FoodItem;
        string name = foodItem.GetId();
        int addins = foodItem.GetAddinsCode();

        return m_customer.CanReceiveFood(name, addins);
    }

    private void    Highlight()
    {
        if(m_isEmpty)
        {
            Debug.Log("Highlight empty place");
            return;
        }
        m_customer.Highlight();
    }

    private void    ReceiveItem(ActiveItem item)
    {
        if(m_isEmpty)
            return;

        FoodItem foodItem = item.GetOwner() as FoodItem;
        string name = foodItem.GetId();
        int addins = foodItem.GetAddinsCode();
        m_customer.ReceiveFood(name, addins);
        // The dragged item is dropped after the customer takes the food.
        item.Drop();
    }

    #endregion
    #region Properties

    public ScreenRect   GetScreenRect()
    {
        return m_screenRect;
    }

    public ScreenRect   GetPlaceRect()
    {
        return m_placeRect;
    }

    public bool         isEmpty
    {
        get { return m_isEmpty; }
    }

    public void         SetCustomer(Customer customer)
    {
        m_customer = customer;
        m_isEmpty = false;
    }

    public void         RemoveCustomer()
    {
        m_customer = null;
        m_isEmpty = true;
    }

    #endregion
}
