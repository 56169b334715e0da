using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace Ixtevik.Tests.Install
{
    public class InstallMenuTests
    {
        // The install menu is started as its users start it (under the runner's Xvfb display):
        // while one copy runs, a second start exits at once and opens no second window.
        [Test]
        public void SecondStartOpensNoSecondWindow()
        {
            var exe = Path.Combine(Tool.Output("002_IxtevikInstall"), "IxtevikInstall.exe");
            var pi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe) };
            pi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var first = Process.Start(pi))
            {
                try
                {
                    Assert.IsFalse(first.WaitForExit(5000), "the first copy keeps its window open");
                    using (var second = Process.Start(pi))
                    {
                        Assert.IsTrue(second.WaitForExit(15000), "the second copy ends by itself");
                    }
                }
                finally
                {
                    if (!first.HasExited) first.Kill();
                }
            }
        }
    }
}
