using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

/// <summary>
/// Plays a fresh game: the host in its own process, with its own save folder, a seed and the English
/// language, fed the typed commands; returns what it printed. A script's exception fails the run.
/// </summary>
public class GameRun
{
	public readonly string DataHome = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public string Play(string commands, string options = "--seed 1")
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " " + options);
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.Environment["XDG_DATA_HOME"] = DataHome;
		start.Environment["LC_ALL"] = "en_US.UTF-8";
		using (Process host = Process.Start(start))
		{
			var output = host.StandardOutput.ReadToEndAsync();
			var errors = host.StandardError.ReadToEndAsync();
			host.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
			host.StandardInput.Close();
			if (!host.WaitForExit(240000))
				host.Kill();
			Assert.DoesNotContain("Exception", errors.Result);
			return output.Result;
		}
	}

	/// <summary>In-process tests format numbers as they expect, whatever the machine's culture.</summary>
	[ModuleInitializer]
	internal static void UseEnglishCulture()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
	}

	/// <summary>
	/// Values the game finds saved when it starts, one "TYPE KEY VALUE" each (TYPE i, f or s), as
	/// PlayerPrefs keeps them.
	/// </summary>
	public GameRun Saved(params string[] values)
	{
		Directory.CreateDirectory(Path.Combine(DataHome, "Game"));
		File.WriteAllText(Path.Combine(DataHome, "Game", "PlayerPrefs.txt"), string.Join("\n", values).Replace(' ', '\t') + "\n");
		return this;
	}

	/// <summary>What the game saved, as PlayerPrefs keeps it.</summary>
	public string Saves()
	{
		return File.ReadAllText(Path.Combine(DataHome, "Game", "PlayerPrefs.txt"));
	}

	/// <summary>The text of the last `show` line that starts with NAME: .</summary>
	public static string Shown(string output, string name)
	{
		string found = null;
		foreach (string line in output.Split('\n'))
			if (line.StartsWith(name + ": "))
				found = line.Substring(name.Length + 2).TrimEnd('\r');
		return found;
	}
}
