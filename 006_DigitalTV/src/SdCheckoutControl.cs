/*
 * Prepares the native buffer for an SD checkout and turns native event ids into DtvEvent values,
 * following the same pattern as CheckoutControl but with a different layout and event set.
 * ChangeInitParam writes the text info, RepOffset, chapters, chapter count and converted profile
 * at fixed byte offsets, and reports whether no text info was given. ToDtvEvent logs and throws
 * for unknown ids. The constructor does nothing but log.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV;
using System.Collections;


unsafe internal class SdCheckoutControl : ControlBase, Ixtevik.DigitalTV.ISdCheckoutControl
{
    private uint _repOffsetResults;
    public SdCheckoutControl(ArthurControl* instance)
        : base(instance)
    {
        bool init_ok;
        init_ok = false;
        // If the constructor body throws, init_ok stays false and the finally block disposes the
        // base before the exception leaves the constructor.
        try
        {
            Logger.Write("LOG " + "Ixtevik::DigitalTV::SdCheckoutControl::SdCheckoutControl" + " " + "Constructor.", "SdCheckoutControl");
            init_ok = true;
        }
        finally
        {
            if (!init_ok)
                base.Dispose(true);
        }
    }
    internal override void Release([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }
    /// <summary>
    /// Returns true only when TextInfo is null, and then leaves the bytes before offset 256
    /// untouched. A NativeLayer.CopyString result other than 0 or 80 is logged with its value and then thrown as
    /// InvalidOperationException; by that point the unmanaged copy has already been freed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private static bool ChangeInitParam(Ixtevik.DigitalTV.SdCheckoutParameter parameter, SdCheckoutNativeBuffer* initParam)
    {
        bool is_default_subject;
        IntPtr alloc_mem;
        int retval;
        uint i;
        uint value;
        IEnumerator<uint> value_list;
        is_default_subject = false;
        if (parameter.TextInfo != null)
        {
            alloc_mem = Marshal.StringToHGlobalUni(parameter.TextInfo);
            retval = NativeLayer.CopyString((char*)initParam, 128u,
                (char*)alloc_mem.ToPointer(), uint.MaxValue);
            Marshal.FreeHGlobal(alloc_mem);
            if (retval != 0)
            {
                if (retval != 80)
                {
                    Logger.Write("LOG " + "Ixtevik::DigitalTV::SdCheckoutControl::SetCheckoutParameter" + " " + string.Format("[ERROR] err:{0}.", retval), "SdCheckoutControl");
                    throw new InvalidOperationException("Error occurred while internal method.");
                }
            }
        }
        else
            is_default_subject = true;
        *(int*)((byte*)initParam + 256) =
            (int)parameter.RepOffset;
        // Chapters start right after RepOffset at byte 260, 4 bytes each; the fifth chapter (i =
        // 4) goes to 260 + 16 = 276. The final i, which is the chapter count, goes to byte 656 and
        // the converted profile to 660.
        value_list = parameter.Chapters.GetEnumerator();
        try
        {
            for (i = 0; value_list.MoveNext(); i++)
            {
                value = value_list.Current;
                *(int*)((byte*)initParam + 260 + i * 4) = (int)value;
            }
        }
        finally
        {
            if (value_list != null)
                value_list.Dispose();
        }
        *(int*)((byte*)initParam + 656) = (int)i;
        *(int*)((byte*)initParam + 660) = (int)DeviceInfoConverter.ToNativeProfile(parameter.SdCheckoutProfile);
        return is_default_subject;
    }
    /// <summary>
    /// Unlike CheckoutControl, this mapping adds DiscFull (0x1000A) and TranscodeError (0x20011),
    /// treats 0x10012 rather than 0x1000C as an abnormal close, and has no file-transfer or
    /// split-point events. Unknown ids are logged before throwing.
    /// </summary>
    private static Ixtevik.DigitalTV.DtvEvent ToDtvEvent(uint eventId)
    {
        if (eventId == 0x10002)
            return Ixtevik.DigitalTV.DtvEvent.MultiplexStart;
        else if (eventId == 0x10006)
            return Ixtevik.DigitalTV.DtvEvent.FileSizeFull;
        switch (eventId)
        {
            case 0x10007:
                return Ixtevik.DigitalTV.DtvEvent.CheckoutTaskFinish;
            case 0x10008:
            case 0x10012:
                return Ixtevik.DigitalTV.DtvEvent.CheckoutTaskAbnormalClose;
            case 0x10009:
                return Ixtevik.DigitalTV.DtvEvent.CheckoutUserAbort;
            case 0x1000A:
                return Ixtevik.DigitalTV.DtvEvent.DiscFull;
        }
        switch (eventId)
        {
            case 0x20001:
                return Ixtevik.DigitalTV.DtvEvent.CheckoutStartError;
            case 0x20003:
                {
                    return Ixtevik.DigitalTV.DtvEvent.MultiplexProgress;
                }
            case 0x20011:
                {
                    return Ixtevik.DigitalTV.DtvEvent.TranscodeError;
                }
            case 0x2000A:
                {
                    return Ixtevik.DigitalTV.DtvEvent.ContentVerificationError;
                }
        }
        Logger.Write("LOG " + "Ixtevik::DigitalTV::SdCheckoutControl::ToDtvEvent" + " " + string.Format("[ERROR] Undefined event:{0}.", eventId), "SdCheckoutControl");
        throw new InvalidOperationException("Error occurred while internal method.");
    }
}
