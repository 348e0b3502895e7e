using UnityEngine;
using System;
 
/// <summary>
/// Держит ссылку на текст, помещенный на экран в определенном месте.
/// Можно настраивать свойства текста и задавать максимальную длину.
/// </summary>
[Serializable]
public class TextArea {
	[SerializeField]
	private Label m_textLabel;
	private string m_text = string.Empty;
	[SerializeField]
	private int m_maxLength = 20;
	[SerializeField]
	private Rect m_position;
	private Rect m_rect = new Rect();
	private GUIStyle m_style = new GUIStyle();
	[SerializeField]
	private SimpleImage m_cursor;
	[SerializeField]
	private TextAnchor m_alignment;
	[SerializeField]
	private Color m_selectionColor;
    [SerializeField]
    private float m_flashSpeed;
    private float m_curTime = 0.0f;
    private bool m_firstTick = true;
	private bool m_showCursor = false;
    private int m_cursorPos;
	private bool m_needMoveCursor = false;
 
	/// <summary>
	/// Initializes all parts of TextArea. Use this function to fill all
	/// widgets with the data from atlases or Game Engine.
	/// </summary>
	public void Init() {
		m_textLabel.Init();
		m_style.font = m_textLabel.GetFont();
		m_rect = UnityEngine.Util.ConvertToScreen(new Vector2(m_position.x, m_position.y), new Vector2(m_position.width, m_position.height));
		m_style.normal.textColor = m_textLabel.GetTextColor();
		m_style.alignment = m_alignment;
		m_cursor.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas());
	}

	/// <summary>
	/// Processes user input, display editable text and flashing cursor.
	/// Use this function in OnGUI().
	/// </summary>
    public void Draw() {
        // The built-in text cursor is made invisible. m_cursor is drawn in its place below.
        GUI.skin.settings.cursorColor = Color.clear;
		GUI.skin.settings.selectionColor = m_selectionColor;
        // The TextEditor state is looked up by the current keyboard control. te.pos and
        // MoveTextEnd act on whichever field has focus.
        TextEditor te = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
		m_text = GUI.TextField(m_rect, m_text, m_maxLength, m_style);
		// Spaces and line breaks are stripped after every edit, so typed text never keeps them.
		// SetText does not strip them.
		m_text = m_text.Replace("\n", string.Empty).Replace(" ", string.Empty);
        // When the cursor jumps to 0 in non-empty text, it is hidden and the first tick is
        // re-armed. The next Tick then moves it to the end and shows it again.
        if ((te.pos == 0) && (m_text.Length > 0) && (m_cursorPos != te.pos)) {
			m_showCursor = false;
            m_firstTick = true;
        }
		// The move is deferred to Draw because the TextEditor is only obtained here.
		if(m_needMoveCursor) {
			te.MoveTextEnd();
			m_needMoveCursor = false;
		}

        // The cursor is visible for the first half of m_flashSpeed and hidden for the rest.
        // Example: 1 s shows it for 0.5 s and hides it until the timer passes 1 s and resets.
        if (m_curTime <= m_flashSpeed / 2.0f) {
			if (m_showCursor) {
				Rect curPos = m_cursor.GetRect();
				curPos.x = m_rect.x + te.graphicalCursorPos.x;
				curPos.y = curPos.y + m_rect.y + te.graphicalCursorPos.y;
				m_cursor.Draw(curPos);
			}
        } else if (m_curTime > m_flashSpeed) {
            m_curTime = 0.0f;
        }
		te.multiline = false;
		// Stored so the next Draw can tell whether the cursor position changed.
		m_cursorPos = te.pos;
    }

	/// <summary>
	/// Sets flag that function Tick() should behave like first time is called.
	/// </summary>
	public void SetFirstTick() {
		m_firstTick = true;
	}

	/// <summary>
	/// Moves cursor in editing text to current cursor position.
	/// </summary>
	public void MoveCursorToCurrentPos() {
		m_needMoveCursor = true;
		m_showCursor = true;
	}

	/// <summary>
	/// Calculates timers for cursor. Should be called every frame.
	/// </summary>
	public void Tick() {
        m_curTime += Time.deltaTime;
        if (m_firstTick) {
            m_firstTick = false;
            // Requests the cursor move on the next Draw and shows the cursor.
            MoveCursorToCurrentPos();
            m_showCursor = true;
        }
    }

	/// <summary>
	/// Retrives current rect of text area.
	/// </summary>
	public Rect GetRect() {
		return m_rect;
	}

	/// <summary>
	/// Sets current rect of text area.
	/// </summary>
	/// <param name="rect">new rect for text area</param>
	public void SetRect(Rect rect) {
		m_rect = rect;
	}

	/// <summary>
	/// Retrieves current text.
	/// </summary>
	/// <returns>string containing current text</returns>
	public string GetText() {
		return m_text;
	}

	/// <summary>
	/// Sets current text.
	/// </summary>
	/// <param name="text">new text for widget</param>
	public void SetText(string text) {
		m_text = text;
	}
}
