/*
 * Installs the USB tuner driver that matches one board type, choosing the driver folder by board
 * and by whether the process runs under WoW64. Setup finds the setup tool next to the launcher,
 * copies its folder into a fresh temp directory, runs it with silent arguments, waits up to eight
 * minutes and judges success by the exit code, then deletes the copy. The static SETUP_NAME is
 * chosen in GetSetupPath and read afterwards by CopyToTempDir, so that order must hold. On Windows
 * 8 and later, one board type also gets its driver folder copied into the product's module folder
 * before setup.
 */
using System;
using System.IO;
using System.Diagnostics;
using Ixtevik.Install.Common;
using Ixtevik.Install.Settings;
using Ixtevik.Install.Platform;

namespace Ixtevik.Install.Install
{
    /// <summary>
    /// デジタルドライバーのインストーラクラス
    /// </summary>
    class DigtalDriverInstaller : DriverInstaller
    {
        // プロセス
        static private Process proc = null;

        // デジタルドライバーの配置場所
        private static readonly string DRIVER_SETUP_PATH_X86 = @"Driver\DT300\x86";
        private static readonly string DRIVER_SETUP_PATH_X64 = @"Driver\DT300\x64";
        private static readonly string DT300N_DRIVER_SETUP_PATH_X86 = @"Driver\DT300N\x86";
        private static readonly string DT300N_DRIVER_SETUP_PATH_X64 = @"Driver\DT300N\x64";
        private static readonly string XIT_STK100_DRIVER_SETUP_PATH_X86 = @"Driver\XIT-STK100\x86";
        private static readonly string XIT_STK100_DRIVER_SETUP_PATH_X64 = @"Driver\XIT-STK100\x64";
        /// <summary>
        /// Chooses the driver folder, the setup tool name and its arguments; the default
        /// constructor leaves it at the enum's default value.
        /// </summary>
        private BoardType m_boardType;

        // 製品のモジュール格納場所
        private static readonly string MODULE_COPY_PATH_X86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\IXTEVIK\StationTV_S\StationTV S";
        private static readonly string MODULE_COPY_PATH_X64 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\IXTEVIK\StationTV_S\StationTV S";

        // デジタルドライバーのイントールメッセージ
        private static readonly string DRIVER_MESSAGE = "ドライバーの";

        /// <summary>
        /// Set in GetSetupPath and read in CopyToTempDir to build the returned path; any call that
        /// reads it must come after GetSetupPath.
        /// </summary>
        private static string SETUP_NAME = "";

        // デジタルドライバーのセットアップ名
        private static readonly string DRIVER_APP_SETUP_NAME = "WpfProductionChangeTool.exe";
        private static readonly string DRIVER_APP_SETUP_NAME_WIN7 = @"Altair\dpinst.exe";
        private static readonly string WINUSB_DRIVER_APP_SETUP_NAME = @"dpinst.exe";

        // セットアップのパラメータ
        private static readonly string SETUP_COMMAND = "/s /tp Altair\"";
        private static readonly string SETUP_COMMAND_WIN7 = "/sw /se /sa\"";

        // デジタルドライバーのインストールの待機させる時間
        private static readonly int LAUNCH_WAIT_TIME = 8 * 60 * 1000;

        #region construct

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public DigtalDriverInstaller()
        {
        }

        /// <summary>
        /// 独自コンストラクタ
        /// </summary>
        /// <param name="boardType">取り扱いボードタイプ</param>
        public DigtalDriverInstaller(BoardType boardType)
        {
            m_boardType = boardType;
        }

        #endregion

        #region properties

