/*
 * Reads and writes tuner settings kept in a native store: recording partitions, the password and
 * parental level, region codes, proxy, receiver switches, transcode XML and command parameters.
 * Each public method logs ENTER, checks its arguments where it has rules, goes through Get_, Set_
 * or the native partition calls, logs any exception's text and rethrows it unchanged, and logs
 * LEAVE in finally. Get_ turns a missing setting into the caller's default, and Set_ marks the
 * control changed after a successful write. A setter must box its value as the type its getter's
 * default uses, or reading it back fails.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DigitalTvTuner;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

// 設定情報の取得・変更（ネイティブ設定ストア経由）
internal sealed partial class ConfigControl
{
    /// <summary>
    /// Inclusive upper bound for SetZipCode: seven digits at most, so 9999999 is accepted and
    /// 10000000 rejected; because the code is stored as a number, a code with leading zeros loses
    /// them.
    /// </summary>
    private const uint ZIP_CODE_MAX = 9999999;
    /// <summary>
    /// Inclusive upper bound for SetParentalLevel: 0 through 20 pass, and 21 throws before the
    /// password is even checked.
    /// </summary>
    private const uint PARENTAL_LEVEL_MAX = 20;

    /// <summary>
    /// Passes the native control pointer to the base and creates the three dictionaries keyed by
    /// BroadcastTypes that Dispose_ later clears.
    /// </summary>
    public unsafe ConfigControl(ArthurControl* arthurControl)
        : base(arthurControl)
    {
        has_Change_ChannelScanInfo_ = new Dictionary<BroadcastTypes, bool>();
        has_New_ChannelScanInfo_ = new Dictionary<BroadcastTypes, bool>();
        dicEit_Update_Supported_ = new Dictionary<BroadcastTypes, bool>();
    }

    /// <summary>
    /// Drops the three dictionaries created in the constructor by setting them to null.
    /// </summary>
    private void Dispose_()
    {
        has_Change_ChannelScanInfo_ = null;
        has_New_ChannelScanInfo_ = null;
        dicEit_Update_Supported_ = null;
    }

    private unsafe int Session_
    {
        get
        {
            // Resolved on every access rather than cached, so each Get_ and Set_ call asks
            // NativeConvert.Session for the session using the current SdkRoot_ and
            // dispose_Complete_.
            return NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::ConfigControl", "IConfig");
        }
    }

    /// <summary>
    /// The default also fixes T, and the final cast is an unboxing cast that needs the stored
    /// value's exact type: Get_("ZipCode", 0u) reads a uint, and a value stored as int would throw
    /// InvalidCastException.
    /// </summary>
    private T Get_<T>(string name, T defaultValue)
    {
        object value;
        int result = TunerLibrary.GetSetting(Session_, name, out value);
        // Only the NotFound code falls back to the default; every other code, success included,
        // goes through NativeLayer.Check.
        if (result == TunerLibrary.NotFound)
        {
            return defaultValue;
        }
        NativeLayer.Check(result, "Ixtevik::DigitalTV::ConfigControl::Get" + name, "IConfig");
        // A setting stored as null passes the check and comes back as null for reference types,
        // the same as a missing one.
        return (T)value;
    }

    private void Set_(string name, object value)
    {
        NativeLayer.Check(TunerLibrary.SetSetting(Session_, name, value),
            "Ixtevik::DigitalTV::ConfigControl::Set" + name, "IConfig");
        // Reached only when Check returns, so a failed write leaves isChanged_ as it was.
        isChanged_ = true;
    }

    /// <summary>
    /// Only TR, BS, CS and OneSegment pass; any other value, including combined or undefined ones,
    /// throws ArgumentOutOfRangeException before a setting name is built from it.
    /// </summary>
    private static void CheckBroadcastType_(BroadcastTypes broadcastTypes)
    {
        if (broadcastTypes != BroadcastTypes.TR
            && broadcastTypes != BroadcastTypes.BS
            && broadcastTypes != BroadcastTypes.CS
            && broadcastTypes != BroadcastTypes.OneSegment)
        {
            throw new ArgumentOutOfRangeException("broadcastTypes");
        }
    }

    private static PartitionInfo ToPartitionInfo_(TunerPartition partition)
    {
        // The native partition type is cast straight to PartitionType without checking that the
        // value is defined.
        return new PartitionInfo
        {
            PartitionId = partition.Id,
            DriveLetter = partition.Drive,
            PartitionType = (PartitionType)partition.Type,
            TotalSize = partition.Size,
            FreeSize = partition.Free
        };
    }

    private TunerPartition[] Partitions_()
    {
        TunerPartition[] partitions;
        // One native query per call, so each caller sees the partitions as they stand at that
        // moment rather than a cached list.
        NativeLayer.Check(TunerLibrary.GetPartitions(Session_, out partitions),
            "Ixtevik::DigitalTV::ConfigControl::GetPartitions", "IConfig");
        return partitions;
    }

    public AreaCode GetAreaCode()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetAreaCode", "IConfig");

        try
        {
            // T is int here because of the 0 default, so an absent setting reads as AreaCode value
            // 0.
            return (AreaCode)Get_("AreaCode", 0);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetAreaCode", "IConfig");
        }
    }

    public Dictionary<uint, PartitionInfo> GetRecordPartitionList()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetRecordPartitionList", "IConfig");

        try
        {
            Dictionary<uint, PartitionInfo> result = new Dictionary<uint, PartitionInfo>();
            foreach (TunerPartition partition in Partitions_())
            {
                // Only registered partitions are listed, keyed by Id; two partitions sharing an Id
                // would make Add throw ArgumentException, which is logged and rethrown.
                if (partition.Registered)
                {
                    result.Add(partition.Id, ToPartitionInfo_(partition));
                }
            }
            return result;
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetRecordPartitionList", "IConfig");
        }
    }

    public PartitionInfo[] SearchPartition()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SearchPartition", "IConfig");

        try
        {
            List<PartitionInfo> result = new List<PartitionInfo>();
            foreach (TunerPartition partition in Partitions_())
            {
                // The complement of GetRecordPartitionList: the unregistered partitions, in the
                // order the native layer returns them.
                if (!partition.Registered)
                {
                    result.Add(ToPartitionInfo_(partition));
                }
            }
            return result.ToArray();
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SearchPartition", "IConfig");
        }
    }

    public void RegisterPartition(char driveLetter)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::RegisterPartition", "IConfig");

        try
        {
            TunerPartition partition = null;
            foreach (TunerPartition candidate in Partitions_())
            {
                // Drive letters match case-insensitively, so 'd' finds drive D; the first match
                // wins.
                if (char.ToUpperInvariant(candidate.Drive) == char.ToUpperInvariant(driveLetter))
                {
                    partition = candidate;
                    break;
                }
            }
            // An unknown drive and an already registered one fail differently:
            // ArgumentOutOfRangeException for the first, InvalidOperationException for the second.
            if (partition == null)
            {
                throw new ArgumentOutOfRangeException("driveLetter");
            }
            if (partition.Registered)
            {
                throw new InvalidOperationException("Already registered.");
            }
            NativeLayer.Check(TunerLibrary.SetPartitionRegistered(Session_, partition.Id, true),
                "Ixtevik::DigitalTV::ConfigControl::RegisterPartition", "IConfig");
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::RegisterPartition", "IConfig");
        }
    }

    public void RemovePartition(uint partitionId)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::RemovePartition", "IConfig");

        try
        {
            uint primary, secondary;
            // Reads the selection first so the primary partition cannot be unregistered here. When
            // no primary is stored it reads as 0, so a request to remove partition 0 is refused
            // too.
            GetSelectedRecordPartitionId(out primary, out secondary);
            if (partitionId == primary)
            {
                throw new InvalidOperationException("Partition is selected.");
            }
            NativeLayer.Check(TunerLibrary.SetPartitionRegistered(Session_, partitionId, false),
                "Ixtevik::DigitalTV::ConfigControl::RemovePartition", "IConfig", "partitionId");
            // The secondary selection is cleared only after the unregister succeeds, so a failed
            // native call leaves both the registration and the selection untouched.
            if (partitionId == secondary)
            {
                Set_("SecondaryPartition", 0u);
            }
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::RemovePartition", "IConfig");
        }
    }

    public void GetSelectedRecordPartitionId(out uint primaryId, out uint secondaryId)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetSelectedRecordPartitionId", "IConfig");

        try
        {
            // Both default to 0 when absent, the same value RemovePartition writes to clear the
            // secondary.
            primaryId = Get_("PrimaryPartition", 0u);
            secondaryId = Get_("SecondaryPartition", 0u);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetSelectedRecordPartitionId", "IConfig");
        }
    }

    public void SelectRecordPartition(PartitionPriority priority, uint partitionId)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SelectRecordPartition", "IConfig");

        try
        {
            if (priority != PartitionPriority.Primary && priority != PartitionPriority.Secondary)
            {
                throw new ArgumentOutOfRangeException("priority");
            }
            // Only a currently registered partition can be selected; this re-queries the native
            // list, and that call logs its own ENTER and LEAVE lines inside this method's.
            if (!GetRecordPartitionList().ContainsKey(partitionId))
            {
                throw new ArgumentOutOfRangeException("partitionId");
            }
            string name;
            if (priority == PartitionPriority.Primary)
            {
                name = "PrimaryPartition";
            }
            else
            {
                name = "SecondaryPartition";
            }
            // Written as uint, matching the 0u default that GetSelectedRecordPartitionId reads
            // with.
            Set_(name, partitionId);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SelectRecordPartition", "IConfig");
        }
    }

    public bool HavePassword()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::HavePassword", "IConfig");

        try
        {
            // True only when a non-null value is stored under Password.
            return Get_<object>("Password", null) != null;
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::HavePassword", "IConfig");
        }
    }

    public bool IsCorrectPassword(uint password)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::IsCorrectPassword", "IConfig");

        try
        {
            object current = Get_<object>("Password", null);
            // With no password stored, any value is accepted. Otherwise the stored value must be a
            // boxed uint, as SetNewPassword writes it, and must equal the argument.
            return current == null || (uint)current == password;
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::IsCorrectPassword", "IConfig");
        }
    }

    public void SetNewPassword(uint oldPassword, uint newPassword)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetNewPassword", "IConfig");

        try
        {
            // Because IsCorrectPassword accepts anything when no password is set, the first
            // password can be set with any old value, e.g. SetNewPassword(0, 1234) on a fresh
            // store.
            if (!IsCorrectPassword(oldPassword))
            {
                throw new UnauthorizedAccessException("Password is incorrect.");
            }
            Set_("Password", newPassword);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetNewPassword", "IConfig");
        }
    }

    public void SetParentalLevel(uint parentalLevel, uint password)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetParentalLevel", "IConfig");

        try
        {
            // The range check comes first, so an out-of-range level throws
            // ArgumentOutOfRangeException even when the password is wrong.
            if (parentalLevel > PARENTAL_LEVEL_MAX)
            {
                throw new ArgumentOutOfRangeException("parentalLevel");
            }
            if (!IsCorrectPassword(password))
            {
                throw new UnauthorizedAccessException("Password is incorrect.");
            }
            // Stored as uint, the type GetParentalLevel reads it as.
            Set_("ParentalLevel", parentalLevel);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetParentalLevel", "IConfig");
        }
    }

    public uint GetParentalLevel()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetParentalLevel", "IConfig");

        try
        {
            // Returns 0 when no level has been set.
            return Get_("ParentalLevel", 0u);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetParentalLevel", "IConfig");
        }
    }

    public SuspendMode GetSuspendMode()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetSuspendMode", "IConfig");

        try
        {
            // Read as int, matching the (int) cast SetSuspendMode writes; the value is not checked
            // against SuspendMode here.
            return (SuspendMode)Get_("SuspendMode", 0);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetSuspendMode", "IConfig");
        }
    }

    public void SetSuspendMode(SuspendMode suspendMode)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetSuspendMode", "IConfig");

        try
        {
            // Enum.IsDefined rejects integers cast to SuspendMode that name no member, so only
            // defined modes are stored.
            if (!Enum.IsDefined(typeof(SuspendMode), suspendMode))
            {
                throw new ArgumentOutOfRangeException("suspendMode");
            }
            Set_("SuspendMode", (int)suspendMode);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetSuspendMode", "IConfig");
        }
    }

    public PrefectureCode GetPrefectureCode()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetPrefectureCode", "IConfig");

        try
        {
            return (PrefectureCode)Get_("PrefectureCode", 0);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetPrefectureCode", "IConfig");
        }
    }

    public void SetPrefectureCode(PrefectureCode prefectureCode)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetPrefectureCode", "IConfig");

        try
        {
            // Same rule as SetSuspendMode: only defined prefecture codes are stored, as int, to
            // match GetPrefectureCode's int read.
            if (!Enum.IsDefined(typeof(PrefectureCode), prefectureCode))
            {
                throw new ArgumentOutOfRangeException("prefectureCode");
            }
            Set_("PrefectureCode", (int)prefectureCode);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetPrefectureCode", "IConfig");
        }
    }

    public uint GetZipCode()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetZipCode", "IConfig");

        try
        {
            // Returns 0 when unset, which is also a value SetZipCode accepts.
            return Get_("ZipCode", 0u);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetZipCode", "IConfig");
        }
    }

    public void SetZipCode(uint zipCode)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetZipCode", "IConfig");

        try
        {
            if (zipCode > ZIP_CODE_MAX)
            {
                throw new ArgumentOutOfRangeException("zipCode");
            }
            Set_("ZipCode", zipCode);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetZipCode", "IConfig");
        }
    }

    public bool GetDownloadPermission()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetDownloadPermission", "IConfig");

        try
        {
            // Reads only the flag written by the bool overload of SetDownloadPermission; false
            // when unset.
            return Get_("DownloadPermission", false);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetDownloadPermission", "IConfig");
        }
    }

    public void SetDownloadPermission(uint downloadReservationId)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetDownloadPermission", "IConfig");

        try
        {
            // This overload writes DownloadReservation, not DownloadPermission, so
            // GetDownloadPermission does not see the ID; only the bool overload changes what it
            // returns.
            Set_("DownloadReservation", downloadReservationId);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetDownloadPermission", "IConfig");
        }
    }

    public void SetDownloadPermission(bool permission)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetDownloadPermission", "IConfig");

        try
        {
            Set_("DownloadPermission", permission);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetDownloadPermission", "IConfig");
        }
    }

    public ProxyParameter GetProxyParameter()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetProxyParameter", "IConfig");

        try
        {
            // Get_ casts the stored object to ProxyParameter, so it must have been written as one,
            // as SetProxyParameter does.
            ProxyParameter stored = Get_<ProxyParameter>("Proxy", null);
            if (stored == null)
            {
                // With no stored proxy, this returns a new default ProxyParameter instead of null.
                return new ProxyParameter();
            }
            // A fresh copy is returned, so a caller that edits it does not share an instance with
            // the stored value.
            return new ProxyParameter
            {
                UseProxy = stored.UseProxy,
                Address = stored.Address,
                Port = stored.Port
            };
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetProxyParameter", "IConfig");
        }
    }

    public void SetProxyParameter(ProxyParameter parameter)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetProxyParameter", "IConfig");

        try
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            // An address is required only when the proxy is on; with UseProxy false an empty
            // address is stored as it is, and the port is not checked.
            if (parameter.UseProxy && string.IsNullOrEmpty(parameter.Address))
            {
                throw new ArgumentException("Address is empty.", "parameter");
            }
            // A new object is stored rather than the caller's instance, so later edits to the
            // argument do not reach the stored setting.
            ProxyParameter copy = new ProxyParameter
            {
                UseProxy = parameter.UseProxy,
                Address = parameter.Address,
                Port = parameter.Port
            };
            Set_("Proxy", copy);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetProxyParameter", "IConfig");
        }
    }

    public bool GetLna(BroadcastTypes broadcastTypes)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetLna", "IConfig");

        try
        {
            CheckBroadcastType_(broadcastTypes);
            // Setting names are built from the enum name, e.g. BS gives LnaBS, so each broadcast
            // type has its own switch.
            return Get_("Lna" + broadcastTypes, false);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetLna", "IConfig");
        }
    }

    public void SetLna(BroadcastTypes broadcastTypes, bool enable)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetLna", "IConfig");

        try
        {
            CheckBroadcastType_(broadcastTypes);
            // Stores a bool under the per-type name, matching the false default GetLna reads with.
            Set_("Lna" + broadcastTypes, enable);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetLna", "IConfig");
        }
    }

    public bool GetAttenuator(BroadcastTypes broadcastTypes)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetAttenuator", "IConfig");

        try
        {
            CheckBroadcastType_(broadcastTypes);
            // Same naming scheme as the LNA settings, e.g. CS gives AttenuatorCS.
            return Get_("Attenuator" + broadcastTypes, false);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetAttenuator", "IConfig");
        }
    }

    public void SetAttenuator(BroadcastTypes broadcastTypes, bool enable)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetAttenuator", "IConfig");

        try
        {
            CheckBroadcastType_(broadcastTypes);
            Set_("Attenuator" + broadcastTypes, enable);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetAttenuator", "IConfig");
        }
    }

    public LnbPower GetLnbPower()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetLnbPower", "IConfig");

        try
        {
            // Read as int to match SetLnbPower's (int) write; the result is cast without an
            // IsDefined check.
            return (LnbPower)Get_("LnbPower", 0);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetLnbPower", "IConfig");
        }
    }

    public void SetLnbPower(LnbPower lnbPower)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetLnbPower", "IConfig");

        try
        {
            if (!Enum.IsDefined(typeof(LnbPower), lnbPower))
            {
                throw new ArgumentOutOfRangeException("lnbPower");
            }
            // Stored as int so that the int default in GetLnbPower matches the stored type.
            Set_("LnbPower", (int)lnbPower);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetLnbPower", "IConfig");
        }
    }

    public bool GetFrequencyAutoTuningPermission()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetFrequencyAutoTuningPermission", "IConfig");

        try
        {
            // Defaults to false when unset; the setter stores a bool to match.
            return Get_("FrequencyAutoTuning", false);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetFrequencyAutoTuningPermission", "IConfig");
        }
    }

    public void SetFrequencyAutoTuningPermission(bool permission)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetFrequencyAutoTuningPermission", "IConfig");

        try
        {
            Set_("FrequencyAutoTuning", permission);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetFrequencyAutoTuningPermission", "IConfig");
        }
    }

    public void SetTranscodeParameter(uint index, XmlDocument xml)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetTranscodeParameter", "IConfig");

        try
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            // Each index has its own setting, e.g. index 3 is stored as Transcode3, holding the
            // document's outer XML text.
            Set_("Transcode" + index, xml.OuterXml);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetTranscodeParameter", "IConfig");
        }
    }

    public XmlDocument GetTranscodeParameter(uint index)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetTranscodeParameter", "IConfig");

        try
        {
            string stored = Get_<string>("Transcode" + index, null);
            // A missing entry, or one cleared to null by RemoveTranscodeParameter, reads as null
            // and is reported as an out-of-range index.
            if (stored == null)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            XmlDocument xml = new XmlDocument();
            // The stored text is parsed again on each call, so each caller gets its own
            // XmlDocument; unparseable text throws XmlException, which is logged and rethrown.
            xml.LoadXml(stored);
            return xml;
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetTranscodeParameter", "IConfig");
        }
    }

    public void RemoveTranscodeParameter(uint index)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::RemoveTranscodeParameter", "IConfig");

        try
        {
            // Removing an index that has no entry throws rather than doing nothing.
            if (Get_<string>("Transcode" + index, null) == null)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            // Whether the null is stored or the store then reports NotFound, Get_<string> returns
            // null for this name afterwards, so the getter and this method both treat the index as
            // empty.
            Set_("Transcode" + index, null);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::RemoveTranscodeParameter", "IConfig");
        }
    }

    public uint GetBitrateForH264Preview()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetBitrateForH264Preview", "IConfig");

        try
        {
            return Get_("H264PreviewBitrate", 0u);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetBitrateForH264Preview", "IConfig");
        }
    }

    public void SetBitrateForH264Preview(uint bitrate)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetBitrateForH264Preview", "IConfig");

        try
        {
            // Only 0 is refused and there is no upper bound; 0 is also what
            // GetBitrateForH264Preview returns when the setting is absent.
            if (bitrate == 0)
            {
                throw new ArgumentOutOfRangeException("bitrate");
            }
            Set_("H264PreviewBitrate", bitrate);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetBitrateForH264Preview", "IConfig");
        }
    }

    public bool GetExternalLna(BroadcastTypes broadcastTypes)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetExternalLna", "IConfig");

        try
        {
            CheckBroadcastType_(broadcastTypes);
            // External LNA switches are per broadcast type, e.g. TR gives ExternalLnaTR, and are
            // independent of the LnaTR setting.
            return Get_("ExternalLna" + broadcastTypes, false);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetExternalLna", "IConfig");
        }
    }

    public void SetExternalLna(BroadcastTypes broadcastTypes, bool enable)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetExternalLna", "IConfig");

        try
        {
            CheckBroadcastType_(broadcastTypes);
            Set_("ExternalLna" + broadcastTypes, enable);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetExternalLna", "IConfig");
        }
    }

    public bool GetProgramScanEnableResumeSuspend()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetProgramScanEnableResumeSuspend", "IConfig");

        try
        {
            return Get_("ProgramScanResumeSuspend", false);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetProgramScanEnableResumeSuspend", "IConfig");
        }
    }

    public void SetProgramScanEnableResumeSuspend(bool enable)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetProgramScanEnableResumeSuspend", "IConfig");

        try
        {
            Set_("ProgramScanResumeSuspend", enable);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetProgramScanEnableResumeSuspend", "IConfig");
        }
    }

    public ICommandParameter GetICommandParameter()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetICommandParameter", "IConfig");

        try
        {
            // The cast to the private CommandParameter type works because SetICommandParameter
            // stores an instance of that type.
            CommandParameter stored = Get_<CommandParameter>("CommandParameter", null);
            if (stored == null)
            {
                // With nothing stored, callers get AccessMode null and Interval 0.
                return new CommandParameter();
            }
            // A new object each time, but AccessMode is the same reference as the stored one, so
            // only the holder of the two values is new.
            return new CommandParameter
            {
                AccessMode = stored.AccessMode,
                Interval = stored.Interval
            };
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetICommandParameter", "IConfig");
        }
    }

    public void SetICommandParameter(ICommandParameter parameter)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetICommandParameter", "IConfig");

        try
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            // Copying into the private class lets any ICommandParameter implementation be passed
            // in while the cast to CommandParameter in GetICommandParameter still holds.
            CommandParameter copy = new CommandParameter
            {
                AccessMode = parameter.AccessMode,
                Interval = parameter.Interval
            };
            Set_("CommandParameter", copy);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetICommandParameter", "IConfig");
        }
    }

    public ICommandRecordingQualityParameter GetICommandRecordingQualityParameter()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::GetICommandRecordingQualityParameter", "IConfig");

        try
        {
            // Only the bitrate is kept, under CommandBitrate, and an unset value gives a parameter
            // with Bitrate 0.
            return new CommandRecordingQualityParameter
            {
                Bitrate = Get_("CommandBitrate", 0u)
            };
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::GetICommandRecordingQualityParameter", "IConfig");
        }
    }

    public void SetICommandRecordingQualityParameter(ICommandRecordingQualityParameter parameter)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::ConfigControl::SetICommandRecordingQualityParameter", "IConfig");

        try
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            // Bitrate is stored without a range check, as uint to match the getter's 0u default.
            Set_("CommandBitrate", parameter.Bitrate);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IConfig");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::ConfigControl::SetICommandRecordingQualityParameter", "IConfig");
        }
    }

    /// <summary>
    /// Concrete type stored under the CommandParameter setting and handed out by
    /// GetICommandParameter.
    /// </summary>
    private sealed class CommandParameter : ICommandParameter
    {
        public ICommandAccessMode AccessMode { get; set; }
        public uint Interval { get; set; }
    }

    /// <summary>
    /// Returned by GetICommandRecordingQualityParameter; only its Bitrate is persisted.
    /// </summary>
    private sealed class CommandRecordingQualityParameter : ICommandRecordingQualityParameter
    {
        public uint Bitrate { get; set; }
    }
}
