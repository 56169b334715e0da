/*
 * Defines the operations every installer offers and the shared routine that runs a setup
 * executable; the operations are install, uninstall, update, version checks and a message prefix.
 * Each setup helper resolves setup.exe under a folder beside the running program, builds an
 * answer-file argument and calls Setup. Setup copies that folder into a fresh directory under the
 * system Temp folder, launches the copy, waits up to eight minutes and judges the exit code. The
 * static proc field is shared by every instance, and the temporary copy is deleted in a finally
 * block whatever the outcome.
 */
using System;
using System.Diagnostics;

using System.IO;



namespace Ixtevik.Install.Install
{
    abstract class BaseInstaller
    {
        /// <summary>
        /// Static, so one setup process is tracked across all installers built on this class; Setup
        /// refuses to start another while it is still running.
        /// </summary>
        private static Process proc = null;
        /// <summary>
        /// Filled in by GetSetupPath and read by CopyToTempDir, so GetSetupPath has to run before
        /// any copy is made.
        /// </summary>
        private static string SETUP_NAME = "";
        private static readonly string DRIVER_APP_SETUP_NAME = "setup.exe";
        private static readonly string DRIVER_APP_SETUPLOG_NAME = "\\..\\Temp\\setup.log\"";
        private static readonly string SETUP_COMMAND = "/s /f2\"";
        private static readonly int LAUNCH_WAIT_TIME = 480000; // 8min

        /// <summary>
        /// インストールメソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public abstract bool Install();

        /// <summary>
        /// アンインストールメソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public abstract bool UnInstall();

        /// <summary>
        /// アップデートメソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public abstract bool Update();

        /// <summary>
        /// 他製品の存在確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public abstract bool ExistOtherProduct();

        /// <summary>
        /// 最新バージョン確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public abstract bool ExistLatestVersion(bool isIncludedSameVer);

        /// <summary>
        /// 古いバージョン存在確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public abstract bool ExistEarlierVersion();

        /// <summary>
        /// 非互換バージョン存在確認メソッド(必要な子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public virtual bool ExistIncompatibleVersion()
        {
            // Defaults to reporting no incompatible version; only subclasses that override it can
            // report one.
            return false;
        }

        /// <summary>
        /// メッセージ処理メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public abstract string AddPrefixMessage(string message);

        /// <summary>
        /// セットアップ共通アンインストール処理
        /// </summary>
        /// <param name="relatedPath">パス</param>
        /// <returns>結果</returns>
        protected bool SetupWithRemove(string relatedPath)
        {
            GetSetupPath(relatedPath);

            return Setup(relatedPath, "/uninst");
        }

        protected bool SetupWithReplace(string relatedPath)
        {
            string setupPath = GetSetupPath(relatedPath);

            return Setup(relatedPath, "/f1\"" + GetISSPath(setupPath, "update.iss") + "\"");
        }

        protected bool Setup(string relatedPath)
        {
            string setupPath = GetSetupPath(relatedPath);

            return Setup(relatedPath, "/f1\"" + GetISSPath(setupPath, "setup.iss") + "\"");
        }

