/*
 * Wraps a native event object behind a managed IDisposable. The constructor allocates the native
 * object and constructs it. Each operation forwards to the matching Module1 call and returns 6
 * when no native object exists. Dispose(true) runs the native destructor, frees the memory and
 * clears the pointer, so any later call takes that same no-object path.
 */
using System;
using Ixtevik.DTV_X.Collaboration;

namespace Ixtevik.DTV_X.Collaboration
{
	public class EventManagerManaged : IDisposable
	{
		unsafe EventManager* manager_;
		public static uint WaitAbandoned;
		public static uint WaitObject0;
		public static uint WaitTimeout;
		public unsafe EventManagerManaged()
		{
			manager_ = null;
			EventManager* memory = (EventManager*)Module1.@new(8u);
			bool constructed = false;
			EventManager* created;
			try
			{
				if (memory != null)
				{
					// If the native constructor throws, constructed stays false and the finally
					// frees the raw allocation before the exception propagates.
					created = Module1.EventManager_ctor(memory);
					constructed = true;
				}
				else
				{
					// A null allocation leaves manager_ null. Each public operation then returns 6
					// or IntPtr.Zero instead of calling into native code.
					created = null;
					constructed = true;
				}
			}
			finally
			{
				if (constructed == false)
				{
					Module1.delete((void*)memory);
				}
			}
			manager_ = created;
		}

        unsafe void ReleaseManager()
        {
            EventManager* manager = manager_;
            if (manager != null)
            {
                Module1.EventManager_dtor(manager);
                Module1.delete((void*)manager);
                // Clearing the pointer makes a second Dispose do nothing and keeps the other
                // methods away from freed memory.
                manager_ = null;
            }
        }

		public unsafe uint Close()
		{
            EventManager* manager = manager_;
			if (manager == null)
			{
				return 6u;
			}
			return Module1.EventManager_Close(manager);
		}

		public unsafe uint Set()
		{
            EventManager* manager = manager_;
			if (manager == null)
			{
				return 6u;
			}
			return Module1.EventManager_Set(manager);
		}

		public unsafe uint Reset()
		{
            EventManager* manager = manager_;
			if (manager == null)
			{
				return 6u;
			}
			return Module1.EventManager_Reset(manager);
		}

		public unsafe uint Wait(uint dwMilliseconds)
		{
            EventManager* manager = manager_;
			if (manager == null)
			{
				return 6u;
			}
			return Module1.EventManager_Wait(manager, dwMilliseconds);
		}

		public unsafe IntPtr Handle()
		{
            EventManager* manager = manager_;
			if (manager == null)
			{
				return IntPtr.Zero;
			}
			// Reads the first 32-bit field of the native object and widens it to an IntPtr.
			return new System.IntPtr(*(int*)manager);
		}

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseManager();
            }
        }
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		static EventManagerManaged()
		{
			WaitTimeout = 258u;
			WaitAbandoned = 128u;
			WaitObject0 = 0u;
		}
	}
}
