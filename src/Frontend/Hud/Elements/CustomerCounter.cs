using System;
using UnityEngine;

/// <summary>
/// Contains Hud elements, which shows the amount of money player has
/// collected and number of customers in the line.
/// </summary>
[Serializable]
public class CustomerCounter {
	[SerializeField]
	private SimpleImage m_moneyBackground;
	[SerializeField]
	private Label m_moneyCounter;
	[SerializeField]
	private StrokedFont m_customerCounter;

	/// <summary>
	/// Initializes every element of CustomerCounter. Should be called
	/// before usage and after all singletone classes have been intialized.
	/// </summary>
	/// <param name="atlas">textures with all images</param>
	public void Init(TextureAtlas atlas) {
		// The customer counter needs the atlas. The money Label is initialised without it.
		m_moneyBackground.Init(atlas);
		m_moneyCounter.Init();
		m_customerCounter.Init(atlas);
	}

	/// <summary>
	/// Called if current game progress is ended. Deinitializes
	/// all parts.
	/// </summary>
	public void DeInit() {
		m_customerCounter.DeInit();
	}

	/// <summary>
	/// Update all elements.
	/// </summary>
	public void Tick() {
		// Both strings are rebuilt every Tick, so the text always shows the current profit and
		// count of unserved customers.
		m_moneyCounter.SetText("$ " + Singleton<ProgressManager>.Instance().GetProfit().ToString());
		int customerNum = CustomerManager.Instance().GetUnservedCustomersCount();
		m_customerCounter.SetText(customerNum.ToString());
	}

	/// <summary>
	/// Called to update screen.
	/// </summary>
	public void Draw() {
		// The customer counter is drawn first, then the money background, and the money label on
		// top of that background.
		m_customerCounter.Draw();
		m_moneyBackground.Draw();
		m_moneyCounter.Draw();
	}
}
