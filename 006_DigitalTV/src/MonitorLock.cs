/*
 * Wraps System.Threading.Monitor around one target object, so a using block holds the lock for its
 * scope. Every constructor stores the target and blocks without a timeout until the lock is taken.
 * Release and Dispose exit the lock, and the lockTaken flag makes repeated enters and releases
 * no-ops. The Enter methods throw an exception built from a fixed HRESULT when the lock is not
 * taken, while the TryEnter methods return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal class MonitorLock : IDisposable
{
    private object lockTarget;
    /// <summary>
    /// True only while this instance holds the lock. It is passed by ref to Monitor.TryEnter, which
    /// sets it, and it guards every enter and release.
    /// </summary>
    private bool lockTaken;
    public MonitorLock(object instance)
    {
        lockTarget = instance;
        lockTaken = false;
        // The wait is infinite, so the constructor returns only once the
        // lock is held.
        EnterWithMilliseconds(System.Threading.Timeout.Infinite);
    }
    public MonitorLock(DeviceControl instance)
    {
        lockTarget = instance;
        lockTaken = false;
        EnterWithMilliseconds(System.Threading.Timeout.Infinite);
    }

    public MonitorLock(Dictionary<uint, ControlBase> instance)
    {
        lockTarget = instance;
        lockTaken = false;
        EnterWithMilliseconds(System.Threading.Timeout.Infinite);
    }
    public bool IsLocked()
    {
        return lockTaken;
    }
    /// <summary>
    /// Reports lock state as text: the empty string while held, null otherwise.
    /// </summary>
    public string StateText
    {
        get
        {
            if (lockTaken)
                return StringConstants.EmptyText;
            else
                return StringConstants.NullText;
        }
    }
    public void EnterWithTimeout(TimeSpan timeout)
    {
        if (!lockTaken)
        {
            System.Threading.Monitor.TryEnter(lockTarget, timeout, ref lockTaken);
            if (!lockTaken)
                throw System.Runtime.InteropServices.Marshal.GetExceptionForHR(unchecked((int)0x80070102));
        }
    }
    public void Enter()
    {
        if (!lockTaken)
        {
            System.Threading.Monitor.TryEnter(lockTarget, System.Threading.Timeout.Infinite, ref lockTaken);
            if (!lockTaken)
                throw System.Runtime.InteropServices.Marshal.GetExceptionForHR(unchecked((int)0x80070102));
        }
    }
    public void EnterWithMilliseconds(int timeoutMs)
    {
        if (!lockTaken)
        {
            System.Threading.Monitor.TryEnter(lockTarget, timeoutMs, ref lockTaken);
            if (!lockTaken)
                throw System.Runtime.InteropServices.Marshal.GetExceptionForHR(unchecked((int)0x80070102));
        }
    }
    /// <summary>
    /// If the lock is already held, this counts as success without waiting again.
    /// </summary>
    public bool TryEnterWithin(TimeSpan timeout)
    {
        if (!lockTaken)
        {
            System.Threading.Monitor.TryEnter(lockTarget, timeout, ref lockTaken);
            if (!lockTaken)
                return false;
        }
        return true;
    }
    public bool TryEnterWithinMilliseconds(int timeoutMs)
    {
        if (!lockTaken)
        {
            System.Threading.Monitor.TryEnter(lockTarget, timeoutMs, ref lockTaken);
            if (!lockTaken)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Clearing lockTaken after exiting means a later Dispose does not exit the monitor a second
    /// time.
    /// </summary>
    public void Release()
    {
        if (lockTaken)
        {
            System.Threading.Monitor.Exit(lockTarget);
            lockTaken = false;
        }
    }
    /// <summary>
    /// Only the disposing path releases the lock; a false argument does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
            Release();
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    public MonitorLock(NativeBase instance)
    {
        lockTarget = instance;
        lockTaken = false;
        EnterWithMilliseconds(System.Threading.Timeout.Infinite);
    }
    public MonitorLock(PlaybackSession instance)
    {
        lockTarget = instance;
        lockTaken = false;
        EnterWithMilliseconds(System.Threading.Timeout.Infinite);
    }
    public MonitorLock(PageCacheTunerPlayer instance)
    {
        lockTarget = instance;
        lockTaken = false;
        EnterWithMilliseconds(System.Threading.Timeout.Infinite);
    }
}
