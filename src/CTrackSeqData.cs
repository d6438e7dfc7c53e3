using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// The track of one song, on the sequence prefab that CTrackManager instantiates: the MasterAudio
/// group to play, the lead-in, the beat rate, the timing windows and a grid of rows, one row per
/// beat. A row holds a note for each of the 8 lanes (0-3 horizontal, 4-7 vertical) and an event
/// for each of the 8 event lines. CTrackManager advances m_Time; row r is raised (NotesToPlay)
/// when m_Time reaches r / bps, so its notes reach the tap zone, and its events fire, m_LeadIn
/// seconds later. The grid is read from and written to the JSON track file named by m_Filename.
/// </summary>
public class CTrackSeqData : MonoBehaviour
{
	// Lanes of notes a row, and also lines of events a row
	public const int NUM_LANES = 8;

	public enum eEventType
	{
		Heart,
		MusicNote,
		Sticker,
		Particles,
	}

	/// <summary>
	/// One cell of a note lane. Empty cells are NONE objects, so the designer can paint them.
	/// </summary>
	[System.Serializable]
	public class CNote
	{
		/// <summary>
		/// NONE must stay 0: markers that are not breadcrumbs keep the default m_Type.
		/// BREADCRUMB to BREADCRUMB4 are horizontal trails and BREADCRUMB5 to BREADCRUMB8 vertical
		/// ones; the number picks the trail's link id.
		/// </summary>
		public enum eNote
		{
			NONE = 0,
			GREEN, RED, YELLOW, BLUE,
			TAPZONE,
			SWIPE000, SWIPE045, SWIPE090, SWIPE135, SWIPE180, SWIPE225, SWIPE270, SWIPE315,
			SUSTAIN01, SUSTAIN02,
			BREADCRUMB_HEAD, BREADCRUMB, BREADCRUMB_TAIL,
			BREADCRUMB2_HEAD, BREADCRUMB2, BREADCRUMB2_TAIL,
			BREADCRUMB3_HEAD, BREADCRUMB3, BREADCRUMB3_TAIL,
			BREADCRUMB4_HEAD, BREADCRUMB4, BREADCRUMB4_TAIL,
			BREADCRUMB5_HEAD, BREADCRUMB5, BREADCRUMB5_TAIL,
			BREADCRUMB6_HEAD, BREADCRUMB6, BREADCRUMB6_TAIL,
			BREADCRUMB7_HEAD, BREADCRUMB7, BREADCRUMB7_TAIL,
			BREADCRUMB8_HEAD, BREADCRUMB8, BREADCRUMB8_TAIL,
		}

		public eNote m_Note = eNote.NONE;
	}

	/// <summary>
	/// One cell of an event line. The eEvent names are the texts of the designer's event popup.
	/// </summary>
	[System.Serializable]
	public class CEvent
	{
		public enum eEvent
		{
			NONE = 0,
			HEART,
			COIN,
			NOTE,
			ANIM_ENV,
			ANIM_BETTY,
			ANIM_BIMBO,
			ANIM_OLDMAN,
			PARTICLES,
			GAME,
			TUTORIAL,
		}

		public eEvent	m_Event = eEvent.NONE;
		// Position, particle, animation trigger, game command or tutorial page, by event kind
		public string	m_Arg01 = "";
		// The track time the event fires at; CTrackManager sets it when the row is raised
		public float	m_Time;

		/// <summary>
		/// Sets m_Event from a popup text; text that names no event gives NONE.
		/// </summary>
		public void EventNameToEnum(string eventName)
		{
			m_Event = eEvent.NONE;
			foreach (eEvent e in Enum.GetValues(typeof(eEvent)))
			{
				if (e.ToString() == eventName)
				{
					m_Event = e;
				}
			}
		}
	}

	// The track file: absolute, or relative to the data folder (the parent of StreamingAssets)
	public string		m_Filename				= "";
	// MasterAudio sound group of the song
	public string		m_SongName				= "";
	// Seconds a note takes from the moment its row is raised to the tap zone
	public float		m_LeadIn				= 2.0f;
	public float		m_SongDuration			= 20.0f;

