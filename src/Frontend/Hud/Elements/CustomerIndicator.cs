using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages small cloud above customers head with his orders.
/// Customer for which cloud is drawn can be determined by his
/// current state - only waiting customers have the cloud.
/// Cloud is always drawn in centre of customers place. Cloud
/// should be small enough to fit in one place.
/// </summary>
[Serializable]
public class CustomerIndicator {
	[SerializeField]
	private SimpleImage m_cloud;
	[SerializeField]
	private SimpleImage m_progressBar;
	[SerializeField]
	private SimpleImage m_progressBarShadow;
	//здесь задаётся промежуток между коктейлями на облаке, умножается на ширину облака
	[SerializeField]
	private float m_offset;
	//если на облаке рисуется несколько коктейлей и они не помещаются, то их ширина уменьшается, но не меньше чем ширина облака умножить на m_maxWidth
	[SerializeField]
	private float m_maxWidth;

	//полоска окрашивается в 4 цвета для 5 градиентов
	[SerializeField]
	private Color m_color1;
	[SerializeField]
	private Color m_color2;
	[SerializeField]
	private Color m_color3;
	[SerializeField]
	private Color m_color4;

	/// <summary>
	/// One cloud rect per customer place. Customer.GetPlace() indexes this array, so places must be
	/// 0 to 4.
	/// </summary>
	private Rect[] m_positions = new Rect[5];
	private int m_timeout;

	[SerializeField]
    //центр облака в долях его ширины и высоты, от левого верхнего угла, например 0.5, 0.1 означает, что центр облака по гориизонтали равен его ширине/2, а по вертикали высота/10, на этом месте будут рисоваться коктейли
	private Vector2 m_centralPont = new Vector2(0.5f, 0.5f);

	/// <summary>
	/// Initializes clouds, called from CustomerIndicatorView.
	/// </summary>
	public void Init() {
		TextureAtlas atlas = HudManager.Instance().GetHudAtlas();
		m_cloud.Init(atlas);
		m_progressBar.Init(atlas);
		m_progressBarShadow.Init(atlas);
		CalcPositions();
	}

	/// <summary>
	/// Called each frame.
	/// </summary>
	/// <param name="delta">time passed since last call</param>
	public void Tick(float delta) {
		// размер коктейлей может меняться (звезда), поэтому оба раза проверяем
		if (m_timeout > 10 && CustomerManager.Instance().GetActiveCustomers().Count > 0) {
			// Runs about every 10 ticks, and only while customers are active. With no customers
			// the counter keeps growing, so the first tick that has customers recalculates at
			// once.
			CalcPositions();
			ReCalcOrders();
			m_timeout = 0;
		}
		m_timeout++;
	}

	private void CalcPositions() {
		for (int i = 0; i < 5; i++) {
			Rect customerPosition = CustomerManager.Instance().GetCustomerPosition(i);
			// The cloud's own position is read as a fraction of the customer rect and measured
			// back from its corner. The size is always the cloud rect's size, not the customer's.
			customerPosition.Set(customerPosition.x - m_cloud.GetPosition().x * customerPosition.width,
			                     customerPosition.y - m_cloud.GetPosition().y * customerPosition.height,
			                     m_cloud.GetRect().width,
			                     m_cloud.GetRect().height);
			m_positions[i] = customerPosition;
		}
	}

	private void ReCalcOrders() {
		List<Customer> customers = CustomerManager.Instance().GetActiveCustomers();
		foreach (Customer customer in customers) {
			// Only waiting customers show a cloud, so only their unsatisfied orders get their
			// image rects refreshed.
			if (customer.GetState() != Customer.State.Waiting) {
				continue;
			}
			Order[] orders = customer.GetOrders();
			for(int i = 0; i < orders.Length; i++) {
				if (!orders[i].IsSatisfied()) {
					orders[i].GetObject().GetBase().GetImage().RecalcRect();
				}
			}
		}
	}

