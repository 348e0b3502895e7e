/*
 * Shows one modal dialog at a time over the frontend. ShowMessage looks up a translated text by
 * message kind, fills in a parameter for some kinds, turns on the matching button set and disables
 * the frontend. While the dialog is active, OnGUI draws a dimming overlay and the dialog. Update
 * polls the buttons each frame, reports the choice through OnSelected and hands control back to
 * the frontend. WasActive stays true while a dialog is up and for half a second after it closes.
 * Reset, which Init runs, binds every image and button to the frontend atlas and sound source
 * before anything is shown.
 */
using UnityEngine;

public class SystemMessageManager : SingletonGameObject<SystemMessageManager>
{
  /// <summary>
  /// Each member name, prefixed with msg_, is the translation key of the dialog text, so renaming a
  /// member changes which text is looked up.
  /// </summary>
  public enum Type
  {
    deletePlayer,
    relaxedMode,
    nameAlreadyExist,
    failedConection,
    purchaseSucceeded,
    purchaseFailed,
    notEnoughMoney,
    notEnoughLadles,
    gotCoins,
    rateUs,
    buyFull,
    buyFullRequired,
    buyFullRequiredNoInternet,
    subscribe,
    buyUpgrades,
    reallyExit
  }

  /// <summary>
  /// Drawn tinted black at m_backOpacity behind the dialog to dim the screen.
  /// </summary>
  [SerializeField]
  private SimpleImage m_pixel;
  [SerializeField]
  private SimpleImage m_background;
  [SerializeField]
  private SimpleImage m_layout;
  /// <summary>
  /// Alpha of the black overlay, from 0 (no dimming) to 1 (opaque); 0.25 lets three quarters of the
  /// scene show through.
  /// </summary>
  [SerializeField]
  private float m_backOpacity = 0.25f;
  [SerializeField]
  private DynamicButton m_yesButton;
  [SerializeField]
  private DynamicButton m_okButton;
  [SerializeField]
  private DynamicButton m_noButton;
  /// <summary>
  /// Second yes/no pair. ShowMessage sets its captions for each message kind (rate, buy, subscribe)
  /// or restores their defaults for relaxedMode.
  /// </summary>
  [SerializeField]
  private DynamicButton m_yesRelaxedButton;
  [SerializeField]
  private DynamicButton m_noRelaxedButton;
  /// <summary>
  /// Three-choice row, shown only for buyFullRequired; the third button reports 2 through
  /// OnSelected.
  /// </summary>
  [SerializeField]
  private DynamicButton m_trioBut1;
  [SerializeField]
  private DynamicButton m_trioBut2;
  [SerializeField]
  private DynamicButton m_trioBut3;
  [SerializeField]
  private Banner m_banner;

  [SerializeField]
  private Label m_textLabel;
  /// <summary>
  /// Extra text lines filled only for subscribe, which splits its text into three translated parts;
  /// ShowMessage blanks them for every other kind.
  /// </summary>
  [SerializeField]
  private Label m_textLabelHidden1;
  [SerializeField]
  private Label m_textLabelHidden2;
  [SerializeField]
  private Label m_textLabelHidden3;

  /// <summary>
  /// True while a dialog is shown; it gates both drawing and button polling.
  /// </summary>
  private bool m_active = false;
  private bool m_wating = false;
  /// <summary>
  /// Set on every active frame and cleared half a second after the dialog closes, or at once by
  /// OnBannerSelect.
  /// </summary>
  private bool m_wasActive = false;

  /// <summary>
  /// Receives 1 for yes or the first choice, 0 for no or the second choice, and 2 for the third
  /// trio button; the OK button raises nothing.
  /// </summary>
  public event System.Action<int> OnSelected;

  protected override void Init()
  {
    Reset();
  }

  /// <summary>
  /// Rebinds every image to the frontend atlas and every button to that atlas and the frontend
  /// effect sound source; calling it again simply rebinds them.
  /// </summary>
  public void Reset()
  {
    AudioSource audio = FrontendManager.Instance().GetFrontendEffectSource();
    TextureAtlas atlas = FrontendManager.Instance().GetFrontendAtlas();

    m_background.Init(atlas);

    m_yesButton.Init(atlas, audio);
    m_noButton.Init(atlas, audio);
    m_okButton.Init(atlas, audio);

    m_textLabel.Init();
    m_layout.Init(atlas);
    m_pixel.Init(atlas);

    m_yesRelaxedButton.Init(atlas, audio);
    m_noRelaxedButton.Init(atlas, audio);

    m_trioBut1.Init(atlas, audio);
    m_trioBut2.Init(atlas, audio);
    m_trioBut3.Init(atlas, audio);

    m_textLabelHidden1.Init();
    m_textLabelHidden2.Init();
    m_textLabelHidden3.Init();
  }

