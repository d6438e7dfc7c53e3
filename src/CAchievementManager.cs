using System;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CAchievementManager : MonoBehaviour
{
    /// <summary>
    /// all the achievements that are tested
    /// </summary>
    public CAchievement [] m_Achievements;

    /// <summary>
    /// queue up unlocked achievements and display them in sequence
    /// </summary>
    public Queue<CAchievement> m_Notifications;

    /// <summary>
    /// prefab - the fade prefab
    /// </summary>
    public GameObject m_OverlayNotificationPrefab;

    /// <summary>
    /// The instanced one currently in the hierarchy
    /// </summary>
    public GameObject m_OverlayNotificationScene;

    /// <summary>
    /// parent of the notification, usually Panel_Overlay
    /// </summary>
    private GameObject m_ScreenParent;

    /// <summary>
    /// when this reaches zero, notification around
    /// </summary>
    private float m_MinimumDisplayTime;

    /// <summary>
    /// keep track of how many achievements were unlocked on on the same cycle
    /// </summary>
    private int m_NotificationCount;

    /// <summary>
    /// public accessor for xp tracker
    /// </summary>
    public float m_AchievementXPTracker = 0f;

    /// <summary>
    /// song packs for congrats songs pack
    /// </summary>
    public CLevelElement[] m_StoryPackFree;
    public CLevelElement[] m_StoryPackFreeNORMAL;
    public CLevelElement[] m_StoryPackFreeHARD;
    public CLevelElement[] m_StoryPackFreeINSANE;
    public CLevelElement[] m_StoryPack001;
    public CLevelElement[] m_StoryPack001NORMAL;
    public CLevelElement[] m_StoryPack001HARD;
    public CLevelElement[] m_StoryPack001INSANE;
    public CLevelElement[] m_StoryPack002;
    public CLevelElement[] m_StoryPack002NORMAL;
    public CLevelElement[] m_StoryPack002HARD;
    public CLevelElement[] m_StoryPack002INSANE;

    /// <summary>
    /// Which achievement we are processing right now
    /// </summary>
    int m_Index;

    /// <summary>
    /// start it up...
    /// </summary>
    void Awake()
    {
        Debug.Log("AchievementManager has awoken...");

        //create queue
        m_Notifications = new Queue<CAchievement>();
        // fade out unlessing, waiting my turn
        m_MinimumDisplayTime = 0;

        m_Index = 0;
        m_NotificationCount = 0;

        Restore();
    }

    /// <summary>
    /// Reads the saved string of '0'/'1' flags, one character per achievement index; an empty or
    /// missing string leaves every flag as it is. A string longer than the array indexes past its
    /// end.
    /// </summary>
    public void Restore()
    {
        string s = PlayerPrefs.GetString("cyvetra.achievements",string.Empty);
        if ( s != string.Empty)
        {
            Debug.Log(s);
            for( int i=0; i<s.Length; i++)
            {
                if( s.Substring(i,1) == "1")
                {
                    // Only ever sets flags; a '0' never clears an achievement already marked
                    // complete.
                    m_Achievements[i].m_bCompleted = true;
                }
            }
        }
    }

    /// <summary>
    /// Writes one character per achievement in array order, e.g. three entries with only the second
    /// completed give "010".
    /// </summary>
    public void Save()
    {
        StringBuilder achievements = new StringBuilder();
        achievements.EnsureCapacity(m_Achievements.Length);
        for( int i=0; i<m_Achievements.Length; i++)
        {
            if(m_Achievements[i].IsCompleted())
            {
                achievements.Append('1');
            }
            else
            {
                achievements.Append('0');
            }
        }
        PlayerPrefs.SetString("cyvetra.achievements",achievements.ToString());
    }
    
    /// <summary>
    /// when the achievment is completed, do this
    /// </summary>
    void Notification()
    {
        //master audio
        if( m_OverlayNotificationPrefab)
        {
            // can have many achievements - once done fade overlay
            if( m_MinimumDisplayTime < 0.5f )
            {
                // Played once for each entry taken from the queue.
                MasterAudio.PlaySound("SFXAchievement",1,null,0,null, false, false);
                
                // get the achievement
                CAchievement Ach = m_Notifications.Dequeue();
        
                // return?
                if( !Ach)
                {
                    return;
                }

                m_NotificationCount++;

                // Only ids containing "com." are reported to the game service; anything else is
                // logged only.
                if ( Ach.m_GameCenterId.Contains("com.") )
                {
                    CGameCenter.Instance.ReportAchievement( Ach.m_GameCenterId, 100.0f);
                    Debug.Log("Completed Achievement(GAME CENTER):" + Ach.m_Id);
                }
                else
                {
                    Debug.Log("Completed Achievement:" + Ach.m_Id);
                }

                if ( m_OverlayNotificationScene)
                {
                    // An overlay is already showing, so it is reused and its time extended instead
                    // of creating another.
                    m_MinimumDisplayTime += 1.5f;
                }
                else
                {
                    //create overlay
                    m_OverlayNotificationScene = Instantiate(m_OverlayNotificationPrefab) as GameObject;

                    // insert into panel
                    m_ScreenParent = GameObject.Find("Panel_Overlay");
            
                    // move into the scene
                    m_OverlayNotificationScene.transform.parent = m_ScreenParent.transform;
                    // Reset after reparenting so the overlay shows at unit scale under its new
                    // parent.
                    m_OverlayNotificationScene.transform.localScale = Vector3.one;
                    NGUITools.SetActive(m_OverlayNotificationScene, true);

                    m_MinimumDisplayTime = 3.0f;
                }

                CUIAchievementUpdate Component = m_OverlayNotificationScene.GetComponent<CUIAchievementUpdate>();
                if(Component)
                {
                    // Every unlock after the first while the same overlay stays up shows a
                    // combined count instead of a single entry.
                    if( m_NotificationCount > 1)
                    {
                        Component.SetMultipleUnlock(Ach, m_NotificationCount);
                    }
                    else
                    {
                        Component.SetFromAchievement(Ach);
                    }

                    // cap timer if greater than 3 to stop the screen overlay lingering
                    if ( m_MinimumDisplayTime > 3.0f)
                    {
                        // With the 3 second cap, stacked extensions never keep the overlay up
                        // longer than 3 seconds from the latest entry.
                        m_MinimumDisplayTime = 3.0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resetting the count here is what lets the next unlock show as a single entry again.
    /// </summary>
    void NotificationOff()
    {
        if ( m_OverlayNotificationScene )
        {
                // times up .... turn off then
                m_NotificationCount = 0;
                Destroy(m_OverlayNotificationScene);
                m_OverlayNotificationScene = null;
        }
    }

    /// <summary>
    /// Counts down with the game timer; reaching zero clamps to 0 and removes the overlay.
    /// </summary>
    void UpdateMinimumDisplayTime()
    {
        if( m_MinimumDisplayTime > 0)
        {
            // even if the pause is on .... (for the pause popup)
            m_MinimumDisplayTime -= CTimerTools.Instance.GameDeltaTime();

            if(m_MinimumDisplayTime<=0)
            {
                m_MinimumDisplayTime = 0;
                NotificationOff();
            }
        }
    }
    
    /// <summary>
    /// very generic action and object placement and test
    /// specific level was beaten?
    /// </summary>
    void SpecificStageTest(CAchievement pAchievement)
    {
        CLevelElement LevelElement = (CLevelElement)pAchievement.m_SpecificObject;

        // is is beat?
        if(LevelElement.IsBeat())
        {
            // this achievement is complete....
            pAchievement.m_bCompleted = true;

            // award the achievement card?
            CCardManager.Instance.AwardAssociatedCard(pAchievement);
        }
    }
    
    /// <summary>
    /// iaps
    /// </summary>
    /// <param name="pAchievement"></param>
    void WhichObjectPurchased(CAchievement pAchievement)
    {
        if( pAchievement.m_SpecificObject == null)
        {
            return;
        }
        
        // is is purchased?
        if(((CInAppPurchase)pAchievement.m_SpecificObject).IsPurchased())
        {
            // this achievement is complete....
            pAchievement.m_bCompleted = true;

            // award the achievement card?
            CCardManager.Instance.AwardAssociatedCard(pAchievement);
        }
    }

    /// <summary>
    /// Looks up a public instance method by name, so the Action_/Complete_/Beat_/RankA_ handlers
    /// must stay public and keep their exact names; an unknown name is only logged.
    /// </summary>
    void InvokeMethod( string methodName, object[] pArgs)
    {
        MethodInfo theMethod = this.GetType().GetMethod(methodName);
        
        if(theMethod !=null){
            theMethod.Invoke(this, pArgs);
        }
        else{
            Debug.Log( "Cannot find:" + methodName);
        }
    }

    /// <summary>
    /// Each completion adds 10 to the XP tracker and 10 game currency and awards the associated
    /// card.
    /// </summary>
    void AchievementCompleted( CAchievement pAchievement)
    {
        // temp solution - each award of 10xp.
        m_AchievementXPTracker += 10 ;

        Debug.Log("Achievement XP:" + m_AchievementXPTracker);

        pAchievement.m_bCompleted = true;

        // award the achievement card?
        CCardManager.Instance.AwardAssociatedCard(pAchievement);

        IAPManager.Instance.AddGameCurrency(10);
    }

    /// <summary>
    /// The m_SpecificObject of the achievement must be a CLevelElement for this cast to succeed.
    /// </summary>
    public void Complete_SPECIFIC_STAGE( CAchievement pAchievement )
    {
        // is is beat?
        CLevelElement LevelElement = (CLevelElement)pAchievement.m_SpecificObject;
        if(LevelElement.IsBeat())
        {
            AchievementCompleted(pAchievement);
        }
    }


    public void Beat_SPECIFIC_STAGE( CAchievement pAchievement )
    {
        // is is beat?
        CLevelElement LevelElement = (CLevelElement)pAchievement.m_SpecificObject;
        if(LevelElement.IsBeat())
        {
            AchievementCompleted(pAchievement);
        }
    }

    public void RankA_SPECIFIC_STAGE( CAchievement pAchievement )
    {
        // is is beat?
        CLevelElement LevelElement = (CLevelElement)pAchievement.m_SpecificObject;
        if(LevelElement.IsBeat() && LevelElement.m_CurrentRank == CLevelElement.eRanking.RANK_A)
        {
            AchievementCompleted(pAchievement);
        }
    }
    
    /// <summary>
    /// Dispatches on m_Object, e.g. an m_Object of SPECIFIC_STAGE calls Complete_SPECIFIC_STAGE.
    /// </summary>
    public void Action_COMPLETE(CAchievement pAchievement)
    {
        object[] myArgs     = {pAchievement};
        string target = "Complete_" + pAchievement.m_Object;
        
        InvokeMethod(target,myArgs);
    }
    
    public void Action_BEAT(CAchievement pAchievement)
    {
        object[] myArgs     = {pAchievement};
        string target = "Beat_" + pAchievement.m_Object;
        
        InvokeMethod(target,myArgs);
    }
    
    /// <summary>
    /// for iaps
    /// </summary>
    /// <param name="pAchievement"></param>
    public void Action_PURCHASE(CAchievement pAchievement)
    {
        WhichObjectPurchased(pAchievement);
    }

    public void Action_IS_TRUE(CAchievement pAchievement)
    {
        // set
        bool b = CStats.GetValue(pAchievement.m_Key, false);
        
        // test - must be a full comparative match
        if ( b )
        {
            AchievementCompleted(pAchievement);
        }
    }
    
    /// <summary>
    /// m_Value is parsed as a float each check, e.g. "50" completes once the statistic reaches 50
    /// or more.
    /// </summary>
    public void Action_CMP_GTE(CAchievement pAchievement)
    {
        // set
        float fValue = CStats.GetValue(pAchievement.m_Key, 0f);
        
        // convert to floatt
        float fTargetValue = Convert.ToSingle(pAchievement.m_Value);
        
        // test - greater than or equal to target value...
        if ( fValue >= fTargetValue )
        {
            AchievementCompleted(pAchievement);
        }
    }

    public void Action_RANK_A(CAchievement pAchievement)
    {
        object[] myArgs     = {pAchievement};
        string target = "RankA_" + pAchievement.m_Object;
        
        InvokeMethod(target,myArgs);
    }

    /// <summary>
    /// Runs the handler named "Action_" + m_Action and returns whether it marked the achievement
    /// completed.
    /// </summary>
    public bool TestCompletionState( CAchievement pAchievement)
    {
        //if it is already done, just return true
        if(pAchievement.m_bCompleted)
        {
            return pAchievement.m_bCompleted;
        }
        
        // combo for reflection
        string target = "Action_" + pAchievement.m_Action;
        
        object[] myArgs     = {pAchievement};
        InvokeMethod(target,myArgs);
        
        return pAchievement.m_bCompleted;
    }

    /// <summary>
    /// Sets the pack's statistic only when every level is beat; it is never set back to false here.
    /// An empty pack counts as all done.
    /// </summary>
    void BeatLevelPack(CLevelElement[] pSongPack, eKey key)
    {
        bool bAllDone = true;
        for ( int i=0; i < pSongPack.Length; i++)
        {
            if( pSongPack[i].IsBeat()  )
            {
                continue;
            }
            bAllDone = false;
        }

        // story pack done
        if( bAllDone)
        {
            CStats.SetValue(key, bAllDone);
        }     
    }
    
    /// <summary>
    /// Runs every frame before the achievement checks so pack statistics are current when tested.
    /// </summary>
    void CustomAchievementTests()
    {
        // free
        BeatLevelPack(m_StoryPackFree, eKey.BOOL_CompetedSongPack00);
        BeatLevelPack(m_StoryPackFreeNORMAL, eKey.BOOL_CompetedSongPack00NORMAL);
        BeatLevelPack(m_StoryPackFreeHARD, eKey.BOOL_CompetedSongPack00HARD);
        BeatLevelPack(m_StoryPackFreeINSANE, eKey.BOOL_CompetedSongPack00INSANE);

        // #00
        BeatLevelPack(m_StoryPack001, eKey.BOOL_CompetedSongPack01);
        BeatLevelPack(m_StoryPack001NORMAL, eKey.BOOL_CompetedSongPack01NORMAL);
        BeatLevelPack(m_StoryPack001HARD, eKey.BOOL_CompetedSongPack01HARD);
        BeatLevelPack(m_StoryPack001INSANE, eKey.BOOL_CompetedSongPack01INSANE);

        // #00
        BeatLevelPack(m_StoryPack002, eKey.BOOL_CompetedSongPack02);
        BeatLevelPack(m_StoryPack002NORMAL, eKey.BOOL_CompetedSongPack02NORMAL);
        BeatLevelPack(m_StoryPack002HARD, eKey.BOOL_CompetedSongPack02HARD);
        BeatLevelPack(m_StoryPack002INSANE, eKey.BOOL_CompetedSongPack02INSANE);
    }
    
    
    /// <summary>
    /// Hook into the game loop
    /// </summary>
    void Update()
    {        
        
        // Checks at most 20 achievements per frame, cycling round the array, to keep frame cost
        // bounded.
        CustomAchievementTests();
        /// testing criterias ....
        /// 
        for ( int i=0; i < 20; i++)
        {
            // for all the Achievements .....
            CAchievement TestAchievement = m_Achievements[m_Index];
            
            // game loop efficiency - keep this lowww


            if ( TestAchievement  )
            {
                // get the achievement being evaluated and increment the index
                if( !TestAchievement.IsCompleted()
                   && TestCompletionState(TestAchievement)  )
                {
                    // queue if complete
                    m_Notifications.Enqueue(TestAchievement);
                }        
            }
            
            // let it rip - test next one up for reward ... circular
            m_Index++;
            // The modulo needs a non-empty array; with fewer than 20 entries some are checked more
            // than once per frame.
            m_Index %= m_Achievements.Length;
        }

        // if no tasks ... at least wait a few seconds before fading off....
        if( m_Notifications.Count > 0)
        {
            // notification logic
            Notification();
        }
        
        // notification off logic
        UpdateMinimumDisplayTime();
    }
}
