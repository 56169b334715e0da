/*
 * Carries installer status lines, yes/no questions and error notices to whichever UI subscribes to
 * its three events, and holds the texts the installer shows. Each call copies the event into a
 * local before testing it, so an unsubscription between the null check and the call cannot cause a
 * NullReferenceException. With no subscriber, status reports return true while confirmations and
 * errors answer Cancel.
 */
using System;
using System.Windows.Forms;

namespace Ixtevik.Install
{
    /// <summary>
    /// インストールの状況・確認・エラーを画面に伝えるクラス
    /// </summary>
    class MessageManager
    {
        public const string ALL_ABORT_MESSAGE = "インストールを中止しました。";
        public const string ALL_FINISH_MESSAGE = "インストールが完了しました。";
        public const string NEED_DOTNET_FRAMEWORK462 = "インストールには .NET Framework 4.6.2 以上が必要です。\nOKをクリックするとダウンロードページを開きます。";
        public const string REBOOT_OKCANCEL_MESSAGE = "インストールを完了するには再起動が必要です。\n今すぐ再起動しますか？";

        // インストールの各段階のメッセージ(ドライバー/アプリケーションの接頭辞を付けて使う)
        public const string BOARD_NOT_FOUND_MESSAGE = "対応ボードが見つかりません。\nボードを接続してからインストールしてください。";
        public const string OTHER_PRODUCT_MESSAGE = "他製品がインストールされています。\nアンインストールしてインストールを続けますか？";
        public const string INCOMPATIBLE_VERSION_MESSAGE = "互換性のないバージョンがインストールされています。\nアンインストールしてインストールを続けますか？";
        public const string LATEST_VERSION_MESSAGE = "最新バージョンがインストールされています。";
        public const string UNINSTALL_MESSAGE = "アンインストール中です。";
        public const string UPDATE_MESSAGE = "アップデート中です。";
        public const string INSTALL_MESSAGE = "インストール中です。";
        public const string UNINSTALL_ERROR_MESSAGE = "アンインストールに失敗しました。";
        public const string UPDATE_ERROR_MESSAGE = "アップデートに失敗しました。";
        public const string INSTALL_ERROR_MESSAGE = "インストールに失敗しました。";

        /// <summary>
        /// These are Func events: with several handlers attached, invoking one runs each handler
        /// and returns only the last one's result.
        /// </summary>
        public event Func<string, bool> StatusNotified;
        public event Func<string, DialogResult> ConfirmRequired;
        public event Func<string, DialogResult> ErrorNotified;

        /// <summary>
        /// 状態を通知する
        /// </summary>
        public bool NotifyStatus(string message)
        {
            Func<string, bool> handler = StatusNotified;
            return handler == null || handler(message);
        }

        /// <summary>
        /// 確認を求める(受け手がいなければCancel)
        /// </summary>
        public DialogResult Confirm(string message)
        {
            Func<string, DialogResult> handler = ConfirmRequired;
            // Callers compare the answer against DialogResult.OK, so the Cancel default makes an
            // unanswered question count as a refusal.
            return handler != null ? handler(message) : DialogResult.Cancel;
        }

        /// <summary>
        /// エラーを通知する
        /// </summary>
        public DialogResult NotifyError(string message)
        {
            Func<string, DialogResult> handler = ErrorNotified;
            return handler != null ? handler(message) : DialogResult.Cancel;
        }
    }
}
