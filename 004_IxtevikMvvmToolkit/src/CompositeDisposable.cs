/*
 * A list of IDisposable items guarded by one private lock, in which each collection operation
 * takes the lock and throws ObjectDisposedException once the container is disposed. Dispose
 * disposes every held item a single time, and Remove and Clear also dispose the items they take
 * out. Null entries may be stored; the disposing steps skip them. Enumeration works on a copy made
 * under the lock, so callers iterate without holding it and later changes do not affect a running
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Ixtevik.MvvmToolkit
{
    /// <summary>
    /// Dispose のされる対象を格納するコレクションです。
    /// </summary>
    public class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        /// <summary>
        /// 格納するオブジェクトの保持オブジェクトです。
        /// </summary>
        private readonly List<IDisposable> m_targetLists = null;
        /// <summary>
        /// 排他ロック用オブジェクトです。
        /// </summary>
        private readonly object m_syncRoot = new object();
        /// <summary>
        /// 初期化します。
        /// </summary>
        public CompositeDisposable()
        {
            this.m_targetLists = new List<IDisposable> { };
        }
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="collection">格納する対象のコレクション</param>
        public CompositeDisposable(IEnumerable<IDisposable> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // The source is copied, so later changes to it are not seen; null entries in it are
            // kept as they are.
            this.m_targetLists = new List<IDisposable>(collection);
        }

        /// <summary>
        /// 排他制御用のロックオブジェクトを取得します。
        /// </summary>
        private object SyncRoot
        {
            get
            {
                return m_syncRoot;
            }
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
            // This quick check outside the lock avoids locking on repeated calls; the check inside
            // the lock is the one that decides.
            if (m_disposed)
            {
                return;
            }

            // Items are disposed only when disposing is true; a call with false returns without
            // changing anything.
            if (disposing)
            {
                var lockHelper = false;
                try
                {
                    // Passing lockHelper by ref lets the finally block exit the monitor only when
                    // Enter actually took it.
                    Monitor.Enter(SyncRoot, ref lockHelper);
                    // The second check under the lock means that when two threads call Dispose at
                    // once, the items are disposed only once: the second thread sees the flag set
                    // by the first and returns.
                    if (m_disposed)
                    {
                        return;
                    }
                    // Items are disposed in insertion order. If one item's Dispose throws, the
                    // items after it are skipped and m_disposed stays false, so a later Dispose
                    // starts again from the first item.
                    m_targetLists.ForEach(item => item?.Dispose());
                    m_disposed = true;
                }
                finally
                {
                    if (lockHelper)
                    {
                        Monitor.Exit(SyncRoot);
                    }
                }
            }
        }

        /// <summary>
        /// Dispose されているかチェックし、されていたら例外をスローします。
        /// </summary>
        protected void ThrowExceptionIfDisposed()
        {
            // The check takes no lock of its own; each caller in this class calls it while already
            // holding SyncRoot.
            if (m_disposed)
            {
                throw new ObjectDisposedException("CompositeDisposable");
            }
        }

        #region ICollection<IDisposable>
        /// <summary>
        /// 保持している項目数を取得します。
        /// </summary>
        public int Count
        {
            get
            {
                var lockHelper = false;
                int result;
                try
                {
                    Monitor.Enter(SyncRoot, ref lockHelper);
                    ThrowExceptionIfDisposed();
                    result = m_targetLists.Count;
                }
                finally
                {
                    if (lockHelper)
                    {
                        Monitor.Exit(SyncRoot);
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// <see cref="Add(IDisposable)"/> や <see cref="Remove(IDisposable)"/> ができるかどうか
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // Add, Remove and Clear are always allowed until the container is disposed.
                return false;
            }
        }
        /// <summary>
        /// 項目を追加します。
        /// </summary>
        /// <param name="item"><see cref="Dispose()"/> の対象に追加するオブジェクト</param>
        public void Add(IDisposable item)
        {
            var lockHelper = false;
            try
            {
                Monitor.Enter(this.SyncRoot, ref lockHelper);
                this.ThrowExceptionIfDisposed();
                // Null and duplicates are accepted; an item added twice is disposed twice when the
                // container is disposed.
                this.m_targetLists.Add(item);
            }
            finally
            {
                if (lockHelper)
                {
                    Monitor.Exit(this.SyncRoot);
                }
            }
        }
        /// <summary>
        /// 項目を追加します。
        /// </summary>
        /// <param name="collection"><see cref="Dispose()"/> の対象に追加するオブジェクトの配列やコレクション</param>
        public void AddRange(IEnumerable<IDisposable> collection)
        {
            var lockHelper = false;
            try
            {
                Monitor.Enter(this.SyncRoot, ref lockHelper);
                this.ThrowExceptionIfDisposed();
                // The whole range is appended under a single lock, so no other operation sees a
                // partial append.
                this.m_targetLists.AddRange(collection);
            }
            finally
            {
                if (lockHelper)
                {
                    Monitor.Exit(this.SyncRoot);
                }
            }
        }
        /// <summary>
        /// 項目を削除します。
        /// </summary>
        /// <param name="item">
        /// 削除する <see cref="Dispose()"/> の対象から外すオブジェクト。<br />
        /// 対象から除外されるのとあわせて、<paramref name="item"/>.<see cref="IDisposable.Dispose()"/> が呼ばれます
        /// </param>
        public bool Remove(IDisposable item)
        {
            var lockHelper = false;
            bool result;
            try
            {
                Monitor.Enter(this.SyncRoot, ref lockHelper);
                this.ThrowExceptionIfDisposed();
                // List.Remove takes out only the first matching entry; when nothing matches it
                // returns false and the argument is not disposed.
                result = this.m_targetLists.Remove(item);

                // A stored null can be removed and makes the method return true, but there is
                // nothing to dispose.
                if (result && item != null)
                {
                    // The item is disposed while the lock is held, so other operations on the
                    // container wait until its Dispose returns.
                    item.Dispose();
                }
            }
            finally
            {
                if (lockHelper)
                {
                    Monitor.Exit(this.SyncRoot);
                }
            }

            return result;
        }
        /// <summary>
        /// 全項目を削除します。全項目に対して <see cref="IDisposable.Dispose()"/> も呼ばれます。
        /// </summary>
        public void Clear()
        {
            var lockHelper = false;
            try
            {
                Monitor.Enter(this.SyncRoot, ref lockHelper);
                this.ThrowExceptionIfDisposed();
                // Items are disposed before the list is emptied; if one Dispose throws, the list
                // is left unchanged and the container stays usable.
                this.m_targetLists.ForEach(obj => obj?.Dispose());
                this.m_targetLists.Clear();
            }
            finally
            {
                if (lockHelper)
                {
                    Monitor.Exit(this.SyncRoot);
                }
            }
        }
        /// <summary>
        /// 指定して項目を保持しているかどうか
        /// </summary>
        /// <param name="item"><see cref="Dispose()"/> の対象に指定されているかどうか</param>
        /// <returns><see langword="true"/>:指定した項目を保持している、 <see langword="false"/>:指定した項目を保持していない</returns>
        public bool Contains(IDisposable item)
        {
            var lockHelper = false;
            bool result;
            try
            {
                Monitor.Enter(this.SyncRoot, ref lockHelper);
                this.ThrowExceptionIfDisposed();
                result = this.m_targetLists.Contains(item);
            }
            finally
            {
                if (lockHelper)
                {
                    Monitor.Exit(this.SyncRoot);
                }
            }

            return result;
        }
        /// <summary>
        /// 格納している項目を配列にコピーします。
        /// </summary>
        /// <param name="array">コピーする配列</param>
        /// <param name="arrayIndex">コピーする配列の位置</param>
        public void CopyTo(IDisposable[] array, int arrayIndex)
        {
            var lockHelper = false;
            try
            {
                Monitor.Enter(this.SyncRoot, ref lockHelper);
                this.ThrowExceptionIfDisposed();
                // List.CopyTo throws if the array lacks room from arrayIndex onward.
                this.m_targetLists.CopyTo(array, arrayIndex);
            }
            finally
            {
                if (lockHelper)
                {
                    Monitor.Exit(this.SyncRoot);
                }
            }
        }

        /// <summary>
        /// <see cref="IEnumerable{T}"/> を実装します。
        /// </summary>
        /// <returns>スレッド セーフの列挙子</returns>
        public IEnumerator<IDisposable> GetEnumerator()
        {
            var lockHelper = false;
            IEnumerator<IDisposable> result;
            try
            {
                Monitor.Enter(this.SyncRoot, ref lockHelper);
                this.ThrowExceptionIfDisposed();
                // The enumerator copies the list in its constructor. The lock is reentrant, so the
                // nested lock taken there succeeds while this method still holds it.
                result = new SynchronizedEnumerator<IDisposable>(this.m_targetLists, this.SyncRoot);
            }
            finally
            {
                if (lockHelper)
                {
                    Monitor.Exit(this.SyncRoot);
                }
            }

            return result;
        }
        /// <summary>
        /// <see cref="System.Collections.IEnumerable"/> を実装します。
        /// </summary>
        /// <returns>スレッド セーフの列挙子</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// スレッド セーフの列挙子。
        /// </summary>
        /// <typeparam name="T">列挙する項目の型</typeparam>
        private class SynchronizedEnumerator<T> : IEnumerator<T>
        {
            /// <summary>
            /// 排他制御対象を格納します。
            /// </summary>
            private readonly object m_syncRoot;
            /// <summary>
            /// 列挙子です
            /// </summary>
            private readonly IEnumerator<T> m_enumerator;
            /// <summary>
            /// ロックを取得しているか
            /// </summary>
            private bool m_acquiredLock = false;
            /// <summary>
            /// Disposed フラグ
            /// </summary>
            private bool m_disposed = false;
            /// <summary>
            /// Copies the collection under the lock and does not keep the lock afterwards, so
            /// enumeration never blocks writers and is not affected by them.
            /// </summary>
            public SynchronizedEnumerator(IEnumerable<T> collection, object syncRoot)
            {
                if (collection == null)
                {
                    throw new ArgumentNullException("collection");
                }

                if (syncRoot == null)
                {
                    throw new ArgumentNullException("syncRoot");
                }

                // リソースの確保はコンストラクタ内でやる
                // (ロック中に写しを取り、ロックは持ち越さない: 別スレッドで Dispose されても解除できないため)
                lock (syncRoot)
                {
                    // The copy is fixed here; MoveNext and Current read only the copy.
                    m_enumerator = new List<T>(collection).GetEnumerator();
                }

                this.m_syncRoot = syncRoot;
            }

            #region IEnumerator<T> members
            public T Current
            {
                get
                {
                    return m_enumerator.Current;
                }
            }
            public bool MoveNext()
            {
                return m_enumerator.MoveNext();
            }
            public void Reset()
            {
                // Reset rewinds the copy to before its first element, so a second pass sees the
                // same items again.
                m_enumerator.Reset();
            }
            #endregion

            #region IEnumerator members
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return this.m_enumerator.Current;
                }
            }
            #endregion

            #region IDisposable Members
            /// <summary>
            /// 破棄時に呼ばれます。
            /// </summary>
            public void Dispose()
            {
                // A second Dispose call returns here without doing anything.
                if (this.m_disposed)
                {
                    return;
                }

                // ロックを解除
                if (this.m_acquiredLock)
                {
                    try
                    {
                        Monitor.Exit(this.m_syncRoot);
                    }
                    catch (SynchronizationLockException)
                    {
                        // 何もしない
                    }
                    finally
                    {
                        this.m_acquiredLock = false;
                    }
                }

                this.m_disposed = true;
            }
            #endregion
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// アンマネージ リソースの解放およびリセットに関連付けられているアプリケーション定義のタスクを実行します。
        /// </summary>
        public void Dispose()
        {
            // Disposing with true disposes the items; SuppressFinalize then skips finalization for
            // this object and any derived type that adds a finalizer.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
