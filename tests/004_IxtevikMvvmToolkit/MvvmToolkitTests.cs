/*
 * Exercises the MVVM toolkit types in-process: a typed command, a collection of disposables, event
 * listeners that detach on Dispose, and a helper bound to a WPF dispatcher. The nested classes are
 * minimal fakes: Disposable counts its Dispose calls so "once" checks read Count, Model exposes
 * ModelBase's CompositeDisposable as Items, Notifier raises PropertyChanged on demand, and Weak
 * fixes the weak listener's type arguments with an identity conversion. SetUp installs the current
 * thread's dispatcher before each test, because one test clears it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Ixtevik.MvvmToolkit;
using Ixtevik.MvvmToolkit.Commands;
using Ixtevik.MvvmToolkit.EventListeners;
using NUnit.Framework;

namespace Ixtevik.Tests.MvvmToolkit
{
    public class MvvmToolkitTests
    {
        class Disposable : IDisposable { public int Count; public void Dispose() => Count++; }
        class Model : ModelBase { public CompositeDisposable Items => CompositeDisposable; }
        class Notifier : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public void Raise(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        class Weak : WeakEventListener<EventHandler<EventArgs>, EventArgs>
        {
            public Weak(Action<EventHandler<EventArgs>> add, Action<EventHandler<EventArgs>> remove, EventHandler<EventArgs> handler)
                : base(h => h, add, remove, handler) { }
        }
        /// <summary>
        /// Fired is the event the weak listener attaches to; it must be null after the listener is
        /// disposed, meaning every handler it added was removed.
        /// </summary>
        event EventHandler<EventArgs> Fired;

        [SetUp]
        public void SetUp() => SetDispatcher(true);

        // Tests.csproj has no WindowsBase reference, so the WPF Dispatcher is reached by name.
        static void SetDispatcher(bool current)
        {
            // The assembly-qualified name loads WindowsBase at run time; UIDispatcher is then set
            // through reflection to this thread's dispatcher, or to null to act as if there were
            // no UI thread.
            var type = System.Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            typeof(DispatcherHelper).GetProperty("UIDispatcher").SetValue(null, current ? type.GetProperty("CurrentDispatcher").GetValue(null) : null);
        }

        [Test]
        public void DelegateCommandExecutesAndRaisesCanExecuteChanged()
        {
            string got = null;
            var command = new DelegateCommand<string>(s => got = s, s => s != null);
            var changed = 0;
            EventHandler handler = (s, e) => changed++;
            ((ICommand)command).CanExecuteChanged += handler;
            // The predicate turns null away, so CanExecute(null) is false; Execute(5) must throw
            // ArgumentException because an int cannot be passed on as the string parameter.
            Assert.IsFalse(((ICommand)command).CanExecute(null));
            ((ICommand)command).Execute("run");
            command.RaiseCanExecuteChanged();
            Assert.AreEqual("run", got);
            Assert.AreEqual(1, changed);
            Assert.Throws<ArgumentException>(() => ((ICommand)command).Execute(5));
        }

        [Test]
        public void CompositeDisposableDisposesRemovedAndHeldItemsOnce()
        {
            var kept = new Disposable();
            var removed = new Disposable();
            var items = new CompositeDisposable { kept, removed };
            // Remove disposes the removed item at once (Count 1), and the collection's own Dispose
            // below must not dispose it a second time.
            Assert.IsTrue(items.Remove(removed));
            Assert.AreEqual(1, removed.Count);
            items.Dispose();
            Assert.AreEqual(1, kept.Count);
            Assert.AreEqual(1, removed.Count);
            // After Dispose the collection refuses new items instead of holding them undisposed.
            Assert.Throws<ObjectDisposedException>(() => items.Add(new Disposable()));
        }

        // An enumerator disposed on another thread (a foreach with an await in it) leaves the
        // collection usable from every thread.
        [Test]
        public void EnumeratorDisposedOnAnotherThreadLeavesCollectionUsable()
        {
            var items = new CompositeDisposable { new Disposable() };
            var enumerator = items.GetEnumerator();
            Assert.IsTrue(enumerator.MoveNext());
            // The enumerator is disposed on a pool thread and Add then runs on another; the
            // two-second Wait is the bound that would expose a lock still held by the enumerator.
            System.Threading.Tasks.Task.Run(() => enumerator.Dispose()).Wait();
            Assert.IsTrue(System.Threading.Tasks.Task.Run(() => items.Add(new Disposable())).Wait(2000), "Add is not blocked");
        }

        [Test]
        public void ListenersStopAfterDispose()
        {
            var notifier = new Notifier();
            var list = new ObservableCollection<int>();
            int properties = 0, collections = 0, weak = 0;
            var p = new EventListener<PropertyChangedEventHandler>(h => notifier.PropertyChanged += h, h => notifier.PropertyChanged -= h, (s, e) => properties++);
            var c = new CollectionChangedEventListener(list, (s, e) => collections++);
            var w = new Weak(h => Fired += h, h => Fired -= h, (s, e) => weak++);
            // Each source fires once before and once after Dispose, so each counter must end at 1.
            notifier.Raise("A"); list.Add(1); Fired?.Invoke(this, EventArgs.Empty);
            p.Dispose(); c.Dispose(); w.Dispose();
            notifier.Raise("A"); list.Add(2); Fired?.Invoke(this, EventArgs.Empty);
            Assert.AreEqual(new[] { 1, 1, 1 }, new[] { properties, collections, weak });
            Assert.IsNull(Fired);
        }

        [Test]
        public void DispatcherHelperRunsOnUiThreadOrThrowsWithoutDispatcher()
        {
            var ran = false;
            DispatcherHelper.Run(() => ran = true);
            Assert.IsTrue(ran);
            // With UIDispatcher null, CheckAccess throws InvalidOperationException rather than
            // answering false.
            SetDispatcher(false);
            Assert.Throws<InvalidOperationException>(() => DispatcherHelper.CheckAccess());
        }

        [Test]
        public void ModelBaseDisposeDisposesItsItemsOnce()
        {
            var item = new Disposable();
            var model = new Model();
            model.Items.Add(item);
            model.Dispose();
            // The second Dispose must change nothing, so the item's count stays at 1.
            model.Dispose();
            Assert.AreEqual(1, item.Count);
        }
    }
}
