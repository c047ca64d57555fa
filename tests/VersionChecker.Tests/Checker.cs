using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The end-to-end tests start and stop the API stand-in, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
        static bool ranHere;

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "4_Reference")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        /// <summary>
        /// Lets this process run the programs' classes as 6_Tool does: settings found from the working
        /// directory, and a copy of the sample registry.
        /// </summary>
        public static void RunHere()
        {
            if (ranHere)
            {
                return;
            }
            ranHere = true;
            Environment.CurrentDirectory = Tool;
            string sample = Path.Combine(Root, "stubs", "registry");
            string copy = NewFolder();
            foreach (string file in Directory.GetFiles(sample, "values.xml", SearchOption.AllDirectories))
            {
                string target = copy + file.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", copy);
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The lines of a Shift_JIS CSV result file.</summary>
        public static string[] Csv(string file)
        {
            return File.ReadAllText(file, System.Text.Encoding.GetEncoding("Shift_JIS")).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        /// <summary>Runs VersionCheckerCUI.exe and returns its exit code; out gives what it printed.</summary>
        public static int Run(out string output, params string[] args)
        {
            return RunIn(Tool, out output, args);
        }

        /// <summary>Runs VersionCheckerCUI.exe in the folder, which reads its settings from the folder's ../4_Reference.</summary>
        public static int RunIn(string folder, out string output, params string[] args)
        {
            var info = new ProcessStartInfo("mono", Path.Combine(Tool, "VersionCheckerCUI.exe") + " " + string.Join(" ", args))
            {
                WorkingDirectory = folder,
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

    /// <summary>
    /// Starts the API stand-in from 6_Tool for the tests of one class and stops it after them.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public StandIn()
        {
            var info = new ProcessStartInfo("mono", "ApiStandIn.exe ../4_Reference/CONF/sysconfig.xml ../stubs/data")
            {
                WorkingDirectory = Checker.Tool,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            process = Process.Start(info);
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
