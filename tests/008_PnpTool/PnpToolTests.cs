/*
 * Runs PnpTool.exe under mono through Tool. It checks that PnPScan's exit code follows
 * DRIVERINSTALL_SCAN_RESULT (1 gives 0, 0 gives 254), and that running with no arguments prints
 * usage and exits with 255.
 */
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;

namespace Ixtevik.Tests.PnpTool
{
    public class PnpToolTests
    {
        string Exe => Path.Combine(Tool.Output("008_PnpTool"), "PnpTool.exe");

        [TestCase("1", 0)]
        [TestCase("0", 254)]
        public void ScanExitCodeFollowsDriverInstall(string scanResult, int exitCode)
        {
            var env = new Dictionary<string, string> { ["DRIVERINSTALL_SCAN_RESULT"] = scanResult };
            Assert.AreEqual(exitCode, Tool.Run(Exe, "PnPScan", out _, env));
        }

        [Test]
        public void NoArgumentPrintsUsage()
        {
            Assert.AreEqual(255, Tool.Run(Exe, "", out string output));
            StringAssert.StartsWith("Invalid Arguments", output);
            StringAssert.Contains("PnPScan", output);
        }
    }
}
