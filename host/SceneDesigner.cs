// The level designer screen: brushes, event buttons, the event line popup, BPM input and label,
// and the scrub timeline; the HUD sets it swaps with the gameplay screens.
using UnityEngine;

public partial class Scene
{
	GameObject m_ScreenDesigner;

	/// <summary>
	/// Reads m_Stages, the CTrackManager on m_TrackRoot, the CHudStatic on m_Hud and the menu
	/// screen fields, so the assets, track, HUD and menus must be built before this runs. It then
	/// tells the HUD which screens designer mode and gameplay mode turn on and off.
	/// </summary>
	void BuildDesigner()
	{
		GameObject screen = m_ScreenDesigner = Screen("SCREEN_Designer", m_UI);
		Label("Label_DesignerTitle", screen, "LEVEL DESIGNER");

		// The brush readout and the brushes (keys 0-4, keypad, A, B, . [ ] pick them too)
		GameObject display = Obj("BrushDisplay", screen);
		CDesignerBrushDisplay brushDisplay = Add<CDesignerBrushDisplay>(display);
		// The readout starts at "BLUE", and the brush selectors update it.
		brushDisplay.m_Label = Label("Label_Brush", display, "BLUE");
		brushDisplay.m_Sprite = Add<UISprite>(Obj("Sprite_Brush", display));
		foreach (CTrackSeqData.CNote.eNote note in new[]
		{
			CTrackSeqData.CNote.eNote.NONE, CTrackSeqData.CNote.eNote.RED, CTrackSeqData.CNote.eNote.GREEN,
			CTrackSeqData.CNote.eNote.BLUE, CTrackSeqData.CNote.eNote.YELLOW, CTrackSeqData.CNote.eNote.TAPZONE,
			CTrackSeqData.CNote.eNote.SWIPE000, CTrackSeqData.CNote.eNote.SWIPE045, CTrackSeqData.CNote.eNote.SWIPE090,
			CTrackSeqData.CNote.eNote.SWIPE135, CTrackSeqData.CNote.eNote.SWIPE180, CTrackSeqData.CNote.eNote.SWIPE225,
			CTrackSeqData.CNote.eNote.SWIPE270, CTrackSeqData.CNote.eNote.SWIPE315,
			CTrackSeqData.CNote.eNote.SUSTAIN01, CTrackSeqData.CNote.eNote.SUSTAIN02,
			CTrackSeqData.CNote.eNote.BREADCRUMB_HEAD, CTrackSeqData.CNote.eNote.BREADCRUMB, CTrackSeqData.CNote.eNote.BREADCRUMB_TAIL,
		})
		{
			// One selector for each note type, named after the enum value, as in "Brush_SWIPE045".
			GameObject go = Obj("Brush_" + note, screen);
			UISprite sprite = Add<UISprite>(go);
			// The collider makes the brush clickable.
			Add<BoxCollider>(go);
			CDesignerBrushSelect brush = Add<CDesignerBrushSelect>(go);
			brush.m_BrushDisplay = brushDisplay;
			brush.m_PaintNoteType = note;
			brush.m_Description = note.ToString();
			brush.m_Sprite = sprite;
		}

		// Designer events
		DesignerButton("Button_EditMode", screen, "H/V", CGameEvents.eType.DESIGNER_EDIT_MODE_TOGGLE);
		DesignerButton("Button_ResetTrack", screen, "RESET TRACK", CGameEvents.eType.DESIGNER_RESET_TRACK);
		DesignerButton("Button_RestartSong", screen, "RESTART SONG", CGameEvents.eType.DESIGNER_RESTART_SONG);
		DesignerButton("Button_TestPlay", screen, "QUICK PLAY", CGameEvents.eType.DESIGNER_QUICK_PLAY);
		DesignerButton("Button_SaveFile", screen, "SAVE", CGameEvents.eType.DESIGNER_SAVE_FILE);
		DesignerButton("Button_LoadFile", screen, "LOAD", CGameEvents.eType.DESIGNER_LOAD_FILE);
		DesignerButton("Button_ExitDesigner", screen, "EXIT", CGameEvents.eType.DESIGNER_EXIT);
		DesignerButton("Button_LoadLevel", screen, "LOAD LEVEL", CGameEvents.eType.DESIGNER_LOAD_LEVEL);
		// One button per stage, each loading that stage's EASY level (index 0).
		for (int s = 0; s < m_Stages.Length; s++)
		{
			GameObject pick = Button("Button_Level" + (s + 1), screen, m_Stages[s][0].m_StageName);
			Add<CSetupLevel>(pick).m_pLevelToLoad = m_Stages[s][0];
		}

		// The event line shown in the event column
		UIPopupList lines = Add<UIPopupList>(Obj("Popup_EventLine", screen));
		// The popup items run from EventTrack01 to EventTrack08.
		for (int i = 1; i <= 8; i++)
		{
			lines.items.Add("EventTrack0" + i);
		}
		EventDelegate.Add(lines.onChange, () => GameManager.Instance.SelectEventTrack());

		// BPM: typed in, and shown
		CTrackManager track = m_TrackRoot.GetComponent<CTrackManager>();
		UIInput bpm = Add<UIInput>(Obj("Input_BPM", screen));
		// The BPM typed into the field is sent to the track manager when the input is submitted.
		EventDelegate.Add(bpm.onSubmit, track.SetBPM);
		UILabel bpmLabel = Label("Label_BPM", screen, "");
		Add<CGetBPM>(bpmLabel.gameObject).m_UILabel = bpmLabel;

		// The timeline: drag to scrub, double-click to pause or play
		GameObject timeline = Obj("Slider_Timeline", screen);
		// The sprite is given a width of 1000.
		Add<UISprite>(timeline).width = 1000;
		Add<BoxCollider>(timeline);
		UISlider slider = Add<UISlider>(timeline);
		CTimelineSlider timelineSlider = Add<CTimelineSlider>(timeline);
		timelineSlider.m_UISlider = slider;
		// The slider is bound to the DESIGNER_TrackSlider stat and set to follow game time.
		timelineSlider.m_CurrentStatName = eKey.DESIGNER_TrackSlider;
		timelineSlider.m_bTrackGameTime = true;
		Add<CScrubTimeline>(timeline).m_Timeline = timelineSlider;
		StatLabel("Label_Clock", screen, eKey.ClockDisplay, eSTAT_TYPES.STRING, "TIME ");

		CHudStatic hud = m_Hud.GetComponent<CHudStatic>();
		hud.m_DesignerScreen = screen;
		hud.m_DesignerModeScreensOn = new[] { screen };
		// Designer mode hides the HUD and every menu, pause, fail and level-end screen.
		hud.m_DesignerModeScreensOff = new[] { m_ScreenHud, m_ScreenMain, m_MenuHeader, m_ScreenStageSelect, m_ScreenOptions, m_ScreenPause, m_ScreenFail, m_ScreenLevelEnd };
		hud.m_GamePlayModeScreensOn = new[] { m_ScreenHud };
		// Switching back to gameplay hides only the designer screen.
		hud.m_GamePlayModeScreensOff = new[] { screen };
	}

	static void DesignerButton(string name, GameObject parent, string text, CGameEvents.eType type)
	{
		// Builds a labelled button and attaches a game event of the given type to it.
		GameEvent(Button(name, parent, text), type);
	}
}
