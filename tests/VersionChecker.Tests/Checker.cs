using System;
using System.Diagnostics;
using System.IO;

namespace Jp.Velrivan.Checker.Tests
{
    /// <summary>
    /// Runs the built programs from 6_Tool the way the README does.
    /// </summary>
    public static class Checker
    {
        public static readonly string Root = FindRoot();
        public static readonly string Tool = Path.Combine(Root, "6_Tool");
        public static readonly string Host = System.Net.Dns.GetHostName();

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "4_Reference")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs VersionCheckerCUI.exe and returns its exit code; out gives what it printed.</summary>
        public static int Run(out string output, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "VersionCheckerCUI.exe " + string.Join(" ", args))
            {
                WorkingDirectory = Tool,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Root, "stubs", "registry");
            using (Process p = Process.Start(info))
            {
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
