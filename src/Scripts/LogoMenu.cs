/*
 * Shows a splash sequence of logo images before the main menu. Start loads up to five numbered
 * logo files plus one language-specific logo into SimpleImage screens. Update advances a timer for
 * each screen that fades it in, holds it and fades it out, and a mouse press can skip ahead to the
 * fade-out. OnGUI draws the current screen at the computed opacity. Image Init waits for the
 * second Update, and drawing starts only after that. When the last screen finishes, the list is
 * dropped, unused assets are unloaded and MainManager loads the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LogoMenu : MonoBehaviour
{
    /// <summary>
    /// Screens in display order: the numbered logos first, then the language logo last.
    /// </summary>
    List<SimpleImage>    m_screens;
    /// <summary>
    /// Reused as scratch layout for every image as it is loaded, so after Start these hold only the
    /// last image's values.
    /// </summary>
    Vector2              m_pos;
    Vector2              m_size;
    [SerializeField] 
    private float        m_appearTime;
    [SerializeField]
    private float        m_hideTime;
    [SerializeField]
    private float        m_showTime;
    [SerializeField]
    private float        m_minShowTime;
    
    /// <summary>
    /// Opacity in 0..1 passed to Draw. During the show phase it is not recomputed and keeps the
    /// value left by the appear phase.
    /// </summary>
    float                m_curOpacity = 0;
    float                m_curTime    = 0;
    int                  m_curScreen  = 0;
    /// <summary>
    /// Counts Update calls. Init runs when this is 1, and OnGUI draws only once it is above 1, so
    /// images are initialised before the first draw.
    /// </summary>
    int                  m_frame      = 0;

    private bool         m_enabled    = true;
    
    void Start()
    {
        // A failed instance check quits the application before anything is loaded.
        if (!Singleton<SingleInstance>.Instance().Check())
        {
            Application.Quit();
            return;
        }
        m_enabled = true;
        // Called only for the side effect of creating these managers early.
        Singleton<StoreManager>.Instance();
        SingletonGameObject<MainManager>.Instance();

        string path = Application.dataPath;
        path += "/StreamingAssets/Logos/logo_";

        // Counts consecutive logo_N files from 0 and stops at the first index with neither .png
        // nor .jpg. If logo_1 is missing, only logo_0 is shown even when logo_2 exists.
        int count = 0;
        for (int i = 0; i < 5; ++i)
        {
            if (!File.Exists(path + i.ToString() + ".png")
                && !File.Exists(path + i.ToString() + ".jpg"))
            {
                break;
            }
            ++count;
        }

        m_screens = new List<SimpleImage>(count);

        for (int i = 0; i < count; ++i)
        {
            FileStream fs = null;
            // A .png is chosen when both extensions exist for the same index.
            if (File.Exists(path + i.ToString() + ".png"))
            {
                fs = File.OpenRead(path + i.ToString() + ".png");
            }
            else
            {
                fs = File.OpenRead(path + i.ToString() + ".jpg");
            }
                        
            byte[] bytes  = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);

            // LoadImage replaces the 4x4 placeholder with the decoded image's real dimensions.
            Texture2D texture = new Texture2D(4, 4);
            texture.LoadImage(bytes);

			// Size is a fraction of the default resolution, and the position centres the image. A
			// 960x540 texture against a 1920x1080 default gives size 0.5 and position 0.25 on each
			// axis.
			m_size.x = texture.width / Util.GetDefaultRes().x;
			m_size.y = texture.height / Util.GetDefaultRes().y;

            m_pos.x = (1.0f - m_size.x) / 2.0f;
            m_pos.y = (1.0f - m_size.y) / 2.0f;
            
            SimpleImage image = new SimpleImage(texture, m_pos, m_size);
            m_screens.Add(image);

            fs.Close();
        }

        // The language logo is always appended and is looked up only as logo_<language>.png.
        // File.OpenRead throws if that file is absent.
        FileStream languageFile = File.OpenRead(path + Singleton<TextHelper>.Instance().GetLanguage() + ".png");

        byte[] languageBytes = new byte[languageFile.Length];
        languageFile.Read(languageBytes, 0, languageBytes.Length);

        Texture2D languageTexture = new Texture2D(4, 4);
        languageTexture.LoadImage(languageBytes);

        m_size.x = languageTexture.width / Util.GetDefaultRes().x;
        m_size.y = languageTexture.height / Util.GetDefaultRes().y;

        m_pos.x = (1.0f - m_size.x) / 2.0f;
        m_pos.y = (1.0f - m_size.y) / 2.0f;
        
        SimpleImage languageImage = new SimpleImage(languageTexture, m_pos, m_size);
        m_screens.Add(languageImage);

        languageFile.Close();
    }

    private void Init()
    {
        foreach (SimpleImage simpleImage in m_screens)
        {
            simpleImage.Init();
        }
    }

    void Update()
    {        
        if (m_frame == 1)
        {
            Init();
        }

        ++m_frame;

        m_curTime += Time.deltaTime;
        // Full time for one screen. With appear 1, show 2 and hide 1, the period is 4.
        float period = m_appearTime + m_showTime + m_hideTime;

        // A press after m_minShowTime but before the fade-out moves the timer to the start of the
        // hide phase. The fade itself still plays.
        if (Input.GetMouseButton(0) && m_curTime >= m_minShowTime && m_curTime < m_appearTime + m_showTime)
        {
            m_curTime = m_appearTime + m_showTime;
        }
        else if (m_curTime > period)
        {
            ++m_curScreen;
            m_curTime = 0;
            
            // After the last screen, drawing is disabled and the images are released before the
            // menu loads.
            if (m_curScreen == m_screens.Count)
            {
                m_enabled = false;
                m_screens = null;

                Resources.UnloadUnusedAssets();
                SingletonGameObject<MainManager>.Instance().LoadMenu();
            }
        }

        // The hide phase fades from 1 to 0: with the example above, t = 3.5 gives (4 − 3.5) / 1 =
        // 0.5. The appear phase ramps up as t / appear.
        if (m_curTime > m_appearTime + m_showTime)
        {
            m_curOpacity = (period - m_curTime) / m_hideTime;
        }
        else if (m_curTime <= m_appearTime)
        {
            m_curOpacity = m_curTime / m_appearTime;
        }
    }

    void OnGUI()
    {        
        if (m_frame > 1 && m_enabled)
        {
            GUI.depth = 10;
            if (m_curScreen < m_screens.Count)
            {
                m_screens[m_curScreen].Draw(m_curOpacity);
            }
        }
    }
}
