/*
 * Runs PostInstaller.exe against a product registry key and a temporary application folder that
 * every test rebuilds, and checks the exit code and the value it writes back. SetUp and TearDown
 * both delete the key, so a value left by one test cannot reach the next.
 */
using System.IO;
using Microsoft.Win32;
using NUnit.Framework;

namespace Ixtevik.Tests.PostInstaller
{
    public class PostInstallerTests
    {
        const string ProductKey = @"SOFTWARE\IXTEVIK\StationTV_S";
        string Exe => Path.Combine(Tool.Output("003_IxtevikDTVXModel"), "PostInstaller.exe");
        string appDir;

        [SetUp]
        public void SetUp()
        {
            appDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(appDir);
            Registry.LocalMachine.DeleteSubKeyTree(ProductKey, false);
        }

        [TearDown]
        public void TearDown()
        {
            Registry.LocalMachine.DeleteSubKeyTree(ProductKey, false);
            Directory.Delete(appDir, true);
        }

        // Mono's registry writes a key to disk when it is flushed, before the program reads it
        static void SetAppPath(string path)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
            {
                key.SetValue("AppPath", path);
                key.Flush();
            }
        }

        [Test]
        public void WritesRotatedHashOfConfig()
        {
            File.WriteAllText(Path.Combine(appDir, "StationTV_S.exe.config"), "hello\n");
            SetAppPath(appDir);
            // With the config file present and AppPath set, the tool must exit with 0 and store
            // the config's MD5 as lowercase hex, with its two 16-character halves exchanged, as
            // value "0" of a subkey.
            Assert.AreEqual(0, Tool.Run(Exe, "", out _));
            // md5("hello\n") = b1946ac92492d2347c6235b4d2611184, halves swapped
            Assert.AreEqual("7c6235b4d2611184b1946ac92492d234",
                Registry.LocalMachine.OpenSubKey(ProductKey + @"\StationTVSData").GetValue("0"));
        }

        [Test]
        public void NoAppPathFails()
        {
            // SetUp has deleted the key, so AppPath is missing; here, and in the next test where
            // AppPath names a folder without the config file, 255 is the failure code.
            Assert.AreEqual(255, Tool.Run(Exe, "", out _));
        }

        [Test]
        public void NoConfigFileFails()
        {
            SetAppPath(appDir);
            Assert.AreEqual(255, Tool.Run(Exe, "", out _));
        }
    }
}
