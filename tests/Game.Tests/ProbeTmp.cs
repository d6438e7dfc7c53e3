using Xunit;
public class ProbeTmp
{
	[Fact]
	public void ProbeBreadcrumb()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "probe_" + Guid.NewGuid().ToString("N")));
		GameHost host = new GameHost();
		host.Run("wait 4.2\nclick SCREEN_Boot\nwait 0.2\nclick Button_Continue\nwait 0.2\nclick Button_Play\nwait 0.2\nclick Button_HelpExit\nclick Button_PlayStage\nframes 540");
		string line = "";
		for (int f = 540; f < 740; f += 5)
		{
			host.Run("frames 5");
			line += (f + 5) + ":" + host.Run("stat PERSIST_GAME_MissedNotes").Split('\n')[1].Split(" = ")[1] + " ";
		}
		Console.Error.WriteLine("MISSES " + line);
	}
}
