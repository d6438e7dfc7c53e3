/*
 * Tests that CTrackSeqData raises each row once its clock reaches the row's time, serves that
 * row's notes and events by lane, and saves back what it loaded. Track builds the component,
 * either blank or loaded from a file. The tests move m_Time by hand and clear NotesToPlay after
 * each raised row, as the game's frame loop would.
 */
using UnityEngine;
using Xunit;
using static CTrackSeqData;

public class TrackSeqDataTests
{
	// data/ is the parent of StreamingAssets
	static string ShippedTrack() => Path.Combine(Path.GetDirectoryName(Application.streamingAssetsPath), "tracks", "DemoTrack.json");

	static CTrackSeqData Track(string file)
	{
		var track = new GameObject("Track").AddComponent<CTrackSeqData>();
		if (file == null) return track;
		// Values no file holds, so a field Load leaves alone shows up in the round trip
		track.m_LeadIn = track.m_SongDuration = track.m_GreatSlopInSeconds = track.m_GoodSlopInSeconds = -1f;
		track.m_BadSlopInSeconds = track.m_SloppySeconds = -1f;
		track.SetBPS(7f);
		track.m_Filename = file;
		track.Load();
		return track;
	}

	[Fact]
	public void ARowIsRaisedWhenTheClockReachesItAndEmptyCellsAreNull()
	{
		var track = Track(null);
		track.SetBPS(2f);										// rows at 0, 0.5, 1.0 s
		track.Reset();
		track.m_Time = 1.0f;									// the designer paints row 2
		track.GetNote(3, 0).m_Note = CNote.eNote.RED;
		track.GetEvent(5, 0).EventNameToEnum("HEART");
		// A second Reset after painting leaves NotesToPlay false, so the painted cells stay stored
		// but no row is raised until time is set again.
		track.Reset();
		Assert.False(track.NotesToPlay);

		track.m_Time = 0f;
		Assert.True(track.NotesToPlay);							// row 0, empty
		Assert.Null(track.GetNote(3));
		track.NotesToPlay = false;
		// At 2 BPS, row n is due at n/2 s. 0.45 s is still short of row 1 at 0.5 s, and the next
		// 0.1 s crosses it.
		track.m_Time += 0.45f;
		Assert.False(track.NotesToPlay);						// still row 0
		track.m_Time += 0.1f;
		Assert.True(track.NotesToPlay);							// row 1, empty
		Assert.Null(track.GetNote(3));
		Assert.Null(track.GetEvent(5));
		track.NotesToPlay = false;
		track.m_Time += 0.45f;
		Assert.True(track.NotesToPlay);							// row 2
		Assert.Equal(CNote.eNote.RED, track.GetNote(3).m_Note);
		Assert.Null(track.GetNote(2));
		Assert.Equal(CEvent.eEvent.HEART, track.GetEvent(5).m_Event);
		// 2 beats per second times 60 gives 120 BPM.
		Assert.Equal(120f, track.GetBPM());
	}

	[Fact]
	public void PlayingTheShippedTrackRaisesEveryRowOnceOnTimeAndHandsOutEveryNote()
	{
		var track = Track(ShippedTrack());
		Assert.Equal(39, track.m_MaxCombo);
		float bps = track.GetBPS();
		int rows = 0, notes = 0;
		track.Reset();
		for (int frame = 0; frame < 60 * track.m_SongDuration; frame++)	// CTrackManager's frame loop
		{
			track.m_Time += 1f / 60f;
			if (!track.NotesToPlay) continue;
			// A raised row may come late by at most one 1/60 s frame. The small negative bound
			// allows for float error.
			Assert.InRange(track.m_Time - rows / bps, -0.0001f, 1f / 60f);
			rows++;
			for (int i = 0; i < track.m_TrackData.Length; i++)
				if (track.GetNote(i) != null) notes++;
			track.NotesToPlay = false;
		}
		// The clock ends between the last raised row and the next one, so no row that was due was
		// skipped.
		Assert.InRange(track.m_Time, (rows - 1) / bps, rows / bps);			// no row left unraised
		// Each non-empty cell counts once, so the total note count must equal m_MaxCombo (39).
		Assert.Equal(track.m_MaxCombo, notes);
	}

	[Fact]
	public void SaveWritesBackWhatLoadReadAndKeepsEdits()
	{
		string copy = Path.GetTempFileName(), saved = Path.GetTempFileName();
		try
		{
			File.Copy(ShippedTrack(), copy, true);
			var track = Track(copy);
			Assert.Equal("DemoTrack", track.m_SongName);
			Assert.Equal(20f, track.m_SongDuration);
			track.m_Filename = saved;
			track.Save();
			// An unedited save must reproduce the loaded file text exactly.
			Assert.Equal(File.ReadAllText(copy), File.ReadAllText(saved));

			track.m_Time = 0f;
			track.GetNote(7, 0).m_Note = CNote.eNote.SWIPE090;	// row 0, lane 7 was empty
			track.GetEvent(7, 0).EventNameToEnum("PARTICLES");
			track.GetEvent(7, 0).m_Arg01 = "FX02";
			track.DesignerClose();								// writes the file out
			var again = Track(saved);
			again.m_Time = 0f;
			// The one note added to an empty cell lifts m_MaxCombo from 39 to 40.
			Assert.Equal(40, again.m_MaxCombo);
			Assert.Equal(CNote.eNote.SWIPE090, again.GetNote(7).m_Note);
			Assert.Equal(CNote.eNote.RED, again.GetNote(0).m_Note);
			Assert.Equal("FX02", again.GetEvent(7).m_Arg01);
			Assert.Equal(track.GetBPS(), again.GetBPS());
			Assert.Equal(track.m_LeadIn, again.m_LeadIn);
			Assert.Equal(track.m_BadSlopInSeconds, again.m_BadSlopInSeconds);
		}
		finally
		{
			File.Delete(copy);
			File.Delete(saved);
		}
	}
}
