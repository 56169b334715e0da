using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Ixtevik.Tests
{
    // Runs a part's program the way its users start it: mono <part>/bin/Debug/<exe> args.
    public static class Tool
    {
        public static string Root => Path.GetFullPath(Path.Combine(TestContext.AssemblyDirectory, "..", "..", ".."));

        public static string Output(string part) => Path.Combine(Root, part, "bin", "Debug");

        public static ProcessStartInfo StartInfo(string exePath, string args = "")
        {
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
                output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                return proc.ExitCode;
            }
        }
    }

    static class TestContext
    {
        public static string AssemblyDirectory => Path.GetDirectoryName(typeof(Tool).Assembly.Location);
    }
}
