/*
 * Starts test programs under mono with MONO_IOMAP set and collects their exit code and standard
 * output. FakeXdgOpen prepends a temporary directory with a recording xdg-open script to PATH,
 * runs a body, and restores PATH afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Ixtevik.Tests
{
    // Runs a part's program the way its users start it: mono <part>/bin/Debug/<exe> args.
    public static class Tool
    {
        /// <summary>
        /// Three directories above the test assembly's folder.
        /// </summary>
        public static string Root => Path.GetFullPath(Path.Combine(TestContext.AssemblyDirectory, "..", "..", ".."));

        public static string Output(string part) => Path.Combine(Root, part, "bin", "Debug");

        public static ProcessStartInfo StartInfo(string exePath, string args = "")
        {
            // Only the exe path is quoted. args are passed as given and split by the usual
            // command-line rules.
            var pi = new ProcessStartInfo("mono", "\"" + exePath + "\" " + args)
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(exePath),
            };
            pi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return pi;
        }

        public static int Run(string exePath, string args, out string output, IDictionary<string, string> env = null)
        {
            var pi = StartInfo(exePath, args);
            pi.RedirectStandardOutput = true;
            if (env != null)
            {
                foreach (var pair in env) pi.EnvironmentVariables[pair.Key] = pair.Value;
            }
            using (var proc = Process.Start(pi))
            {
                // Output is read to the end before WaitForExit, so a child filling the pipe cannot
                // block while the test waits on it.
                output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                return proc.ExitCode;
            }
        }
    }

    // An xdg-open placed first on PATH that records the URL it is handed, as the system handler would receive it.
    public static class FakeXdgOpen
    {
        // Runs body and returns the URL handed to xdg-open meanwhile, or null.
        public static string UrlOpenedBy(Action body)
        {
            var dir = Path.Combine(Path.GetTempPath(), "xdg-open-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var opened = Path.Combine(dir, "opened");
            // The script writes its first argument to the opened file.
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            // Uses ':' as the separator, so this only works on Unix-like systems.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                body();
                // The handler may be started asynchronously, so this waits up to 100 × 100 ms = 10
                // s for the file.
                for (int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
                return File.Exists(opened) ? File.ReadAllText(opened).Trim() : null;
            }
            finally
            {
                // PATH is restored and the directory removed even if body throws.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }

    static class TestContext
    {
        public static string AssemblyDirectory => Path.GetDirectoryName(typeof(Tool).Assembly.Location);
    }
}
