using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the start program in its own process (fresh statics), as a player runs it: commands on standard input.</summary>
public class StartRun
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public string Output { get; private set; } = "";

	public StartRun() { Directory.CreateDirectory(DataDir); }

	public StartRun Run(string commands, string language = "English", string platform = "Android")
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Start.dll") + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		psi.Environment["GAME_DATA_DIR"] = DataDir;
		psi.Environment["GAME_LANGUAGE"] = language;
		psi.Environment["GAME_PLATFORM"] = platform;
		using (Process p = Process.Start(psi))
		{
			var err = p.StandardError.ReadToEndAsync();
			var output = p.StandardOutput.ReadToEndAsync();
			p.StandardInput.Write(commands.Replace("\r", ""));
			p.StandardInput.Close();
			if (!p.WaitForExit(240000)) { p.Kill(true); throw new TimeoutException(commands); }
			Output = output.Result + err.Result;
		}
		return this;
	}

	/// <summary>The text after the last line that starts with prefix, or null.</summary>
	public string Last(string prefix)
	{
		string found = null;
		foreach (string line in Output.Split('\n')) if (line.StartsWith(prefix)) found = line.Substring(prefix.Length).TrimEnd('\r');
		return found;
	}
}
