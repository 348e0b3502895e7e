using UnityEngine;

// A rect in screen fractions (its size in 1920x1080 design pixels when sizeOriginal) and its pixel rect.
public class ScreenRect
{
	public Vector2 position;
	public Vector2 size;
	private bool m_sizeOriginal;
	private Rect m_resultRect;

	public ScreenRect()
	{
	}

	public ScreenRect(ScreenRect other)
	{
		position = other.position;
		size = other.size;
		m_sizeOriginal = other.m_sizeOriginal;
		m_resultRect = other.m_resultRect;
	}

	public ScreenRect(Rect rect)
	{
		position = new Vector2(rect.x, rect.y);
		size = new Vector2(rect.width, rect.height);
	}

	public ScreenRect(Vector2 position, Vector2 size, bool sizeOriginal)
	{
		this.position = position;
		this.size = size;
		m_sizeOriginal = sizeOriginal;
	}

	public Vector2 resultPos
	{
		get { return new Vector2(m_resultRect.x, m_resultRect.y); }
		set { m_resultRect.x = value.x; m_resultRect.y = value.y; }
	}

	public Rect resultRect
	{
		get { return m_resultRect; }
	}

	public void ConvertToScreen()
	{
		Vector2 fraction = m_sizeOriginal ? new Vector2(size.x / Util.GetDefaultRes().x, size.y / Util.GetDefaultRes().y) : size;
		m_resultRect = Util.ConvertToScreen(position, fraction);
	}

	public void SetPos(ScreenRect other)
	{
		position = other.position;
		resultPos = other.resultPos;
	}
}