	// Timing windows in seconds, tightest first; a note is in the zone within m_SloppySeconds
	public float		m_GreatSlopInSeconds	= 0.05f;
	public float		m_GoodSlopInSeconds		= 0.10f;
	public float		m_BadSlopInSeconds		= 0.15f;
	public float		m_SloppySeconds			= 0.20f;

	// The number of notes on the track, so the longest combo possible
	public int			m_MaxCombo				= 0;

	// Set when m_Time reaches another row, or by Dirty(); CTrackManager clears it once it has
	// made the row's markers
	public bool			NotesToPlay				= false;

	// [lane][row]: every cell holds a CNote, NONE where the lane is empty
	public CNote[][]	m_TrackData				= new CNote[NUM_LANES][];
	// [line][row]: every cell holds a CEvent, NONE where the line is empty
	private CEvent[][]	m_EventData				= new CEvent[NUM_LANES][];

	private float		m_BeatsPerSecond		= 2.0f;
	private float		m_TrackTime				= 0.0f;
	// The row m_Time is in; -1 before the first row is reached
	private int			m_Row					= -1;

	/// <summary>
	/// The track clock in seconds. Moving it into another row (either way, as scrubbing does)
	/// makes that row the current one and raises NotesToPlay.
	/// </summary>
	public float m_Time
	{
		get { return m_TrackTime; }
		set
		{
			m_TrackTime = value;
			int row = RowAt(value);
			if (row != m_Row)
			{
				m_Row = row;
				NotesToPlay = true;
			}
		}
	}

	/// <summary>
	/// The instance loads its own copy of the file, so it never shares cells with the prefab.
	/// </summary>
	void Awake()
	{
		if (string.IsNullOrEmpty(m_Filename))
		{
			PreCacheNotesAsArrays();
		}
		else
		{
			Load();
		}
	}

	// The small margin keeps a time of exactly r / bps in row r despite float rounding.
	int RowAt(float t)
	{
		return t < 0.0f ? -1 : (int)Math.Floor(t * m_BeatsPerSecond + 0.0001f);
	}

	static T Cell<T>(T[][] grid, int index, int row) where T : class
	{
		if (index < 0 || index >= grid.Length || grid[index] == null || row < 0 || row >= grid[index].Length)
		{
			return null;
		}
		return grid[index][row];
	}

	static T[] Grow<T>(T[] cells, int rows) where T : new()
	{
		int old = cells == null ? 0 : cells.Length;
		if (cells == null || old < rows)
		{
			Array.Resize(ref cells, rows);
			for (int r = old; r < rows; r++)
			{
				cells[r] = new T();
			}
		}
		return cells;
	}

	void EnsureRows(int rows)
	{
		for (int i = 0; i < NUM_LANES; i++)
		{
			m_TrackData[i] = Grow(m_TrackData[i], rows);
			m_EventData[i] = Grow(m_EventData[i], rows);
		}
	}

	/// <summary>
	/// The current row's note on a lane, or null when the lane is empty there.
	/// </summary>
	public CNote GetNote(int lane)
	{
		CNote note = Cell(m_TrackData, lane, m_Row);
		return (note != null && note.m_Note != CNote.eNote.NONE) ? note : null;
	}

	/// <summary>
	/// The current row's event on a line, or null when the line is empty there.
	/// </summary>
	public CEvent GetEvent(int line)
	{
		CEvent e = Cell(m_EventData, line, m_Row);
		return (e != null && e.m_Event != CEvent.eEvent.NONE) ? e : null;
	}

	/// <summary>
	/// Designer: the cell rowOffset rows before the current one, NONE cells included so they can
	/// be painted; the grid grows to reach it. Null before the first row.
	/// </summary>
	public CNote GetNote(int lane, int rowOffset)
	{
		EnsureRows(m_Row - rowOffset + 1);
		return Cell(m_TrackData, lane, m_Row - rowOffset);
	}

	public CEvent GetEvent(int line, int rowOffset)
	{
		EnsureRows(m_Row - rowOffset + 1);
		return Cell(m_EventData, line, m_Row - rowOffset);
	}

