/*
 * Holds channel state for a playback device and controls background signal-level checking.
 * SuspendSignalLevelCheck resets the sampling counters and then either marks the check suspended
 * or restores its saved state and threshold, signalling suspendEvent in both cases; with sync set
 * it also waits for suspendAckEvent. ProcDoWork is the worker loop: it wakes every
 * levelPollInterval milliseconds, or earlier when levelStopEvent is set, until cancellation, and
 * sets workerDoneEvent on exit. suspendLock guards writes to savedState and channelLock guards
 * writes to signalThreshold. Disposal calls StopWorkers before the base disposal.
 */
using System;
using Ixtevik.DigitalTV;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

internal partial class PlaybackSession : DeviceEntry, Ixtevik.DigitalTV.IChannelControl, Ixtevik.DigitalTV.ISignalLevelControl
{
    protected OutputControl currentChannel;

    protected BackgroundWorker monitorWorker;
    protected AutoResetEvent suspendEvent;
    protected AutoResetEvent resumeEvent;
    /// <summary>
    /// Set to -1 on suspend and restored from savedLevelState on resume, always written under
    /// suspendLock.
    /// </summary>
    protected int savedState;
    protected object suspendLock;

    protected ManualResetEvent suspendAckEvent;
    /// <summary>
    /// After a resume this holds OneSegmentMode or FullSegmentMode, chosen by the current channel's
    /// broadcast type, and it is written under channelLock.
    /// </summary>
    protected uint signalThreshold;
    protected object channelLock;

    protected uint levelSampleCount;
    protected uint levelSampleTotal;
    protected bool levelCheckPaused;

    protected LevelCheckMode levelCheckMode;
    protected BackgroundWorker levelWorker;
    protected AutoResetEvent levelStopEvent;

    protected AutoResetEvent workerDoneEvent;
    protected int levelPollInterval;
    protected bool deletedFlag;
    protected string statusText;
    protected string errorText;
    protected ushort levelValue;
    protected ushort qualityValue;
    protected ushort noiseValue;
    protected string infoText;
    protected int savedLevelState;
    protected bool suspended;

    public const uint MinChannel = 0x01;
    public const uint MaxChannel = 0x3E;
    public const uint SegmentCountA = 0x0D;
    public const uint SegmentCountB = 0x3F;
    public const uint FullSegmentMode = 0x2F;
    public const uint OneSegmentMode = 0x0B;
    public const uint LevelCheckIntervalMs = 5 * 1000;

    public const byte ShortDelay = 0x02;
    public const byte LongDelay = 0x04;

    public const int ShortTimeoutSec = 30;
    public const int LongTimeoutSec = 60;
    public const int OneSecondMs = 1000;
    public const int HalfSecondMs = 500;

    public OutputControl CurrentChannel
    {
        get
        {
            return currentChannel;
        }
        set
        {
            currentChannel = value;
        }
    }
    public bool DeletedFlag
    {
        get
        {
            return deletedFlag;
        }
        set
        {
            deletedFlag = value;
        }
    }

