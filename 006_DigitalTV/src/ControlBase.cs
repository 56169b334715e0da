/*
 * Abstract base for native-backed controls: subclasses override whichever empty event hooks they
 * need and must implement Release, and disposal calls Destroy before base disposal.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

internal abstract partial class ControlBase : NativeBase
{
  public unsafe ControlBase(ArthurControl* control)
    : base(control)
  {
  }

  /// <summary>
  /// The default hooks do nothing, so subclasses override only the events they handle.
  /// </summary>
  protected virtual void OnOpen(NativeEventArgs args)
  {
  }

  protected virtual void OnClose(NativeEventArgs args)
  {
  }

  protected virtual void OnSeek(NativeEventArgs args)
  {
  }

  protected virtual void OnStart(NativeEventArgs args)
  {
  }

  protected virtual void OnStop(NativeEventArgs args)
  {
  }

  protected virtual void OnUpdate(NativeEventArgs args)
  {
  }

  internal abstract void Release([MarshalAs(UnmanagedType.U1)] bool disposing);

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // Destroy runs first, and the finally block keeps base disposal running even if Destroy
    // throws.
    if (disposing)
    {
      try
      {
        this.Destroy();
      }
      finally
      {
        base.Dispose(true);
      }
    }
    else
    {
      base.Dispose(false);
    }
  }
}
