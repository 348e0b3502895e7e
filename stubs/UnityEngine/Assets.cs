// Stand-in for the Unity engine: the asset types (Texture, Texture2D, TextAsset, AudioClip, Font).
// Nothing is decoded or played: textures know their size, clips their length, text assets their text.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width
		{
			get { return m_width; }
			set { throw new Exception("not implemented"); }
		}

		public virtual int height
		{
			get { return m_height; }
			set { throw new Exception("not implemented"); }
		}
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		// Reads the size from a PNG or JPG header; the pixels are not kept.
		public bool LoadImage(byte[] data)
		{
			int w;
			int h;
			if (!ImageHeader.TryReadSize(data, out w, out h))
			{
				return false;
			}
			m_width = w;
			m_height = h;
			return true;
		}
	}

	internal static class ImageHeader
	{
		internal static bool TryReadSize(byte[] data, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (data == null)
			{
				return false;
			}
			// PNG: 8-byte signature, then the IHDR chunk: width and height big-endian at 16 and 20.
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				width = ReadInt32BE(data, 16);
				height = ReadInt32BE(data, 20);
				return width > 0 && height > 0;
			}
			// JPEG: walk the markers to the first start-of-frame.
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int pos = 2;
				while (pos + 9 < data.Length)
				{
					if (data[pos] != 0xFF)
					{
						pos++;
						continue;
					}
					byte marker = data[pos + 1];
					if (marker == 0xFF)
					{
						pos++;
						continue;
					}
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
					{
						pos += 2;
						continue;
					}
					int length = (data[pos + 2] << 8) | data[pos + 3];
					bool isFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
					if (isFrame)
					{
						height = (data[pos + 5] << 8) | data[pos + 6];
						width = (data[pos + 7] << 8) | data[pos + 8];
						return width > 0 && height > 0;
					}
					pos += 2 + length;
				}
			}
			return false;
		}

		private static int ReadInt32BE(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}

	public class TextAsset : Object
	{
		internal string m_text = string.Empty;

		public string text
		{
			get { return m_text; }
		}

		public override string ToString()
		{
			return m_text;
		}
	}

	public sealed class AudioClip : Object
	{
		internal float m_length;

		// Length of a PCM WAV file from its header; 0 when there is no sound data.
		internal static float ReadWavLength(byte[] data)
		{
			if (data == null || data.Length < 12 || data[0] != 'R' || data[1] != 'I' || data[2] != 'F' || data[3] != 'F')
			{
				return 0.0f;
			}
			int byteRate = 0;
			int pos = 12;
			while (pos + 8 <= data.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
				int size = BitConverter.ToInt32(data, pos + 4);
				if (id == "fmt " && pos + 16 <= data.Length)
				{
					byteRate = BitConverter.ToInt32(data, pos + 16);
				}
				else if (id == "data")
				{
					int available = Math.Min(size, data.Length - pos - 8);
					return byteRate > 0 ? (float)available / byteRate : 0.0f;
				}
				if (size < 0)
				{
					break;
				}
				pos += 8 + size + (size & 1);
			}
			return 0.0f;
		}
	}

	public sealed class Font : Object
	{
		// Pixel size used to measure text: the number that ends the font's name, else 16 (Unity's import default).
		internal int Size
		{
			get
			{
				string n = name;
				int end = n.Length;
				int start = end;
				while (start > 0 && char.IsDigit(n[start - 1]))
				{
					start--;
				}
				int size;
				if (start < end && int.TryParse(n.Substring(start, end - start), out size) && size > 0)
				{
					return size;
				}
				return 16;
			}
		}
	}
}
