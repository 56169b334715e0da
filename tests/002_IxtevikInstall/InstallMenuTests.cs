using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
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
            var pi = Tool.StartInfo(exe);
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

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XDisplayWidth(IntPtr display, int screen);
        [DllImport("libX11.so.6")] static extern int XDisplayHeight(IntPtr display, int screen);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);

        // A mouse click at a point of the 600x380 menu window, which opens centred on the screen.
        static void Click(int x, int y)
        {
            var display = XOpenDisplay(IntPtr.Zero);
            XTestFakeMotionEvent(display, 0, (XDisplayWidth(display, 0) - 600) / 2 + x, (XDisplayHeight(display, 0) - 380) / 2 + y, 0);
            XTestFakeButtonEvent(display, 1, true, 0);
            XTestFakeButtonEvent(display, 1, false, 0);
            XFlush(display);
            XCloseDisplay(display);
        }

        // With a board attached and the stand-ins beside the exe, Install in either menu runs the driver package's
        // dpinst and then the application's setup to the end; Finish, enabled again only when the
        // install has ended, then closes the window.
        [TestCase("002_IxtevikInstall", "IxtevikInstall.exe", 190)]
        [TestCase("009_IxtevikInstall", "IxtevikInstallMenu.exe", 170)]
        public void InstallRunsDriverThenSetupAndFinishCloses(string part, string exeName, int installTop)
        {
            var exe = Path.Combine(Tool.Output(part), exeName);
            var dpinstLog = Path.GetTempFileName();
            var setupLog = Path.GetTempFileName();
            File.Delete(dpinstLog);
            File.Delete(setupLog);
            var pi = Tool.StartInfo(exe);
            pi.EnvironmentVariables["DTVI2C_HWIDS"] = @"USB\VID_0F00&PID_0300";
            pi.EnvironmentVariables["DPINST_LOG"] = dpinstLog;
            pi.EnvironmentVariables["SETUP_LOG"] = setupLog;
            InstallFormTests.WithNdpKey(true, () =>
            {
                using (var menu = Process.Start(pi))
                {
                    try
                    {
                        Thread.Sleep(5000);
                        Click(277 + 135, installTop + 19);
                        for (int i = 0; i < 600 && !File.Exists(setupLog); i++) Thread.Sleep(100);
                        for (int i = 0; i < 30 && !menu.HasExited; i++)
                        {
                            Click(458 + 45, 303 + 19);
                            menu.WaitForExit(1000);
                        }
                        Assert.IsTrue(menu.HasExited, "Finish closed the window");
                        Assert.AreEqual("/sw /se /sa", File.ReadAllText(dpinstLog).Trim());
                        StringAssert.StartsWith("/s /f2", File.ReadAllText(setupLog));
                    }
                    finally
                    {
                        if (!menu.HasExited) menu.Kill();
                        File.Delete(dpinstLog);
                        File.Delete(setupLog);
                    }
                }
            });
        }
    }
}
