/*
 * A tappable pile of coins in the kitchen. Init sizes it from the scene's shared CoinsEffect,
 * enlarges its touch area, and registers it with UpgradesManager and GameManager. Touching it
 * calls Collect, which credits the amount and tips, plays the money effect, tells CustomerManager
 * which place the coins came from, notifies GameManager and tears the item down.
 */
using UnityEngine;

public class CoinsItem : KitchenItem
{
    private string m_id;
    private int m_amount;
    private int m_tips;
    private int m_place;
    private CoinsEffect m_coins;

    public void Init(Vector2 position, int depth, int amount, int tips, CoinsConfig cc, int place)
    {
        // Looked up by scene object name on every Init, so an object named Coins carrying a
        // CoinsEffect must exist.
        m_coins = GameObject.Find("Coins").GetComponent<CoinsEffect>();
        base.Init(position, m_coins.GetSize(), depth, true);

        m_id = cc.m_id;
        m_amount = amount;
        activeItem.OnTouch = OnTouch;
        // Doubles the width and height of the touch rect without moving it.
        activeItem.SetCollisionDiff(new Rect(0, 0, 2.0f, 2.0f));
        m_tips = tips;
        m_place = place;
        UpgradesManager.Instance().AddCoinsToCollect(this);
        GameManager.Instance().AddCoinsToCollect(this);        
    }

    public override void DeInit()
    {
        base.DeInit();
    }

    private void OnTouch()
    {
        Collect();        
        TutorialManager.Instance().OnTakeItem();        
    }

    public void Collect()
    {
        ProgressManager.Instance().IncreaseProfit(m_amount, m_tips);
        HudManager.Instance().MoneyEffect().CreateEffect(m_amount, m_tips, GetRect());
        CustomerManager.Instance().OnCoinsTake(m_place);
        GameManager.Instance().OnCoinsTake(this);        
        DeInit();
    }

    public override void Tick(float delta)
    {
        base.Tick(delta);
    }

    public override void Draw()
    {
        GUI.depth = m_depth;
        m_coins.Draw(m_screenRect.resultRect);
    }

    public override string GetId()
    {
        return m_id;
    }
}
