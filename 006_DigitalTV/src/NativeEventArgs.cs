/*
 * Wraps one native event for EventManager.RaiseEvent: a 32-bit first argument that can be read and
 * written through Parameter, and a native handle pointer exposed read-only. RaiseEvent disposes
 * each instance after its handlers return.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Ixtevik.DigitalTV;

internal sealed partial class NativeEventArgs : EventArgs, IDisposable {
#region フィールド
  private UInt32 parameter;            // 引数（１つ目）
  private UInt32 p_event_state;
  private unsafe NativeEventHandle* p_param;
  private UInt32 do_next;
#endregion

#region コンストラクタ
  public NativeEventArgs(UInt32 parameter) {
    this.parameter = parameter;
  }
#endregion

#region 操作
  private void Destroy() {
    this.FreeHandle();
  }

  /// <summary>
  /// Both branches end in FreeHandle, the disposing one by way of Destroy; the public Dispose also
  /// suppresses finalization.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected void Dispose([MarshalAs(UnmanagedType.U1)]Boolean disposing) {
    if (disposing) {
      this.Destroy();
    }
    else {
      this.FreeHandle();
    }
  }
#endregion

#region プロパティ
  public UInt32 Parameter {
    set { this.parameter = value; }
    get { return this.parameter; }
  }

  public unsafe NativeEventHandle* Handle {
    get { return this.p_param; }
  }
#endregion

#region IDisposableメンバ

  public void Dispose() {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }

#endregion
}
