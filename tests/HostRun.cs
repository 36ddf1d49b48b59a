using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Runs the host as a player would: a fresh process fed typed commands; returns what it printed.</summary>
    public static class HostRun
    {
        public static string Run(string commands, string save = null, string options = "")
        {
            save = save ?? NewSave();
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Program).Assembly.Location + "\" --save \"" + save + "\" " + options)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (Process p = Process.Start(start))
            {
                p.StandardInput.Write(commands);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public static string NewSave()
        {
            return Path.Combine(Path.GetTempPath(), "match3-" + Guid.NewGuid().ToString("N") + ".txt");
        }

        /// <summary>The output cut at each `show`: [0] is what came before the first.</summary>
        public static string[] Shows(string output)
        {
            return output.Split("> show");
        }

        /// <summary>The tile (colour and kind) that a show's board has at x, y, e.g. "Y*"; "  " where none.</summary>
        public static string Tile(string show, int x, int y)
        {
            return System.Text.RegularExpressions.Regex.Match(show, "^" + y + " (.{40})", System.Text.RegularExpressions.RegexOptions.Multiline).Groups[1].Value.Substring(x * 5 + 1, 2);
        }

        /// <summary>The text of the last `show` in the output.</summary>
        public static string LastShow(string output)
        {
            return output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
        }
    }
}
