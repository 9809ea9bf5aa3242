// Plays a script through the start (player/) in a process of its own, as `dotnet run --project
// player` would, with fresh prefs unless given; returns what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string Run(string script, string prefs = null, string platform = "LinuxPlayer", string build = null)
	{
		prefs = prefs ?? Path.GetTempFileName();
		string dir = build == null ? AppContext.BaseDirectory : Build(build);
		string file = Path.GetTempFileName();
		File.WriteAllText(file, script);
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "player.dll") + "\" --platform " + platform + " --prefs \"" + prefs + "\" \"" + file + "\"")
		{ RedirectStandardOutput = true, UseShellExecute = false };
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// Prefs of a racer past the tutorial with `cash`, plus `more` lines ("key\ttype\tvalue\n").
	public static string Racer(int cash, string more = "")
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "TutorialFinished\tint\t1\nplayerName\tstring\tBob\nPlayerCredits\tint\t" + cash + "\n" + more);
		return file;
	}

	static HashSet<string> built = new HashSet<string>();

	// A copy of the start whose build settings asset names another build, as that build ships; made
	// once a test run.
	static string Build(string build)
	{
		string dir = Path.Combine(Path.GetTempPath(), "racer-" + build);
		if (!built.Add(build)) return dir;
		foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(dir, Path.GetRelativePath(AppContext.BaseDirectory, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to, true);
		}
		File.WriteAllText(Path.Combine(dir, "Resources", "WELBELIXBuildSettings.asset"), "{ \"build\": \"" + build + "\" }");
		return dir;
	}

	// The part of the output after the last line that holds `marker`.
	public static string After(string output, string marker) { return output.Substring(output.LastIndexOf(marker)); }
}
