/*
 * Draws a custom cursor image from the frontend atlas at the mouse position unless the system
 * cursor is selected. SetCursor switches the mode and the OS cursor's visibility, and Init must
 * run before Draw.
 */
using UnityEngine;

[System.Serializable]
public class Cursor
{
	private bool m_system;
	[SerializeField]
	private SimpleImage m_cursorImage;
	
	public void Init()
	{
		m_cursorImage.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas());
	}
	
	public void SetCursor(bool system)
	{
		m_system = system;
		Screen.showCursor = system;
	}
	
	public void Draw()
	{
		if (!m_system) 
		{
			Vector3 mousePos = Input.mousePosition;
			// Input.mousePosition counts y from the bottom of the screen and GUI rects count from
			// the top, so y is flipped.
			Rect rect = new Rect(mousePos.x, Screen.height - mousePos.y, 
				m_cursorImage.GetRect().width, 
				m_cursorImage.GetRect().height);
			m_cursorImage.Draw(rect);
		}
	}
	
	public bool IsSystem()
	{
		return m_system;
	}
}
