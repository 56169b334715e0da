/*
 * Adapts the shared installer base to the TV application. It reads the installed application
 * version through VersionChecker and compares it with ProductSettings.AppVersion to answer the
 * base class's version questions, where no installed version always answers false. Install, update
 * and uninstall each pass the same relative setup folder to a different base setup routine.
 */
using Ixtevik.Install.Common;
using Ixtevik.Install.Settings;
using Ixtevik.Install.Platform;

namespace Ixtevik.Install.Install
{
    /// <summary>
    /// Xit mobileアプリのインストーラクラス
    /// </summary>
    class AppInstaller : BaseInstaller
    {
        // TVアプリのインストーラの配置場所
        private static readonly string APP_SETUP_PATH = @"Application\";

        // TVアプリのイントールメッセージ
        private static readonly string APP_MESSAGE = "アプリケーションの";

        #region overrride methods

        /// <summary>
        /// インストールの結果メッセージにアプリケーションのメッセージを付ける
        /// </summary>
        /// <param name="message">パッケージのメッセージ</param>
        /// <returns>アプリケーションのメッセージ</returns>
        public override string AddPrefixMessage(string message)
        {
            return APP_MESSAGE + message;
        }

        /// <summary>
        /// 他製品のバージョンが存在するか
        /// </summary>
        /// <returns>存在する場合true</returns>
        public override bool ExistOtherProduct()
        {
            ProductVersion version = VersionChecker.GetAppVersion();
            if (version == null)
            {
                return false;
            }
            //PrivateがApplicationに合致するかどうか
            if (version.Private == ProductSettings.AppVersion.Private)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 最新バージョンが存在するか
        /// </summary>
        /// <param name="isIncludedSameVer">同一バージョンを含むかどうか</param>
        /// <returns>存在する場合true</returns>
        public override bool ExistLatestVersion(bool isIncludedSameVer)
        {
            ProductVersion version = VersionChecker.GetAppVersion();
            if (version == null)
            {
                return false;
            }
            // A positive result means the installed application is newer than the bundled one.
            // Example: with equal versions, ret is 0, so the answer is true only when
            // isIncludedSameVer is set.
            int ret = version.CompareTo(ProductSettings.AppVersion);
            if (ret > 0)
            {
                return true;
            }
            else if ((isIncludedSameVer) && (ret == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 古いバージョンが存在するか
        /// </summary>
        /// <returns>存在する場合true</returns>
        public override bool ExistEarlierVersion()
        {
            ProductVersion version = VersionChecker.GetAppVersion();
            if (version == null)
            {
                return false;
            }
            if (version.CompareTo(ProductSettings.AppVersion) < 0)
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
            ProductVersion version = VersionChecker.GetAppVersion();
            if (version == null)
            {
                return false;
            }
            // Any installed version whose major field is 1 counts as incompatible, whatever its
            // other fields are.
            if (version.Mejor == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// アプリケーションをアンインストールする
        /// </summary>
        /// <returns>アンインストールできた場合true</returns>
        public override bool UnInstall()
        {
            return SetupWithRemove(APP_SETUP_PATH);
        }

        /// <summary>
        /// アプリケーションをインストールする
        /// </summary>
        /// <returns>インストールできた場合true</returns>
        public override bool Install()
        {
            return Setup(APP_SETUP_PATH);
        }

        /// <summary>
        /// アプリケーションをアップデートする
        /// </summary>
        /// <returns>アップデートできた場合true</returns>
        public override bool Update()
        {
            return SetupWithReplace(APP_SETUP_PATH);
        }

        #endregion
    }
}
