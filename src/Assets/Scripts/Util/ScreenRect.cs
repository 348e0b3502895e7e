using UnityEngine;

// A rect given by its centre in screen fractions (its size in 1920x1080 design pixels when sizeOriginal),
// and the same in pixels: resultPos is the centre, resultRect the rect around it.
public class ScreenRect
{
	public Vector2 position;
	public Vector2 size;
	private bool m_sizeOriginal;
	private Vector2 m_resultPos;
	private Vector2 m_resultSize;

	public ScreenRect()
	{
	}

	public ScreenRect(ScreenRect other)
	{
		position = other.position;
		size = other.size;
		m_sizeOriginal = other.m_sizeOriginal;
		m_resultPos = other.m_resultPos;
		m_resultSize = other.m_resultSize;
	}

	/// <summary>
	/// Leaves sizeOriginal false; the result stays zero until ConvertToScreen runs.
	/// </summary>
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
		get { return m_resultPos; }
		set { m_resultPos = value; }
	}

	public Rect resultRect
	{
		get { return new Rect(m_resultPos.x - m_resultSize.x / 2.0f, m_resultPos.y - m_resultSize.y / 2.0f, m_resultSize.x, m_resultSize.y); }
	}

	public void ConvertToScreen()
	{
		// Example: with a 1920x1080 default resolution, sizeOriginal and size (192, 108) give the
		// fraction (0.1, 0.1).
		Vector2 fraction = m_sizeOriginal ? new Vector2(size.x / Util.GetDefaultRes().x, size.y / Util.GetDefaultRes().y) : size;
		Rect rect = Util.ConvertToScreen(position, fraction);
		m_resultPos = new Vector2(rect.x, rect.y);
		m_resultSize = new Vector2(rect.width, rect.height);
	}

	public void SetPos(ScreenRect other)
	{
		// Only the position is copied; size and result size stay as they were.
		position = other.position;
		resultPos = other.resultPos;
	}
}