        /// <summary>
        /// セットアップ共通処理
        /// </summary>
        /// <param name="relatedPath">セットアップするパス</param>
        /// <returns>結果</returns>
        protected bool Setup(string relatedPath, string extraCommand)
        {
            // A finished earlier process is closed and cleared here. A still-running one makes
            // this call fail at once rather than start a second setup.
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
                // With a system directory of C:\Windows\System32, the arguments start as /s
                // /f2"C:\Windows\System32\..\Temp\setup.log". A non-null extra command follows
                // after one space.
                info.Arguments = SETUP_COMMAND + System.Environment.SystemDirectory + DRIVER_APP_SETUPLOG_NAME;
                if (extraCommand != null)
                {
                    info.Arguments += " " + extraCommand;
                }

                // Processを実行する
                proc = Process.Start(info);

                // Processが起動できなかったならfalseを返す
                if (proc == null)
                {
                    return false;
                }

                // 所定の時間Processが終了するまで待つ
                bool goAhead;

                // A process that has already exited skips the wait and goes straight to the
                // exit-code check.
                if (proc.HasExited == true)
                {
                    goAhead = true;    // 高速終了するケースはあえて例外扱いとする
                }
                else
                {
                    // WaitForExit returns false if the process is still running after 480000 ms,
                    // which sends control to the kill branch.
                    goAhead = proc.WaitForExit(LAUNCH_WAIT_TIME);
                }

                // プロセスが正常に終了したかどうかを判断する
                if (goAhead == true)
                {
                    // Process終了コードで正否を判断する
                    if ((proc.ExitCode != 0) && (proc.ExitCode != unchecked((int)0x80042000)))
                    {
                        // Reached for any exit code other than 0 and 0x80042000; both of those
                        // count as success.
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
                // Any exception from starting or waiting on the process becomes a false result;
                // the finally block still runs.
                return false;
            }
            finally
            {
                // Runs on every path out of the try, including early returns, so the static proc
                // is cleared and the temporary copy deleted.
                if (proc != null)
                {
                    proc.Dispose();
                    proc = null;
                }
                RemoveFromTempDir(setupTempDirectory);
            }
        }

        // セットアップ用のディレクトリを一時ディレクトリにコピーする。
        private string CopyToTempDir(string setupPath)
        {
            // A null path yields null, which RemoveFromTempDir also treats as nothing to delete.
            if (setupPath == null) return null;

            // The temp root is the Temp folder next to the system directory, e.g.
            // C:\Windows\System32\..\Temp, created if missing.
            string tempDir = System.Environment.SystemDirectory + @"\..\Temp";
            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }
            // Each run gets a subfolder named after Environment.TickCount; if that folder already
            // exists it is reused.
            tempDir += @"\" + System.Environment.TickCount + @"\";
            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }

            try
            {
                string setupDir = Path.GetDirectoryName(setupPath);
                String[] setupSubFiles = Directory.GetFiles(setupDir, "*", SearchOption.AllDirectories);

                foreach (string setupSubFilePath in setupSubFiles)
                {
                    String tempSubFileDir = tempDir;

                    String setupSubFileDir = Path.GetDirectoryName(setupSubFilePath);
                    // Files directly in setupDir compare equal and land in the temp root. A file
                    // in setupDir\data compares greater, so the prefix setupDir\ is removed and
                    // the file goes to tempDir\data.
                    if (setupDir.CompareTo(setupSubFileDir) < 0)
                    {
                        tempSubFileDir += setupSubFileDir.Replace(setupDir + @"\", "");
                        Directory.CreateDirectory(tempSubFileDir);
                    }

                    // Existing files of the same name in the copy are overwritten.
                    File.Copy(setupSubFilePath, tempSubFileDir + @"\" + Path.GetFileName(setupSubFilePath), true);
                }
            }
            catch (Exception e)
            {
                // On a copy failure the partly filled folder is removed, because the directory
                // part of tempDir + SETUP_NAME is tempDir itself.
                RemoveFromTempDir(tempDir + SETUP_NAME);
                return null;
            }

            // Returns the path of setup.exe inside the copy, which Setup then launches.
            return tempDir + SETUP_NAME;
        }

        // 一時ディレクトリを削除する
        private bool RemoveFromTempDir(string setupPath)
        {
            if (setupPath == null) return false;

            // Deletes the directory containing the given file recursively. A missing directory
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

        #region 共通した機能を部品化したもの
        /// <summary>
        /// Setup用のパスを生成する
        /// </summary>
        /// <param name="relatedPath"></param>
        /// <returns></returns>
        private string GetSetupPath(string relatedPath)
        {
            // 実行ファイルのディレクトリ名を取得する
            string setupPath = Environment.GetCommandLineArgs()[0];
            // Argument 0 of the command line is taken as the running program's path, so setup
            // folders are looked up beside it.
            FileInfo setupInfo = new FileInfo(setupPath);
            string installDir = setupInfo.DirectoryName;

            // 対象の***.EXEファイルが格納されているフォルダを取得する
            string relatedDir = Path.Combine(installDir, relatedPath);
            // Side effect that CopyToTempDir relies on: the shared SETUP_NAME is set on every
            // call.
            SETUP_NAME = DRIVER_APP_SETUP_NAME;

            // 対象の***.EXEファイルへのパスを返す
            return Path.Combine(relatedDir, SETUP_NAME);
        }

        /// <summary>
        /// .issファイルへのパスを生成する
        /// </summary>
        /// <param name="setupPath"></param>
        /// <param name="issName"></param>
        /// <returns></returns>
        private string GetISSPath(string setupPath, string issName)
        {
            FileInfo info = new FileInfo(setupPath);
            return Path.Combine(info.DirectoryName, issName);
        }
        #endregion
    }
}
