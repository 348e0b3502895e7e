// Stand-in for the Unity engine: Rect (Contains: xMin <= x < xMax, yMin <= y < yMax).
using System;

namespace UnityEngine
{
	public struct Rect
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float left, float top, float width, float height)
		{
			m_XMin = left;
			m_YMin = top;
			m_Width = width;
			m_Height = height;
		}

		public float x
		{
			get { return m_XMin; }
			set { m_XMin = value; }
		}

		public float y
		{
			get { return m_YMin; }
			set { m_YMin = value; }
		}

		public float width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		/// <summary>
		/// xMax and yMax are internal and read-only here; in Unity they are public, and setting
		/// them resizes the rect.
		/// </summary>
		internal float xMax
		{
			get { return m_XMin + m_Width; }
		}

		internal float yMax
		{
			get { return m_YMin + m_Height; }
		}

		public void Set(float left, float top, float width, float height)
		{
			m_XMin = left;
			m_YMin = top;
			m_Width = width;
			m_Height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= m_XMin && point.x < xMax && point.y >= m_YMin && point.y < yMax;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
