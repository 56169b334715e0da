/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor creates the lock and the single instance.
 * That instance's constructor subscribes SingletonDomainUnload to both events. AddHandler pushes a
 * callback under the lock, and SingletonDomainUnload takes the same lock and invokes every stored
 * callback with the event's source and arguments, so registration and invocation never interleave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Threading;
using System.Security;

namespace CrtImplementationDetails
{
	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Shared by AddHandler's push and the unload-time enumeration.
		/// </summary>
		private static object @lock;
		internal static ModuleUninitializer _ModuleUninitializer;
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
		    bool lockTaken = false;
		    RuntimeHelpers.PrepareConstrainedRegions();
		    try
		    {
		        RuntimeHelpers.PrepareConstrainedRegions();
		        // Monitor.Enter with ref lockTaken sets the flag only once the lock is held, so
		        // the finally exits only a lock that was actually taken.
		        Monitor.Enter(@lock, ref lockTaken);
		        // PrepareDelegate readies the handler's code in advance so it can run inside the
		        // constrained region at unload.
		        RuntimeHelpers.PrepareDelegate(handler);
		        Push(handler);
		    }
		    finally
		    {
		        if (lockTaken)
		        {
		            Monitor.Exit(@lock);
		        }
		    }
		}

		[SecurityCritical]
		static ModuleUninitializer()
		{
			@lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
		    EventHandler handler = new EventHandler(SingletonDomainUnload);
		    AppDomain.CurrentDomain.DomainUnload += handler;
		    AppDomain.CurrentDomain.ProcessExit += handler;
		}

        [SecurityCritical]
        [PrePrepareMethod]
        void SingletonDomainUnload(object source, EventArgs arguments)
        {
	    bool lockTaken = false;
	    RuntimeHelpers.PrepareConstrainedRegions();
	    try
	    {
	        RuntimeHelpers.PrepareConstrainedRegions();
	        Monitor.Enter(@lock, ref lockTaken);
            System.Collections.IEnumerator enumerator = GetEnumerator();
            try
            {
                // Stack enumeration is last-in first-out, so a handler added later runs before
                // earlier ones. An exception from one handler ends the loop, and the finally
                // blocks still release the lock.
                for (; enumerator.MoveNext(); )
                {
                    ((EventHandler)enumerator.Current).Invoke(source, arguments);
                }
            }
            finally
            {
                System.IDisposable disposable = (enumerator as System.IDisposable);
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
	    }
	    finally
	    {
	        if (lockTaken)
	        {
	            Monitor.Exit(@lock);
	        }
	    }
        }
    }
}
