using System;

using UnityEngine;

/// <summary>
/// Saved state is only m_bCompleted, stored by its index in the manager's array, so reordering that
/// array shifts which achievements load as completed.
/// </summary>
[Serializable]
public class CAchievement : ScriptableObject
{
    public int m_Id = 0;

    public enum eDifficulty
    {
        ANY = 0,
        EASY,
        NORMAL,
        HARD,
        INSANE,
    };

    public string m_ShortName;
    public string m_Description;
    public string m_Action;
    public string m_Object;
    public string m_Value;
    public UnityEngine.Object m_SpecificObject = null;
    /// <summary>
    /// ANY is zero, so an asset that never sets this reads as ANY.
    /// </summary>
    public eDifficulty m_Difficulty = eDifficulty.ANY;
    public eKey m_Key;/// the key statistic to monitor - used for generic tests
    /// for the game center achievements
    public string m_GameCenterId;

        /// <summary>
        /// state of the achievement ... has it been completed?
        /// </summary>
    public bool m_bCompleted = false;

    public CAchievement()
    {
    }

    /// <summary>
    /// accessor
    /// </summary>
    /// <returns></returns>
    public bool IsCompleted()
    {
        return m_bCompleted;
    }
}