        /// <summary>
        /// デジタルドライバーを格納するパスを取得する
        /// </summary>
        private string DRIVER_SETUP_PATH
        {
            get
            {
                // Under WoW64 the x64 driver folder is used; otherwise the x86 one.
                if (OSChecker.IsWoW64())
                {
                    switch (m_boardType)
                    {
                        case BoardType.PIX_DT300:
                            return DRIVER_SETUP_PATH_X64;
                        case BoardType.PIX_DT300N:
                            return DT300N_DRIVER_SETUP_PATH_X64;
                        case BoardType.XIT_STK100:
                            return XIT_STK100_DRIVER_SETUP_PATH_X64;
                        case BoardType.XIT_STK110:
                            // An empty folder makes Path.Combine in GetSetupPath return the
                            // launcher's own directory, so the setup tool is looked for there.
                            return "";
                        case BoardType.XIT_STK110_LM:
                            return "";
                        default:
                            // An unlisted board type falls back to the same folder as the first
                            // case.
                            return DRIVER_SETUP_PATH_X64;
                    }
                }
                switch (m_boardType)
                {
                    case BoardType.PIX_DT300:
                        return DRIVER_SETUP_PATH_X86;
                    case BoardType.PIX_DT300N:
                        return DT300N_DRIVER_SETUP_PATH_X86;
                    case BoardType.XIT_STK100:
                        return XIT_STK100_DRIVER_SETUP_PATH_X86;
                    case BoardType.XIT_STK110:
                        return "";
                    case BoardType.XIT_STK110_LM:
                        return "";
                    default:
                        return DRIVER_SETUP_PATH_X86;
                }
            }
        }

        /// <summary>
        /// 製品のモジュールを格納するパスを取得する
        /// </summary>
        private string MODULE_COPY_PATH
        {
            get
            {
                // Picks between the two Program Files roots by the same WoW64 test used for the
                // driver folder.
                if (OSChecker.IsWoW64())
                {
                    return MODULE_COPY_PATH_X64;
                }
                return MODULE_COPY_PATH_X86;
            }
        }

        #endregion

        #region overrride methods

        /// <summary>
        /// インストールの結果メッセージにデジタルドライバーのメッセージを付ける
        /// </summary>
        /// <param name="message">パッケージのメッセージ</param>
        /// <returns>デジタルドライバーのメッセージ</returns>
        public override string AddPrefixMessage(string message)
        {
            return DRIVER_MESSAGE + message;
        }

        /// <summary>
        /// 最新バージョンが存在するか
        /// </summary>
        /// <param name="isIncludedSameVer">同一バージョンを含むかどうか</param>
        /// <returns>存在する場合true</returns>
        public override bool ExistLatestVersion(bool isIncludedSameVer)
        {
            // Always false, whatever driver is installed.
            return false;
        }

