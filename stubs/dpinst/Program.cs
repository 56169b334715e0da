// Stand-in for dpinst.exe (the Windows driver package installer), which these machines lack.
// It installs nothing: it appends the arguments it was given, one run per line, to the file named
// by DPINST_LOG (default: dpinst.log in the system temp folder) and exits with DPINST_EXIT_CODE
// (default 1, "a driver package was installed").
using System;
using System.IO;

namespace DpinstStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            string log = Environment.GetEnvironmentVariable("DPINST_LOG");
            if (string.IsNullOrEmpty(log))
            {
                log = Path.Combine(Path.GetTempPath(), "dpinst.log");
            }
            File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);

            int code;
            return int.TryParse(Environment.GetEnvironmentVariable("DPINST_EXIT_CODE"), out code) ? code : 1;
        }
    }
}
