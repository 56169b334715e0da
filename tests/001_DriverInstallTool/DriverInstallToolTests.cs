/*
 * Runs the built DriverInstallTool.exe as its own process, with dpinst steered through DPINST_LOG
 * and DPINST_EXIT_CODE, then checks the exit code the tool returns and the argument line dpinst
 * logged. Each test gets a fresh log path that does not exist yet, so a missing file afterwards
 * means dpinst was never started.
 */
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;

namespace Ixtevik.Tests.DriverInstallTool
{
    public class DriverInstallToolTests
    {
        string log;
        string Exe => Path.Combine(Tool.Output("001_DriverInstallTool"), "DriverInstallTool.exe");

        [SetUp]
        public void SetUp()
        {
            // GetTempFileName creates an empty file; deleting it keeps the unique path but lets a
            // test tell "dpinst never ran" (no file) from "ran with no arguments" (an empty line).
            log = Path.GetTempFileName();
            File.Delete(log);
        }

        /// <summary>
        /// exe lets a test run a copy of the tool from another folder; the exit code is passed as
        /// text because dpinst parses it back from the environment.
        /// </summary>
        int Run(string args, string exitCode, out string output, string exe = null) =>
            Tool.Run(exe ?? Exe, args, out output, new Dictionary<string, string> { ["DPINST_LOG"] = log, ["DPINST_EXIT_CODE"] = exitCode });

        [TestCase("/pn Altair", "/sw /se /sa")]
        [TestCase("/visible /pn Magellan", "/sa")]
        public void InstallRunsDpinstAndReturnsItsExitCode(string args, string dpinstArgs)
        {
            Assert.AreEqual(1, Run(args, "1", out _));
            Assert.AreEqual(dpinstArgs, File.ReadAllText(log).Trim());
        }

        [Test]
        public void FailingDpinstExitCodeIsReturned()
        {
            Assert.AreEqual(5, Run("/pn Altair", "5", out _));
        }

        [TestCase("")]
        [TestCase("/pn")]
        [TestCase("/pn Unknown")]
        public void BadProductNamePrintsUsage(string args)
        {
            // 255 is what an exit code of -1 becomes in the 8 bits a Unix process status keeps.
            Assert.AreEqual(255, Run(args, "1", out string output));
            StringAssert.StartsWith("InvalidArguments", output);
            StringAssert.Contains("/pn", output);
            Assert.IsFalse(File.Exists(log));
        }

        [Test]
        public void MissingDpinstGivesMinusOne()
        {
            // The copy sits in a fresh folder holding only an empty Altair subfolder, so the tool
            // finds the product folder but nothing else beside itself.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Altair"));
            File.Copy(Exe, Path.Combine(dir, "DriverInstallTool.exe"));
            Assert.AreEqual(255, Run("/pn Altair", "1", out _, Path.Combine(dir, "DriverInstallTool.exe")));
            Directory.Delete(dir, true);
        }
    }
}
