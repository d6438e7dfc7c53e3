using UnityEngine;

/// <summary>
/// Fills the overlay text for one or several unlocked achievements and clears the manager's
/// reference when the overlay turns off.
/// </summary>
public class CUIAchievementUpdate : MonoBehaviour {
    
    public UILabel m_DisplayName;
    public UILabel m_DisplayDescription;
    public UISprite m_DisplayIcon;
    
    public void SetFromAchievement(CAchievement pAchievement)
    {
        if(m_DisplayName)        
        {
            m_DisplayName.text = pAchievement.m_ShortName;
        }
        
        if(m_DisplayDescription)        
        {
            m_DisplayDescription.text = pAchievement.m_Description;
        }
    }
    
    /// <summary>
    /// if more than 1 is unlocked when checked
    /// </summary>
    /// <param name="pAchievement"></param>
    public void SetMultipleUnlock(CAchievement pAchievement, int counter)
    {
        if(m_DisplayName)        
        {
            m_DisplayName.text = pAchievement.m_ShortName;
        }
        
        if(m_DisplayDescription)        
        {
            // Counter is the number of unlocks shown in the current overlay, e.g. "Unlocked 3
            // Cards".
            m_DisplayDescription.text = "Unlocked " + counter + " Cards";
        }
    }

    /// <summary>
    /// ensure that we set active to false when done
    /// turn off and delete
    /// </summary>
    void OnDisable()
    {
        
        // Clearing the manager's reference makes the next unlock create a fresh overlay rather
        // than use this one.
        CAchievementManager AchMgr = GameManager.Instance.GetComponent<CAchievementManager>();
        
        if(AchMgr)
        {
            AchMgr.m_OverlayNotificationScene = null;
        }
        
        // isntanced in game scene, destroy it after it turns off
        Destroy(this.gameObject);
    }
}
