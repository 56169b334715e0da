using System;
using System.Reflection;

namespace Ixtevik.MvvmToolkit.EventListeners
{
    /// <summary>
    /// 弱参照のイベントリスナー
    /// </summary>
    /// <typeparam name="THandler">イベントハンドラーの型</typeparam>
    /// <typeparam name="TEventArgs">イベント引数の型</typeparam>
    public abstract class WeakEventListener<THandler, TEventArgs> :
        IDisposable where TEventArgs : EventArgs
    {
        /// <summary>
        /// <see cref="EventHandler{TEventArgs}"/> への参照です。
        /// </summary>
        private EventHandler<TEventArgs> m_handler;
        /// <summary>
        /// 解除デリゲートです。
        /// </summary>
        private Action m_remove;
        /// <summary>
        /// Disposed フラグです。
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="conversion">
        /// <see cref="EventHandler{TEventArgs}"/> を <typeparamref name="THandler"/> に変換するデリゲート。静的メソッドを生成するため静的メソッドを生成できるものにしてください。<br />
        /// 例. <c>arg => (EventHandler)(delegate(object sender, EventArgs e) { arg(sender, e); }</c>
        /// </param>
        /// <param name="addMethod">登録メソッド</param>
        /// <param name="removeMethod">解除メソッド</param>
        /// <param name="handler">受け取る対象のデリゲート</param>
        protected WeakEventListener(
            Func<EventHandler<TEventArgs>, THandler> conversion,
            Action<THandler> addMethod,
            Action<THandler> removeMethod,
            EventHandler<TEventArgs> handler)
        {

            if (conversion == null) { throw new ArgumentNullException("conversion"); }
            if (addMethod == null) { throw new ArgumentNullException("addMethod"); }
            if (removeMethod == null) { throw new ArgumentNullException("removeMethod"); }
            if (handler == null) { throw new ArgumentNullException("handler"); }

            if (!typeof(THandler).GetTypeInfo().IsSubclassOf(typeof(MulticastDelegate)))
            {
                throw new ArgumentOutOfRangeException("THandler の型指定が不正です。", "THandler");
            }

            var reference = new WeakReference<WeakEventListener<THandler, TEventArgs>>(this);
            var resultHandler = GetStaticHandler(reference, conversion);

            this.m_remove = () => removeMethod(resultHandler);


            addMethod(resultHandler);
            this.m_handler = handler;
        }
        /// <summary>
        /// イベントハンドラーを取得します。
        /// </summary>
        private EventHandler<TEventArgs> Handler => m_handler;

        /// <summary>
        /// 派生クラスでオーバーライドします。(アンマネージオブジェクト開放も行う場合はそのクラスで <see cref="Dispose()"/> を実装し、あわせてファイナライザも実装することが銘記されている)
        /// </summary>
        /// <param name="disposing"><see langword="true"/>:マネージオブジェクトも開放する、<see langword="false"/>:マネージオブジェクトは開放しない</param>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
            {
                return;
            }

            if (disposing)
            {
                // ハンドラーの登録を解除する
                m_remove();
            }

            this.m_handler = null;
            this.m_remove = null;

            m_disposed = true;
        }

        /// <summary>
        /// イベントを受け取り、<see cref="Handler"/> を呼び出します。
        /// </summary>
        /// <param name="listenerWeakReference">イベントリスナーの弱参照</param>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private static void ReceiveEvent(WeakReference<WeakEventListener<THandler, TEventArgs>> listenerWeakReference, object sender, TEventArgs e)
        {
            WeakEventListener<THandler, TEventArgs> listener;
            if (!listenerWeakReference.TryGetTarget(out listener))
            {
                return;
            }

            var handler = listener.Handler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        /// <summary>
        /// イベントハンドラーを静的メソッドにし、弱参照で管理するデリゲートを取得します。
        /// </summary>
        /// <param name="listenerWeakReference">イベントリスナーの弱参照</param>
        /// <param name="conversion"><see cref="EventHandler{TEventArgs}"/> を <typeparamref name="THandler"/> に変換するデリゲート。静的メソッドを生成するため静的メソッドを生成できるものにしてください。<br />
        /// 例. <c>arg => (EventHandler)(delegate(object sender, EventArgs e) { arg(sender, e); }</c>
        /// </param>
        private static THandler GetStaticHandler(
            WeakReference<WeakEventListener<THandler, TEventArgs>> listenerWeakReference,
            Func<EventHandler<TEventArgs>, THandler> conversion)
        {
            if (listenerWeakReference == null)
            {
                throw new ArgumentNullException("listenerWeakReference");
            }

            if (conversion == null)
            {
                throw new ArgumentNullException("conversion");
            }

            return conversion((sender, e) => ReceiveEvent(listenerWeakReference, sender, e));
        }


        #region IDisposable Members
        /// <summary>
        /// アンマネージ リソースの解放およびリセットに関連付けられているアプリケーション定義のタスクを実行します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
