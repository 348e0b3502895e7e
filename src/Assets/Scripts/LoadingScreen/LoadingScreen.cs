/*
 * Singleton that swaps scenes behind a progress bar. Load passes through an empty scene and frees
 * unused assets; a coroutine then opens the LoadingScreen scene and loads the target
 * asynchronously. Update drives a state machine through Start, Finish, Wait and End: it fakes bar
 * progress while loading, fills the bar on completion, waits a few frames and then frees the
 * singleton. OnGUI draws the backdrop, label and bar whenever the state is not Idle.
 */
using System.Collections;
using UnityEngine;

public class LoadingScreen : SingletonGameObject<LoadingScreen>
{
    enum State
    {
        Idle,
        Start,
        Finish,
        Wait,
        End,
    }

    [SerializeField]
    private TextureAtlas m_atlas;
    [SerializeField]
    private SimpleImage m_backTile;
    [SerializeField]
    private ProgressBar m_bar;
    [SerializeField]
    private Label m_loadindLabel;

    /// <summary>
    /// Caller value passed to Load and read back through GetParam; Load with only a name stores 0.
    /// </summary>
    private int m_loadingParam;
    private AsyncOperation m_asyncLoading;
    private bool m_loading;

    private float m_progress;
    private State m_state;
    /// <summary>
    /// Screen-space rect covering the whole screen, recomputed in ReCalc when the resolution
    /// changes.
    /// </summary>
    private Rect m_fullRect;
    /// <summary>
    /// Fixed rect passed to the tile's Draw along with the full-screen rect; ReCalc does not change
    /// it.
    /// </summary>
    private Rect m_tileRect;

    protected override void Init()
    {
        m_atlas.Init();

        m_loadindLabel.Init();
        m_backTile.Init();
        m_bar.Init(m_atlas);
        m_bar.SetProgress(0.0f);

        base.Init();

        m_state = State.Idle;
        m_fullRect   = Util.ConvertToScreen(Vector2.zero, Vector2.one);
        m_tileRect = new Rect(0, 0, 4, 2.5f);

        ResolutionHelper.OnResolutionChanged += ReCalc;

        m_backTile.IsManualDestroy = true;
        m_bar.SetManualDestroy();
    }

    void ReCalc()
    {
        m_fullRect = Util.ConvertToScreen(Vector2.zero, Vector2.one);
        m_loadindLabel.RecalcRect();
        m_bar.ReCalcRect();
    }

    protected override void DeInit()
    {
        base.DeInit();
        ResolutionHelper.OnResolutionChanged -= ReCalc;
    }

    public int GetParam()
    {
        return m_loadingParam;
    }

    public bool IsLoading()
    {
        return m_loading;
    }

    public void Load(string lvlName)
    {
        Load(lvlName, 0);
    }

    public void Load(string lvlName, int param)
    {
        m_state = State.Start;
        // A second Load while one is running stops the old coroutine, so two async loads do not
        // both drive the same state machine.
        if (IsLoading())
        {
            StopAllCoroutines();
            m_asyncLoading = null;
            m_loading = false;
        }

        m_loadingParam = param;

        // The old scene is replaced by EmptyScene before unused assets are unloaded and a garbage
        // collection is forced.
        Application.LoadLevel("EmptyScene");
        ResolutionHelper.ClearInvocationList();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        StartCoroutine(LoadAsync(lvlName));
    }

    IEnumerator LoadAsync(string lvlName)
    {
        m_loading = true;

        Application.LoadLevel("LoadingScreen");

        // Waits one frame so the LoadingScreen scene is in place before the async load starts.
        yield return 0;
        
        m_asyncLoading = Application.LoadLevelAsync(lvlName);
        yield return m_asyncLoading;
        m_asyncLoading = null;

        // One extra frame passes after the load completes before Finish is flagged.
        yield return 0;

        m_loading = false;

        m_progress = 1.0f;
        m_state = State.Finish;
    }

    void Update()
    {
        switch (m_state)
        {
            case State.Start:
                m_progress += 0.01f;
                // The fake bar creeps up 0.01 per frame and stops at 0.89, after about 89 frames,
                // so it never looks complete until the real load ends.
                m_progress = Mathf.Clamp(m_progress, 0.0f, 0.89f);
                m_bar.SetProgress(m_progress);
                break;

            case State.Finish:
                m_state = State.Wait;
                m_progress = 1.0f;
                m_bar.SetProgress(m_progress);
                break;

            case State.Wait:
                m_progress += 0.01f;
                // Wait keeps counting past 1.0 without redrawing the bar; at 0.01 per frame it
                // passes 1.1 after roughly ten frames, and the singleton is then freed.
                if (m_progress > 1.1f)
                {
                    m_state = State.End;
                    SingletonGameObject<LoadingScreen>.FreeInstance();
                }
                break;
        }
    }

    void OnGUI()
    {
        GUI.depth = 1;

        if(m_state != State.Idle)
        {
            m_backTile.Draw(m_fullRect, m_tileRect);
            m_loadindLabel.Draw();
            m_bar.Draw();
        }
    }
}
