extern alias menu;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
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

        // A click hands the URL to the system handler: an xdg-open placed first on PATH records it.
        [Test]
        public void ClickOpensUrlThroughSystemHandler()
        {
            var dir = Path.Combine(Path.GetTempPath(), "xdg-open-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var opened = Path.Combine(dir, "opened");
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                using (var form = new InstallForm())
                {
                    Raise(UrlButton(form), "OnClick");
                }
                for (int i = 0; i < 100 && !File.Exists(opened); i++) Thread.Sleep(100);
                Assert.AreEqual("http://www.ixtevik.example", File.ReadAllText(opened).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }
}
