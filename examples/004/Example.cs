// Uses 004's DelegateCommand, CompositeDisposable, event listeners, DispatcherHelper and ModelBase.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using Ixtevik.MvvmToolkit;
using Ixtevik.MvvmToolkit.Commands;
using Ixtevik.MvvmToolkit.EventListeners;

/// <summary>
/// A counter that adds an amount through its Add command, appends each new total to History and
/// raises PropertyChanged for Value. Its listeners are kept in the CompositeDisposable it inherits
/// from ModelBase.
/// </summary>
class Counter : ModelBase, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;
    public ObservableCollection<int> History { get; } = new ObservableCollection<int>();
    public int Value { get; private set; }
    public DelegateCommand<int> Add { get; }

    public Counter()
    {
        // The can-execute predicate rejects zero and negative amounts, so CanExecute(0) is false
        // and CanExecute(2) is true. Executing 2 and then 3 gives Value 2 and then 5, with History
        // holding 2,5.
        Add = new DelegateCommand<int>(n => { Value += n; History.Add(Value); PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value")); }, n => n > 0);
        // Each change to History prints the whole list, for example "history: 2" and then
        // "history: 2,5".
        CompositeDisposable.Add(new CollectionChangedEventListener(History, (s, e) => Console.WriteLine("history: " + string.Join(",", History))));
    }

    public void Watch(IDisposable listener) => CompositeDisposable.Add(listener);
}

static class Example
{
    static int Main()
    {
        // Registers this thread's dispatcher as the UI dispatcher; the worker thread started below
        // is a different thread from it.
        DispatcherHelper.UIDispatcher = Dispatcher.CurrentDispatcher;
        var counter = new Counter();
        // The listener subscribes through the add delegate and is handed to the counter, which
        // keeps it in its CompositeDisposable.
        counter.Watch(new EventListener<PropertyChangedEventHandler>(h => counter.PropertyChanged += h, h => counter.PropertyChanged -= h,
            (s, e) => Console.WriteLine(e.PropertyName + " = " + counter.Value)));
        ICommand add = counter.Add;
        add.CanExecuteChanged += (s, e) => Console.WriteLine("CanExecuteChanged");
        Console.WriteLine("CanExecute(0) = " + add.CanExecute(0) + ", CanExecute(2) = " + add.CanExecute(2));
        add.Execute(2);
        add.Execute(3);
        counter.Add.RaiseCanExecuteChanged();

        DispatcherHelper.Run(() => Console.WriteLine("Run on the UI thread: CheckAccess = " + DispatcherHelper.CheckAccess()));
        // From another thread, RunAsync awaits the UI dispatcher's operation: Mono's WindowsBase has no
        // DispatcherOperation.GetAwaiter, so this path reports MissingMethodException under Mono.
        var worker = new Thread(() =>
        {
            Console.WriteLine("worker CheckAccess = " + DispatcherHelper.CheckAccess());
            // Wait(5000) caps how long the worker blocks. An exception from RunAsync or its task
            // is unwrapped with GetBaseException, so the innermost type and message are printed.
            try { DispatcherHelper.RunAsync(() => Console.WriteLine("RunAsync ran on the UI thread")).Wait(5000); }
            catch (Exception ex) { Console.WriteLine("RunAsync from a worker: " + ex.GetBaseException().GetType().Name + ": " + ex.GetBaseException().Message); }
        });
        worker.Start();
        // Join keeps the counter from being disposed before the worker has finished.
        worker.Join();

        counter.Dispose();
        add.Execute(1); // listeners are gone: no output from them
        Console.WriteLine("after Dispose: Value = " + counter.Value + ", history has " + counter.History.Count);
        return 0;
    }
}
