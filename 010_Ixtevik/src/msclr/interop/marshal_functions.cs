/*
 * Holds two marshaling helpers that own unmanaged memory and free it on Dispose.
 * UnicodeStringMarshaler copies a managed string into unmanaged UTF-16 memory and writes the
 * pointer into the caller's char* slot. NativeBufferHandle frees a native array through
 * Module1.delete_array.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace msclr.interop
{
    internal class NativeBufferHandle : context_node_base, IDisposable
    {
        /// <summary>
        /// This is the array that both dispose paths pass to delete_array.
        /// </summary>
        private unsafe sbyte* _ptr;

        unsafe void ReleaseBuffer()
        {
            Module1.delete_array((void*)_ptr);
        }

        unsafe void FinalizeBuffer()
        {
            Module1.delete_array((void*)_ptr);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Module1.delete_array((void*)_ptr);
            }
            else
            {
                FinalizeBuffer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class UnicodeStringMarshaler : context_node_base, IDisposable
    {
        System.IntPtr _ip;
        public unsafe UnicodeStringMarshaler(char** _to_object, string _from_object)
        {
                // StringToHGlobalUni returns IntPtr.Zero for a null string, so the caller's slot
                // becomes null and FreeString later skips the free.
                this._ip = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
                *_to_object = (char*)_ip.ToPointer();
        }

        void ReleaseString()
        {
            FreeString();
        }

        void FreeString()
        {
            if (_ip != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the buffer the same way, because HGlobal memory is unmanaged and
            // can be released from either path.
            if (disposing)
            {
                FreeString();
            }
            else
            {
                FreeString();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
