/*
 * Records keyboard visibility and the latest text reported through string callbacks, and re-raises
 * each text change as OnTextChangedEvent.
 */
using System;
using UnityEngine;

public class AndroidListener : MonoBehaviour 
{
	/// <summary>
	/// Starts true, so the keyboard counts as active before any callback arrives; ShowKeyboard and
	/// HideKeyboard ignore their argument.
	/// </summary>
	private bool m_keyboardActive = true;

    private string m_curText = String.Empty;

    public event Action<string> OnTextChangedEvent;

    #region Android callbacks
    public string GetCurText()
    {
        return m_curText;
    }

    public void ShowKeyboard(string param)
	{
        m_keyboardActive = true;
	}

    public void HideKeyboard(string param)
	{
        m_keyboardActive = false;
	}

    public void OnTextChanged(string param)
    {
        m_curText = param;

        if (OnTextChangedEvent != null)
        {
            OnTextChangedEvent(param);
        }
    }
	#endregion

    public bool IsKeyboardActive()
    {
        return m_keyboardActive;
    }
}
