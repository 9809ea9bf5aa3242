// Plays a script through the start (player/) in a process of its own, as `dotnet run --project
// player` would, with fresh prefs unless given; returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string Run(string script, string prefs = null, string platform = "LinuxPlayer")
	{
		prefs = prefs ?? Path.GetTempFileName();
		string file = Path.GetTempFileName();
		File.WriteAllText(file, script);
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\" --platform " + platform + " --prefs \"" + prefs + "\" \"" + file + "\"")
		{ RedirectStandardOutput = true, UseShellExecute = false };
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// The part of the output after the last line that holds `marker`.
	public static string After(string output, string marker) { return output.Substring(output.LastIndexOf(marker)); }
}
