using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Ixtevik.Install;
using Microsoft.Win32;
using NUnit.Framework;

namespace Ixtevik.Tests.Install
{
    // The install form run in the test process: its Install click is raised on the form's own
    // message loop, and each message box it opens is recorded and answered.
    [Apartment(System.Threading.ApartmentState.STA)]
    public class InstallFormTests
    {
        const string NdpKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        // Runs the form until it closes: clicks Install, and once the install has ended
        // (Install is enabled again) clicks Finish. Returns the texts of the message boxes shown.
        internal static List<string> ClickInstallThenFinish(Form form, out string status, DialogResult answer = DialogResult.Cancel)
        {
            var boxes = new List<string>();
            var install = (Button)Field(form, "installButton");
            var finish = (Button)Field(form, "finishButton");
            bool clicked = false;
            string seen = null;
            var timer = new Timer { Interval = 100 };
            var deadline = DateTime.Now.AddSeconds(60);
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form && open.Visible && !open.IsDisposed && open.DialogResult == DialogResult.None)
                    {
                        boxes.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                        open.DialogResult = answer;
                        return;
                    }
                }
                if (!clicked)
                {
                    clicked = true;
                    form.BeginInvoke((Action)install.PerformClick); // outside the tick, so ticks go on under its dialogs
                }
                else if ((install.Enabled && finish.Enabled) || DateTime.Now > deadline)
                {
                    timer.Stop();
                    seen = (string)Field(form, "sStatusInfo");
                    finish.PerformClick();
                }
            };
            timer.Start();
            Application.Run(form);
            status = seen;
            return boxes;
        }

        static object Field(object target, string name) =>
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

        // Keeps the machine's .NET 4.6.2 key as it was before the test.
        internal static void WithNdpKey(bool present, Action body)
        {
            object install = null, release = null;
            using (var key = Registry.LocalMachine.OpenSubKey(NdpKey))
            {
                install = key?.GetValue("Install");
                release = key?.GetValue("Release");
            }
            Registry.LocalMachine.DeleteSubKeyTree(NdpKey, false);
            if (present) SetNdp(1, 394802);
            try { body(); }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(NdpKey, false);
                if (install != null) SetNdp(install, release);
            }
        }

        static void SetNdp(object install, object release)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(NdpKey))
            {
                key.SetValue("Install", install);
                if (release != null) key.SetValue("Release", release);
            }
        }

        // No driver package lies beside the test runner, so the driver step fails: its error is
        // shown, the run ends with the abort message, and Finish closes the window. A stop left
        // raised by a resume during an earlier install is not reported again.
        [TestCase(false)]
        [TestCase(true)]
        public void FailedDriverStepEndsWithAbortMessage(bool stoppedEarlier)
        {
            Environment.SetEnvironmentVariable("DTVI2C_HWIDS", @"USB\VID_0F00&PID_0300");
            InstallForm.stopInstallFlag = stoppedEarlier;
            WithNdpKey(true, () =>
            {
                var form = new InstallForm();
                var boxes = ClickInstallThenFinish(form, out string status);
                CollectionAssert.AreEqual(new[] { "ドライバーの" + MessageManager.INSTALL_ERROR_MESSAGE }, boxes);
                StringAssert.EndsWith("\n\n" + MessageManager.ALL_ABORT_MESSAGE, status);
                Assert.IsTrue(form.IsDisposed, "Finish closes the window");
            });
        }

        // Without the .NET 4.6.2 key the prompt comes before the install; OK hands the download
        // page to the system handler and the menu goes on, until the platform check (no board
        // attached) stops the install.
        [Test]
        public void MissingDotNet462KeyPrompts()
        {
            Environment.SetEnvironmentVariable("DTVI2C_HWIDS", null);
            WithNdpKey(false, () =>
            {
                List<string> boxes = null;
                string status = null;
                var url = Ixtevik.Tests.FakeXdgOpen.UrlOpenedBy(() => boxes = ClickInstallThenFinish(new InstallForm(), out status, DialogResult.OK));
                Assert.AreEqual("https://www.microsoft.com/ja-jp/download/details.aspx?id=53345", url);
                CollectionAssert.AreEqual(new[] { MessageManager.NEED_DOTNET_FRAMEWORK462, MessageManager.BOARD_NOT_FOUND_MESSAGE }, boxes);
                StringAssert.EndsWith(MessageManager.ALL_ABORT_MESSAGE, status);
            });
        }
    }
}