	/// <summary>
	/// Makes CTrackManager rebuild the markers of the current rows.
	/// </summary>
	public void Dirty()
	{
		NotesToPlay = true;
	}

	/// <summary>
	/// Back to the start of the song: no row reached yet, none to play.
	/// </summary>
	public void Reset()
	{
		m_TrackTime	= 0.0f;
		m_Row		= -1;
		NotesToPlay	= false;
	}

	/// <summary>
	/// Clears every note and event, leaving an empty grid for the song.
	/// </summary>
	public void ResetTrackData()
	{
		m_TrackData = new CNote[NUM_LANES][];
		m_EventData = new CEvent[NUM_LANES][];
		PreCacheNotesAsArrays();
	}

	/// <summary>
	/// Fills the grid out to the end of the song at the current rate, with a cell object in every
	/// place, and counts the notes into m_MaxCombo.
	/// </summary>
	public void PreCacheNotesAsArrays()
	{
		EnsureRows(RowAt(m_SongDuration) + 1);
		m_MaxCombo = 0;
		foreach (CNote[] lane in m_TrackData)
		{
			foreach (CNote note in lane)
			{
				if (note.m_Note != CNote.eNote.NONE)
				{
					m_MaxCombo++;
				}
			}
		}
	}

	/// <summary>
	/// Rows follow the new rate from now on; rates of 0 or less are ignored.
	/// </summary>
	public void SetBPS(float bps)
	{
		if (bps <= 0.0f)
		{
			return;
		}
		m_BeatsPerSecond = bps;
		m_Row = RowAt(m_TrackTime);
		PreCacheNotesAsArrays();
		Dirty();
	}

	public float GetBPS()
	{
		return m_BeatsPerSecond;
	}

	public float GetBPM()
	{
		return m_BeatsPerSecond * 60.0f;
	}

	public void HandleOn_NewGame()
	{
		Reset();
	}

	public void HandleOn_LevelRetry()
	{
		Reset();
	}

	/// <summary>
	/// The clock stays where the level failed; no further row is handed out.
	/// </summary>
	public void HandleOn_LevelFail()
	{
		NotesToPlay = false;
	}

	public void DesignerInit()
	{
		PreCacheNotesAsArrays();
		Dirty();
	}

	/// <summary>
	/// Editing is done: count the notes and write the track file out.
	/// </summary>
	public void DesignerClose()
	{
		PreCacheNotesAsArrays();
		Save();
	}

	/// <summary>
	/// Editing pauses for a quick play: the edits stay in memory, counted, and are not written.
	/// </summary>
	public void DesignerSuspend()
	{
		PreCacheNotesAsArrays();
	}

	// The file's layout: the song, then one entry per note and per event that is not NONE
	class CTrackFile
	{
		public string	SongName;
		public float	SongDuration;
		public float	LeadIn;
		public float	BeatsPerSecond;
		public float	GreatSlopInSeconds;
		public float	GoodSlopInSeconds;
		public float	BadSlopInSeconds;
		public float	SloppySeconds;
		public List<CNoteEntry>		Notes	= new List<CNoteEntry>();
		public List<CEventEntry>	Events	= new List<CEventEntry>();
	}

	class CNoteEntry
	{
		public int		Row;
		public int		Lane;
		public string	Note;
	}

	class CEventEntry
	{
		public int		Row;
		public int		Line;
		public string	Event;
		public string	Arg01;
	}

	// A rooted m_Filename stays as it is; Path.Combine keeps the second path when it is rooted
	string FullPath()
	{
		return Path.Combine(Path.GetDirectoryName(Application.streamingAssetsPath.TrimEnd('/', '\\')), m_Filename);
	}

