/*
 * Runs the tutorial steps. Load gathers the composite and single steps the profile hasn't marked
 * complete, and every game event is forwarded to each of them. A step that raises EventStarted
 * becomes the current one, and only that step is ticked, drawn and asked about input. An achieved
 * step is recorded in the profile and dropped from the list on the next Update. A failed step is
 * reset and waits to start again. StartGame and EndGame subscribe to and unsubscribe from customer
 * events, so they must be called in pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SingletonGameObject<TutorialManager>
{
  /// <summary>
  /// Composite steps are added to the list before single steps, so they receive every forwarded
  /// event first.
  /// </summary>
  [SerializeField]
  private CompositeTutorialMessage[] m_multiTutorialMessages;
  [SerializeField]
  private TutorialItem[] m_tutorialMessages;

  [SerializeField]
  private SimpleImage m_background;
  [SerializeField]
  private SimpleImage m_arrow;

  private List<TutorialMessage> m_tutorialList;
  private TutorialMessage m_currentTutorial;
  /// <summary>
  /// Achieved step waiting for Update to remove it, rather than being removed in OnAchieved, which
  /// may run inside one of the loops over this list.
  /// </summary>
  private TutorialMessage m_messageToDelete;

  private bool m_enabled = true;
  private bool m_tutorialPause;


  protected override void Init()
  {
    m_background.Init(FrontendManager.Instance().GetFrontendAtlas());
    m_arrow.Init(FrontendManager.Instance().GetFrontendAtlas());
    // Pending steps are repositioned whenever the resolution changes; DeInit removes this handler.
    ResolutionHelper.OnResolutionChanged += ResetPosition;

    m_background.IsManualDestroy = true;
    m_arrow.IsManualDestroy = true;
  }

  /// <summary>
  /// Unhooks EventStarted and de-initialises every pending step, then discards the list.
  /// </summary>
  protected override void DeInit()
  {
    if (m_tutorialList != null)
    {
      foreach (var t in m_tutorialList)
      {
        t.EventStarted -= OnStarted;
        t.DeInit();
      }
      m_tutorialList.Clear();
      m_tutorialList = null;
    }
    ResolutionHelper.OnResolutionChanged -= ResetPosition;
  }

  public void Load()
  {
    // Old steps are unhooked and de-initialised first, so reloading doesn't subscribe them twice;
    // 35 is only an initial capacity.
    if (m_tutorialList != null)
    {
      foreach (var t in m_tutorialList)
      {
        t.EventStarted -= OnStarted;
        t.DeInit();
      }
    }

    m_tutorialList = new List<TutorialMessage>(35);

    ProfileTutorial tutorial = Profile.Instance().Tutorial();

    foreach (var m in m_multiTutorialMessages)
    {
      // Steps are filtered by number, so completed ones are never initialised or notified.
      if (!tutorial.IsTutorialItemComplited(m.GetNumber()))
      {
        m_tutorialList.Add(m);
      }
    }

    foreach (var m in m_tutorialMessages)
    {
      if (!tutorial.IsTutorialItemComplited(m.GetNumber()))
      {
        m_tutorialList.Add(m);
      }
    }


    foreach (var t in m_tutorialList)
    {
      t.Init();
      t.EventStarted += OnStarted;
    }
  }

  public void Reset()
  {
    // DeInit removes the resolution handler, so it is added back here; the current step is cleared
    // because it belonged to the discarded list.
    DeInit();
    Load();
    ResolutionHelper.OnResolutionChanged += ResetPosition;
    m_currentTutorial = null;
  }

  public void ResetText()
  {
    foreach (var t in m_tutorialList)
    {
      t.ResetText();
    }
  }

  public void ResetPosition()
  {
    if (m_tutorialList != null)
    {
      foreach (var t in m_tutorialList)
      {
        t.ResetPosition();
      }
    }
  }

  public void SetEnabled(bool enabled)
  {
    m_enabled = enabled;
  }

  /// <summary>
  /// Swaps the start handler for the achieved and failed handlers, so a running step can't start
  /// again.
  /// </summary>
  public void OnStarted(TutorialMessage item)
  {
    m_currentTutorial = item;
    item.EventStarted -= OnStarted;
    item.EventAchieved += OnAchieved;
    item.EventFailed += OnFailed;
  }

  public void OnAchieved(TutorialMessage item)
  {
    // Records completion by step number; the step stays in the list until the next Update.
    Profile.Instance().Tutorial().CompliteTutorialItem(item.GetNumber());

    item.EventAchieved -= OnAchieved;
    item.EventFailed -= OnFailed;

    m_messageToDelete = item;

    m_currentTutorial = null;
  }

  public void OnFailed(TutorialMessage item)
  {
    item.EventAchieved -= OnAchieved;
    item.EventFailed -= OnFailed;
    // Resets the running step and re-subscribes its start handler so it can trigger again later.
    m_currentTutorial.Reset();
    m_currentTutorial = null;
    item.EventStarted += OnStarted;
  }

  public void StartGame(int level, int location)
  {
    // Customer events reach the steps only between StartGame and EndGame.
    CustomerManager.Instance().EventCustomerCame += OnCustomerCame;
    CustomerManager.Instance().EventCustomerServed += OnCustomerServed;

    foreach (var t in m_tutorialList)
    {
      t.StartGame(level, location);
    }
  }

  public void OnShowPlayMenu()
  {
    foreach (var t in m_tutorialList)
    {
      t.OnShowPlayMenu();
    }
  }

  public void OnShowUpgradeMenu()
  {
    foreach (var t in m_tutorialList)
    {
      t.OnShowUpgradeMenu();
    }
  }


  public void OnButtonPressed()
  {
    foreach (var t in m_tutorialList)
    {
      t.OnButtonPressed();
    }
  }

  public void EndGame()
  {
    CustomerManager.Instance().EventCustomerCame -= OnCustomerCame;
    CustomerManager.Instance().EventCustomerServed -= OnCustomerServed;

    foreach (var t in m_tutorialList)
    {
      t.EndGame();
    }
  }

  public void OnSpawn()
  {
    foreach (var t in m_tutorialList)
    {
      t.OnSpawn();
    }
  }

  public void OnPrepared() 
  {
    foreach (var t in m_tutorialList)
    {
      t.OnPrepared();
    }
  }

  public void OnCustomerCame(int customer, int level)
  {
    foreach (var t in m_tutorialList)
    {
      t.OnCustomerCame(customer, level);
    }
  }

  /// <summary>
  /// The statistics key is not passed on; steps only learn that a customer was served.
  /// </summary>
  public void OnCustomerServed(Statistics.Key key)
  {
    foreach (var t in m_tutorialList)
    {
      t.OnCustomerServed();
    }
  }

  public void OnSpoiled(Vector2 pos, ActiveItem ai)
  {
    // Spoiling is forwarded only while a game is in progress.
    if (ProgressManager.Instance().IsGameInProgress())
    {
      foreach (var t in m_tutorialList)
      {
        t.OnSpoiled(pos, ai);
      }
    }
  }

  public void OnDropItem()
  {
    foreach (var t in m_tutorialList)
    {
      t.OnDropItem();
    }
  }

  public void OnTakeItem()
  {
    foreach (var t in m_tutorialList)
    {
      t.OnTakeItem();
    }
  }

  public void OnReturnItem()
  {
    foreach (var t in m_tutorialList)
    {
      t.OnItemReturn();
    }
  }

  void Update()
  {
    // While disabled, the current step neither ticks nor draws, and an achieved step stays in the
    // list.
    if (!m_enabled) return;

    if (m_currentTutorial != null)
    {
      m_currentTutorial.Tick();
    }

    if (m_messageToDelete != null)
    {
      m_tutorialList.Remove(m_messageToDelete);
      m_messageToDelete = null;
    }
  }

  public void OnGUI()
  {
    if (!m_enabled) return;

    if (m_currentTutorial != null)
    {
      // Depth 2 draws behind GUI at depth 1, such as the system message dialog.
      GUI.depth = 2;
      m_currentTutorial.Draw();
    }
  }

  public bool HandleInput()
  {
    // With no running step, input passes through; otherwise the running step decides.
    if (m_currentTutorial == null)
    {
      return true;
    }
    return m_currentTutorial.HandleInput();
  }

  public bool IstutorialPause()
  {
    return m_tutorialPause;
  }

  public void SetTutorialPause(bool pause)
  {
    m_tutorialPause = pause;
  }

  public int GetMessageCount()
  {
    // Counts every configured step, completed ones included, not just the pending list.
    return m_multiTutorialMessages.Length + m_tutorialMessages.Length;
  }

  public SimpleImage GetBackground()
  {
    return m_background;
  }

  public SimpleImage GetArrow()
  {
    return m_arrow;
  }

  public bool Active()
  {
    return m_currentTutorial != null;
  }
}  
