// Stand-in for the Unity engine: Matrix4x4 (the pieces the GUI matrix needs).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00;
		public float m10;
		public float m20;
		public float m30;
		public float m01;
		public float m11;
		public float m21;
		public float m31;
		public float m02;
		public float m12;
		public float m22;
		public float m32;
		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1.0f;
				m.m11 = 1.0f;
				m.m22 = 1.0f;
				m.m33 = 1.0f;
				return m;
			}
		}

		/// <summary>
		/// Unity's row-and-column indexer is public; this one is internal, so only the stub's own
		/// code can use it.
		/// </summary>
		internal float this[int row, int column]
		{
			get
			{
				switch (row + column * 4)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (row + column * 4)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public void SetRow(int i, Vector4 v)
		{
			this[i, 0] = v.x;
			this[i, 1] = v.y;
			this[i, 2] = v.z;
			this[i, 3] = v.w;
		}

		internal static Matrix4x4 Multiply(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 res = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					float sum = 0.0f;
					for (int k = 0; k < 4; k++)
					{
						sum += lhs[row, k] * rhs[k, col];
					}
					res[row, col] = sum;
				}
			}
			return res;
		}

		// Transforms a point (x, y, 0, 1), with the perspective divide.
		internal Vector2 MultiplyPoint(Vector2 p)
		{
			float x = m00 * p.x + m01 * p.y + m03;
			float y = m10 * p.x + m11 * p.y + m13;
			float w = m30 * p.x + m31 * p.y + m33;
			// A zero w leaves x and y undivided here, whereas Unity's MultiplyPoint always divides
			// by w.
			if (w != 0.0f && w != 1.0f)
			{
				x /= w;
				y /= w;
			}
			return new Vector2(x, y);
		}

		/// <summary>
		/// Unity's Translate and Scale take a Vector3 and are public; these internal 2D forms leave
		/// z untouched.
		/// </summary>
		internal static Matrix4x4 Translate(float x, float y)
		{
			Matrix4x4 m = identity;
			m.m03 = x;
			m.m13 = y;
			return m;
		}

		internal static Matrix4x4 Scale(float x, float y)
		{
			Matrix4x4 m = identity;
			m.m00 = x;
			m.m11 = y;
			return m;
		}

		internal static Matrix4x4 RotateZ(float degrees)
		{
			double rad = degrees * Math.PI / 180.0;
			float c = (float)Math.Cos(rad);
			float s = (float)Math.Sin(rad);
			Matrix4x4 m = identity;
			m.m00 = c;
			m.m01 = -s;
			m.m10 = s;
			m.m11 = c;
			return m;
		}

		internal bool IsIdentity
		{
			get
			{
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
					{
						if (this[r, c] != (r == c ? 1.0f : 0.0f))
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		// General 4x4 inverse (cofactors); returns a zero matrix when singular.
		internal Matrix4x4 Inverse()
		{
			float[] m = new float[16];
			for (int i = 0; i < 16; i++)
			{
				m[i] = this[i % 4, i / 4];
			}
			float[] inv = new float[16];
			inv[0] = m[5] * m[10] * m[15] - m[5] * m[11] * m[14] - m[9] * m[6] * m[15] + m[9] * m[7] * m[14] + m[13] * m[6] * m[11] - m[13] * m[7] * m[10];
			inv[4] = -m[4] * m[10] * m[15] + m[4] * m[11] * m[14] + m[8] * m[6] * m[15] - m[8] * m[7] * m[14] - m[12] * m[6] * m[11] + m[12] * m[7] * m[10];
			inv[8] = m[4] * m[9] * m[15] - m[4] * m[11] * m[13] - m[8] * m[5] * m[15] + m[8] * m[7] * m[13] + m[12] * m[5] * m[11] - m[12] * m[7] * m[9];
			inv[12] = -m[4] * m[9] * m[14] + m[4] * m[10] * m[13] + m[8] * m[5] * m[14] - m[8] * m[6] * m[13] - m[12] * m[5] * m[10] + m[12] * m[6] * m[9];
			inv[1] = -m[1] * m[10] * m[15] + m[1] * m[11] * m[14] + m[9] * m[2] * m[15] - m[9] * m[3] * m[14] - m[13] * m[2] * m[11] + m[13] * m[3] * m[10];
			inv[5] = m[0] * m[10] * m[15] - m[0] * m[11] * m[14] - m[8] * m[2] * m[15] + m[8] * m[3] * m[14] + m[12] * m[2] * m[11] - m[12] * m[3] * m[10];
			inv[9] = -m[0] * m[9] * m[15] + m[0] * m[11] * m[13] + m[8] * m[1] * m[15] - m[8] * m[3] * m[13] - m[12] * m[1] * m[11] + m[12] * m[3] * m[9];
			inv[13] = m[0] * m[9] * m[14] - m[0] * m[10] * m[13] - m[8] * m[1] * m[14] + m[8] * m[2] * m[13] + m[12] * m[1] * m[10] - m[12] * m[2] * m[9];
			inv[2] = m[1] * m[6] * m[15] - m[1] * m[7] * m[14] - m[5] * m[2] * m[15] + m[5] * m[3] * m[14] + m[13] * m[2] * m[7] - m[13] * m[3] * m[6];
			inv[6] = -m[0] * m[6] * m[15] + m[0] * m[7] * m[14] + m[4] * m[2] * m[15] - m[4] * m[3] * m[14] - m[12] * m[2] * m[7] + m[12] * m[3] * m[6];
			inv[10] = m[0] * m[5] * m[15] - m[0] * m[7] * m[13] - m[4] * m[1] * m[15] + m[4] * m[3] * m[13] + m[12] * m[1] * m[7] - m[12] * m[3] * m[5];
			inv[14] = -m[0] * m[5] * m[14] + m[0] * m[6] * m[13] + m[4] * m[1] * m[14] - m[4] * m[2] * m[13] - m[12] * m[1] * m[6] + m[12] * m[2] * m[5];
			inv[3] = -m[1] * m[6] * m[11] + m[1] * m[7] * m[10] + m[5] * m[2] * m[11] - m[5] * m[3] * m[10] - m[9] * m[2] * m[7] + m[9] * m[3] * m[6];
			inv[7] = m[0] * m[6] * m[11] - m[0] * m[7] * m[10] - m[4] * m[2] * m[11] + m[4] * m[3] * m[10] + m[8] * m[2] * m[7] - m[8] * m[3] * m[6];
			inv[11] = -m[0] * m[5] * m[11] + m[0] * m[7] * m[9] + m[4] * m[1] * m[11] - m[4] * m[3] * m[9] - m[8] * m[1] * m[7] + m[8] * m[3] * m[5];
			inv[15] = m[0] * m[5] * m[10] - m[0] * m[6] * m[9] - m[4] * m[1] * m[10] + m[4] * m[2] * m[9] + m[8] * m[1] * m[6] - m[8] * m[2] * m[5];
			float det = m[0] * inv[0] + m[1] * inv[4] + m[2] * inv[8] + m[3] * inv[12];
			Matrix4x4 res = new Matrix4x4();
			if (det == 0.0f)
			{
				return res;
			}
			det = 1.0f / det;
			for (int i = 0; i < 16; i++)
			{
				res[i % 4, i / 4] = inv[i] * det;
			}
			return res;
		}
	}
}
