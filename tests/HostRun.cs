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

        /// <summary>The text of the last `show` in the output.</summary>
        public static string LastShow(string output)
        {
            return output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
        }
    }
}
