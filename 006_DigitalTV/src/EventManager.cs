/*
 * Owns a native event buffer that the constructor allocates, initialises and registers with
 * NativeLayer together with this instance. Events leave by two paths. RaiseEvent passes
 * NativeEventArgs to EventRaised subscribers under a reader lock, while InvokeHandler logs and
 * asynchronously starts the notify delegate given at construction with a DtvEventArgs. A
 * ReaderWriterLock lets raises overlap while subscription changes take the writer lock. Once
 * IsDeleting is set, RaiseEvent skips handlers. Dispose releases the native buffer once, and later
 * calls find the pointer null.
 */
using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

using Ixtevik.DigitalTV;

internal class EventManager : IDisposable {
#region フィールド
  private unsafe NativeEventBuffer* p_buffer;
  private EventHandler<DtvEventArgs> p_event;
  private EventRaisedHandler p_handler;
  private ReaderWriterLock p_rw_lock;
  private Boolean p_deleting;
#endregion

#region コンストラクタ
  /// <summary>
  /// An OutOfMemoryException anywhere in here is logged and swallowed, so the instance can come
  /// back with every field after the failing step left at its default.
  /// </summary>
  public unsafe EventManager(EventHandler<DtvEventArgs> pfnNotify) {
    try {
      NativeEventBuffer* p_raw_ptr = null;
      var p_memory = (NativeEventBuffer*)NativeLayer.Allocate(8u);
      var constructed = false;
      try {
        if (p_memory != null) {
          p_raw_ptr = NativeLayer.InitEventBuffer(p_memory);
        }
        // The finally block frees the raw memory only when InitEventBuffer threw before this flag
        // was set; on success the memory is kept and reached through p_buffer.
        constructed = true;
      }
      finally {
        if (!constructed) {
          NativeLayer.Free((void*)p_memory);
        }
      }
      this.p_buffer = p_raw_ptr;
      NativeLayer.RegisterEventBuffer(p_raw_ptr, this);
      this.p_event += pfnNotify;
      this.p_rw_lock = new ReaderWriterLock();
      this.p_deleting = false;
    }
    catch (OutOfMemoryException exception) {
      Logger.Write("EXCEPTION with message '" + exception.ToString() + "'", "EventManager");
    }
  }
#endregion

#region 操作
  private void Destroy() {
    Logger.Write("ENTER " + "Ixtevik::DigitalTV::EventManager::~EventManager", "EventManager");
    this.ReleaseBuffer();
    Logger.Write("LEAVE " + "Ixtevik::DigitalTV::EventManager::~EventManager", "EventManager");
  }

  /// <summary>
  /// Clearing p_buffer after destroying and freeing it makes any repeat call, from either Dispose
  /// path, do nothing.
  /// </summary>
  private unsafe void ReleaseBuffer() {
    var p_raw_ptr = this.p_buffer;

    if (p_raw_ptr != null) {
      NativeLayer.DestroyEventBuffer(p_raw_ptr);
      NativeLayer.Free((void*)p_raw_ptr);

      this.p_buffer = null;
    }
  }

  /// <summary>
  /// Handlers run under a shared reader lock, so several raises can proceed at once while
  /// EventRaised add and remove wait for the writer lock. The args are disposed after the handlers
  /// return, and also when IsDeleting skipped them, so handlers must not keep them.
  /// </summary>
  public void RaiseEvent(Object pObject, NativeEventArgs aEventArgs) {
    if (!this.p_deleting) {
      this.p_rw_lock.AcquireReaderLock(Timeout.Infinite);
      try {
        this.p_handler?.Invoke(this, aEventArgs);
      }
      finally {
        if (this.p_rw_lock.IsReaderLockHeld) {
          this.p_rw_lock.ReleaseReaderLock();
        }
      }
    }
    if (aEventArgs != null) {
      aEventArgs.Dispose();
    }
  }

  public unsafe NativeEventBuffer* NativeBuffer {
    get { return this.p_buffer; }
  }

  public event EventRaisedHandler EventRaised {
    add {
      // When the calling thread already holds a reader lock, for instance a handler subscribing
      // from inside RaiseEvent, the lock is upgraded instead, because acquiring a writer lock
      // while holding a reader lock would block.
      if (this.p_rw_lock.IsReaderLockHeld) {
        this.p_rw_lock.UpgradeToWriterLock(Timeout.Infinite);
        this.p_handler += value;
      }
      else {
        this.p_rw_lock.AcquireWriterLock(Timeout.Infinite);
        this.p_handler += value;
      }
      this.p_rw_lock.ReleaseWriterLock();
    }
    remove {
      if (this.p_rw_lock.IsReaderLockHeld) {
        this.p_rw_lock.UpgradeToWriterLock(Timeout.Infinite);
        this.p_handler -= value;
      }
      else {
        this.p_rw_lock.AcquireWriterLock(Timeout.Infinite);
        this.p_handler -= value;
      }
      this.p_rw_lock.ReleaseWriterLock();
    }
  }

  /// <summary>
  /// Returns true only once the notify delegate has been started, and false when none is attached
  /// or OutOfMemoryException occurs. The log text is the numeric id, then the name in parentheses,
  /// then each argument after ", " with null shown as (null). For example, args {7, null} append ",
  /// 7, (null)".
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public virtual Boolean InvokeHandler(DtvEvent eventId, params Object[] args) {
    const String Delimiter = ", ";
    var invoked = false;

    if (this.p_event == null) {
      Logger.Write("LOG " + "Ixtevik::DigitalTV::EventManager::InvokeHandler" + " " + "invalid status", "EventManager");
      return invoked;
    }
    try {
      var aEventArgs = new DtvEventArgs(eventId, Array.AsReadOnly(args));
      var EventDef = String.Format(NumberFormatInfo.InvariantInfo, "{0}({1})", (Int32)eventId, eventId);
      for (var i = 0; i < args.Length; i++) {
        var argument = args[i];
        String str;
        if (argument != null) {
          str = argument.ToString();
        }
        else {
          str = "(null)";
        }
        EventDef += Delimiter + str;
      }
      Logger.Write("BEGIN " + EventDef, "DtvEvent");
      // BeginInvoke starts the delegate asynchronously, so this returns without waiting for
      // subscribers, and their exceptions do not reach this method.
      this.p_event.BeginInvoke(this, aEventArgs, null, null);
      Logger.Write("AFTER " + EventDef, "DtvEvent");
      invoked = true;
    }
    catch (OutOfMemoryException exception) {
      Logger.Write("EXCEPTION with message '" + exception.ToString() + "'", "EventManager");
    }

    return invoked;
  }

  public Boolean IsDeleting {
    [return: MarshalAs(UnmanagedType.U1)]
    get { return this.p_deleting; }
    [param: MarshalAs(UnmanagedType.U1)]
    set { this.p_deleting = value; }
  }

  /// <summary>
  /// Only the disposing path logs entry and exit through Destroy; both paths end in ReleaseBuffer.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]Boolean disposing) {
    if (disposing) {
      this.Destroy();
    }
    else {
      this.ReleaseBuffer();
    }
  }
#endregion

#region IDisposableメンバ

  public void Dispose() {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }

#endregion
}
