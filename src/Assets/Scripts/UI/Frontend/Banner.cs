/*
 * Shows a modal advertisement popup with an image logo, two text lines and yes/no buttons. Show
 * does nothing while the banner is already shown; otherwise it stops the frontend's panel updates
 * without touching its music and initializes the widgets. The owner must then call Tick and Draw
 * each frame. Either button hides the banner, re-enables the frontend and notifies
 * SystemMessageManager, and the yes button also opens the stored link.
 */
using UnityEngine;

// advertisment banner class
[System.Serializable]
public class Banner
{
    [SerializeField]
    protected SimpleImage   m_background;
    [SerializeField]
    private SimpleImage     m_pixel;

    [SerializeField]
    private DynamicButton   m_yesButton;
    [SerializeField]
    private DynamicButton   m_noButton;

    [SerializeField]
    private Label           m_textLabel1;
    [SerializeField]
    private Label           m_textLabel2;

    [SerializeField]
    private float           m_vertLogoPosition  = 0.0f;
    [SerializeField]
    private float           m_logoSize          = 0.0f;
    
    private SimpleImage     m_logo;
    private bool            m_active            = false;
    private string          m_link              = string.Empty;

    public  void    Show(Texture2D image, string text, string link)
    {
        if(m_active)
            return;

        SingletonGameObject<FrontendManager>.Instance().SetActive(false, false);
        m_active = true;

        AudioSource soursce         = SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource();
        TextureAtlas frontendAtlas  = SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas();

        m_pixel.Init(frontendAtlas);

        m_background.Init(frontendAtlas);

        m_textLabel1.Init();
        string line1, line2;
        // The text is split across the two labels.
        Util.SplitLines(text, out line1, out line2);
        m_textLabel1.SetText(line1);
        m_textLabel2.Init();
        m_textLabel2.SetText(line2);

        // Converts the logo size in pixels to fractions of the default resolution and centers it
        // horizontally: 256 pixels on a default width of 1024 gives a width of 0.25 and an x of (1
        // - 0.25) / 2 = 0.375.
        Vector2 size = new Vector2(m_logoSize / Util.GetDefaultRes().x, m_logoSize / Util.GetDefaultRes().y);
        Vector2 pos = new Vector2((1.0f - size.x) / 2.0f, m_vertLogoPosition);

        m_logo = new SimpleImage(image, pos, size);

        m_yesButton.Init(frontendAtlas, soursce);
        m_noButton.Init(frontendAtlas, soursce);

        m_link = link;
    }

    public  void    DeInit()
    {
        m_active = false;
        SingletonGameObject<FrontendManager>.Instance().SetActive(true, false);
        // Clearing the logo drops the reference to the texture passed to Show.
        m_logo = null;
    }

    public  void    Draw()
    {
        if(m_active)
        {
            m_background.Draw();
            m_logo.Draw();
            m_yesButton.Draw();
            m_noButton.Draw();
            m_textLabel1.Draw();
            m_textLabel2.Draw();
        }
    }

    public  void    Tick(float delta)
    {
        if(m_active)
        {
            // Yes is checked first, and the no button is not ticked on a frame when yes fired.
            if(m_yesButton.Tick(delta))
            {
                DeInit();
                SingletonGameObject<SystemMessageManager>.Instance().OnBannerSelect();
                Util.OpenURL(m_link);                
            }
            else if(m_noButton.Tick(delta))
            {
                DeInit();
                SingletonGameObject<SystemMessageManager>.Instance().OnBannerSelect();
            }
        }
    }

    public bool IsActive
    {
        get { return m_active; }
    }
}
