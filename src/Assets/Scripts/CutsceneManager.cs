/*
 * Loads numbered cutscene scenes additively and holds the Cutscene object handed to
 * RegisterCutscene, which the playback, pause, resume, recalculation and unload calls act on.
 * LoadScene records the cutscene number, and UnloadCutscene later uses that number to choose what
 * follows: number 0 reactivates the frontend, and other positive numbers except 5 load the game
 * unless the frontend is active. OnGameStart and OnShowPlayMenu decide whether a location's intro
 * cutscene plays before its first level.
 */
using System;
using UnityEngine;

public class CutsceneManager : Singleton<CutsceneManager>
{
    // Fields
    public bool m_isActive;
    private Cutscene m_curCutscene;
    /// <summary>
    /// -1 means no scene has been loaded yet; it matches neither follow-up branch in
    /// UnloadCutscene.
    /// </summary>
    private int m_curNum = -1;

    // Methods
    public void LoadScene(int n)
    {
        this.m_curNum = n;
        // The scene name is "cs_0" followed by the number, so n = 3 loads "cs_03" on top of the
        // current scene.
        Application.LoadLevelAdditive("cs_0" + n);
        this.m_isActive = true;
    }

    public void RegisterCutscene(Cutscene cutscene)
    {
        this.m_curCutscene = cutscene;
        SoundManager.Instance().RegisterSound(this.m_curCutscene.GetSource(), true);
    }

    public void UnloadCutscene(bool noNeed = false)
    {
        // A paused cutscene is left loaded, and a call while inactive does nothing.
        if (this.m_isActive && !this.m_curCutscene.IsPaused())
        {
            SoundManager.Instance().DeregisterSound(this.m_curCutscene.GetSource(), true);
            this.m_curCutscene = null;
            UnityEngine.Object.Destroy(GameObject.Find("Cutscene"));
            this.m_isActive = false;
            // OnShowPlayMenu passes true so that only the teardown runs, without loading the game
            // or the frontend.
            if (!noNeed)
            {
                if ((this.m_curNum > 0) && (this.m_curNum != 5))
                {
                    if (!FrontendManager.Instance().IsActive())
                    {
                        MainManager.Instance().LoadGame();
                    }
                }
                else if (this.m_curNum == 0)
                {
                    FrontendManager.Instance().SetActive(true, true);
                }
            }
        }
    }

    public void OnShowPlayMenu()
    {
        if (this.m_curNum != 5)
        {
            this.UnloadCutscene(true);
            int currentLocation = MainManager.Instance().GetCurrentLocation();
            // currentLocation * Consts.CountButtonsInFrontend is the level index checked for this
            // location, so location 2 checks level 2 × CountButtonsInFrontend. The cutscene loaded
            // has the location's number.
            if ((currentLocation > 0) && !Profile.Instance().Progress().IsLevelPlayed(currentLocation * Consts.CountButtonsInFrontend))
            {
                this.LoadScene(MainManager.Instance().GetCurrentLocation());
            }
        }
    }

    public void OnGameOver()
    {
        this.LoadScene(5);
    }

    public bool OnGameStart()
    {
        if (!MainManager.Instance().IsMiniGame())
        {
            int realLevel = MainManager.Instance().GetRealLevel();
            // Plays only for level 0 of a location above 0 whose real level has not been played.
            // Returning true tells the caller not to start the game itself.
            if (!Profile.Instance().Progress().IsLevelPlayed(realLevel) && (MainManager.Instance().GetCurrentLocation() > 0) && (MainManager.Instance().GetCurrentLevel() == 0))
            {
                this.PlayCutscene();
                return true;
            }
        }
        this.UnloadCutscene(false);
        return false;
    }

    public void PlayCutscene()
    {
        if (this.m_curCutscene != null)
        {
            if (GameManager.IsAlive())
            {
                // The game's music is deregistered and stopped so that only the cutscene's audio
                // is heard.
                SoundManager.Instance().DeregisterSound(GameManager.Instance().audio, true);
                GameManager.Instance().audio.Stop();
            }
            this.m_curCutscene.Play();
            FrontendManager.Instance().SetActive(false, true);
        }
    }

    public bool IsActive()
    {
        if (this.m_curCutscene == null)
        {
            return false;
        }
        // This reports the cutscene's own state, not m_isActive.
        return this.m_curCutscene.IsActive();
    }

    public void ReCalcCutscene()
    {
        if (this.m_curCutscene != null)
        {
            this.m_curCutscene.ReCalcCentralPoint();
        }
    }

    public void Pause()
    {
        if (this.m_curCutscene != null)
        {
            this.m_curCutscene.Pause();
        }
    }

    public void Resume()
    {
        if (this.m_curCutscene != null)
        {
            this.m_curCutscene.Resume();
        }
    }
}