        /// <summary>
        /// 古いバージョンが存在するか
        /// </summary>
        /// <returns>存在する場合true</returns>
        public override bool ExistEarlierVersion()
        {
            // No detectable driver version gives false, so the earlier-version case is skipped.
            ProductVersion version = VersionChecker.GetDigitalDriverVersion();
            if (version == null)
            {
                return false;
            }
            if (version.CompareTo(ProductSettings.DigitalDrvVersion) < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 非互換バージョンが存在するか
        /// </summary>
        /// <returns>存在する場合true</returns>
        public override bool ExistIncompatibleVersion()
        {
            // Always false for the driver.
            return false;
        }

        /// <summary>
        /// デジタルドライバーをアンインストールする
        /// </summary>
        /// <returns>アンインストールできた場合true</returns>
        public override bool UnInstall()
        {
            // Runs the same setup tool with the same arguments Install and Update use.
            return Setup(DRIVER_SETUP_PATH);
        }

        /// <summary>
        /// デジタルドライバーをインストールする
        /// </summary>
        /// <returns>インストールできた場合true</returns>
        public override bool Install()
        {
            // Windows 8以降では、セットアップの前にモジュールをコピーする
            if (OSChecker.IsMoreWindows8())
            {
                // 対象の製品のみ、モジュールをコピーする
                if (m_boardType == BoardType.PIX_DT300)
                {
                    try
                    {
                        // The driver folder lies beside the launcher, as in GetSetupPath. Any copy
                        // failure ends the install with false before setup runs.
                        CopyDirectory(Path.Combine(new FileInfo(Environment.GetCommandLineArgs()[0]).DirectoryName, DRIVER_SETUP_PATH), MODULE_COPY_PATH);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            return Setup(DRIVER_SETUP_PATH);
        }

        /// <summary>
        /// デジタルドライバーをアップデートする
        /// </summary>
        /// <returns>アップデートできた場合true</returns>
        public override bool Update()
        {
            // Same call as UnInstall.
            return Setup(DRIVER_SETUP_PATH);
        }

        #endregion

        #region local methods

        /// <summary>
        /// デジタルドライバーのインストーラのパスを取得する
        /// </summary>
        /// <param name="relatedPath">相対パス</param>
        /// <returns>デジタルドライバーのインストーラのパス</returns>
        private string GetSetupPath(string relatedPath)
        {
            // The first command-line argument is the launcher's path, and its directory is the
            // base for all relative driver folders.
            string path = Environment.GetCommandLineArgs()[0];
            FileInfo fi = new FileInfo(path);
            string parentDir = fi.DirectoryName;
            string driverDir = Path.Combine(parentDir, relatedPath);
            // Only this board type switches tool by Windows version; all other boards use the
            // plain tool name with no subfolder.
            if (m_boardType == BoardType.PIX_DT300)
            {
                if (OSChecker.IsMoreWindows8())
                {
                    SETUP_NAME = DRIVER_APP_SETUP_NAME;
                }
                else
                {
                    SETUP_NAME = DRIVER_APP_SETUP_NAME_WIN7;
                }
            }
            else
            {
                SETUP_NAME = WINUSB_DRIVER_APP_SETUP_NAME;
            }
            return Path.Combine(driverDir, SETUP_NAME);
        }

        /// <summary>
        /// デジタルドライバーをインストールまたはアンインストールする
        /// </summary>
        /// <param name="relatedPath">相対パス</param>
        /// <returns>インストール/アンインストールできた場合true</returns>
        private bool Setup(string relatedPath)
        {
            // A setup still running from an earlier call makes this one fail; a finished one is
            // closed and cleared.
            if (proc != null)
            {
                if (!proc.HasExited)
                {
                    return false;
                }
                proc.Close();
                proc = null;
            }
            string setupPath = GetSetupPath(relatedPath);
            if (!File.Exists(setupPath))
            {
                return false;
            }
            // A failed copy returns null, and the start below then throws inside the try, so Setup
            // returns false.
            string tempPath = CopyToTempDir(setupPath);
            try
            {
                ProcessStartInfo setupInfo = new ProcessStartInfo(tempPath);
                // Only the special-cased board on Windows 8 or later gets SETUP_COMMAND; before
                // Windows 8 both branches pick the same arguments.
                if (OSChecker.IsMoreWindows8())
                {
                    if (m_boardType == BoardType.PIX_DT300)
                    {
                        setupInfo.Arguments = SETUP_COMMAND;
                    }
                    else
                    {
                        setupInfo.Arguments = SETUP_COMMAND_WIN7;
                    }
                }
                else
                {
                    if (m_boardType == BoardType.PIX_DT300)
                    {
                        setupInfo.Arguments = SETUP_COMMAND_WIN7;
                    }
                    else
                    {
                        setupInfo.Arguments = SETUP_COMMAND_WIN7;
                    }
                }

                // Windows reads the closing lone quote as the end of the line; Mono refuses it
                setupInfo.Arguments = setupInfo.Arguments.TrimEnd('"');
                proc = Process.Start(setupInfo);
                if (proc == null)
                {
                    return false;
                }
                bool ret = false;
                if (proc.HasExited)
                {
                    ret = true;
                }
                else
                {
                    // Waits up to LAUNCH_WAIT_TIME; false means the tool was still running at the
                    // timeout.
                    ret = proc.WaitForExit(LAUNCH_WAIT_TIME);
                }
                if (ret)
                {
                    // Only exit codes 1 and 256 count as success; any other code, including 0,
                    // returns false.
                    if ((proc.ExitCode != 1) && (proc.ExitCode != 256))
                    {
                        proc.Close();
                        return false;
                    }
                    proc.Close();
                    return true;
                }
                else
                {
                    // A timeout kills the tool and the method returns false.
                    proc.Kill();
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Always clears the static handle and deletes the temp copy, whether the setup
                // succeeded, failed or threw.
                if (proc != null)
                {
                    proc.Dispose();
                    proc = null;
                }
                RemoveFromTempDir(tempPath);
            }
        }

        /// <summary>
        /// テンポラリーフォルダにデジタルドライバーをコピーする
        /// </summary>
        /// <param name="setupPath">デジタルドライバーのフォルダ</param>
        /// <returns>テンポラリーフォルダのパス</returns>
        private string CopyToTempDir(string setupPath)
        {
            if (setupPath == null)
            {
                return null;
            }
            // The system directory's parent plus Temp, for example C:\Windows\System32\..\Temp,
            // which resolves to the Windows Temp folder.
            string destPath = Environment.SystemDirectory + @"\..\Temp";
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }
            // Tick count in ms names a fresh per-run folder; one that is already there is not
            // reused, and the copy fails.
            destPath += @"\" + Environment.TickCount + @"\";
            if (Directory.Exists(destPath))
            {
                return null;
            }
            Directory.CreateDirectory(destPath);
            try
            {
                // The whole folder that holds the setup tool is copied, including subfolders.
                string sourcePath = Path.GetDirectoryName(setupPath);
                string[] list = Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories);
                foreach (string path in list)
                {
                    string dirPath = destPath;
                    string subDir = Path.GetDirectoryName(path);
                    // Files in subfolders keep their relative path. Example: source D:\Drv\x64 and
                    // file D:\Drv\x64\sub\a.inf give destPath + "sub" as their folder, while
                    // top-level files go straight into destPath.
                    if (sourcePath.CompareTo(subDir) < 0)
                    {
                        dirPath += subDir.Replace(sourcePath + "\\", "");
                        Directory.CreateDirectory(dirPath);
                    }
                    File.Copy(path, dirPath + @"\" + Path.GetFileName(path), true);
                }
            }
            catch (Exception)
            {
                // Clears the partial copy and returns null.
                RemoveFromTempDir(destPath + Path.GetFileName(SETUP_NAME));
                return null;
            }
            if (OSChecker.IsMoreWindows8() || m_boardType == BoardType.PIX_DT300N || m_boardType == BoardType.XIT_STK100 || m_boardType == BoardType.XIT_STK110 || m_boardType == BoardType.XIT_STK110_LM)
            {
                return destPath + SETUP_NAME;
            }
            else
            {
                // The pre-Windows 8 name carries a subfolder prefix, but its files were copied
                // flat from that subfolder. Substring(7) drops the prefix, so the path ends in
                // dpinst.exe.
                return destPath + SETUP_NAME.Substring(7);
            }
        }

        /// <summary>
        /// Recursively copies a folder tree, overwriting files that already exist, and marks every
        /// created folder hidden in addition to the source folder's attributes.
        /// </summary>
        private void CopyDirectory(string sourcePath, string destinationPath)
        {

            var source = new DirectoryInfo(sourcePath);
            var destination = new DirectoryInfo(destinationPath);

            destination.Create();
            destination.Attributes = source.Attributes;

            destination.Attributes |= FileAttributes.Hidden;

            //ファイルのコピー
            foreach (FileInfo fileInfo in source.GetFiles())
            {
                fileInfo.CopyTo(destination.FullName + @"\" + fileInfo.Name, true);
            }

            //ディレクトリのコピー（再帰を使用）
            foreach (DirectoryInfo directoryInfo in source.GetDirectories())
            {
                CopyDirectory(directoryInfo.FullName, destination.FullName + @"\" + directoryInfo.Name);
            }
        }

        /// <summary>
        /// テンポラリーフォルダからデジタルドライバーフォルダを削除する
        /// </summary>
        /// <param name="setupPath">削除するフォルダのパス</param>
        /// <returns>削除できた場合true</returns>
        private bool RemoveFromTempDir(string setupPath)
        {
            if (setupPath == null)
            {
                return false;
            }
            // Deletes the folder that holds the given file path together with everything inside
            // it; a folder that is already gone still counts as success.
            string destPath = Path.GetDirectoryName(setupPath);
            if (Directory.Exists(destPath))
            {
                try
                {
                    Directory.Delete(destPath, true);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
