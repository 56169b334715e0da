// Stand-in for setup.exe (the application's InstallShield setup), which these machines lack.
// It installs nothing: it appends the arguments it was given, one run per line, to the file named
// by SETUP_LOG (default: setup.log in the system temp folder) and exits with SETUP_EXIT_CODE
// (default 0, success).
using System;
using System.IO;

namespace SetupStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            string log = Environment.GetEnvironmentVariable("SETUP_LOG");
            if (string.IsNullOrEmpty(log))
            {
                log = Path.Combine(Path.GetTempPath(), "setup.log");
            }
            File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);

            int code;
            return int.TryParse(Environment.GetEnvironmentVariable("SETUP_EXIT_CODE"), out code) ? code : 0;
        }
    }
}
