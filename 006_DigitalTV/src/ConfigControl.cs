/*
 * Configuration control built on BaseControl. It keeps per-broadcast-type flags and a changed
 * flag, and defines the allowed ranges for channel IDs, scan device IDs, retry counts and timer
 * intervals. Its Dispose override runs this class's own cleanup and then chains to BaseControl.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

/// <summary>
/// 設定情報の取得、保存、復元を行うインタフェースのクラスです。
/// </summary>
internal sealed partial class ConfigControl : BaseControl, IConfig
{
    private Dictionary<BroadcastTypes, bool> has_Change_ChannelScanInfo_;

    private Dictionary<BroadcastTypes, bool> has_New_ChannelScanInfo_;
    private bool isChanged_;
    private Dictionary<BroadcastTypes, bool> dicEit_Update_Supported_;

    // パラメーター範囲の定数
    private const uint BS_CS_CHANNEL_ID_MIN = 1;
    private const uint BS_CS_CHANNEL_ID_MAX = 30000;

    private const uint NETWORK_ID_MIN = 0;

    public const uint ID_SCAN_DEVICE_ID_MIN = 0;
    public const uint ID_SCAN_DEVICE_ID_MAX = 9999;

    /// <summary>
    /// This value equals uint.MaxValue, so any uint passes this upper bound.
    /// </summary>
    public const uint ID_SCAN_COHERENCY_MAX = 4294967295;

    /// <summary>
    /// The retry count must be between 4 and 20 inclusive; 0 through 3 are below the minimum.
    /// </summary>
    public const uint ID_SCAN_RETRY_COUNT_MIN = 4;
    public const uint ID_SCAN_RETRY_COUNT_MAX = 20;

    public const uint ID_SCAN_TIMER_INTERVAL_MIN = 0;
    public const uint ID_SCAN_TIMER_INTERVAL_MAX = 9999999;

    #region コンストラクタ／デストラクタ

    /// <summary>
    /// Disposeメソッド
    /// </summary>

    [HandleProcessCorruptedStateExceptions]
    protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)]bool isDisposing)
    {
        // Dispose_ resolves to this class's own member, because the base one is private. The
        // finally block runs base.Dispose(true) even when Dispose_ throws, and also after the
        // early return.
        if (isDisposing)
        {
            try
            {
                Dispose_();
                return;
            }
            finally
            {
                base.Dispose(true);//true:明示的自動的解放
            }
        }

        base.Dispose(false);
        return;
    }

    #endregion
}
