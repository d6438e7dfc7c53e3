/*
 * Shows end-of-level results. Enabling the screen starts PlayerLevelAnim, which waits 0.1 s, picks
 * the failed or completed animator trigger plus matching music and voice clips from the played
 * level's rank, and fades both clips to full volume. Disabling the screen stops those clips
 * through the handles kept in two fields. Update rewrites every label each frame from
 * GameManager's current level, so values changed after the screen opens still show. Button
 * handlers open the stage leaderboard or restart the level.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CResultsScreen : MonoBehaviour
{
    public Animator m_pAnimator = null;
    public UILabel m_SongTitle = null;
    public UILabel m_DifficultyLabel = null;
    public UILabel m_BoopLabel = null;
    public UILabel m_CoolLabel = null;
    public UILabel m_OkayLabel = null;
    public UILabel m_MissesLabel = null;
    public UILabel m_AccuracyLabel = null;
    public UILabel m_BestCombo = null;
    public UILabel m_ScoreResult = null;
    public UILabel m_RecordScoreHeading = null;
    public UILabel m_RecordScore = null;
    public GameObject m_PlayerPrefab = null;

    /// <summary>
    /// Handles returned by MasterAudio.PlaySound, kept so StopMusic can stop the music and
    /// voice-over clips started in PlayerLevelAnim.
    /// </summary>
    private PlaySoundResult m_pAudioResult = null;
    private PlaySoundResult m_pVOAudioResult = null;

    private void OnEnable()
    {
        StartCoroutine("PlayerLevelAnim");
    }

    private void OnDisable()
    {
        StopMusic();
    }

    /// <summary>
    /// Each handle and its ActingVariation are checked before Stop, so disabling the screen before
    /// the clips start, or when PlaySound returned null, does nothing.
    /// </summary>
    void StopMusic()
    {
        if (m_pAudioResult != null)
        {
            if (m_pAudioResult.ActingVariation != null)
            {
                m_pAudioResult.ActingVariation.Stop();
            }
        }

        if (m_pVOAudioResult != null)
        {
            if (m_pVOAudioResult.ActingVariation != null)
            {
                m_pVOAudioResult.ActingVariation.Stop();
            }
        }
    }

    IEnumerator PlayerLevelAnim()
    {
        yield return new WaitForSeconds(.1f);

        Debug.Log("RANK->" + GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank);
        // Only RANK_FAILED takes the losing branch; every other rank counts as a completed level.
        if (GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank == CLevelElement.eRanking.RANK_FAILED)
        {
            Debug.Log("AnimTrigger->LevelFailed");
            m_pAnimator.SetTrigger("LevelFailed");
            m_pAudioResult = MasterAudio.PlaySound("songFailureResults");
            m_pVOAudioResult = MasterAudio.PlaySound("VOResultsBettyLosing");
        }
        else
        {
            Debug.Log("AnimTrigger->LevelComplete");
            m_pAnimator.SetTrigger("LevelComplete");
            m_pAudioResult = MasterAudio.PlaySound("songSuccessResults");
            m_pVOAudioResult = MasterAudio.PlaySound("VOResultsBettyWinning");
        }

        if (m_pAudioResult != null)
        {
            m_pAudioResult.ActingVariation.FadeToVolume(1.0F, 0.5F);
        }
        if (m_pVOAudioResult != null)
        {
            m_pVOAudioResult.ActingVariation.FadeToVolume(1.0F, 0.5F);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Null labels are skipped, so label fields left unassigned are allowed.
    /// </summary>
    void SetLabelString(UILabel pLabel, string val)
    {
        if (pLabel != null)
        {
            pLabel.text = val;
        }
    }

    void SetLabelInt(UILabel pLabel, int val)
    {
        if (pLabel != null)
        {
            pLabel.text = val.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        SetLabelInt(m_ScoreResult, GameManager.Instance.m_LevelBeingPlayed.m_CurrentScore);

        if (GameManager.Instance.m_LevelBeingPlayed.m_bIsNewRecordScore)
        {
            SetLabelString(m_RecordScoreHeading, "NEW RECORD");
        }
        else
        {
            SetLabelString(m_RecordScoreHeading, "HIGH SCORE");
        }

        SetLabelInt(m_RecordScore, GameManager.Instance.m_LevelBeingPlayed.GetBestScore());
        SetLabelString(m_SongTitle, GameManager.Instance.m_LevelBeingPlayed.m_StageName + " : " + GameManager.Instance.m_LevelBeingPlayed.m_Description);

        SetLabelInt(m_BoopLabel, GameManager.Instance.m_LevelBeingPlayed.m_BoopCount);
        SetLabelInt(m_CoolLabel, GameManager.Instance.m_LevelBeingPlayed.m_CoolCount);
        SetLabelInt(m_OkayLabel, GameManager.Instance.m_LevelBeingPlayed.m_OkayCount);
        SetLabelInt(m_MissesLabel, GameManager.Instance.m_LevelBeingPlayed.m_MissCount);
        SetLabelString(m_DifficultyLabel,GameManager.Instance.m_LevelBeingPlayed.m_Difficulty.ToString());

        // The percent format multiplies by 100 and keeps one decimal: an accuracy rate of 0.8734
        // shows as 87.3%.
        string percent = string.Format("{0:0.0%}", GameManager.Instance.m_LevelBeingPlayed.m_SongAccuracyRate);
        SetLabelString(m_AccuracyLabel, percent);
        SetLabelInt(m_BestCombo, GameManager.Instance.m_LevelBeingPlayed.m_BestCombo);
    }



    /// <summary>
    /// Clears GameManager's new-content flag after playing the unlock sound, so repeated calls play
    /// it only once until the flag is set again.
    /// </summary>
    public void PlaySfxIfNewContent()
    {
        if (GameManager.Instance.m_bNewContent)
        {
            MasterAudio.PlaySound("SFXLevelUnlock");
            GameManager.Instance.m_bNewContent = false;
        }
    }

    public void GameCenter()
    {
        GameManager.Instance.ShowStageLeaderboard();
    }

    public void RetryLevel()
    {
        // Zeroing the UIWidget alpha hides this screen at once, before the retry event fires and
        // the HUD scene loads.
        UIWidget widget = this.gameObject.GetComponent<UIWidget>();

        if (widget)
        {
            widget.alpha = 0;
        }

        GameManager.Instance.FireGameEvent(CGameEvents.eType.LEVEL_RETRY, "-undefined-");
        MenuManager.Instance.NavigateToSceneAndPanel("MenusInGameScreenOnly", "SCREEN_HUDStatic");
    }
}
