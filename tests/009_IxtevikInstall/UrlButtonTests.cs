extern alias menu;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using InstallForm = menu::Ixtevik.Install.InstallForm;

namespace Ixtevik.Tests.InstallMenu
{
    public class UrlButtonTests
    {
        static PictureBox UrlButton(InstallForm form) =>
            (PictureBox)typeof(InstallForm).GetField("urlButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        static void Raise(Control control, string onEvent) =>
            typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

        static Color Shown(PictureBox button) => ((Bitmap)button.BackgroundImage).GetPixel(0, 0);

        // The mouse over the URL button shows the hover image; leaving it shows the normal one again.
        [Test]
        public void HoverChangesImage()
        {
            using (var form = new InstallForm())
            {
                var button = UrlButton(form);
                var normal = Shown(button);
                Raise(button, "OnMouseEnter");
                Assert.AreNotEqual(normal, Shown(button));
                Raise(button, "OnMouseLeave");
                Assert.AreEqual(normal, Shown(button));
            }
        }

        // A click hands the URL to the system handler.
        [Test]
        public void ClickOpensUrlThroughSystemHandler()
        {
            var url = FakeXdgOpen.UrlOpenedBy(() =>
            {
                using (var form = new InstallForm())
                {
                    Raise(UrlButton(form), "OnClick");
                }
            });
            Assert.AreEqual("http://www.ixtevik.example", url);
        }

        // A stop left raised by a resume during an earlier install is not reported again: the failed
        // driver step (no package beside the test runner) shows only its own error.
        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void StopFromEarlierInstallIsNotReportedAgain()
        {
            Environment.SetEnvironmentVariable("DTVI2C_HWIDS", @"USB\VID_0F00&PID_0300");
            InstallForm.stopInstallFlag = true;
            var boxes = Ixtevik.Tests.Install.InstallFormTests.ClickInstallThenFinish(new InstallForm(), out string status);
            CollectionAssert.AreEqual(new[] { "ドライバーの" + menu::Ixtevik.Install.MessageManager.INSTALL_ERROR_MESSAGE }, boxes);
            StringAssert.EndsWith(menu::Ixtevik.Install.MessageManager.ALL_ABORT_MESSAGE, status);
        }
    }
}