	/// <summary>
	/// Reads the track file named by m_Filename; the clock is left alone. A file that cannot be
	/// read leaves the track as it was.
	/// </summary>
	public void Load()
	{
		string path = FullPath();
		CTrackFile file;
		try
		{
			file = JsonMapper.ToObject<CTrackFile>(File.ReadAllText(path));
		}
		catch (Exception e)
		{
			Debug.LogError("CTrackSeqData::Load " + path + " failed: " + e.Message);
			return;
		}

		m_SongName				= file.SongName;
		m_SongDuration			= file.SongDuration;
		m_LeadIn				= file.LeadIn;
		m_GreatSlopInSeconds	= file.GreatSlopInSeconds;
		m_GoodSlopInSeconds		= file.GoodSlopInSeconds;
		m_BadSlopInSeconds		= file.BadSlopInSeconds;
		m_SloppySeconds			= file.SloppySeconds;
		if (file.BeatsPerSecond > 0.0f)
		{
			m_BeatsPerSecond	= file.BeatsPerSecond;
		}
		m_Row = RowAt(m_TrackTime);

		m_TrackData = new CNote[NUM_LANES][];
		m_EventData = new CEvent[NUM_LANES][];
		foreach (CNoteEntry n in file.Notes)
		{
			CNote.eNote note;
			if (n.Row >= 0 && n.Lane >= 0 && n.Lane < NUM_LANES && Enum.TryParse(n.Note, out note) && Enum.IsDefined(typeof(CNote.eNote), note))
			{
				EnsureRows(n.Row + 1);
				m_TrackData[n.Lane][n.Row].m_Note = note;
			}
			else
			{
				Debug.LogWarning("CTrackSeqData::Load skips note " + n.Note + " at " + n.Row + "/" + n.Lane);
			}
		}
		foreach (CEventEntry e in file.Events)
		{
			CEvent.eEvent kind;
			if (e.Row >= 0 && e.Line >= 0 && e.Line < NUM_LANES && Enum.TryParse(e.Event, out kind) && Enum.IsDefined(typeof(CEvent.eEvent), kind))
			{
				EnsureRows(e.Row + 1);
				m_EventData[e.Line][e.Row].m_Event = kind;
				m_EventData[e.Line][e.Row].m_Arg01 = e.Arg01 ?? "";
			}
			else
			{
				Debug.LogWarning("CTrackSeqData::Load skips event " + e.Event + " at " + e.Row + "/" + e.Line);
			}
		}
		PreCacheNotesAsArrays();
	}

	/// <summary>
	/// Writes the track to the file named by m_Filename, row by row.
	/// </summary>
	public void Save()
	{
		if (string.IsNullOrEmpty(m_Filename))
		{
			Debug.LogError("CTrackSeqData::Save has no file name");
			return;
		}

		CTrackFile file				= new CTrackFile();
		file.SongName				= m_SongName;
		file.SongDuration			= m_SongDuration;
		file.LeadIn					= m_LeadIn;
		file.BeatsPerSecond			= m_BeatsPerSecond;
		file.GreatSlopInSeconds		= m_GreatSlopInSeconds;
		file.GoodSlopInSeconds		= m_GoodSlopInSeconds;
		file.BadSlopInSeconds		= m_BadSlopInSeconds;
		file.SloppySeconds			= m_SloppySeconds;

		int rows = m_TrackData[0] == null ? 0 : m_TrackData[0].Length;
		for (int row = 0; row < rows; row++)
		{
			for (int i = 0; i < NUM_LANES; i++)
			{
				CNote note = Cell(m_TrackData, i, row);
				if (note != null && note.m_Note != CNote.eNote.NONE)
				{
					file.Notes.Add(new CNoteEntry { Row = row, Lane = i, Note = note.m_Note.ToString() });
				}
				CEvent e = Cell(m_EventData, i, row);
				if (e != null && e.m_Event != CEvent.eEvent.NONE)
				{
					file.Events.Add(new CEventEntry { Row = row, Line = i, Event = e.m_Event.ToString(), Arg01 = e.m_Arg01 });
				}
			}
		}

		JsonWriter writer = new JsonWriter();
		writer.PrettyPrint = true;
		writer.IndentValue = 1;
		JsonMapper.ToJson(file, writer);
		File.WriteAllText(FullPath(), writer.ToString().TrimStart() + "\n");
		Debug.Log("CTrackSeqData::Save " + FullPath());
	}
}
