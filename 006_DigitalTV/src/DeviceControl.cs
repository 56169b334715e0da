/*
 * Holds the players behind each device ID in three maps: tuner players and virtual devices, each
 * guarded by its own lock object, and content players, which are read without a lock.
 * GetDeviceList merges all three maps into one dictionary of copied DeviceInfo. The private
 * getters look up a single ID and throw ArgumentOutOfRangeException when it is absent. Public
 * entry points check, in order, the disposal flag, slave mode, and then the other state flags
 * before doing any work. Init_ must create the maps and lock objects before any of these methods
 * run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

internal partial class DeviceControl : BaseControl, IDeviceControl, IChannelScanControl
{
    /// <summary>
    /// When true, SearchDevice refuses with "Not supported by slave mode".
    /// </summary>
    protected bool is_Slave_;

    //永続変数
    //TunerIn接続中のプレイヤー
    protected Dictionary<uint, PageCacheTunerPlayer> tunerList_;
    //IP-Tuner-in接続中のプレイヤー
    protected Dictionary<uint, ContentPlayer> contentList_;
    //仮想デバイスのリスト
    protected Dictionary<uint, ControlBase> virtualDeviceList_;

    /// <summary>
    /// Reads and writes go through DeviceHandle_, which serializes access with lock(this).
    /// </summary>
    protected DeviceHandle deviceHandle_;
    protected uint counter_;

    //変数同期用Obj
    protected object lock_VirtualDeviceList_;
    protected object lock_Program_;
    protected object lock_DeviceList_;

    //アイテムとネイティブIDとの相対管理
    protected Dictionary<uint, uint> mapItemIDToNativeID_;
    /// <summary>
    /// Once set, SearchDevice throws "Capture Device is detached" without reloading.
    /// </summary>
    protected bool is_Device_Detached_;
    protected OutputCapability outputCapability_;
    /// <summary>
    /// When false, GetOutputCapability throws instead of returning outputCapability_.
    /// </summary>
    protected bool enableOutputCapabilityDetection_;

    // アイテム数の定数
    public const uint MAX_DEVICE_COUNT = 4;
    public const uint MAX_HSTUEN_COUNT = 100;
    public const uint MAX_IPTUEN_COUNT = 103;
    public const uint MAX_VIRTUAL_COUNT = 2;
    public const uint MAX_WIFITUEN_COUNT = 99;
    public const uint MAX_TUNER_COUNT = 90;

    public bool device_detaching_flag;

    #region コンストラクタ／デストラクタ

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Init_()
    {
        // If construction runs out of memory, the original exception is logged and replaced with
        // InvalidOperationException. Without this method the lock statements below would throw on
        // a null lock object.
        try
        {
            tunerList_ = new Dictionary<uint, PageCacheTunerPlayer>();
            contentList_ = new Dictionary<uint, ContentPlayer>((int)MAX_DEVICE_COUNT);
            mapItemIDToNativeID_ = new Dictionary<uint, uint>((int)MAX_DEVICE_COUNT);
            virtualDeviceList_ = new Dictionary<uint, ControlBase>((int)MAX_VIRTUAL_COUNT);
            lock_VirtualDeviceList_ = new object();
            lock_Program_ = new object();
            lock_DeviceList_ = new object();
        }
        catch (OutOfMemoryException oe)
        {
            Logger.PutLog("EXCEPTION with message '" + oe.ToString() + "'", "DeviceControl");
            throw new System.InvalidOperationException("Out of memory occurred while gcnew.");
        }
    }

    public virtual void SearchDevice()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::DeviceControl::SearchDevice", "IDeviceControl");

        // The checks run in this order, so a disposed slave instance reports disposal rather than
        // slave mode.
        if (dispose_Complete_)
        {
            Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::SearchDevice" + " " +
                "this object is already disposed.", "IDeviceControl");
            throw new System.InvalidOperationException("Error occurred while internal method.");
        }

        if (is_Slave_)
        {
            System.Exception ex =
            new System.InvalidOperationException("Not supported by slave mode.");
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IDeviceControl");
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::DeviceControl::SearchDevice", "IDeviceControl");
            throw ex;
        }

        if (is_Device_Detached_) {
            Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::SearchDevice" + " " +
                "tuner detach", "DeviceControl");
            throw new System.InvalidOperationException("Capture Device is detached.");
        }

        // Device reloading runs only after all three guards pass.
        ReloadDevice_(false);
        Logger.PutLog("LEAVE Ixtevik::DigitalTV::DeviceControl::SearchDevice", "IDeviceControl");
    }

    public virtual Dictionary<uint, DeviceInfo> GetDeviceList()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::DeviceControl::GetDeviceList", "IDeviceControl");

        // The outer try logs every exception and rethrows it with its stack intact. The finally
        // block logs LEAVE on every path, including the early disposal throw.
        try
        {
            if (dispose_Complete_)
            {
                Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetDeviceList" + " " +
                    "this object is already disposed.", "IDeviceControl");
                throw new System.InvalidOperationException("Error occurred while internal method.");
            }

            Dictionary<uint, DeviceInfo> result = null;
            try
            {
                result = new Dictionary<uint, DeviceInfo>();
                lock (lock_DeviceList_)
                {
                    // An empty map is only logged. The result can be an empty dictionary, never
                    // null.
                    if (tunerList_.Count == 0)
                    {
                        Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetDeviceList" + " " +
                             "tunerList_ is empty.", "IDeviceControl");
                    }
                    foreach (System.Collections.Generic.KeyValuePair<uint, PageCacheTunerPlayer> tuner in tunerList_)
                    {
                        int tunerCount = tunerList_.Count;
                        Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetDeviceList" + " " +
                              "tunerList_ number is: " + tunerCount.ToString(), "IDeviceControl");

                        //プレイヤーにデバイス情報取得要求を発行する
                        tuner.Value.UpdateDeviceInfo();
                        result.Add(tuner.Key, DeviceInfoConverter.CopyDeviceItem_(tuner.Value.Device));
                    }
                }

                // Virtual devices are copied as they are, without the refresh step the tuners get.
                lock (lock_VirtualDeviceList_)
                {
                    if (virtualDeviceList_.Count == 0)
                    {
                        Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetDeviceList" + " " +
                             "virtualDeviceList_ is empty.", "IDeviceControl");
                    }
                    foreach (System.Collections.Generic.KeyValuePair<uint, ControlBase> tuner in virtualDeviceList_)
                    {
                        int virDeviceListCnt = virtualDeviceList_.Count;
                        Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetDeviceList" + " " +
                             "virtualDeviceList_ number is: " + virDeviceListCnt.ToString(), "IDeviceControl");
                        result.Add(tuner.Key, DeviceInfoConverter.CopyDeviceItem_(tuner.Value.Device));
                    }
                }

                if (contentList_.Count == 0)
                {
                    Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetDeviceList" + " " +
                         "contentList_ is empty.", "IDeviceControl");
                }
                // contentList_ is iterated without a lock, unlike the other two maps.
                foreach (System.Collections.Generic.KeyValuePair<uint, ContentPlayer> tuner in contentList_)
                {
                    int contentCnt = contentList_.Count;
                    Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetDeviceList" + " " +
                         "contentList_ number is: " + contentCnt.ToString(), "IDeviceControl");
                    // Dictionary.Add throws ArgumentException on a repeated key. For example,
                    // tuner key 1 together with content key 1 ends the call with that exception,
                    // which the outer catch logs and rethrows.
                    result.Add(tuner.Key, DeviceInfoConverter.CopyDeviceItem_(tuner.Value.Device));
                }
            }
            catch (OutOfMemoryException oe)
            {
                Logger.PutLog("EXCEPTION with message '" + oe.ToString() + "'", "DeviceControl");
                throw new System.InvalidOperationException("Out of memory occurred while gcnew.");
            }
            return result;
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IDeviceControl");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::DeviceControl::GetDeviceList", "IDeviceControl");
        }
    }
    public virtual OutputCapability GetOutputCapability()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::DeviceControl::GetOutputCapability", "IDeviceControl");

        try
        {
            if (dispose_Complete_)
            {
                Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetOutputCapability" + " " +
                    "this object is already disposed.", "IDeviceControl");
                throw new System.InvalidOperationException("Error occurred while internal method.");
            }

            // The stored capability is returned only when detection was enabled. Otherwise callers
            // get InvalidOperationException "Not detected".
            if (!enableOutputCapabilityDetection_)
            {
                Logger.PutLog("LOG Ixtevik::DigitalTV::DeviceControl::GetOutputCapability" + " " +
                    "output capability is not detected.", "IDeviceControl");
                throw new System.InvalidOperationException("Not detected.");
            }

            return (outputCapability_);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IDeviceControl");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::DeviceControl::GetOutputCapability", "IDeviceControl");
        }
    }

    #endregion

    #region 外部提供プレイヤーObj取得関数
    /// <summary>
    /// HSTunerプレイヤー取得関数
    /// </summary>
    /// <param name="deviceId">デバイスID</param>
    /// <returns>HSTunerプレイヤー</returns>

    private PageCacheTunerPlayer GetTunerPlayer_(uint deviceId)
    {
        // An unknown ID throws ArgumentOutOfRangeException. A known ID gets UpdateDeviceInfo
        // before it is returned, so callers see refreshed device data.
        try
        {
            PageCacheTunerPlayer player = null;
            lock (lock_DeviceList_)
            {
                if (tunerList_.ContainsKey(deviceId))
                {
                    tunerList_[deviceId].UpdateDeviceInfo();
                    player = tunerList_[deviceId];
                }
                else
                {
                    Logger.PutLog("LOG " + "Ixtevik::DigitalTV::DeviceControl::GetTunerPlayer" + " " +
                        "deviceId:" + deviceId + " is not contains.", "DeviceControl");
                    throw new System.ArgumentOutOfRangeException("deviceId");

                }
            }
            return player;
        }
        catch (System.Collections.Generic.KeyNotFoundException ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "DeviceControl");
            throw new System.ArgumentOutOfRangeException("deviceId");
        }
    }

    /// <summary>
    /// IPTunerプレイヤー取得関数
    /// </summary>
    /// <param name="deviceId">デバイスID</param>
    /// <returns>IPTunerプレイヤー</returns>
    private ContentPlayer GetIPTunerPlayer_(uint deviceId)
    {
        // Same lookup contract as the tuner getter, but with no lock and no refresh.
        if (contentList_.ContainsKey(deviceId))
        {
            return contentList_[deviceId];
        }
        throw new System.ArgumentOutOfRangeException("deviceId");
    }

    /// <summary>
    /// VirtualDevice情報取得関数
    /// </summary>
    /// <param name="deviceId">デバイスID</param>
    /// <returns>VirtualDevice情報</returns>
    private ControlBase GetVirtualDevice_(uint deviceId)
    {
        lock (lock_VirtualDeviceList_)
        {
            if (virtualDeviceList_.ContainsKey(deviceId))
            {
                return virtualDeviceList_[deviceId];
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("deviceId");
            }
        }
    }

    /// <summary>
    /// VirtualDeviceList削除関数
    /// </summary>
    /// <param name="deviceId">デバイスID</param>
    private void DeleteVirtualDevice_(uint deviceId)
    {
        lock (lock_VirtualDeviceList_)
        {
            // An absent ID is ignored silently. The entry is removed before Dispose is called, and
            // a null entry is removed without being disposed.
            if (virtualDeviceList_.ContainsKey(deviceId))
            {
                ControlBase delVDI =  virtualDeviceList_[deviceId];
                virtualDeviceList_.Remove(deviceId);
                Logger.PutLog("LOG " + "Ixtevik::DigitalTV::DeviceControl::DeleteVirtualDevice" + " " +
                    "Remove virtualDeviceList_ deviceID = " + deviceId, "IDeviceControl");
                if (delVDI != null)
                {
                    delVDI.Dispose();
                    delVDI = null;
                }
            }
        }
    }

    #endregion

    private DeviceHandle DeviceHandle_
    {
        set
        {
            // lock(this) serializes access with any other code that locks on this instance.
            lock (this)
            {
                deviceHandle_ = value;
            }
        }

        get
        {
            DeviceHandle handle;
            lock (this)
            {
                handle = deviceHandle_;
            }
            return handle;
        }
    }

    #region finalyzers

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool isDisposing)
    {
        if (isDisposing)
        {
            // The finally block chains to BaseControl's Dispose(true) even if this class's
            // Dispose_ throws. The false path goes straight to the base.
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