  public void ShowMessage(Type type, string param)
  {
    // The key comes from the enum name, so Type.gotCoins looks up msg_gotCoins.
    string text = Util.Translate("msg_" + type.ToString());

    // Hidden lines and all buttons are cleared first, so nothing from the previous dialog stays
    // visible.
    m_textLabelHidden1.SetText(string.Empty);
    m_textLabelHidden2.SetText(string.Empty);
    m_textLabelHidden3.SetText(string.Empty);

    HideButtons();

    switch (type)
    {
      case Type.deletePlayer:
      case Type.reallyExit:
        m_yesButton.SetVisible(true);
        m_noButton.SetVisible(true);
        break;
      case Type.relaxedMode:
        m_yesRelaxedButton.SetDefaultText();
        m_noRelaxedButton.SetDefaultText();
        m_yesRelaxedButton.SetVisible(true);
        m_noRelaxedButton.SetVisible(true);
        break;
      case Type.nameAlreadyExist:
      case Type.failedConection:
      case Type.purchaseSucceeded:
      case Type.purchaseFailed:
      case Type.notEnoughMoney:
      case Type.notEnoughLadles:
      case Type.gotCoins:
        // Only these OK-style kinds substitute the parameter: with param "50", a text "You got {n}
        // coins" becomes "You got 50 coins", and an empty param just removes the placeholder.
        text = text.Replace("{n}", param);
        m_okButton.SetVisible(true);
        break;
      case Type.rateUs:
        m_yesRelaxedButton.SetText(Util.Translate("btn_rate"));
        m_noRelaxedButton.SetText(Util.Translate("btn_no_thanks"));
        m_yesRelaxedButton.SetVisible(true);
        m_noRelaxedButton.SetVisible(true);
        break;
      case Type.buyFull:
        m_yesRelaxedButton.SetText(Util.Translate("btn_buy"));
        m_noRelaxedButton.SetText(Util.Translate("btn_no_thanks"));
        m_yesRelaxedButton.SetVisible(true);
        m_noRelaxedButton.SetVisible(true);
        break;
      case Type.buyFullRequired:
        m_trioBut1.SetText(Util.Translate("btn_buy_full_short"));
        m_trioBut2.SetText(Util.Translate("btn_no_thanks"));
        m_trioBut3.SetText(Util.Translate("btn_free_level"));
        m_trioBut1.SetVisible(true);
        m_trioBut2.SetVisible(true);
        m_trioBut3.SetVisible(true);
        break;
      case Type.buyFullRequiredNoInternet:
        m_yesRelaxedButton.SetText(Util.Translate("btn_buy"));
        m_noRelaxedButton.SetText(Util.Translate("btn_no_thanks"));
        m_yesRelaxedButton.SetVisible(true);
        m_noRelaxedButton.SetVisible(true);
        break;
      case Type.subscribe:

        m_yesRelaxedButton.SetText(Util.Translate("btn_subscribe"));
        m_noRelaxedButton.SetText(Util.Translate("btn_no_thanks"));
        m_yesRelaxedButton.SetVisible(true);
        m_noRelaxedButton.SetVisible(true);

        // subscribe shows its text on three separate lines, using keys msg_subscribe_1 to
        // msg_subscribe_3, and blanks the main label.
        string part1 = Util.Translate("msg_" + type.ToString() + "_1");
        string part2 = Util.Translate("msg_" + type.ToString() + "_2");
        string part3 = Util.Translate("msg_" + type.ToString() + "_3");

        m_textLabelHidden1.SetText(part1);
        m_textLabelHidden2.SetText(part2);
        m_textLabelHidden3.SetText(part3);
        text = string.Empty;

        break;

      case Type.buyUpgrades:
        m_okButton.SetVisible(true);
        break;
    }
    m_textLabel.SetText(text);
    // The frontend is disabled while the dialog is up; the branches in Update that close the
    // dialog turn it back on.
    FrontendManager.Instance().SetActive(false);
    m_active = true;
  }

  public void ShowMessage(Type type)
  {
    // For kinds without a parameter; any {n} in their text is removed.
    ShowMessage(type, string.Empty);
  }

