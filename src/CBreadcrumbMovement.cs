using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Trail note that grades its tap, links to the next node of the same link id and draws a curve to
/// it.
/// </summary>
public class CBreadcrumbMovement : CBaseMarker {
    // the time delta helps to calc
    private float m_DeltaWhenTapped = 0;

    private Vector3 m_ZoneScale = new Vector3(1.0f,1.0f,1.0f);
    private Vector3 m_TappedZoneScale = new Vector3(1.2f,1.2f,1.2f);
    private Vector3 m_NormalScale = new Vector3(1.0f,1.0f,1.0f);

    // Sprite to colorize
    // typically the first element is the one to colorize
    public UISprite [] m_Sprites;

    // bool flags for node connection
    public bool m_bIsHead = false;
    public bool m_bIsTail = false;
    public bool m_bIsLinked = false;

    public CBreadcrumbMovement m_LinkedNode = null;
    public int m_LinkId = 0;
    public float m_DeltaTime = 0;

    // visuals
    public UnityEngine.Color [] m_TrailColors;

    /// <summary>
    /// await tap how far off?
    /// new breadcrumb tap timer text
    /// </summary>
    void Start()
    {
        m_Label = GetComponentInChildren<UILabel>();
    }

    /// <summary>
    /// Takes the last unlinked in-play breadcrumb with this link id and marks it linked so no other
    /// node claims it; returns null if none.
    /// </summary>
    private CBreadcrumbMovement GetBreadcrumbNodeAhead()
    {
        CBreadcrumbMovement pResult = null;
        // get current id to look for
        int myId = m_LinkId;

        // loop thru all the notes
        List<CBaseMarker> nodes = GameManager.Instance.GetTrackManager().m_NoteMarkersInPlay;
        foreach (CBaseMarker note in nodes)
        {
            CBreadcrumbMovement node = note.GetComponent<CBreadcrumbMovement>();

            // it has a young turks
            if ( node == null )
            {
                continue;
            }

            // skip if already linked to something
            if ( node.m_bIsLinked )
            {
                continue;
            }

            // this one up in the link chain for this id (karate chop .... show em who's the boss)
            if ( node.m_LinkId != myId )
            {
                continue;
            }

            // found it, make it this one visible up ahead
            // An earlier match replaced by this one is unmarked, so another node can still claim it.
            if ( pResult != null )
            {
                pResult.m_bIsLinked = false;
            }
            pResult = node;
            pResult.m_bIsLinked = true;  // mark it as linked since this one will be setting it...
        }

        return pResult;  // dead breadcrumb
    }

