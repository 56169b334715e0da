using System;

namespace Ixtevik.MvvmToolkit
{
    /// <summary>
    /// モデルの基底クラスです。
    /// </summary>
    public abstract class ModelBase : IDisposable
    {
        /// <summary>
        /// 破棄時にあわせて Dispose する対象です。(イベントリスナー等を格納します)
        /// </summary>
        private readonly CompositeDisposable m_compositeDisposable = new CompositeDisposable();

        /// <summary>
        /// 破棄時にあわせて Dispose する対象を取得します。
        /// </summary>
        protected CompositeDisposable CompositeDisposable
        {
            get
            {
                return m_compositeDisposable;
            }
        }

        /// <summary>
        /// Disposed フラグです。
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// 破棄時に呼ばれます。派生クラスでオーバーライドした場合は base.Dispose() を呼び出してください。
        /// </summary>
        public virtual void Dispose()
        {
            if (m_disposed)
            {
                return;
            }

            m_compositeDisposable.Dispose();
            m_disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
