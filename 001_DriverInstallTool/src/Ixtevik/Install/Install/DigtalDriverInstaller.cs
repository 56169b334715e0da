/*
 * Runs a product-specific dpinst.exe from a folder beside the running program, using a fresh copy
 * in the Windows Temp folder. Install picks the folder from TargetProduct, and Setup finds the
 * tool with GetSetupPath. Setup then copies the tool's whole folder with CopyToTempDir, starts the
 * copy and waits for it. Afterwards RemoveFromTempDir deletes the copy. The running process is
 * held in a static field, so a call made while an earlier setup still runs is refused. Failures
 * before or around the launch return -1; otherwise the tool's own exit code is returned.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace Ixtevik.Install.Install
{
    /// <summary>
    /// Digital driver installer
    /// </summary>
    class DigtalDriverInstaller
    {
        public enum ProductName
        {
            Altair,
            Magellan,
            Unknown
        }

        private ProductName targetProduct = ProductName.Unknown;
        public ProductName TargetProduct
        {
            get { return targetProduct; }
            set { targetProduct = value; }
        }

        /// <summary>
        /// Shared by all instances. Setup sets it on launch and clears it in its finally block.
        /// </summary>
        static private Process proc = null;

        static private readonly string DRIVER_SETUP_PATH_Magellan = "Magellan\\";
        static private readonly string DRIVER_SETUP_PATH_Altair = "Altair\\";
        static private readonly string DRIVER_APP_SETUP_NAME = "dpinst.exe";
        static private readonly string SETUP_COMMAND_SILENT = "/sw /se /sa\"";
        static private readonly string SETUP_COMMAND = "/sa\"";
        /// <summary>
        /// Milliseconds to wait for a silent setup, which is eight minutes. A visible setup waits
        /// without limit.
        /// </summary>
        static private readonly int LAUNCH_WAIT_TIME = 480000;

        /// <summary>
        /// Null for Unknown, which Setup turns into -1 before touching the file system.
        /// </summary>
        private string DRIVER_SETUP_PATH
        {
            get
            {
                if (TargetProduct == ProductName.Altair)
                {
                    return DRIVER_SETUP_PATH_Altair;
                }
                else if (TargetProduct == ProductName.Magellan)
                {
                    return DRIVER_SETUP_PATH_Magellan;
                }

                return null;
            }
        }

        public int Install(bool visible)
        {
            return Setup(DRIVER_SETUP_PATH, visible);
        }

        /// <summary>
        /// The first command-line argument is the running program's path. Example:
        /// C:\Tools\DriverInstallTool.exe with Altair gives C:\Tools\Altair\dpinst.exe.
        /// </summary>
        private string GetSetupPath(string relatedPath)
        {
            string currentPath = Environment.GetCommandLineArgs()[0];
            FileInfo fi = new FileInfo(currentPath);
            string currentDir = fi.DirectoryName;
            string setupDirPath = Path.Combine(currentDir, relatedPath);
            string setupPath = Path.Combine(setupDirPath, DRIVER_APP_SETUP_NAME);

            return setupPath;
        }

        /// <summary>
        /// Launch driver setup
        /// </summary>
        /// <param name="relatedPath">setup directory</param>
        /// <returns>Launch Result</returns>
        protected int Setup(string relatedPath, bool visible)
        {
            if (relatedPath == null)
            {
                return -1;
            }

            //Check already launched setup
            if (proc != null)
            {
                if (!proc.HasExited)
                {
                    return -1;
                }
                proc.Close();
                proc = null;
            }

            ///Check driver installer
            string setupPath = GetSetupPath(relatedPath);
            if (!File.Exists(setupPath))
            {
                return -1;
            }

            //Copy dpinst to temprary directory
            string tempSetupPath = CopyToTempDir(setupPath);

            // Launch driver setup
            try
            {
                ProcessStartInfo pi = new ProcessStartInfo(tempSetupPath);
                int waitTime = 0;
                // A wait time of -1 makes WaitForExit wait indefinitely.
                if (visible)
                {
                    pi.Arguments = SETUP_COMMAND;
                    waitTime = -1;
                }
                else
                {
                    pi.Arguments = SETUP_COMMAND_SILENT;
                    waitTime = LAUNCH_WAIT_TIME;
                }
                // Windows reads the closing lone quote as the end of the line; Mono refuses it
                pi.Arguments = pi.Arguments.TrimEnd('"');
                proc = Process.Start(pi);
                if (proc == null)
                {
                    return -1;
                }

                bool exitRes = false;
                // A process that has already ended needs no wait, so it counts as finished in
                // time.
                if (proc.HasExited)
                {
                    exitRes = true;
                }
                else
                {
                    exitRes = proc.WaitForExit(waitTime);                    
                }

                int retCode = 0;
                // Both branches below close the process and return its raw exit code, so the
                // caller gets the tool's code unchanged whatever its value.
                if (exitRes)
                {// Setup finished(in wait time)
                    if (proc.ExitCode != 1 
                        && proc.ExitCode != 256)
                    {
                        // setup fail
                        retCode = proc.ExitCode;
                        proc.Close();
                        return retCode;
                    }

                    // setup success
                    retCode = proc.ExitCode;
                    proc.Close();
                    return retCode;

                }
                else
                {//Install Fail(Wait time out)
                    // On timeout the still-running setup is killed before the finally block
                    // deletes its temp folder.
                    proc.Kill();
                    return -1;
                }
            }
            catch (Exception )
            {
                return -1;
            }
            finally
            {
                // Runs on every exit path, including the early return when Process.Start gives
                // null, so the static handle does not outlive this call.
                if (proc != null)
                {
                    proc.Dispose();
                    proc = null;
                }

                //Remove dpinst from temprary directory
                RemoveFromTempDir(tempSetupPath);
            }
        }

        /// <summary>
        /// Returns the path of dpinst.exe inside a new folder under the Windows Temp folder, named
        /// after Environment.TickCount. Returns null on null input, when that folder already
        /// exists, or when any copy fails.
        /// </summary>
        private string CopyToTempDir(string setupPath)
        {
            if (setupPath == null)
            {
                return null;
            }

            //Get temporary directory path
            string tempPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\Temp";
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            tempPath += @"\" + Environment.TickCount + @"\";
            if (Directory.Exists(tempPath))
            {
                //Never run the setup from a folder that was there before
                return null;
            }
            Directory.CreateDirectory(tempPath);
            //Copy Driver dir to Temp dir
            try
            {
                string setupDirPath = Path.GetDirectoryName(setupPath);
                string[] copyFiles = Directory.GetFiles(setupDirPath,
                    "*",
                    SearchOption.AllDirectories);
                foreach (string copyFile in copyFiles)
                {
                    string copyToDir = tempPath;

                    /***Make child directory*/
                    string copyFilePath = Path.GetDirectoryName(copyFile);
                    // A file in a subfolder has a directory that starts with setupDirPath and is
                    // longer, so setupDirPath sorts first and the file's relative subfolder is
                    // recreated under the temp folder. Example: C:\Tools\Altair\x64\a.inf goes to
                    // <temp>\x64\a.inf. Top-level files compare equal and go straight into the
                    // temp folder.
                    if (setupDirPath.CompareTo(copyFilePath) < 0)
                    {
                        //Make directory
                        copyToDir += copyFilePath.Replace(setupDirPath + @"\", "");
                        Directory.CreateDirectory(copyToDir);
                    }

                    File.Copy(copyFile, copyToDir + @"\" + Path.GetFileName(copyFile), true);
                }
            }
            catch (Exception )
            {
                // Passing a file path inside the temp folder makes RemoveFromTempDir delete the
                // whole partly copied folder.
                RemoveFromTempDir(tempPath + DRIVER_APP_SETUP_NAME);
                return null;
            }

            return tempPath + DRIVER_APP_SETUP_NAME;
        }

        /// <summary>
        /// Takes a file path and deletes its whole parent folder recursively. Returns false for
        /// null or a failed delete, and true when the folder is gone or never existed.
        /// </summary>
        private bool RemoveFromTempDir(string setupPath)
        {
            if (setupPath == null)
            {
                return false;
            }
            //Check path exist
            string tempPath = Path.GetDirectoryName(setupPath);
            if (Directory.Exists(tempPath))
            {
                //Remove driver setup files
                try
                {                    
                    Directory.Delete(tempPath, true);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