  private void HideButtons()
  {
    m_okButton.SetVisible(false);
    m_yesButton.SetVisible(false);
    m_noButton.SetVisible(false);
    m_yesRelaxedButton.SetVisible(false);
    m_noRelaxedButton.SetVisible(false);
    m_trioBut1.SetVisible(false);
    m_trioBut2.SetVisible(false);
    m_trioBut3.SetVisible(false);
  }

  private void OnGUI()
  {
    // Lower GUI depth draws on top, so this dialog covers the tutorial drawn at depth 2.
    GUI.depth = 1;

    if (m_active || m_wating)
    {
      // The overlay draws while a dialog is active or waiting; GUI.color is restored afterwards so
      // the black tint doesn't spread to the dialog.
      Color oldColor = GUI.color;
      Color backColor = Color.black;
      backColor.a = m_backOpacity;

      GUI.color = backColor;
      m_pixel.Draw();
      GUI.color = oldColor;
    }

    if (m_active)
    {
      m_background.Draw();
      m_layout.Draw();

      m_yesButton.Draw();
      m_noButton.Draw();

      m_textLabel.Draw();

      m_textLabelHidden1.Draw();
      m_textLabelHidden2.Draw();
      m_textLabelHidden3.Draw();

      m_okButton.Draw();
      m_yesRelaxedButton.Draw();
      m_noRelaxedButton.Draw();
      m_trioBut1.Draw();
      m_trioBut2.Draw();
      m_trioBut3.Draw();
    }
  }

  private void Update()
  {
    // Buttons are checked in a fixed order and only the first one whose Tick reports a press is
    // handled, so at most one choice is taken per frame.
    if (m_active)
    {
      float deltaTime = Time.deltaTime;
      if (m_yesButton.Tick(deltaTime))
      {
        OnSelected(1);
        m_active = false;
        FrontendManager.Instance().SetActive(true);
      }
      else if (m_noButton.Tick(deltaTime))
      {
        OnSelected(0);
        FrontendManager.Instance().SetActive(true);
        m_active = false;
      }
      else if (m_okButton.Tick(deltaTime))
      {
        FrontendManager.Instance().SetActive(true);
        m_active = false;
      }
      else if (m_yesRelaxedButton.Tick(deltaTime))
      {
        OnSelected(1);
        m_active = false;
        // These branches re-enable the frontend only if it still exists; the yes, no and OK
        // branches call Instance directly.
        if (FrontendManager.IsAlive())
        {
          FrontendManager.Instance().SetActive(true);
        }
      }
      else if (m_noRelaxedButton.Tick(deltaTime))
      {
        OnSelected(0);
        m_active = false;
        if (FrontendManager.IsAlive())
        {
          FrontendManager.Instance().SetActive(true);
        }
      }
      else if (m_trioBut1.Tick(deltaTime))
      {
        OnSelected(1);
        m_active = false;
        if (FrontendManager.IsAlive())
        {
          FrontendManager.Instance().SetActive(true);
        }
      }
      else if (m_trioBut2.Tick(deltaTime))
      {
        OnSelected(0);
        m_active = false;
        if (FrontendManager.IsAlive())
        {
          FrontendManager.Instance().SetActive(true);
        }
      }
      else if (m_trioBut3.Tick(deltaTime))
      {
        OnSelected(2);
        m_active = false;
        if (FrontendManager.IsAlive())
        {
          FrontendManager.Instance().SetActive(true);
        }
      }


      // Set on every active frame, including the one that closes the dialog. Closing schedules
      // DisableWasActive after 0.5 s, so WasActive remains true for that half second.
      m_wasActive = true;
      if (!m_active)
      {
        Schedule.Action(DisableWasActive, 0.5f);
      }
    }
  }

  /// <summary>
  /// Closes the dialog without raising OnSelected and clears m_wasActive at once instead of after
  /// the delay.
  /// </summary>
  public void OnBannerSelect()
  {
    m_active = false;
    m_wasActive = false;
    FrontendManager.Instance().SetActive(true);
  }

  public void StartWait()
  {
  }

  public void EndWait()
  {
  }

  public bool IsActive()
  {
    return m_active;
  }

  public bool WasActive()
  {
    return m_wasActive;
  }

  /// <summary>
  /// Scheduled callback; if a new dialog is already open, the next active frame sets the flag
  /// again.
  /// </summary>
  void DisableWasActive()
  {
    m_wasActive = false;
  }
}
