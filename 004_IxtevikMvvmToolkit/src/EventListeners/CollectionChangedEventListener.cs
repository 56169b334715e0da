/*
 * Subscribes a handler to the source's CollectionChanged event as soon as it is constructed and
 * unsubscribes it on Dispose, through the add and remove lambdas passed to EventListener. A null
 * source passes the base checks but fails with NullReferenceException when the base constructor
 * runs the add lambda.
 */
using System.Collections.Specialized;

namespace Ixtevik.MvvmToolkit.EventListeners
{
    /// <summary>
    /// <see cref="INotifyCollectionChanged.CollectionChanged"/> 用のリスナーです。
    /// </summary>
    public class CollectionChangedEventListener : EventListener<NotifyCollectionChangedEventHandler>
    {
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="source">イベントの発生元</param>
        /// <param name="handler">イベントを受け取るデリゲート</param>
        public CollectionChangedEventListener(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler) :
            base(arg => source.CollectionChanged += arg, arg => source.CollectionChanged -= arg, handler)
        {
            // Source is set only after the base constructor has already subscribed the handler.
            this.Source = source;
        }

        /// <summary>
        /// イベントの発生元を取得します。
        /// </summary>
        public INotifyCollectionChanged Source { get; }
    }
}
