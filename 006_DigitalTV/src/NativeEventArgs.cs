using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Ixtevik.DigitalTV;

internal sealed partial class NativeEventArgs : EventArgs, IDisposable {
#region フィールド
  private UInt32 g_1;            // 引数（１つ目）
  private UInt32 p_event_state;
  private unsafe NativeEventHandle* p_param;
  private UInt32 do_next;
#endregion

#region コンストラクタ
  public NativeEventArgs(UInt32 p_search_num) {
    this.g_1 = p_search_num;
  }
#endregion

#region 操作
  private void Destroy() {
    this.FreeHandle();
  }

  [HandleProcessCorruptedStateExceptions]
  protected void Dispose3([MarshalAs(UnmanagedType.U1)]Boolean disposing) {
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
    set { this.g_1 = value; }
    get { return this.g_1; }
  }

  public unsafe NativeEventHandle* Handle {
    get { return this.p_param; }
  }
#endregion

#region IDisposableメンバ

  public void Dispose() {
    this.Dispose3(true);
    GC.SuppressFinalize(this);
  }

#endregion
}