	/// <summary>
	/// Updates screen.
	/// </summary>
	public void Draw() {
		List<Customer> customers = CustomerManager.Instance().GetActiveCustomers();
		Rect pos = new Rect();
		Vector2 start = new Vector2();
		Color color = new Color();
		color.a = 1f;
		foreach (Customer customer in customers) {
			if (customer.GetState() != Customer.State.Waiting) {
				continue;
			}
			Rect cloudPos = m_positions[customer.GetPlace()];
			m_cloud.Draw(cloudPos);
			float maxWidth = m_maxWidth * cloudPos.width;
			Order[] orders = customer.GetOrders();
			start.Set(cloudPos.x + m_centralPont.x * cloudPos.width, cloudPos.y + m_centralPont.y * cloudPos.height);
			// Reads orders[0] directly, so every waiting customer must have at least one order.
			// Widths include each order's HUD scale.
			float curWidth = orders[0].GetObject().GetBase().GetImage().GetRect().width * orders[0].GetObject().GetHudScale();
			float oldWidth = curWidth;
			float offsetStep = m_offset;
			for (int i = 1; i < orders.Length; i++) {
				oldWidth += orders[i].GetObject().GetBase().GetImage().GetRect().width * orders[i].GetObject().GetHudScale();
			}
			// The spacing turns negative when the drinks plus their gaps exceed maxWidth, so the
			// drinks overlap. Example: maxWidth 100, three drinks totalling 120 gives offsetStep
			// -10, and the row fits in 100.
			if (orders.Length > 1 && oldWidth + m_offset * cloudPos.width * (orders.Length - 1) > maxWidth) {
				// если размер всех коктейлей + промежутки между ними больше максимального, то уменьшаем
				// промежутки между коктейлями
				offsetStep = -(oldWidth - maxWidth) / (orders.Length - 1);
				oldWidth = maxWidth;
			} else {
				// если не больше, то пересчитываем с учетом текущего размера облака
				offsetStep *= cloudPos.width;
				oldWidth += m_offset * cloudPos.width * (orders.Length - 1);
			}
			start.x -= (curWidth + offsetStep + oldWidth) / 2.0f;
			// Satisfied orders are not drawn but still keep their slot, so the remaining drinks
			// don't shift.
			for (int i = 0; i < orders.Length; i++) {
				start.x += curWidth / 2.0f;
				curWidth = orders[i].GetObject().GetBase().GetImage().GetRect().width * orders[i].GetObject().GetHudScale() + offsetStep;
				start.x += curWidth / 2.0f;
				if(!orders[i].IsSatisfied()) {
					orders[i].Draw(start);
				}
			}

			float progress = customer.GetProgress();
			// The nested groups are relative to the cloud. The outer bar group is narrowed by
			// progress, and the image inside keeps its full width, so the bar is cut off rather
			// than squeezed.
			GUI.BeginGroup(cloudPos);
			pos.Set(m_progressBarShadow.GetPosition().x * cloudPos.width,
			                m_progressBarShadow.GetPosition().y * cloudPos.height,
			                m_progressBarShadow.GetSize().x * cloudPos.width * customer.GetProgress(),
			                m_progressBarShadow.GetSize().y * cloudPos.height);
			GUI.BeginGroup(pos);
			pos.x = 0f;
			pos.y = 0f;
			pos.width = m_progressBarShadow.GetSize().x * cloudPos.width;
			m_progressBarShadow.Draw(pos);
			GUI.EndGroup();
			// Above 0.8 the bar uses color1. Below that it blends linearly between neighbouring
			// colours over the bands 0.5–0.8, 0.2–0.5 and 0–0.2. Example: progress 0.65 is halfway
			// between color2 and color1.
			if(progress > 0.8f) {
				color = m_color1;
			} else if(progress > 0.5f) {
				color.r = (m_color1.r - m_color2.r)*(progress - 0.5f) / 0.3f + m_color2.r;
				color.g = (m_color1.g - m_color2.g)*(progress - 0.5f) / 0.3f + m_color2.g;
				color.b = (m_color1.b - m_color2.b)*(progress - 0.5f) / 0.3f + m_color2.b;
			} else if(progress > 0.2f) {
				color.r = (m_color2.r - m_color3.r)*(progress - 0.2f) / 0.3f + m_color3.r;
				color.g = (m_color2.g - m_color3.g)*(progress - 0.2f) / 0.3f + m_color3.g;
				color.b = (m_color2.b - m_color3.b)*(progress - 0.2f) / 0.3f + m_color3.b;
			} else {
				color.r = (m_color3.r - m_color4.r)*progress / 0.2f + m_color4.r;
				color.g = (m_color3.g - m_color4.g)*progress / 0.2f + m_color4.g;
				color.b = (m_color3.b - m_color4.b)*progress / 0.2f + m_color4.b;
			}
			Color old = GUI.color;
			GUI.color = color;
			pos.Set(m_progressBar.GetPosition().x * cloudPos.width,
			        m_progressBar.GetPosition().y * cloudPos.height,
			        m_progressBar.GetSize().x * cloudPos.width * customer.GetProgress(),
			        m_progressBar.GetSize().y * cloudPos.height);
			GUI.BeginGroup(pos);
			pos.x = 0f;
			pos.y = 0f;
			pos.width = m_progressBar.GetSize().x * cloudPos.width;
			m_progressBar.Draw(pos);
			// GUI.color is restored before the groups close, so later drawing is not tinted.
			GUI.color = old;
			GUI.EndGroup();
			GUI.EndGroup();
		}
	}
}
