/*
 * Serves fonts from Resources scaled to the current screen height, picking the largest configured
 * size that does not exceed the scaled request. Loaded fonts are cached by asset name. Init sorts
 * the configured sizes, which GetFont's downward scan relies on, and DeInit unloads every cached
 * font.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FontManager : SingletonGameObject<FontManager>
{
    // Fields
    private const string sm_font_name = "SM_HC2_Font_n_";
    [SerializeField]
    private int[] m_fontArray;
    private List<UnityEngine.Font> m_fonts;

    // Methods
    protected override void DeInit()
    {
        this.m_fontArray = null;
        foreach (UnityEngine.Font font in this.m_fonts)
        {
            Resources.UnloadAsset(font);
        }
        this.m_fonts.Clear();
        this.m_fonts = null;
        base.DeInit();
    }

    public Font GetFont(int size)
    {
        Font item;
        if (Screen.height != ((int)Util.GetDefaultRes().y))
        {
            // Float division scales the size by height. For example, a screen 1536 tall against a
            // default height of 768 turns size 20 into 40.
            size = Mathf.FloorToInt(size * (Screen.height / Util.GetDefaultRes().y));
        }
        int fontSize = 0;
        // If no configured size is at or below the request, fontSize stays 0.
        for (int i = this.m_fontArray.Length - 1; i >= 0; i--)
        {
            if (this.m_fontArray[i] <= size)
            {
                fontSize = this.m_fontArray[i];
                break;
            }
        }
        foreach (Font font in this.m_fonts)
        {
            // Cache hits rely on the loaded font's name matching the name it was loaded under.
            if (font.name == (sm_font_name + fontSize))
            {
                return font;
            }
        }
        item = Resources.Load("Graphics/Fonts/SM_HC2_Font_n_" + fontSize) as Font;
        this.m_fonts.Add(item);
        return item;
    }

    protected override void Init()
    {
        base.Init();
        this.m_fonts = new List<Font>(this.m_fontArray.Length);
        Array.Sort<int>(this.m_fontArray);
    }
}
