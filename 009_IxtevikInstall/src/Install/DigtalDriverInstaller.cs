/*
 * Installs, updates and uninstalls the digital driver by running a driver setup program from an
 * x86 or x64 folder beside the running program. It uses its own copy of the launch-and-wait logic
 * instead of BaseInstaller's. The setup program and its arguments depend on
 * OSChecker.IsMoreWindows8: one executable at the driver folder root on newer systems, one in a
 * subfolder otherwise. On newer systems Install also copies the whole driver folder into a hidden
 * directory under Program Files before running setup. Install, Update and UnInstall run the same
 * command, and success is judged by exit codes 1 and 256 rather than 0.
 */
using System;
using System.Diagnostics;

using System.IO;

using Ixtevik.Install.Platform;
using Ixtevik.Install.Common;
using Ixtevik.Install.Settings;

namespace Ixtevik.Install.Install
{
    class DigtalDriverInstaller : DriverInstaller
    {
        /// <summary>
        /// A separate static process handle from BaseInstaller's. It is shared by all instances of
        /// this class and used to refuse a second setup while one is running.
        /// </summary>
        private static Process proc = null;
        private static readonly string DRIVER_SETUP_PATH_X86 = @"Driver\x86";
        private static readonly string DRIVER_SETUP_PATH_X64 = @"Driver\x64";
        private static readonly string DRIVER_MESSAGE = "ドライバーの";
        /// <summary>
        /// Set by GetSetupPath and read by CopyToTempDir to build the path it returns, so
        /// GetSetupPath must run first.
        /// </summary>
        private static string SETUP_NAME = "";
        private static readonly string DRIVER_APP_SETUP_NAME = "WpfProductionChangeTool.exe";
        private static readonly string DRIVER_APP_SETUP_NAME_WIN7 = @"Altair\dpinst.exe";
        private static readonly string SETUP_COMMAND = "/s /tp Altair\"";
        private static readonly string SETUP_COMMAND_WIN7 = "/sw /se /sa\"";
        private static readonly int LAUNCH_WAIT_TIME = 480000; // 8min
        private static readonly string MODULE_COPY_PATH_X86 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\IXTEVIK\StationTV_S\StationTV S";
        private static readonly string MODULE_COPY_PATH_X64 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\IXTEVIK\StationTV_S\StationTV S";

        /// <summary>
        /// Chooses the x64 driver folder when OSChecker.IsWoW64 returns true, otherwise the x86
        /// one.
        /// </summary>
        private string DRIVER_SETUP_PATH
        {
            get
            {
                if (OSChecker.IsWoW64())
                {
                    return DRIVER_SETUP_PATH_X64;
                }
                else
                {
                    return DRIVER_SETUP_PATH_X86;
                }
            }
        }

        /// <summary>
        /// Destination for the copy Install makes on newer systems, picked by the same IsWoW64 test
        /// as DRIVER_SETUP_PATH.
        /// </summary>
        private string MODULE_COPY_PATH
        {
            get
            {
                if (OSChecker.IsWoW64())
                {
                    return MODULE_COPY_PATH_X64;
                }
                else
                {
                    return MODULE_COPY_PATH_X86;
                }
            }
        }

        /// <summary>
        /// メッセージ処理メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override string AddPrefixMessage(string message)
        {
            return DRIVER_MESSAGE + message;
        }

        /// <summary>
        /// 最新バージョン確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool ExistLatestVersion(bool isIncludedSameVer)
        {
            //ドライバはここでは存在しない
            return false;
        }

