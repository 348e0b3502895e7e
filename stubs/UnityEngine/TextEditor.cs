// Stand-in for the Unity engine: TextEditor, the editing state of a text field (GUIUtility.GetStateObject).
namespace UnityEngine
{
	public class TextEditor
	{
		public int pos;
		public int selectPos;
		public bool multiline;
		public Vector2 graphicalCursorPos;
		internal GUIContent content = new GUIContent();
		internal bool m_HasFocus;

		public TextEditor()
		{
		}

		/// <summary>
		/// Here text is internal, while Unity's TextEditor exposes it as a public property.
		/// </summary>
		internal string text
		{
			get { return content.text; }
			set { content.text = value; }
		}

		public void MoveTextEnd()
		{
			pos = selectPos = text.Length;
		}

		internal void OnFocus()
		{
			if (multiline)
			{
				pos = selectPos = 0;
			}
			else
			{
				pos = 0;
				selectPos = text.Length;
			}
			m_HasFocus = true;
		}

		internal void ClampPos()
		{
			int length = text.Length;
			if (pos > length)
			{
				pos = length;
			}
			if (pos < 0)
			{
				pos = 0;
			}
			if (selectPos > length)
			{
				selectPos = length;
			}
			if (selectPos < 0)
			{
				selectPos = 0;
			}
		}

		internal bool HasSelection
		{
			get { return pos != selectPos; }
		}

		internal void DeleteSelection()
		{
			int start = System.Math.Min(pos, selectPos);
			int end = System.Math.Max(pos, selectPos);
			text = text.Remove(start, end - start);
			pos = selectPos = start;
		}

		internal void Insert(char c, int maxLength)
		{
			if (HasSelection)
			{
				DeleteSelection();
			}
			if (maxLength > 0 && text.Length >= maxLength)
			{
				return;
			}
			text = text.Insert(pos, c.ToString());
			pos++;
			selectPos = pos;
		}

		internal void Backspace()
		{
			if (HasSelection)
			{
				DeleteSelection();
			}
			else if (pos > 0)
			{
				text = text.Remove(pos - 1, 1);
				pos--;
				selectPos = pos;
			}
		}

		internal void Delete()
		{
			if (HasSelection)
			{
				DeleteSelection();
			}
			else if (pos < text.Length)
			{
				text = text.Remove(pos, 1);
			}
		}

		internal void MoveLeft()
		{
			if (HasSelection)
			{
				pos = selectPos = System.Math.Min(pos, selectPos);
			}
			else if (pos > 0)
			{
				pos = selectPos = pos - 1;
			}
		}

		internal void MoveRight()
		{
			if (HasSelection)
			{
				pos = selectPos = System.Math.Max(pos, selectPos);
			}
			else if (pos < text.Length)
			{
				pos = selectPos = pos + 1;
			}
		}

		internal void MoveTextStart()
		{
			pos = selectPos = 0;
		}
	}
}
