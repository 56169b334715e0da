/*
 * Handles the application part of the install by pointing the shared setup flow in BaseInstaller
 * at the Application\ folder beside the running program. The three version checks read the
 * installed version through VersionChecker.GetAppVersion, treat null as not installed, return
 * false for it, and otherwise compare it with ProductSettings.AppVersion. Install, Update and
 * UnInstall differ only in which setup helper they call.
 */
using Ixtevik.Install.Common;
using Ixtevik.Install.Platform;
using Ixtevik.Install.Settings;

namespace Ixtevik.Install.Install
{
    class AppInstaller : BaseInstaller
    {
        /// <summary>
        /// Relative folder, resolved against the running program's directory, that holds the setup
        /// executable and its .iss answer files.
        /// </summary>
        private static readonly string APP_SETUP_PATH = @"Application\";
        private static readonly string APP_MESSAGE = "アプリケーションの";

        /// <summary>
        /// メッセージ処理メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override string AddPrefixMessage(string message)
        {
            // The prefix is joined as-is, so a message "X" becomes APP_MESSAGE followed directly
            // by "X" with no separator.
            return APP_MESSAGE + message;
        }

        /// <summary>
        /// 他製品の存在確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool ExistOtherProduct()
        {
            ProductVersion appVersion = VersionChecker.GetAppVersion();

            // 未インストール
            if (appVersion == null)
            {
                return false;
            }

            // Privateの中身が違えば、他製品のバージョンと判断する
            if (appVersion.Private != ProductSettings.AppVersion.Private)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 最新バージョン確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool ExistLatestVersion(bool isIncludedSameVer)
        {
            ProductVersion appVersion = VersionChecker.GetAppVersion();

            // 未インストール
            if (appVersion == null)
            {
                return false;
            }

            // CompareTo is read as installed versus bundled. A positive result means the installed
            // copy is newer. Zero means the same version, which counts only when isIncludedSameVer
            // is true.
            int result = appVersion.CompareTo(ProductSettings.AppVersion);
            if (result > 0)
            {
                return true;
            }
            if (isIncludedSameVer && result == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 古いバージョン存在確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool ExistEarlierVersion()
        {
            ProductVersion appVersion = VersionChecker.GetAppVersion();

            // 未インストール
            if (appVersion == null)
            {
                return false;
            }

            // A negative comparison means the installed copy is older than the version this
            // installer carries.
            if (appVersion.CompareTo(ProductSettings.AppVersion) < 0)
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
            // Uninstall passes /uninst, Install uses setup.iss and Update uses update.iss. Each
            // .iss file is taken from the same folder as setup.exe.
            return SetupWithRemove(APP_SETUP_PATH);
        }

        /// <summary>
        /// インストール(子クラスで実装する)
        /// </summary>
        /// <returns></returns>
        public override bool Install()
        {
            return Setup(APP_SETUP_PATH);
        }

        /// <summary>
        /// アップデートメソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool Update()
        {
            return SetupWithReplace(APP_SETUP_PATH);
        }
    }
}
