using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

using Ixtevik.DigitalTV;

internal class EventManager : IDisposable {
#region フィールド
  private unsafe NativeEventBuffer* p_this;
  private EventHandler<DtvEventArgs> p_event;
  private EventRaisedHandler p_handler;
  private ReaderWriterLock p_rw_lock;
  private Boolean p_deleting;
#endregion

#region コンストラクタ
  public unsafe EventManager(EventHandler<DtvEventArgs> pfnNotify) {
    try {
      NativeEventBuffer* p_raw_ptr = null;
      var p_memory = (NativeEventBuffer*)NativeLayer.Allocate(8u);
      var constructed = false;
      try {
        if (p_memory != null) {
          p_raw_ptr = NativeLayer.InitEventBuffer(p_memory);
        }
        constructed = true;
      }
      finally {
        if (!constructed) {
          NativeLayer.Free((void*)p_memory);
        }
      }
      this.p_this = p_raw_ptr;
      NativeLayer.RegisterEventBuffer(p_raw_ptr, this);
      this.p_event += pfnNotify;
      this.p_rw_lock = new ReaderWriterLock();
      this.p_deleting = false;
    }
    catch (OutOfMemoryException exception) {
      Logger.e("EXCEPTION with message '" + exception.ToString() + "'", "EventManager");
    }
  }
#endregion

#region 操作
  private void Destroy() {
    Logger.e("ENTER " + "Ixtevik::DigitalTV::EventManager::~EventManager", "EventManager");
    this.ReleaseBuffer();
    Logger.e("LEAVE " + "Ixtevik::DigitalTV::EventManager::~EventManager", "EventManager");
  }

  private unsafe void ReleaseBuffer() {
    var p_raw_ptr = this.p_this;

    if (p_raw_ptr != null) {
      var p_this = p_raw_ptr;

      NativeLayer.DestroyEventBuffer(p_this);
      NativeLayer.Free((void*)p_this);

      this.p_this = null;
    }
  }

  public void RaiseEvent(Object pObject, NativeEventArgs aEventArgs) {
    if (!this.p_deleting) {
      this.p_rw_lock.AcquireReaderLock(-1);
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
    get { return this.p_this; }
  }

  public event EventRaisedHandler EventRaised {
    add {
      if (this.p_rw_lock.IsReaderLockHeld) {
        this.p_rw_lock.UpgradeToWriterLock(-1);
        this.p_handler += value;
      }
      else {
        this.p_rw_lock.AcquireWriterLock(-1);
        this.p_handler += value;
      }
      this.p_rw_lock.ReleaseWriterLock();
    }
    remove {
      if (this.p_rw_lock.IsReaderLockHeld) {
        this.p_rw_lock.UpgradeToWriterLock(-1);
        this.p_handler -= value;
      }
      else {
        this.p_rw_lock.AcquireWriterLock(-1);
        this.p_handler -= value;
      }
      this.p_rw_lock.ReleaseWriterLock();
    }
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual Boolean InvokeHandler(DtvEvent p_event, params Object[] g_1) {
    const String Delimiter = ", ";
    var flag = false;

    if (this.p_event == null) {
      Logger.e("LOG " + "Ixtevik::DigitalTV::EventManager::InvokeHandler" + " " + "invalid status", "EventManager");
      return flag;
    }
    try {
      var aEventArgs = new DtvEventArgs(p_event, Array.AsReadOnly(g_1));
      var EventDef = String.Format(NumberFormatInfo.InvariantInfo, "{0}({1})", (Int32)p_event, p_event);
      var arguments = g_1;
      for (var i = 0; i < arguments.Length; i++) {
        var obj2 = arguments[i];
        String str;
        if (obj2 != null) {
          str = obj2.ToString();
        }
        else {
          str = "(null)";
        }
        EventDef += Delimiter + str;
      }
      Logger.e("BEGIN " + EventDef, "DtvEvent");
      this.p_event.BeginInvoke(this, aEventArgs, null, null);
      Logger.e("AFTER " + EventDef, "DtvEvent");
      flag = true;
    }
    catch (OutOfMemoryException exception) {
      Logger.e("EXCEPTION with message '" + exception.ToString() + "'", "EventManager");
    }

    return flag;
  }

  public Boolean IsDeleting {
    [return: MarshalAs(UnmanagedType.U1)]
    get { return this.p_deleting; }
    [param: MarshalAs(UnmanagedType.U1)]
    set { this.p_deleting = value; }
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose4([MarshalAs(UnmanagedType.U1)]Boolean disposing) {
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
    this.Dispose4(true);
    GC.SuppressFinalize(this);
  }

#endregion
}
