/*
 * Controls a DTV device through a native control pointer and keeps flags for scanning, recording
 * and writing. A program scan is aborted by checking disposal and scan state, then sending a stop
 * scan command. When the scan finishes, SignalScanComplete clears the scanning flag and wakes a
 * thread waiting on the completion event. Replacing the current playback session disposes the old
 * one first, and disposal releases resources before the base class cleans up.
 */
using System;
using Ixtevik.DtvTrace;
using Ixtevik.IntervalList;
using System.Management;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;
using System.ServiceProcess;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

/// <summary>
/// チューナー番組表示制御クラスです。
/// </summary>
partial class PageCacheTunerPlayer : NativeBase, ICasControl, IRecordControl, IProgramScanControl, IBoardScanControl, IWritingControl
{
    /// <summary>
    /// SignalScanComplete clears this flag, and AbortProgramScan throws while it is false.
    /// </summary>
    protected bool isScanning;
    protected bool isRecording;
    protected bool isWriting;
    /// <summary>
    /// This event can be null, and SignalScanComplete sets it only when it is assigned; as an
    /// AutoResetEvent it releases one waiter and then resets.
    /// </summary>
    protected AutoResetEvent scanCompleteEvent;
    protected VideoEncodeType videoEncodeType;
    protected PlaybackSession currentSession = null;


    #region class constructor

    /// <summary>
    /// 特定のドライブ文字にアサインされているDTVデバイスを制御するオブジェクトを構築します。
    /// </summary>
    /// <param name="control">制御オブジェクト</param>
    public unsafe PageCacheTunerPlayer( ArthurControl* control )
        : base( control )
    {
    }

    #endregion

    #region IProgramScanControl メンバ

    /// <summary>
    /// 番組スキャンを中止します。
    /// </summary>
    public virtual void AbortProgramScan( )
    {
        Logger.Write( "ENTER Ixtevik::DigitalTV::TunerPlayer::AbortProgramScan", "IProgramScanControl" );
        try
        {
            try
            {
                /// dispose済なら何もしない。
                if ( this.isDisposed )
                {
                    Logger.Write( "LOG Ixtevik::DigitalTV::TunerPlayer::AbortProgramScan Already disposed.", "IProgramScanControl" );
                    // The disposal check comes before the scanning check, so a disposed object
                    // reports disposal even when no scan is running.
                    throw new InvalidOperationException( "Error occurred while internal method." );
                }

                /// スキャン中のみだが
                if ( !isScanning )
                {
                    throw new InvalidOperationException( "Not Scanning" );
                }

                // スキャンの強制終了は停止コマンドでおこなう。
                this.SendScanCommand( ScanCommand.Stopped );
            }
            catch ( Exception ex )
            {
                // Exceptions thrown as non-Exception objects arrive wrapped in
                // RuntimeWrappedException; these are logged and replaced by a generic
                // InvalidOperationException, while all others are rethrown with their stack trace
                // intact.
                RuntimeWrappedException wrapped = ex as RuntimeWrappedException;
                if ( wrapped != null )
                {
                    Logger.Write( "non-CLR EXCEPTION with message '" + wrapped.WrappedException.ToString() + "'", "IProgramScanControl" );
                    throw new InvalidOperationException( "Exception occurred while internal method." );
                }
                Logger.Write( "EXCEPTION with message '" + ex.ToString() + "'", "IProgramScanControl" );
                throw;
            }
        }
        finally
        {
            Logger.Write( "LEAVE Ixtevik::DigitalTV::TunerPlayer::AbortProgramScan", "IProgramScanControl" );
        }
    }

    /// <summary>
    /// 指定されたフォーマタイプとドライブ番号のメディアをドライブに挿入します。
    /// </summary>
    /// <param name="formatType">フォーマットタイプ。</param>
    /// <param name="driveNumber">ドライブ番号。</param>
    /// <returns>物理メディアのステータスをしめす <see cref="DriveStatus"/>。</returns>
    public virtual DriveStatus SelectDrive( MediumFormatType formatType, uint driveNumber )
    {
        // Delegates to the three-argument overload and always passes false for the last argument.
        return SelectDrive( formatType, driveNumber, false );
    }

    #endregion

    /// <summary>
    /// Set signal when complete program scancompleted.
    /// </summary>
    internal void SignalScanComplete()
    {
        // The flag is cleared before Set so that a thread woken by the event already sees the scan
        // as stopped.
        isScanning = false;
        if ( scanCompleteEvent != null )
        {
            Logger.Write( "LOG Ixtevik::DigitalTV::TunerPlayer::ProgramScanComplete scanComplete is Set.", "TunerPlayer" );
            scanCompleteEvent.Set();
        }
    }

    #region class properties

    internal PlaybackSession CurrentSession
    {
        get
        {
            return currentSession;
        }
        set
        {
            // The previous session is disposed before the new one is stored, and assigning null
            // disposes and clears the current session.
            IDisposable session = currentSession;
            if ( session != null )
                session.Dispose();
            currentSession = value;
        }
    }

    #endregion

    #region protected method

    [HandleProcessCorruptedStateExceptions]
    protected unsafe override void Dispose( bool disposing )
    {
        if ( disposing )
        {
            try
            {
                this.ReleaseResources();
            }
            finally
            {
                // Runs in finally, so base disposal still happens even if ReleaseResources throws.
                base.Dispose( true );
            }
        }
        else
        {
            // The finalizer path skips ReleaseResources and only runs base cleanup.
            base.Dispose( false );
        }
    }

    #endregion

}
