/*
 * Holds a strong reference to one event handler together with the delegates that subscribe and
 * unsubscribe it. The constructor subscribes it immediately, and Dispose(true) unsubscribes it
 * once and then drops both delegates, so the listener's lifetime decides how long the event source
 * keeps calling the handler.
 */
using System;

namespace Ixtevik.MvvmToolkit.EventListeners
{
    /// <summary>
    /// 登録解除のできるイベントリスナーです。
    /// </summary>
    /// <typeparam name="T">イベントハンドラーの型である必要があります。</typeparam>
    public class EventListener<T> : IDisposable where T : class
    {
        /// <summary>
        /// 登録したオブジェクトです。
        /// </summary>
        private readonly T m_handler = null;
        /// <summary>
        /// 登録メソッドを格納します。
        /// </summary>
        private Action<T> m_addMethod = null;
        /// <summary>
        /// 解除メソッドを格納します。
        /// </summary>
        private Action<T> m_removeMethod = null;
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="addMethod">登録メソッド</param>
        /// <param name="removeMethod">解除メソッド</param>
        /// <param name="handler">登録するハンドラー</param>
        public EventListener(Action<T> addMethod, Action<T> removeMethod, T handler)
        {
            if (addMethod == null)
            {
                throw new ArgumentNullException("addMethod");
            }

            if (removeMethod == null)
            {
                throw new ArgumentNullException("removeMethod");
            }

            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            // The class constraint admits any reference type, so this runtime check rejects a
            // non-delegate handler. For example, a T of string with a string handler throws here.
            if (!(handler is Delegate))
            {
                throw new ArgumentOutOfRangeException("T の型指定が不正です。", "handler");
            }

            this.m_handler = handler;
            this.m_addMethod = addMethod;
            this.m_removeMethod = removeMethod;

            // Subscribing comes last, after all checks and fields are set; if addMethod throws,
            // the constructor throws and nothing is stored to unsubscribe later.
            addMethod(handler);
        }

        /// <summary>
        /// イベントハンドラーの再登録をします。
        /// </summary>
        /// <param name="handler">登録するハンドラー</param>
        protected void AddHandler(T handler)
        {
            // After Dispose the stored methods are null, so calling AddHandler or RemoveHandler
            // then throws NullReferenceException.
            m_addMethod(handler);
        }
        /// <summary>
        /// イベントハンドラーの登録解除をします。
        /// </summary>
        /// <param name="handler">登録解除するハンドラー</param>
        protected void RemoveHandler(T handler)
        {
            m_removeMethod(handler);
        }


        /// <summary>
        /// Disposed フラグです。
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// 派生クラスでオーバーライドします。(アンマネージオブジェクト開放も行う場合はそのクラスで <see cref="Dispose()"/> を実装し、あわせてファイナライザも実装することが銘記されている)
        /// </summary>
        /// <param name="disposing"><see langword="true"/>:マネージオブジェクトも開放する、<see langword="false"/>:マネージオブジェクトは開放しない</param>
        protected virtual void Dispose(bool disposing)
        {
            // A repeated Dispose returns here, so the handler is unsubscribed at most once.
            if (m_disposed)
            {
                return;
            }

            if (disposing)
            {
                // ハンドラーの登録を解除する
                RemoveHandler(m_handler);
                // Clearing the delegates drops any references they capture, such as the event
                // source.
                m_addMethod = null;
                m_removeMethod = null;
            }

            // The flag is also set when disposing is false, so a later Dispose(true) no longer
            // unsubscribes.
            m_disposed = true;
        }
        /// <summary>
        /// Dispose されているかチェックし、されていたら例外をスローします。
        /// </summary>
        protected void ThrowExceptionIfDisposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException("CompositeDisposable");
            }
        }

        /// <summary>
        /// 破棄時に呼ばれます。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