    /// <summary>
    /// restart all state, set it active, setup its x and y start and end positions
    /// and call the push function to start the event
    /// </summary>
    public void RestartMarker(int trackPos, float time)
    {
        // some basic reset code....
        m_State = 0;
        m_TimeInTheZone = 0.0f;
        m_DeltaWhenTapped = 0.0f;
        Tapped = false;
        m_bIsInPlay = true;
        m_bInTheZone = false;
        m_TrackTime = time;
        m_Track = trackPos;

        // calc track pos and call this to set it positionally on its way to its destiny
        StandardPositionInit();

        // default to normal - updated by this breadcrumb looking ahead
        m_bIsHead = false;
        m_bIsTail = false;
        m_bIsLinked = false;
        m_CurvedLine.gameObject.SetActive(true);

        // set the pieces so that each node knows what to do - there is always a head, there is always a tail...
        // set the size of the sprite bigger for head and smaller for that ones in the middle

        // breadcrumb is the unit square, sized based on FormatType changes
        UISprite spriteRef = m_Sprites[0];
        if ( spriteRef )
        {
            switch(m_Type)
            {
                //SET THE SIZE OF THE SPRITE BASED ON THE TYPE
                case CTrackSeqData.CNote.eNote.BREADCRUMB:
                case CTrackSeqData.CNote.eNote.BREADCRUMB2:
                case CTrackSeqData.CNote.eNote.BREADCRUMB3:
                case CTrackSeqData.CNote.eNote.BREADCRUMB4:
                case CTrackSeqData.CNote.eNote.BREADCRUMB5:
                case CTrackSeqData.CNote.eNote.BREADCRUMB6:
                case CTrackSeqData.CNote.eNote.BREADCRUMB7:
                case CTrackSeqData.CNote.eNote.BREADCRUMB8:
                    spriteRef.width = 32;
                    spriteRef.height = 32;
                    // Middle nodes are small and link ahead; heads are large, hide their curve and
                    // link to nothing; tails are large and link ahead.
                    m_LinkedNode = GetBreadcrumbNodeAhead();
                    break;
                case CTrackSeqData.CNote.eNote.BREADCRUMB_HEAD:
                case CTrackSeqData.CNote.eNote.BREADCRUMB2_HEAD:
                case CTrackSeqData.CNote.eNote.BREADCRUMB3_HEAD:
                case CTrackSeqData.CNote.eNote.BREADCRUMB4_HEAD:
                case CTrackSeqData.CNote.eNote.BREADCRUMB5_HEAD:
                case CTrackSeqData.CNote.eNote.BREADCRUMB6_HEAD:
                case CTrackSeqData.CNote.eNote.BREADCRUMB7_HEAD:
                case CTrackSeqData.CNote.eNote.BREADCRUMB8_HEAD:
                    spriteRef.width = 64;
                    spriteRef.height = 64;
                    m_bIsHead = true;
                    m_CurvedLine.gameObject.SetActive(false);
                    m_LinkedNode = null;
                    break;
                case CTrackSeqData.CNote.eNote.BREADCRUMB_TAIL:
                case CTrackSeqData.CNote.eNote.BREADCRUMB2_TAIL:
                case CTrackSeqData.CNote.eNote.BREADCRUMB3_TAIL:
                case CTrackSeqData.CNote.eNote.BREADCRUMB4_TAIL:
                case CTrackSeqData.CNote.eNote.BREADCRUMB5_TAIL:
                case CTrackSeqData.CNote.eNote.BREADCRUMB6_TAIL:
                case CTrackSeqData.CNote.eNote.BREADCRUMB7_TAIL:
                case CTrackSeqData.CNote.eNote.BREADCRUMB8_TAIL:
                    spriteRef.width = 64;
                    spriteRef.height = 64;
                    m_bIsTail = true;
                    m_LinkedNode = GetBreadcrumbNodeAhead();
                    break;
            }
        }
    }

    private void SetSpriteColor( UISprite pSprite, Color color)
    {
        pSprite.color = color;
    }

    /// <summary>
    /// Control points are fractions of the vector to the linked node, e.g. an end of (100, 40)
    /// gives horizontal control points (75, 0) and (25, 0).
    /// </summary>
    public UnityEngine.Vector2 [] m_HorizontalSnakeCtrlPoints = new UnityEngine.Vector2[] {new Vector2( 0.75f, 0.0f), new Vector2( 0.25f, 0.0f)};
    public UnityEngine.Vector2 [] m_VerticalSnakeCtrlPoints = new UnityEngine.Vector2[] {new Vector2( 0.15f, 0.15f), new Vector2( 0f, 0.15f)};
    private Vector2 ctrl01 = new Vector2();
    private Vector2 ctrl02 = new Vector2();
    private void SetLineColor( UICurvedFilledLine pLine, Color color)
    {
        pLine.color = color;
        pLine.alpha = 0.5f;
    }

    // make it out of play right away
    // return to the pool right away
    private void DestroyMarker()
    {
        // dead marker
        m_bIsInPlay = false;
    }	
    
    private Color m_InZoneColor = new UnityEngine.Color(0,1,0,1);
    private Color m_OutZoneColor = new UnityEngine.Color(1,0,1,1);

