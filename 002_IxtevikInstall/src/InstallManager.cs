/*
 * Installs the drivers for each recognized board and then the application, reporting progress,
 * questions and errors through MessageManager. VerifyPlatform must run first, because it fills the
 * board map that the background Install pass walks; without it only the application is installed.
 * BeginInstall runs that pass on another thread. EndInstall returns true only when every package
 * ends up installed, updated or already current.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtevik.Install.Common;
using Ixtevik.Install.Install;
using Ixtevik.Install.Settings;

namespace Ixtevik.Install
{
    /// <summary>
    /// 接続されたボードのドライバーとアプリケーションを順にインストールする
    /// </summary>
    partial class InstallManager
    {
        private readonly MessageManager message;
        /// <summary>
        /// Bound once to the parameterless Install, so BeginInstall and EndInstall work on the same
        /// delegate instance.
        /// </summary>
        private readonly Func<bool> installer;

        // VerifyPlatformで見つかった対応ボード
        private Dictionary<BoardType, BoardStatus> boards = new Dictionary<BoardType, BoardStatus>();

        public InstallManager(MessageManager message)
        {
            this.message = message;
            this.installer = Install;
        }

        /// <summary>
        /// 対応ボードが接続されているか確認する
        /// </summary>
        /// <returns>インストールできる場合true</returns>
        public bool VerifyPlatform()
        {
            // Replaces any earlier result, so calling VerifyPlatform again after boards are
            // plugged in or removed changes what a later install will touch.
            boards = BoardUtility.GetRecognizedBoard(ProductSettings.SupportedBoards);
            if (boards.Count == 0)
            {
                message.NotifyError(MessageManager.BOARD_NOT_FOUND_MESSAGE);
                return false;
            }
            return true;
        }

        /// <summary>
        /// インストールを別スレッドで開始する
        /// </summary>
        public IAsyncResult BeginInstall(AsyncCallback callback)
        {
            // Delegate BeginInvoke queues Install on a thread-pool thread; an exception thrown
            // there surfaces only when EndInstall is called with this IAsyncResult.
            return installer.BeginInvoke(callback, null);
        }

        /// <summary>
        /// インストールの結果を取得する
        /// </summary>
        /// <returns>すべて成功した場合true</returns>
        public bool EndInstall(IAsyncResult ar)
        {
            return installer.EndInvoke(ar);
        }

        // ボードごとのドライバー、アプリケーションの順にインストールする
        private bool Install()
        {
            // The first driver that fails or is declined stops the loop, so the remaining boards
            // and the application are skipped.
            foreach (KeyValuePair<BoardType, BoardStatus> board in boards)
            {
                DriverInstaller driver = CreateDriverInstaller(board.Key);
                driver.BoardStatus = board.Value;
                if (!Install(driver))
                {
                    return false;
                }
            }
            return Install(new AppInstaller());
        }

        // 他製品・非互換バージョンは確認のうえアンインストールしてからインストールし、
        // 最新(同一)バージョンはそのまま、古いバージョンはアップデートする
        private bool Install(BaseInstaller package)
        {
            // A conflicting product or version is checked before the version comparisons. For
            // example, with an incompatible version present and the user answering OK, the package
            // is uninstalled and then falls through to a fresh Install, not to the latest or
            // update checks.
            bool otherProduct = package.ExistOtherProduct();
            if (otherProduct || package.ExistIncompatibleVersion())
            {
                string question = otherProduct ? MessageManager.OTHER_PRODUCT_MESSAGE : MessageManager.INCOMPATIBLE_VERSION_MESSAGE;
                // Confirm answers Cancel when no handler is attached, so without a listener any
                // conflict aborts the whole install.
                if (message.Confirm(package.AddPrefixMessage(question)) != DialogResult.OK)
                {
                    return false;
                }
                message.NotifyStatus(package.AddPrefixMessage(MessageManager.UNINSTALL_MESSAGE));
                if (!package.UnInstall())
                {
                    message.NotifyError(package.AddPrefixMessage(MessageManager.UNINSTALL_ERROR_MESSAGE));
                    return false;
                }
            }
            else if (package.ExistLatestVersion(true))
            {
                message.NotifyStatus(package.AddPrefixMessage(MessageManager.LATEST_VERSION_MESSAGE));
                return true;
            }
            else if (package.ExistEarlierVersion())
            {
                message.NotifyStatus(package.AddPrefixMessage(MessageManager.UPDATE_MESSAGE));
                if (!package.Update())
                {
                    message.NotifyError(package.AddPrefixMessage(MessageManager.UPDATE_ERROR_MESSAGE));
                    return false;
                }
                return true;
            }
            message.NotifyStatus(package.AddPrefixMessage(MessageManager.INSTALL_MESSAGE));
            if (!package.Install())
            {
                message.NotifyError(package.AddPrefixMessage(MessageManager.INSTALL_ERROR_MESSAGE));
                return false;
            }
            return true;
        }
    }
}
