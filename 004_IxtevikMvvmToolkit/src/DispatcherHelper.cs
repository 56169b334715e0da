using GalaSoft.MvvmLight.Threading;
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Ixtevik.MvvmToolkit
{
    /// <summary>
    /// <seealso cref="Dispatcher"/> 用のヘルパークラスです。
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// <seealso cref="DispatcherHelper"/> の UI スレッドにアクセスするためのフィールドです。
        /// </summary>
        public static Dispatcher UIDispatcher { get; set; }

        /// <summary>
        /// <seealso cref="Dispatcher.CheckAccess"/> のラッパーです。
        /// <seealso cref="UIDispatcher"/> が設定されていなかった場合は例外をスローします。
        /// </summary>
        /// <returns>呼び出しスレッドが <seealso cref="DispatcherObject.Dispatcher"/> 内で採用されるスレッドである場合は true。それ以外の場合は false。</returns>
        public static bool CheckAccess()
        {
            var dispatcher = UIDispatcher;
            if (dispatcher is null)
            {
                throw new InvalidOperationException("UIDispatcher が設定されていません。");
            }
            return dispatcher.CheckAccess();
        }

        /// <summary>
        /// UI スレッドで指定したディスパッチャ操作を同期的に実行します。
        /// </summary>
        /// <param name="action">ディスパッチャの起動対象となるメソッド。</param>
        public static void Run(Action action)
        {
            Run(action, DispatcherPriority.Normal);
        }
        /// <summary>
        /// UI スレッドで指定したディスパッチャ操作を同期的に実行します。
        /// </summary>
        /// <param name="action">ディスパッチャの起動対象となるメソッド。</param>
        /// <param name="priority">配送の優先順位。</param>
        public static void Run(Action action, DispatcherPriority priority)
        {
            if (action == null) throw new ArgumentNullException("action");

            if (CheckAccess())
            {
                action();
            }
            else
            {
                RunAsync(action, priority).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// UI スレッドで指定したディスパッチャ操作を非同期的に実行します。
        /// </summary>
        /// <param name="action">ディスパッチャの起動対象となるメソッド。</param>
        public static async Task RunAsync(Action action)
        {
            await RunAsync(action, DispatcherPriority.Normal);
        }
        /// <summary>
        /// UI スレッドで指定したディスパッチャ操作を非同期的に実行します。
        /// </summary>
        /// <param name="action">ディスパッチャの起動対象となるメソッド。</param>
        /// <param name="priority">配送の優先順位。</param>
        public static async Task RunAsync(Action action, DispatcherPriority priority)
        {
            if (action is null) throw new ArgumentNullException("action");

            var dispatcher = UIDispatcher;
            if (dispatcher is null)
            {
                throw new InvalidOperationException("UIDispatcher が設定されていません。");
            }

#pragma warning disable CS0618 // 型またはメンバーが旧型式です
            await dispatcher.BeginInvoke(priority, action);
#pragma warning restore CS0618 // 型またはメンバーが旧型式です
        }
    }
}
