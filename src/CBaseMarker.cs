using UnityEngine;


/// <summary>
/// Base for scrolling notes: tracks 0-3 run horizontally, tracks 4-7 vertically, and a negative
/// track is a spot note whose layout follows the track manager's mode.
/// </summary>
public class CBaseMarker : MonoBehaviour {
    // 0 - offscreen
    // 1 - time positioning
    // 2 - in the zone
    
    public int m_State = 0;
    public float m_Time = 0;
    public float m_TimeDelta = 0;
    public float m_TimeInTheZone = 0;
    public Vector3 m_StartPos = new Vector3(0.0f,0.0f,0.0f);
    public Vector3 m_EndPos = new Vector3(0.0f,0.0f,0.0f);      // this is the position that is defined as the zone
    public float m_TrackTime = 0f;
    public bool m_bIsInPlay = false;
    
    public CTrackSeqData m_ActiveTrack = null;  // track reference note lays on...
    
    public bool m_bInTheZone = false;
    public int m_Track = 0;     // which track the note is associated with, helps with shutting off the keystate
    
    // type of note, while hard to tell which track the note will appear on, this
    // will still be used as a lookup into the sprite array to assign the atlas id
    // .. getting our of the game display, time to time critical tap timing data and could be
    // released at the same time as done... quickly find to record.
    public CTrackSeqData.CNote.eNote m_Type;
    
    /// <summary>
    /// tapped?
    /// </summary>
    public bool m_bTapped = false;
        
    /// <summary>
    /// store the value
    /// </summary>
    /// <value>
    /// </value>
    public bool Tapped
    {
        get { 
            return m_bTapped; 
        }
        set { 
            m_bTapped = value;
        }
    }

    public enum eSwipeDir
    {
        JustTap = 0,

        Right,
        UpRight,
        Up,
        UpLeft,
        Left,
        DownLeft,
        Down,
        DownRight,
    };

    public eSwipeDir m_SwipeDir = eSwipeDir.JustTap;

    /// <summary>
    /// the label that shows the timing of the note in relation to the zone
    /// </summary>
    protected  UILabel m_Label = null;

    /// <param name="pActiveTrack"></param>
    public void SetActiveTrack(CTrackSeqData pActiveTrack)
    {
        m_ActiveTrack = pActiveTrack;
    }
    
    /// <summary>
    /// helper
    /// </summary>
    /// <param name="deltaTime"></param>
    public void SetLabelDeltaTime(float deltaTime)
    {
        if ( m_Label)
        {
            if ( GameManager.Instance.GetTrackManager().m_bShowTapTimers )
            {
                m_Label.enabled = true;
    
                // if its greater than zero (late region) show a plus sign for a visual cue
                if ( deltaTime >= 0f)
                {
                    // Positive delta is the late side, so the plus sign marks a late note and a
                    // negative value an early one.
                    m_Label.text = "+" +  deltaTime.ToString("N2");
                }
                else
                {
                    m_Label.text = deltaTime.ToString("N2");
                }
            }
            else
            {
                m_Label.enabled = false;
            }
        }
    }
    
    
    /// <summary>
    /// calculate the start and end positions off the start X,Y, based on whatever
    /// safe area is calculated in the manager
    /// </summary>
    public void StandardPositionInit()
    {
        /// +x is right, -x is left
        /// +y is up, -y is down
        if(m_Track>=0)
        {
            // Horizontal tracks start at the top reference and step down by the vertical spacing,
            // e.g. track 2 sits two spacings below track 0.
            switch(m_Track)
            {
                    // HORIZONTAL TRACKS
                case 0:
                case 1:
                case 2:
                case 3:
                    // get start and end positions
                    float fSpace = GameManager.Instance.GetTrackManager().m_HPosXFormRef[0].localPosition.y; // 0'th track
                    m_StartPos.x = -512;
                    m_StartPos.y = fSpace - (GameManager.Instance.GetTrackManager().m_TrackVerticalSpacing * m_Track);
                    
                    m_EndPos.x = 512;
                    m_EndPos.y = m_StartPos.y;
                    break;
                    
                    // VERTICAL TRACKS
                case 4:
                case 5:
                case 6:
                case 7:
                    // get start and end positions
                    float fSpaceVertical = GameManager.Instance.GetTrackManager().m_VPosXFormRef[0].localPosition.x; // 0'th track
                    m_StartPos.y = 512;
                    // Vertical tracks step right from the first vertical reference, indexed from
                    // zero, so track 5 is one spacing right of it.
                    m_StartPos.x = fSpaceVertical + (GameManager.Instance.GetTrackManager().m_TrackHorizontalSpacing * (m_Track-4));
            
                    // End position is not used to move the note; the per-frame positioning
                    // computes position from time.
                    m_EndPos.x = m_StartPos.x;
                    m_EndPos.y = -512;
                    break;
            }
        }
        else
        {
            // 8 is for the SPOT notes that represent the current track and alternate between h and v mode, default is HORIZONTAL
            if (GameManager.Instance.GetTrackManager().m_Mode == CTrackManager.eMode.HORIZONTAL )
            {
                // get start and end positions
                float fSpace = GameManager.Instance.GetTrackManager().m_HPosXFormRef[0].localPosition.y; // 0'th track
                m_StartPos.x = -512;
                m_StartPos.y = fSpace - (GameManager.Instance.GetTrackManager().m_TrackVerticalSpacing * 4);
                
                m_EndPos.x = 512;
                m_EndPos.y = m_StartPos.y;
            }
            else
            {
                float fSpaceVertical = GameManager.Instance.GetTrackManager().m_VPosXFormRef[0].localPosition.x; // 0'th track
                m_StartPos.y = 512;
                m_StartPos.x = fSpaceVertical;
        
                m_EndPos.x = m_StartPos.x;
                m_EndPos.y = -512;
                
            }
        }
        
        // setup the time to be at the correct position with the correct times...
        m_Time = 0;
        // Snaps the note to its start so it never shows at a stale position from earlier pool use.
        transform.localPosition = m_StartPos;
    }
}