    /// <summary>
    /// configure the line attachment from this peri node to its partner down the cirtcut
    /// </summary>
    private void ConnectToHeadNode()
    {
        // try for peri node 
        if ( m_LinkedNode == null )
        {
            return;
        }
        
        // get the local position of the other node and send it the local line to end at....
        Vector3 pos = transform.localPosition;
        Vector3 endPos = m_LinkedNode.transform.localPosition;
        
        // local end node...
        Vector2 end = endPos - pos;

        // start node was reset using cur track pos
        UICurvedFilledLine Line = m_CurvedLine;

        // node -> godfather (our peri node)
        // HOWEVER ... CONVERT THE END POSTION INTO ONE THAT IS REALITIVE JUST WITH PARENT FOR ORG OF THE LINE
        if( m_Track > 3 && m_Track < 8)
        {
            // update the new positions to do the S and not the stairs or any other type of pattern
            float x = end.x*m_VerticalSnakeCtrlPoints[0].x;
            float y = end.y*m_VerticalSnakeCtrlPoints[0].y;
            ctrl01.Set( x,  y);
            
            x = end.x*m_VerticalSnakeCtrlPoints[1].x;
            y = end.y*m_VerticalSnakeCtrlPoints[1].y;
            ctrl02.Set( x,  y);
            
            // flag the curve that this is a vertical curve and needs to be an S
            m_CurvedLine.m_bVerticalLink = true;
        }
        else
        {
            // update the new positions to do the S and not the stairs or any other type of pattern
            float x = end.x*m_HorizontalSnakeCtrlPoints[0].x;
            float y = end.y*m_HorizontalSnakeCtrlPoints[0].y;
            ctrl01.Set( x, y);
            
            x = end.x*m_HorizontalSnakeCtrlPoints[1].x;
            y = end.y*m_HorizontalSnakeCtrlPoints[1].y;
            ctrl02.Set( x, y);
            
            // flag the curve that this is a vertical curve and needs to be an S
            m_CurvedLine.m_bVerticalLink = false;
        }
        
        // set them now
        Line.mControlPoint01 = ctrl01;
        Line.mControlPoint02 = ctrl02;
        Line.mEndPoint =  end;
        
        // refresh it for debugging
        Line.MarkAsChanged();
    }

    /// <summary>
    /// Eases 10% toward the target scale each frame; destAlpha is not applied.
    /// </summary>
    private void PlayWithScaleAndAlpha( Vector3 scale, float destAlpha)
    {
        transform.localScale = Vector3.Lerp(transform.localScale,scale,0.1f);
    }

