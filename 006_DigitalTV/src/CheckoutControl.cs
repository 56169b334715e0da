/*
 * Prepares a native checkout buffer from a managed CheckoutParameter and turns native event ids
 * into DtvEvent values. ChangeInitParam writes the title, genre, chapter list, chapter count and a
 * converted profile at fixed byte offsets of the buffer, and reports whether no title was given.
 * ToDtvEvent is a pure lookup that throws for any id it does not list. Both methods are static and
 * share no state.
 */
using System;
using System.Collections.Generic;
using Ixtevik.DigitalTV;
using System.Runtime.InteropServices;

unsafe internal class CheckoutControl : ControlBase, Ixtevik.DigitalTV.ICheckoutControl
{
    private uint _repOffsetResults;
    public CheckoutControl(ArthurControl* instance)
        : base(instance)
    {
    }
    internal override void Release([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }
    /// <summary>
    /// Returns true only when Title is null. In that case the title bytes before offset 256 are
    /// left untouched, while a null GenreName writes a zero character at byte 256. Each string is
    /// copied to temporary unmanaged memory for NativeLayer.CopyString, and any result other than 0 or 80 throws
    /// InvalidOperationException.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private static bool ChangeInitParam(CheckoutParameter parameter, CheckoutNativeBuffer* initParam)
    {
        bool is_default_title;
        IntPtr alloc_mem;
        IntPtr alloc_mem_genre;
        int retval;
        uint i;
        uint value;
        IEnumerator<uint> value_list;
        is_default_title = false;
        if (parameter.Title != null)
        {
            alloc_mem = Marshal.StringToHGlobalUni(parameter.Title);
            retval = NativeLayer.CopyString((char*)initParam, 128u,
                (char*)alloc_mem.ToPointer(), uint.MaxValue);
            // The unmanaged copy is freed before the result is checked, so it is released even
            // when the next lines throw.
            Marshal.FreeHGlobal(alloc_mem);
            if (retval != 0)
            {
                if (retval != 80)
                    throw new InvalidOperationException("Error occurred while internal method.");
            }
        }
        else
            is_default_title = true;
        if (parameter.GenreName != null)
        {
            alloc_mem_genre = Marshal.StringToHGlobalUni(parameter.GenreName);
            retval = NativeLayer.CopyString((char*)((byte*)initParam + 256), 512u,
                (char*)alloc_mem_genre.ToPointer(), uint.MaxValue);
            Marshal.FreeHGlobal(alloc_mem_genre);
            if (retval != 0)
            {
                if (retval != 80)
                    throw new InvalidOperationException("Error occurred while internal method.");
            }
        }
        else
        {
            *(char*)((byte*)initParam + 256) = '\0';
        }
        // Chapters are written as consecutive 4-byte ints from byte 1280; for example the third
        // chapter (i = 2) lands at 1280 + 2 * 4 = 1288. After the loop, i equals the number of
        // chapters (0 for an empty list) and is stored at byte 2304, with the converted profile at
        // 2308.
        value_list = parameter.Chapters.GetEnumerator();
        try
        {
            for (i = 0; value_list.MoveNext(); i++)
            {
                value = value_list.Current;
                *(int*)((byte*)initParam + 1280 + i * 4) = (int)value;
            }
        }
        finally
        {
            if (value_list != null)
                value_list.Dispose();
        }
        *(int*)((byte*)initParam + 2304) = (int)i;
        *(int*)((byte*)initParam + 2308) = (int)DeviceInfoConverter.ToNativeProfile(parameter.CheckoutProfile);
        return is_default_title;
    }
    /// <summary>
    /// Both 0x10008 and 0x1000C yield CheckoutTaskAbnormalClose. An unlisted id throws
    /// InvalidOperationException instead of returning a default.
    /// </summary>
    private static Ixtevik.DigitalTV.DtvEvent ToDtvEvent(uint eventId)
    {
        switch (eventId)
        {
            case 0x20001:
                {
                    return Ixtevik.DigitalTV.DtvEvent.CheckoutStartError;
                }
            case 0x10002:
                {
                    return Ixtevik.DigitalTV.DtvEvent.MultiplexStart;
                }
            case 0x20003:
                {
                    return Ixtevik.DigitalTV.DtvEvent.MultiplexProgress;
                }
            case 0x2000A:
                {
                    return Ixtevik.DigitalTV.DtvEvent.ContentVerificationError;
                }
            case 0x10004:
                {
                    return Ixtevik.DigitalTV.DtvEvent.FileTransferStart;
                }
            case 0x2000B:
                {
                    return Ixtevik.DigitalTV.DtvEvent.FileTransferProgress;
                }
            case 0x10005:
                {
                    return Ixtevik.DigitalTV.DtvEvent.FileSplitPoint;
                }
            case 0x10006:
                {
                    return Ixtevik.DigitalTV.DtvEvent.FileSizeFull;
                }
            case 0x10007:
                {
                    return Ixtevik.DigitalTV.DtvEvent.CheckoutTaskFinish;
                }
            case 0x10008:
            case 0x1000C:
                {
                    return Ixtevik.DigitalTV.DtvEvent.CheckoutTaskAbnormalClose;
                }
            case 0x10009:
                {
                    return Ixtevik.DigitalTV.DtvEvent.CheckoutUserAbort;
                }
        }
        throw new InvalidOperationException("Error occurred while internal method.");
    }
}
