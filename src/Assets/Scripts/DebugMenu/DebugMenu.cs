/*
 * Draws an in-game debug menu with Unity's immediate-mode GUI: a toggle button and, when enabled,
 * a scrolling area listing the buttons of whichever DebugSubMenu is on top of a stack. Start
 * scales the inspector rects from screen fractions to pixels and builds the menu tree once,
 * pushing the root first. Submenu items push themselves onto the stack, and BackItem or the reset
 * items pop it, so the top of the stack is the screen shown. Pressing the toggle button resets the
 * stack to just the root.
 */
using System.Collections;
using UnityEngine;

public class DebugMenu : MonoBehaviour
{
    /// <summary>
    /// Whether the menu area is drawn; flipped by the toggle button or set by Enable and Disable.
    /// </summary>
    private bool m_enabled;
    /// <summary>
    /// Scroll offset kept across frames so the list does not jump back to the top on each OnGUI
    /// call.
    /// </summary>
    private Vector2 m_scrollPosition;

    /// <summary>
    /// When true, the toggle button is drawn with no text and GUIStyle.none, so it is invisible but
    /// still clickable at m_buttonPosition.
    /// </summary>
    public bool m_hideButton;
    public GUIStyle m_scrollStyle;
    /// <summary>
    /// Set in the inspector as fractions of the screen, then overwritten with pixel values in
    /// Start; for example, x 0.9 on a 1920-wide screen becomes 1728.
    /// </summary>
    public Rect m_buttonPosition;
    public Rect m_menuPosition;

    /// <summary>
    /// Unnamed top-level menu. Its parent must be set before anything is added, because Add hands
    /// each child the submenu's current parent.
    /// </summary>
    private DebugSubMenu m_root = new DebugSubMenu();
    /// <summary>
    /// Navigation stack of DebugSubMenu objects. DrawMenu shows the top one, so the stack must not
    /// be empty while the menu is enabled.
    /// </summary>
    private Stack m_menustack = new Stack();

    public void Enable()
    {
        m_enabled = true;
    }

    public void Disable()
    {
        m_enabled = false;
    }

    public void PushMenu(DebugSubMenu menu)
    {
        m_menustack.Push(menu);
    }

    public void PopMenu()
    {
        m_menustack.Pop();
    }

	void Start() 
    {
        // Scaling happens once here; a later resolution change leaves the pixel rects as they
        // were.
        float width = Screen.width;
        float height = Screen.height;
        m_buttonPosition.Set(m_buttonPosition.x * width, m_buttonPosition.y * height, m_buttonPosition.width * width, m_buttonPosition.height * height);
        m_menuPosition.Set(m_menuPosition.x * width, m_menuPosition.y * height, m_menuPosition.width * width, m_menuPosition.height * height);

        // BuildRoot must run first: it gives m_root its parent and pushes it, and later Add calls
        // pass that parent on to each new item.
        BuildRoot();

        BuildResetProgress();

        BuildUnlockLevel();
    }

    private void BuildRoot()
    {
        m_root.SetParent(this);
        PushMenu(m_root);
    }

    private void BuildResetProgress()
    {
        // The submenu is added to the root before its children, so it already holds the DebugMenu
        // parent that its own Add passes on to them.
        DebugSubMenu resetProgress = new DebugSubMenu("Reset");
        m_root.Add(resetProgress);
        resetProgress.Add(new ResetProgress("Reset level progress"));
        resetProgress.Add(new ResetUpgrades("Reset upgrades"));
        resetProgress.Add(new ResetStatistics("Reset statistics"));
        resetProgress.Add(new ResetAll("Reset all"));
        // Each reset item and Back pop this submenu after acting, returning to the root.
        resetProgress.Add(new BackItem("Back"));
    }

    private void BuildUnlockLevel()
    {
        m_root.Add(new UnlockLevels("Unlock Levels"));
        m_root.Add(new UnlockLevel("Unlock Level"));
        m_root.Add(new UnlockLevelWithStar("Unlock Level with star"));
        m_root.Add(new AddMoney("Add money"));
        m_root.Add(new AddLadle("Add Ladle"));
        m_root.Add(new UnlockFullGame("Unlock Full Game"));
        m_root.Add(new SendMoney("Send money"));
    }

    private void OnGUI()
    {
		// Lower GUI.depth is drawn on top, so 0 keeps this menu above the loading screen's depth
		// of 1.
		GUI.depth = 0;
        if (CheckEnabled())
        {
            DrawMenu();
        }        
    }

    private bool CheckEnabled()
    {
        bool pushed = false;
        if (m_hideButton)
        {
            pushed = GUI.Button(m_buttonPosition, string.Empty, GUIStyle.none);           
        }
        else
        {
            pushed = GUI.Button(m_buttonPosition, "Debug Menu");
        }
        if (pushed)
        {
            m_enabled = !m_enabled;
            BlockInput();
            // Each toggle, whether opening or closing, rebuilds the stack with only the root, so
            // reopening starts at the top level.
            m_menustack.Clear();
            PushMenu(m_root);
        }
        return m_enabled;
    }

    private void DrawMenu()
    {
        GUILayout.BeginArea(m_menuPosition);
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, m_scrollStyle);

        // The cast is needed because the non-generic Stack holds objects; Peek throws if the stack
        // is empty.
        DebugSubMenu displayMenu = (DebugSubMenu)m_menustack.Peek();
        // Button height is a tenth of the screen height, for example 108 pixels at 1080.
        displayMenu.DrawElements(0.1f * Screen.height);

        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    private void BlockInput()
    {

    }
}
