/*
 * The native layer under the managed controls: the control block they hold by pointer
 * (ArthurControl), the native event buffer and its entry points (NativeLayer), the base classes of
 * the native-backed device entries and the session. The tuner driver library
 * below it is DigitalTvTuner.TunerLibrary (stubs/DigitalTvTuner).
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DigitalTvTuner;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

// The tests play a master process on the stand-in tuner and read the device it reports.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Ixtevik.Tests")]

// ネイティブ制御ブロック
internal struct ArthurControl
{
    public int Session;
    public int IsSlave;
}

// ネイティブイベント（コードと引数）
internal struct NativeEventHandle
{
    public uint Code;
    public uint Parameter;
}

// EventManagerとネイティブのイベント登録を結ぶバッファ (EventManager allocates it with 8 bytes)
internal struct NativeEventBuffer
{
    public int Registered;
    public int Cookie;
}

[StructLayout(LayoutKind.Sequential, Size = 2312)]
internal struct CheckoutNativeBuffer
{
}

[StructLayout(LayoutKind.Sequential, Size = 664)]
internal struct SdCheckoutNativeBuffer
{
}

internal delegate void EventRaisedHandler(object sender, NativeEventArgs e);

internal static unsafe class NativeLayer
{
    // wcsncpy_s: copies src (count uint.MaxValue = truncate) into dst of dstSize chars; 80 = STRUNCATE
    public static int CopyString(char* dst, uint dstSize, char* src, uint count)
    {
        if (dst == null || src == null || dstSize == 0)
        {
            return 22;
        }
        uint i = 0;
        while (src[i] != '\0' && i < count)
        {
            if (i == dstSize - 1)
            {
                dst[i] = '\0';
                return count == uint.MaxValue ? 80 : 34;
            }
            dst[i] = src[i];
            i++;
        }
        dst[i] = '\0';
        return 0;
    }

    // operator new / delete
    public static void* Allocate(uint size)
    {
        return Marshal.AllocHGlobal((int)size).ToPointer();
    }

    public static void Free(void* memory)
    {
        if (memory != null)
        {
            Marshal.FreeHGlobal((IntPtr)memory);
        }
    }

    // NativeEventBuffer constructor
    public static NativeEventBuffer* InitEventBuffer(NativeEventBuffer* buffer)
    {
        buffer->Registered = 0;
        buffer->Cookie = 0;
        return buffer;
    }

    // Registers the buffer's owner with the driver; native events come back through RaiseEvent.
    public static void RegisterEventBuffer(NativeEventBuffer* buffer, EventManager owner)
    {
        var weakOwner = new WeakReference(owner);
        int cookie;
        TunerLibrary.RegisterEventSink((code, parameter) => Dispatch(weakOwner.Target as EventManager, code, parameter), out cookie);
        buffer->Cookie = cookie;
        buffer->Registered = 1;
    }

    // NativeEventBuffer destructor
    public static void DestroyEventBuffer(NativeEventBuffer* buffer)
    {
        if (buffer->Registered == 0)
        {
            return;
        }
        TunerLibrary.UnregisterEventSink(buffer->Cookie);
        buffer->Registered = 0;
    }

    private static void Dispatch(EventManager owner, uint code, uint parameter)
    {
        if (owner == null)
        {
            return;
        }
        var handle = (NativeEventHandle*)Allocate((uint)sizeof(NativeEventHandle));
        handle->Code = code;
        handle->Parameter = parameter;
        owner.RaiseEvent(null, new NativeEventArgs(parameter, handle));
    }

    // Driver result check shared by the controls: a not-found id is the caller's argument
    // (paramName) where the call takes one, else an internal error
    public static void Check(int result, string method, string category, string paramName = null)
    {
        if (result == TunerLibrary.Ok)
        {
            return;
        }
        Logger.Write("LOG " + method + " native error " + result, category);
        if (result == TunerLibrary.NotFound && paramName != null)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }
        throw new InvalidOperationException("Error occurred while internal method.");
    }
}

// デバイス情報（ネイティブ）
internal sealed class DeviceHandle
{
    public uint NativeId;
    public string Name;
    public DeviceType Type;
    public CaptureDeviceCapability Capability;
    public char DriveLetter;
}

internal static class DeviceInfoConverter
{
    public static DeviceInfo CopyDeviceItem_(DeviceHandle handle)
    {
        if (handle == null)
        {
            throw new InvalidOperationException("Error occurred while internal method.");
        }
        return new DeviceInfo { DeviceName = handle.Name, DeviceType = handle.Type, Capability = handle.Capability, DriveLetter = handle.DriveLetter };
    }

    public static uint ToNativeProfile(CheckoutProfile profile)
    {
        return profile == CheckoutProfile.SD ? 2u : 1u;
    }

    public static uint ToNativeProfile(SdCheckoutProfile profile)
    {
        return profile == SdCheckoutProfile.RPL3 ? 3u : 1u;
    }
}

// デバイス一覧の項目（チューナー、仮想デバイス、セッション、出力）
internal abstract unsafe class DeviceEntry : IDisposable
{
    private ArthurControl* control_;
    protected bool isDisposed;

    protected DeviceEntry(ArthurControl* control)
    {
        if (control == null)
        {
            throw new ArgumentNullException("control");
        }
        control_ = control;
    }

    protected ArthurControl* Control_ { get { return control_; } }

    internal DeviceHandle Device { get; set; }

    public bool IsDisposed { get { return isDisposed; } }

    protected virtual void DisposeEntry(bool disposing)
    {
        isDisposed = true;
        control_ = null;
    }

    public void Dispose()
    {
        DisposeEntry(true);
        GC.SuppressFinalize(this);
    }
}

internal abstract unsafe class NativeBase : DeviceEntry
{
    protected NativeBase(ArthurControl* control)
        : base(control)
    {
    }

    protected virtual void Dispose(bool disposing)
    {
        base.DisposeEntry(disposing);
    }

    protected sealed override void DisposeEntry(bool disposing)
    {
        Dispose(disposing);
    }
}

// SDKのセッション（ネイティブ側の接続）
internal sealed class SdkSession : IDisposable
{
    public int Handle { get; private set; }

    public SdkSession()
    {
        int handle;
        NativeLayer.Check(TunerLibrary.OpenSession(out handle), "Ixtevik::DigitalTV::SdkSession::SdkSession", "SdkRoot");
        Handle = handle;
    }

    public void Dispose()
    {
        if (Handle != 0)
        {
            TunerLibrary.CloseSession(Handle);
        }
        Handle = 0;
    }
}