    // based on the time of the drum dependant on the mode, set teh delta float value
    private void RankTapTiming()
    {
        // set the data into the manager
        float fTapDeviation = Mathf.Abs(m_DeltaWhenTapped);
        string msg = "(MISS)";
        string timing = "(PERFECT)";

        // Negative delta is early (QUICK), positive late (SLOW), zero PERFECT; these only feed the
        // debug text.
        if ( m_DeltaWhenTapped < 0)
        {
            // quick tap
            timing = "(QUICK)";
        }
        else if ( m_DeltaWhenTapped > 0)
        {
            timing = "(SLOW)";
        }

        if ( Tapped )
        {
            switch(m_Type)
            {
            case CTrackSeqData.CNote.eNote.BREADCRUMB2:
            case CTrackSeqData.CNote.eNote.BREADCRUMB3:
            case CTrackSeqData.CNote.eNote.BREADCRUMB5:
            case CTrackSeqData.CNote.eNote.BREADCRUMB6:
            case CTrackSeqData.CNote.eNote.BREADCRUMB7:
            case CTrackSeqData.CNote.eNote.BREADCRUMB8:
            case CTrackSeqData.CNote.eNote.BREADCRUMB:
            case CTrackSeqData.CNote.eNote.BREADCRUMB4:
		        // A tapped middle-trail note always grades as GREAT, whatever its timing.
		        fTapDeviation = 0;
                break;

            default:
                break;

            }
        }

        // Bands are checked tightest first, so these thresholds are expected to rise from great to
        // good to bad.
        if ( fTapDeviation <= m_ActiveTrack.m_GreatSlopInSeconds )
        {
            GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.GREAT, false);
            CScoring.Instance.LastNoteRank(CScoring.eRank.BOOP,fTapDeviation);
            msg = "(GREAT)";
        }
        else if ( fTapDeviation <= m_ActiveTrack.m_GoodSlopInSeconds )
        {
            GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.GOOD, false);
            CScoring.Instance.LastNoteRank(CScoring.eRank.GOOD,fTapDeviation);
            msg = "(GOOD)";
        }
        else if ( fTapDeviation <= m_ActiveTrack.m_BadSlopInSeconds )
        {
            GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.POOR, false);
            CScoring.Instance.LastNoteRank(CScoring.eRank.OKAY,fTapDeviation);
            msg = "(POOR)";
        }
        else
        {
            GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.MISS, false);
            CScoring.Instance.LastNoteRank(CScoring.eRank.MISS,fTapDeviation);
        }
        
        // debug only... update the last deviation
        CStats.SetValue(eKey.DEBUG_LastTapRate, m_DeltaWhenTapped.ToString("N2")+msg+timing);
    }

    private void Missed()
    {
        if(GameManager.Instance.GetState() == GameManager.eGameState.GAMEPLAY && m_bIsInPlay)
        {
            // check if the button was ever tapped
            // if not , follow game logic to see if it was close enough
            if( !Tapped )
            {
                // 100 seconds exceeds any tolerance band, so an untapped note always grades as a
                // miss.
                m_DeltaWhenTapped = 100;	// don't let the deviation be calculated ... force the miss
                RankTapTiming();	// give the miss points
                GameManager.Instance.MissedNote();
            }
            
            // return/kill for all screen exits
            // make it inactive and set it back to the pool
            DestroyMarker();
        }
    }
    
    private void WasNoteTapped()
    {
        if( Tapped )
        {
            m_DeltaWhenTapped = GameManager.Instance.GetTrackManager().GetTimeDelta(m_TrackTime);
                
            // kill it in a sec.....
            StartCoroutine("TappedAndDie");
            
            // State 1 stops further tap checks so the note is graded only once.
            m_State = 1;
        }
    }
    
    // scale then kill it...
    private void NoteIsTapped( )
    {
        // shrink and turn off....s
        PlayWithScaleAndAlpha(m_TappedZoneScale, 0);
    }
    
    IEnumerator TappedAndDie()
    {
        // make it green baby...
        // handle counts, score, etc.and stuff for juice
        RankTapTiming();
        GameManager.Instance.GotNote();
        
        yield return new WaitForSeconds(0.1f);
    }
    
    public UICurvedFilledLine m_CurvedLine = null;

    /// <summary>
    /// do the time based positioning....
    /// </summary>
    void TimePositionNote()
    {
        // switch depending on state...
        switch(m_Track)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            // Any track outside 4-7, including spot notes, moves horizontally.
            default:
                HorizontalPositioning();
                break;

            case 4:
            case 5:
            case 6:
            case 7:
                VerticalPositioning();
                break;
        }
    }
    
    // set up the time based position for horizontal mode
    // TimePhysics calcs
    void HorizontalPositioning()
    {
        float alpha = 1;
        Vector3 zoneScale;
        
        // time position the note
        Vector3 pos = transform.localPosition;
        GameManager.Instance.GetTrackManager().CalculateHNoteScreenPosition(m_TrackTime, ref pos);
        
        // clamp the movement to the 0,0 area on the y axis and send it along the x axis
        pos.y = Mathf.CeilToInt(m_StartPos.y);
        pos.z = Mathf.CeilToInt(m_StartPos.z);
        
        if(GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS )
        {
            CDesignerMarker Mark = gameObject.GetComponent<CDesignerMarker>();
            if(Mark)
            {
                // attach its offsets
                pos += Mark.m_Offset;
            }
        }
        transform.localPosition = pos;  // move into position
    
        // mirror the time offset from zero on the label back to the player
        // calc the time delta for visual debug juice
        float fHTimeDelta = GameManager.Instance.GetTrackManager().GetTimeDelta(m_TrackTime);
        
        // set the label and turn it on/off as needed
        // set the label and turn it on/off as needed
        if ( m_Label)
        {
            // if its greater than zero (late region) show a plus sign for a visual cue
            if ( fHTimeDelta >= 0f)
            {
                m_Label.text = "+" +  fHTimeDelta.ToString("N2");
            }
            else
            {
                m_Label.text = fHTimeDelta.ToString("N2");
            }
        }

        // set this flag if its within range
        float fSloppySeconds = m_ActiveTrack.m_SloppySeconds;
        // Inside the tolerance the note keeps its present color and is flagged in the zone;
        // outside it is recolored.
        if ( Mathf.Abs(fHTimeDelta) <= fSloppySeconds) // larger than soem visual value...
        {
            m_bInTheZone = true;
            zoneScale = m_ZoneScale;
        }
        else
        {
            Colorize();
            m_bInTheZone = false;
            zoneScale = m_NormalScale;
        }
        
        PlayWithScaleAndAlpha(zoneScale,alpha);
        ConnectToHeadNode(); 
        ExitScreenRightTest();
    }

    // get the device state of the track to determine which layout to use
    void Colorize()
    {
        // if in demo mode only this one will work, otherwise all counters run
        // off a node head on the primary track.
        if ( GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS )
        {
            // Low two bits of the link id pick one of the first four trail colors, e.g. link id 6
            // gives color 2.
            int colorIndex = m_LinkId & 0x03;
            // colorize it sons....
            SetSpriteColor(m_Sprites[0],m_TrailColors[colorIndex]);
            SetLineColor(m_CurvedLine,m_TrailColors[colorIndex]);
        }
        else
        {
            // Outside the designer mode every trail uses color 4, so at least five trail colors
            // are needed.
            SetSpriteColor(m_Sprites[0],m_TrailColors[4]);
            SetLineColor(m_CurvedLine,m_TrailColors[4]);
        }
        
    }
    
    // set up the time based position for horizontal mode
    void VerticalPositioning()
    {
        float alpha = 1;
        Vector3 zoneScale;
        
        // time position the note
        Vector3 pos = transform.localPosition;
        GameManager.Instance.GetTrackManager().CalculateVNoteScreenPosition(m_TrackTime, ref pos);
        
        // clamp the movement along x and pass it downward
        pos.x = Mathf.CeilToInt(m_StartPos.x);
        pos.z = Mathf.CeilToInt(m_StartPos.z);
        
        if(GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS )
        {
            CDesignerMarker Mark = gameObject.GetComponent<CDesignerMarker>();
            if(Mark)
            {
                // attach its offsets
                pos += Mark.m_Offset;
            }
        }
        transform.localPosition = pos;  // move into position
    
        // mirror the time offset from zero on the label back to the player
        // calc the time delta for visual debug juice
        m_DeltaTime = GameManager.Instance.GetTrackManager().GetTimeDelta(m_TrackTime);
        SetLabelDeltaTime(m_DeltaTime);
        
        // set this flag if its within range
        float fSloppySeconds = m_ActiveTrack.m_SloppySeconds;
        if ( Mathf.Abs(m_DeltaTime) <= fSloppySeconds) // larger than some visual value...
        {
            m_bInTheZone = true;
            zoneScale = m_ZoneScale;
        }
        else
        {
            Colorize();
            m_bInTheZone = false;
            zoneScale = m_NormalScale;
        }
        
        PlayWithScaleAndAlpha(zoneScale,alpha);
        ConnectToHeadNode(); 
        ExitScreenBottomTest();
    }

    private void ExitScreenRightTest()
    {
        // six speed... but that is all we have time to do at this level of testing
        // test for kill zone
        if(transform.localPosition.x > GameManager.Instance.GetTrackManager().m_KillZonePositionX)
        {
            Missed();
        }
    }

    private void ExitScreenBottomTest()
    {
        // test for kill zone
        if(transform.localPosition.y < GameManager.Instance.GetTrackManager().m_KillZonePositionY)
        {
            Missed();
        }
    }
    
    // Update is called once per frame
    void Update () {
        // nothing moves while paused
        if ( GameManager.Instance.IsPaused() )
        {
            return;
        }

        // no track to ride on ... out of play
        if ( m_ActiveTrack == null )
        {
            // Without a track it has no tolerances to grade against, so it leaves play.
            DestroyMarker();
            return;
        }

        // state
        /// 0 - nothing
        switch(m_State)
        {
            case 0:
                // position it along the timeline and watch for marker timeout (if missed)
                TimePositionNote();
                // Checked after positioning so a tap in the same frame is graded and moves on to
                // state 1.
                WasNoteTapped();    // keep checking for a tap ... so that a quick tap doesn't pop this state
                break;
            
            // scale it with a death matrix
            case 1:
                TimePositionNote();
                NoteIsTapped();
                break;
        }
    }
}