        /// <summary>
        /// 古いバージョン存在確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool ExistEarlierVersion()
        {
            // A null version means the driver is not installed, which is not reported as earlier.
            // An installed version below ProductSettings.DigitalDrvVersion is reported as earlier.
            ProductVersion driverVersion = VersionChecker.GetDigitalDriverVersion();

            // 未インストールは常に再インストールさせる
            if (driverVersion == null)
            {
                return false;
            }

            if (driverVersion.CompareTo(ProductSettings.DigitalDrvVersion) < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// アンインストールメソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool UnInstall()
        {
            // Uninstall runs exactly the same setup command as Install and Update.
            return Setup(DRIVER_SETUP_PATH);
        }

        /// <summary>
        /// インストール(子クラスで実装する)
        /// </summary>
        /// <returns></returns>
        public override bool Install()
        {
            // On newer systems the driver folder is first copied to MODULE_COPY_PATH. Any
            // exception there makes Install return false before setup runs.
            if (OSChecker.IsMoreWindows8())
            {
                // Win8以上ならmoduleファイルをコピーしておく
                try
                {
                    // ドライバーのフォルダは実行ファイルの横にある(GetSetupPathと同じ)
                    this.CopyDirectory(Path.Combine(new FileInfo(Environment.GetCommandLineArgs()[0]).DirectoryName, DRIVER_SETUP_PATH), MODULE_COPY_PATH);

                }
                catch (Exception ex)
                {
                    return false;
                }
            }

            return Setup(DRIVER_SETUP_PATH);
        }

        /// <summary>
        /// アップデートメソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool Update()
        {
            return Setup(DRIVER_SETUP_PATH);
        }

        #region 共通した機能を部品化したもの

        /// <summary>
        /// ドライバーのセットアップファイルへのパスを取得する
        /// </summary>
        private string GetSetupPath(string relatedPath)
        {
            // 実行ファイルのディレクトリ名を取得する
            string setupPath = Environment.GetCommandLineArgs()[0];
            FileInfo setupInfo = new FileInfo(setupPath);
            string installDir = setupInfo.DirectoryName;

            // 対象の***.EXEファイルが格納されているフォルダを取得する
            string relatedDir = Path.Combine(installDir, relatedPath);

            // This choice also decides how CopyToTempDir trims SETUP_NAME for the returned path,
            // so both places must agree.
            if (OSChecker.IsMoreWindows8())
            {
                // Win8以上とWin7以下でセットアップ名が変わる
                SETUP_NAME = DRIVER_APP_SETUP_NAME;
            }
            else
            {
                SETUP_NAME = DRIVER_APP_SETUP_NAME_WIN7;
            }

            // 対象の***.EXEファイルへのパスを返す
            return Path.Combine(relatedDir, SETUP_NAME);
        }

        /// <summary>
        /// ドライバインストール処理
        /// </summary>
        /// <param name="relatedPath">セットアップするパス</param>
        /// <returns>結果</returns>
        private bool Setup(string relatedPath)
        {
            // An earlier finished process is closed and cleared. One still running makes this call
            // fail immediately.
            if (proc != null)
            {
                if (proc.HasExited == false)
                {
                    return false;    // 実行完了前に次が呼ばれることは考慮しない
                }
                proc.Close();
                proc = null;
            }

            //コード上からパスを取得
            string setupPath = GetSetupPath(relatedPath);

            if (File.Exists(setupPath) == false)
            {
                return false;
            }


            // 対象の*.EXEファイルが格納されているフォルダに対し一時ディレクトリを作成する。
            string setupTempDirectory = CopyToTempDir(setupPath);

            try
            {
                // Commandを設定する
                ProcessStartInfo info = new ProcessStartInfo(setupTempDirectory);
                // Both option strings end in a quote that the TrimEnd below removes, so no stray
                // trailing quote reaches the command line.
                if (OSChecker.IsMoreWindows8())
                {
                    // Win8以降はオプションが変わる
                    info.Arguments = SETUP_COMMAND;
                }
                else
                {
                    info.Arguments = SETUP_COMMAND_WIN7;
                }

                // Windows reads the closing lone quote as the end of the line; Mono refuses it
                info.Arguments = info.Arguments.TrimEnd('"');
                // Processを実行する
                proc = Process.Start(info);
                // Processが起動できなかったならfalseを返す
                if (proc == null)
                {
                    return false;
                }

                // 所定の時間Processが終了するまで待つ
                bool goAhead;

                // A process that already exited skips the wait. Otherwise the wait lasts up to
                // 480000 ms before the kill branch.
                if (proc.HasExited == true)
                {
                    goAhead = true;    // 高速終了するケースはあえて例外扱いとする
                }
                else
                {
                    goAhead = proc.WaitForExit(LAUNCH_WAIT_TIME);
                }

                // プロセスが正常に終了したかどうかを判断する
                if (goAhead == true)
                {
                    // 再起動の可能性があっても「成功」とみなす
                    // Process終了コードで正否を判断する
                    if ((proc.ExitCode != 1) && (proc.ExitCode != 256)){
                        // Reached for any exit code other than 1 and 256; unlike BaseInstaller,
                        // exit code 0 counts as failure here.
                        proc.Close();
                        return false;
                    }
                    else
                    {
                        proc.Close();
                        return true;
                    }
                }
                else
                {
                    // 制限時間内に終了しなかった場合はプロセスを強制停止し、Falseを返す
                    proc.Kill();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions during start or wait become false; the finally block below still
                // disposes the process and deletes the temporary copy.
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including early returns, so the static proc is
                // cleared and the temp directory removed.
                if (proc != null)
                {
                    proc.Dispose();
                    proc = null;
                }
                RemoveFromTempDir(setupTempDirectory);
            }
        }

        private string CopyToTempDir(string setupPath)
        {
            if (setupPath == null) return null;

            string tempDir = System.Environment.SystemDirectory + @"\..\Temp";
            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }
            tempDir += @"\" + System.Environment.TickCount + @"\";
            // Unlike BaseInstaller, an existing TickCount folder is not reused; the method returns
            // null instead.
            if (Directory.Exists(tempDir))
            {
                return null;    // 既存のフォルダは使わない
            }
            Directory.CreateDirectory(tempDir);

            try
            {
                string setupDir = Path.GetDirectoryName(setupPath);
                String[] setupSubFiles = Directory.GetFiles(setupDir, "*", SearchOption.AllDirectories);

                foreach (string setupSubFilePath in setupSubFiles)
                {
                    String tempSubFileDir = tempDir;

                    String setupSubFileDir = Path.GetDirectoryName(setupSubFilePath);
                    // Files in setupDir itself compare equal and go to the temp root. A file in
                    // setupDir\sub is copied to tempDir\sub, and that folder is created first.
                    if (setupDir.CompareTo(setupSubFileDir) < 0)
                    {
                        tempSubFileDir += setupSubFileDir.Replace(setupDir + @"\", "");
                        Directory.CreateDirectory(tempSubFileDir);
                    }

                    File.Copy(setupSubFilePath, tempSubFileDir + @"\" + Path.GetFileName(setupSubFilePath), true);
                }
            }
            catch (Exception e)
            {
                // Path.GetFileName is used because SETUP_NAME may contain a folder. Either way the
                // directory part is tempDir, which is deleted.
                RemoveFromTempDir(tempDir + Path.GetFileName(SETUP_NAME));
                return null;
            }
            if (OSChecker.IsMoreWindows8()){
                return tempDir + SETUP_NAME;
            }else{
                // On older systems setupDir is the subfolder holding the executable, so its files
                // sit at the temp root. Dropping the 7-character folder prefix of SETUP_NAME gives
                // the matching path to the copied file.
                return tempDir + SETUP_NAME.Substring(7); //"Altair\"と名称が7文字分少ないケース
            }
        }

        // 一時ディレクトリを削除する
        private bool RemoveFromTempDir(string setupPath)
        {
            if (setupPath == null) return false;

            // Removes the directory containing the given file recursively. A missing directory
            // counts as success; a failed delete returns false.
            string setupTempDir = Path.GetDirectoryName(setupPath);
            if (Directory.Exists(setupTempDir))
            {
                try
                {
                    Directory.Delete(setupTempDir, true);
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies sourcePath into destinationPath recursively and overwrites existing files. Each
        /// target directory is created with the source directory's attributes.
        /// </summary>
        private void CopyDirectory(string sourcePath, string destinationPath)
        {
            var sourceDirectory = new DirectoryInfo(sourcePath);
            var destinationDirectory = new DirectoryInfo(destinationPath);

            destinationDirectory.Create();
            destinationDirectory.Attributes = sourceDirectory.Attributes;
            // Hidden is added at every level, since each subdirectory goes through this same
            // method.
            destinationDirectory.Attributes |= FileAttributes.Hidden;

            foreach (var fileInfo in sourceDirectory.GetFiles())
                fileInfo.CopyTo(destinationDirectory.FullName + @"\" + fileInfo.Name, true);

            foreach (var directoryInfo in sourceDirectory.GetDirectories())
                CopyDirectory(directoryInfo.FullName, destinationDirectory.FullName + @"\" + directoryInfo.Name);
        }
        #endregion
    }
}
