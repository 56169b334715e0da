/*
 * Routes ICommand.Execute and ICommand.CanExecute to the abstract ExecuteCore and CanExecuteCore
 * that derived classes supply, and keeps CanExecuteChanged subscribers as weak references in an
 * array that is never changed in place: each change builds a new array and publishes it with
 * Interlocked.CompareExchange. RaiseCanExecuteChanged calls every subscriber still alive, directly
 * when the calling thread has UI dispatcher access and otherwise by posting each call through
 * DispatcherHelper.RunAsync. Only weak references to the delegates are held, so a delegate that
 * nothing else references can be collected and stop being called. DispatcherHelper.UIDispatcher
 * must be set before raising, because CheckAccess throws without it, even when nobody is
 * subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;

namespace Ixtevik.MvvmToolkit.Commands
{
    /// <summary>
    /// <see cref="ICommand"/> の基底クラスです。
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="parameter">コマンドで使われるパラメーター</param>
        protected abstract void ExecuteCore(object parameter);
        /// <summary>
        /// コマンドが実行できるかどうか
        /// </summary>
        /// <param name="parameter">コマンドで使われるパラメーター</param>
        /// <returns><see langword="false"/>:実行できない、<see langword="true"/>:実行できる</returns>
        protected abstract bool CanExecuteCore(object parameter);

        /// <summary>
        /// <see cref="ICommand.CanExecuteChanged"/> です。
        /// </summary>
        private WeakEventHandlerHolder m_handlers = new WeakEventHandlerHolder();

        /// <summary>
        /// 初期化します。
        /// </summary>
        protected DelegateCommandBase() { }

        /// <summary>
        /// <see cref="ICommand.CanExecuteChanged"/> を発生させます。
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged(EventArgs.Empty);
        }
        /// <summary>
        /// <see cref="ICommand.CanExecuteChanged"/> を発生させます。
        /// </summary>
        /// <param name="e">イベント引数</param>
        private void OnCanExecuteChanged(EventArgs e)
        {
            // The command itself is passed as the sender.
            m_handlers.CallHandlers(this, e);
        }

        /// <summary>
        /// <see cref="ICommand.CanExecuteChanged"/> です。
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged
        {
            // The event is implemented explicitly, so it can be subscribed to only through an
            // ICommand reference, for example by a binding.
            add
            {
                m_handlers.Add(value);
            }
            remove
            {
                m_handlers.Remove(value);
            }
        }
        /// <summary>
        /// <see cref="ICommand.Execute(object)"/> を実行します。
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        void ICommand.Execute(object parameter)
        {
            // CanExecute is not consulted first; a direct ICommand.Execute call runs the delegate
            // whatever CanExecute would return.
            ExecuteCore(parameter);
        }
        /// <summary>
        /// <see cref="ICommand.CanExecute(object)"/> です。
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        /// <returns><see langword="false"/>:実行できない、<see langword="true"/>:実行できる</returns>
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecuteCore(parameter);
        }

        /// <summary>
        /// デリゲートを格納するクラスです。
        /// </summary>
        private class WeakEventHandlerHolder
        {
            /// <summary>
            /// デリゲートへの参照です。
            /// </summary>
            private WeakReference<EventHandler>[] m_handlers = new WeakReference<EventHandler>[0];

            /// <summary>
            /// デリゲートを呼び出します。
            /// </summary>
            /// <param name="sender">送信者</param>
            /// <param name="e">引数</param>
            public void CallHandlers(object sender, EventArgs e)
            {
                // The array is read once into a local, so adds or removes made while handlers run
                // do not change which handlers this raise calls.
                var handlers = m_handlers;
                // The invoker is chosen once per raise. Off the UI thread, the async lambda
                // returns at its first await, so CallHandlers returns before the posted handlers
                // run; CS4014 is suppressed for that call.
                Action<EventHandler> invokehandler = DispatcherHelper.CheckAccess()
                    ? (Action<EventHandler>)(obj => obj.Invoke(sender, e))
#pragma warning disable CS4014
                    : async obj => await DispatcherHelper.RunAsync(() => obj.Invoke(sender, e));
#pragma warning restore CS4014

                // The query is lazy, so ToArray drives both the invocation and the pruning, in
                // registration order. For example, with three references whose middle target was
                // collected, two handlers are called and the new array holds two entries.
                var resultWeakReferences = handlers
                    .Select(arg =>
                    {
                        // The out value is captured into the anonymous object, so each delegate is
                        // called through a strong reference taken at that moment.
                        EventHandler targetHandler = null;
                        return new
                        {
                            CanRetrive = arg.TryGetTarget(out targetHandler),
                            Handler = targetHandler,
                            WeakReference = arg
                        };
                    })
                    .Where(arg => arg.CanRetrive)
                    .Select(arg =>
                    {
                        invokehandler(arg.Handler);
                        return arg.WeakReference;
                    })
                    .ToArray();
                // The pruned array is stored only if the field still holds the snapshot; if an Add
                // or Remove replaced it meanwhile, that newer array is kept and the pruning is
                // dropped.
                Interlocked.CompareExchange(ref m_handlers, resultWeakReferences, handlers);
            }
            /// <summary>
            /// デリゲートを登録します。
            /// </summary>
            /// <param name="handler">登録するデリゲート</param>
            public void Add(EventHandler handler)
            {
                // A null handler throws, so every stored weak reference starts with a live target.
                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                WeakReference<EventHandler>[] baseList = null;
                WeakReference<EventHandler>[] resultList = null;
                do
                {
                    // The loop takes a snapshot, builds a copy that is one entry longer with the
                    // new reference at the end, and publishes it only if no other thread swapped
                    // the array in between; otherwise it retries with a fresh snapshot. Adding the
                    // same handler twice gives two entries, and that handler is then called twice
                    // per raise.
                    baseList = m_handlers;
                    resultList = new WeakReference<EventHandler>[baseList.Length + 1];
                    baseList.CopyTo(resultList, 0);
                    resultList[resultList.Length - 1] = new WeakReference<EventHandler>(handler);
                }
                while (Interlocked.CompareExchange(ref m_handlers, resultList, baseList) != baseList);
            }
            /// <summary>
            /// デリゲートを削除します。
            /// </summary>
            /// <param name="handler">削除するデリゲート</param>
            public void Remove(EventHandler handler)
            {
                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                WeakReference<EventHandler>[] baseList = null;
                WeakReference<EventHandler>[] resultList = null;
                do
                {
                    baseList = m_handlers;
                    // This sequence is lazy; it is evaluated again by ToArray on each pass of the
                    // loop, so every retry reads the current snapshot.
                    var privatelist = baseList
                        .Select(arg =>
                        {
                            EventHandler targetHandler = null;
                            return new
                            {
                                CanRetrive = arg.TryGetTarget(out targetHandler),
                                Handler = targetHandler,
                                WeakReference = arg
                            };
                        });
                    // Every entry equal to the handler is removed, not just one, and dead entries
                    // are dropped at the same time. For example, [A, A, B] with A removed gives
                    // [B]; removing a handler that is not present only prunes dead entries.
                    resultList = privatelist
                       .Where(arg => arg.CanRetrive && arg.Handler != handler)
                       .Select(arg => arg.WeakReference)
                       .ToArray();
                }
                while (Interlocked.CompareExchange(ref m_handlers, resultList, baseList) != baseList);
            }
        }
    }
}
