// The start: builds the scene and runs the commands of a script file, or of standard input.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

		TextWriter output = Console.Out;
		GameHost host = new GameHost(output);
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!host.HasQuit && (line = input.ReadLine()) != null)
		{
			host.Execute(line);
		}
		output.Flush();
		return 0;
	}
}