    /// <summary>
    /// Logs entry and exit around the call. When isDisposed is set, the method logs and throws
    /// InvalidOperationException, and any exception, including that one, is logged again and
    /// rethrown.
    /// </summary>
    public virtual Ixtevik.DigitalTV.SignalParameter GetSignalParameter()
    {
        Logger.Write("ENTER " + "Ixtevik::DigitalTV::ChannelControl::GetSignalParameter", "IChannelControl/ISignalLevelControl");
        Ixtevik.DigitalTV.SignalParameter signalParameter;
        try
        {
            if (isDisposed)
            {
                Logger.Write("LOG " + "Ixtevik::DigitalTV::ChannelControl::GetSignalParameter" + " " + "Already disposed.", "IChannelControl/ISignalLevelControl");
                throw new InvalidOperationException("Error occurred while internal method.");
            }

            signalParameter = ReadSignalParameter();
        }
        catch (Exception ex)
        {
            Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IChannelControl/ISignalLevelControl");
            throw;
        }
        finally
        {
            Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ChannelControl::GetSignalParameter", "IChannelControl/ISignalLevelControl");
        }
        return signalParameter;
    }
    /// <summary>
    /// The counters, pause flag and mode are reset on every call, before either branch runs and
    /// without taking a lock.
    /// </summary>
    internal void SuspendSignalLevelCheck(bool suspendOn, bool sync)
    {
        levelSampleCount = 0;
        levelSampleTotal = 0;
        levelCheckPaused = false;
        levelCheckMode = LevelCheckMode.Initial;
        OutputControl chaninfo;
        bool chaninfo_is_onesg;

        if (suspendOn)
        {
            Logger.Write("LOG " + "Ixtevik::DigitalTV::ChannelControl::SuspendSignalLevelCheck" + " " + "Suspend...", "ChannelControl");
            using (MonitorLock using_var_lock = new MonitorLock(suspendLock))
            {
                savedState = -1;
            }
            suspendEvent.Set();
            // With sync set, the caller blocks with no timeout until suspendAckEvent is set.
            // Because it is a ManualResetEvent, once set it satisfies later waits too unless it is
            // reset.
            if (sync)
            {
                Logger.Write("LOG " + "Ixtevik::DigitalTV::ChannelControl::SuspendSignalLevelCheck" + " " + "wait for suspend", "ChannelControl");
                suspendAckEvent.WaitOne(Timeout.Infinite);
            }

            Logger.Write("LOG " + "Ixtevik::DigitalTV::ChannelControl::SuspendSignalLevelCheck" + " " + "Suspend...done", "ChannelControl");
        }
        else
        {
            //cancel suspend
            using (MonitorLock using_var_lock = new MonitorLock(suspendLock))
            {
                savedState = savedLevelState;
            }
            // A null current channel counts as not one-segment and gives FullSegmentMode (0x2F); a
            // one-segment channel gives OneSegmentMode (0x0B). If GetChannelInfo throws, the error
            // is logged and swallowed, signalThreshold keeps its previous value, and suspendEvent
            // is still set below.
            try
            {
                chaninfo_is_onesg = false;
                chaninfo = currentChannel;
                if (chaninfo != null)
                {
                    chaninfo_is_onesg = chaninfo.GetChannelInfo().BroadcastTypes == Ixtevik.DigitalTV.Type.BroadcastTypes.OneSegment;
                }
                using (MonitorLock using_var_lock = new MonitorLock(channelLock))
                {
                    signalThreshold = chaninfo_is_onesg ? OneSegmentMode :
                        FullSegmentMode;
                }
            }
            catch (Exception)
            {
                Logger.Write("LOG " + "Ixtevik::DigitalTV::ChannelControl::SuspendSignalLevelCheck" + " " + "GetChannelInfo failed", "ChannelControl");
            }
            suspendEvent.Set();
        }
    }
    #region "BackgroundWorker"
    /// <summary>
    /// If sender or e is null the loop never runs, and the cast throws first for a sender that is
    /// not a BackgroundWorker. Cancellation is checked only after each wait, so a stop can take up
    /// to levelPollInterval milliseconds unless levelStopEvent is set. workerDoneEvent is set on
    /// every exit, including when an exception is logged and rethrown.
    /// </summary>
    private void ProcDoWork(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker worker;

        try
        {
            worker = (BackgroundWorker)sender;
            if ((sender != null) && (e != null))
            {
                while (true)
                {
                    levelStopEvent.WaitOne(levelPollInterval);
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    CheckSignalLevel();
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "ChannelControl");
            throw;
        }
        finally
        {
            workerDoneEvent.Set();
        }
    }

    #endregion
    #region "Service"
    /// <summary>
    /// BS accepts only odd numbers from 1 to 23 and CS only even numbers from 2 to 24. For example,
    /// BS 15 and CS 24 pass, BS 16 and CS 25 fail, and every other broadcast type fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private static bool IsValidForRelay(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastType, uint relayNumber)
    {
        switch (broadcastType)
        {
            case Ixtevik.DigitalTV.Type.BroadcastTypes.BS:
                return relayNumber >= 1 && relayNumber <= 23 && relayNumber % 2 == 1;
            case Ixtevik.DigitalTV.Type.BroadcastTypes.CS:
                return relayNumber >= 2 && relayNumber <= 24 && relayNumber % 2 == 0;
            default:
                return false;
        }
    }
    #endregion
    /// <summary>
    /// Both branches call StopWorkers and then pass the same disposing flag to the base. The finally blocks
    /// make the base disposal run even if StopWorkers throws.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void DisposeEntry(bool disposing)
    {
        if (disposing)
        {
            try
            {
                StopWorkers();
            }
            finally
            {
                base.DisposeEntry(true);
            }
        }
        else
        {
            try
            {
                StopWorkers();
            }
            finally
            {
                base.DisposeEntry(false);
            }
        }
    }
}
