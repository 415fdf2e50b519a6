/*
 * Runs the player as a child process fed a command script, returns what it printed, and cuts out
 * one command's reply. Each session owns a temp prefs file that it passes to the player and
 * deletes on Dispose. Test parallelization is off for the whole assembly, since the in-process
 * tests share the static engine and an environment variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player as a user would: a new process, typed commands, its printed output.</summary>
public sealed class PlayerSession : IDisposable
{
    public const string ToSelection = "click Main/play/Play\nrun 1.5\n";
    public const string ToGame = ToSelection + "click SelectCarDlg/Play\nrun 4\n";
    public const string FirstRun = ToGame + "swipe up\n";

    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "dm3d-" + Guid.NewGuid() + ".json");

    public string Run(string commands, int seed = 1)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --seed " + seed)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        info.Environment["PLAYERPREFS_FILE"] = Prefs;
        using (Process p = Process.Start(info))
        {
            // Stderr is read asynchronously before stdin is written, so neither pipe can fill up
            // and stall the child.
            var error = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands);
            // Closing stdin marks the end of the script.
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal("", error.Result);
            return output;
        }
    }

    /// <summary>The output that follows the given command's echo.</summary>
    public static string After(string output, string command)
    {
        // Takes the last echo of the command, so a repeated command gives its final reply; the +3
        // skips "> " and the newline.
        int at = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
        Assert.True(at >= 0, "no command " + command + " in:\n" + output);
        string rest = output.Substring(at + command.Length + 3);
        int next = rest.IndexOf("\n> ", StringComparison.Ordinal);
        // The reply stops at the next echo and keeps its trailing newline; the last command's
        // reply runs to the end.
        return next < 0 ? rest : rest.Substring(0, next + 1);
    }

    public string SavedPrefs { get { return File.Exists(Prefs) ? File.ReadAllText(Prefs) : ""; } }

    public void Dispose() { if (File.Exists(Prefs)) File.Delete(Prefs); }
}
