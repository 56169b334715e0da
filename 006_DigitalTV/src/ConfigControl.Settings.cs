using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DigitalTvTuner;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

// 設定情報の取得・変更（ネイティブ設定ストア経由）
internal sealed partial class ConfigControl
{
    private const uint ZIP_CODE_MAX = 9999999;
    private const uint PARENTAL_LEVEL_MAX = 20;

    public unsafe ConfigControl(ArthurControl* arthurControl)
        : base(arthurControl)
    {
        has_Change_ChannelScanInfo_ = new Dictionary<BroadcastTypes, bool>();
        has_New_ChannelScanInfo_ = new Dictionary<BroadcastTypes, bool>();
        dicEit_Update_Supported_ = new Dictionary<BroadcastTypes, bool>();
    }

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
            if (dispose_Complete_ || SdkRoot_ == null)
            {
                Logger.PutLog("LOG Ixtevik::DigitalTV::ConfigControl this object is already disposed.", "IConfig");
                throw new InvalidOperationException("Error occurred while internal method.");
            }
            return SdkRoot_->Session;
        }
    }

    private T Get_<T>(string name, T defaultValue)
    {
        object value;
        int result = TunerLibrary.GetSetting(Session_, name, out value);
        if (result == TunerLibrary.NotFound) return defaultValue;
        Module1.Check(result, "Ixtevik::DigitalTV::ConfigControl::Get" + name, "IConfig");
        return (T)value;
    }

    private void Set_(string name, object value)
    {
        Module1.Check(TunerLibrary.SetSetting(Session_, name, value), "Ixtevik::DigitalTV::ConfigControl::Set" + name, "IConfig");
        isChanged_ = true;
    }

    private static void CheckBroadcastType_(BroadcastTypes broadcastTypes)
    {
        if (broadcastTypes != BroadcastTypes.TR && broadcastTypes != BroadcastTypes.BS && broadcastTypes != BroadcastTypes.CS && broadcastTypes != BroadcastTypes.OneSegment)
        {
            throw new ArgumentOutOfRangeException("broadcastTypes");
        }
    }

    private static PartitionInfo ToPartitionInfo_(TunerPartition partition)
    {
        return new PartitionInfo { PartitionId = partition.Id, DriveLetter = partition.Drive, PartitionType = (PartitionType)partition.Type, TotalSize = partition.Size, FreeSize = partition.Free };
    }

    private TunerPartition[] Partitions_()
    {
        TunerPartition[] partitions;
        Module1.Check(TunerLibrary.GetPartitions(Session_, out partitions), "Ixtevik::DigitalTV::ConfigControl::GetPartitions", "IConfig");
        return partitions;
    }

    public AreaCode GetAreaCode() { return (AreaCode)Get_("AreaCode", 0); }

    public Dictionary<uint, PartitionInfo> GetRecordPartitionList()
    {
        return Partitions_().Where(p => p.Registered).ToDictionary(p => p.Id, ToPartitionInfo_);
    }

    public PartitionInfo[] SearchPartition()
    {
        return Partitions_().Where(p => !p.Registered).Select(ToPartitionInfo_).ToArray();
    }

    public void RegisterPartition(char driveLetter)
    {
        TunerPartition partition = Partitions_().FirstOrDefault(p => char.ToUpperInvariant(p.Drive) == char.ToUpperInvariant(driveLetter));
        if (partition == null) throw new ArgumentOutOfRangeException("driveLetter");
        if (partition.Registered) throw new InvalidOperationException("Already registered.");
        Module1.Check(TunerLibrary.SetPartitionRegistered(Session_, partition.Id, true), "Ixtevik::DigitalTV::ConfigControl::RegisterPartition", "IConfig");
    }

    public void RemovePartition(uint partitionId)
    {
        uint primary, secondary;
        GetSelectedRecordPartitionId(out primary, out secondary);
        if (partitionId == primary) throw new InvalidOperationException("Partition is selected.");
        Module1.Check(TunerLibrary.SetPartitionRegistered(Session_, partitionId, false), "Ixtevik::DigitalTV::ConfigControl::RemovePartition", "IConfig");
        if (partitionId == secondary) Set_("SecondaryPartition", 0u);
    }

    public void GetSelectedRecordPartitionId(out uint primaryId, out uint secondaryId)
    {
        primaryId = Get_("PrimaryPartition", 0u);
        secondaryId = Get_("SecondaryPartition", 0u);
    }

    public void SelectRecordPartition(PartitionPriority priority, uint partitionId)
    {
        if (priority != PartitionPriority.Primary && priority != PartitionPriority.Secondary) throw new ArgumentOutOfRangeException("priority");
        if (!GetRecordPartitionList().ContainsKey(partitionId)) throw new ArgumentOutOfRangeException("partitionId");
        Set_(priority == PartitionPriority.Primary ? "PrimaryPartition" : "SecondaryPartition", partitionId);
    }

    public bool HavePassword() { return Get_<object>("Password", null) != null; }

    public bool IsCorrectPassword(uint password)
    {
        object current = Get_<object>("Password", null);
        return current == null || (uint)current == password;
    }

    public void SetNewPassword(uint oldPassword, uint newPassword)
    {
        if (!IsCorrectPassword(oldPassword)) throw new UnauthorizedAccessException("Password is incorrect.");
        Set_("Password", newPassword);
    }

    public void SetParentalLevel(uint parentalLevel, uint password)
    {
        if (parentalLevel > PARENTAL_LEVEL_MAX) throw new ArgumentOutOfRangeException("parentalLevel");
        if (!IsCorrectPassword(password)) throw new UnauthorizedAccessException("Password is incorrect.");
        Set_("ParentalLevel", parentalLevel);
    }

    public uint GetParentalLevel() { return Get_("ParentalLevel", 0u); }

    public SuspendMode GetSuspendMode() { return (SuspendMode)Get_("SuspendMode", 0); }

    public void SetSuspendMode(SuspendMode suspendMode)
    {
        if (!Enum.IsDefined(typeof(SuspendMode), suspendMode)) throw new ArgumentOutOfRangeException("suspendMode");
        Set_("SuspendMode", (int)suspendMode);
    }

    public PrefectureCode GetPrefectureCode() { return (PrefectureCode)Get_("PrefectureCode", 0); }

    public void SetPrefectureCode(PrefectureCode prefectureCode)
    {
        if (!Enum.IsDefined(typeof(PrefectureCode), prefectureCode)) throw new ArgumentOutOfRangeException("prefectureCode");
        Set_("PrefectureCode", (int)prefectureCode);
    }

    public uint GetZipCode() { return Get_("ZipCode", 0u); }

    public void SetZipCode(uint zipCode)
    {
        if (zipCode > ZIP_CODE_MAX) throw new ArgumentOutOfRangeException("zipCode");
        Set_("ZipCode", zipCode);
    }

    public bool GetDownloadPermission() { return Get_("DownloadPermission", false); }

    public void SetDownloadPermission(uint downloadReservationId) { Set_("DownloadReservation", downloadReservationId); }

    public void SetDownloadPermission(bool permission) { Set_("DownloadPermission", permission); }

    public ProxyParameter GetProxyParameter()
    {
        ProxyParameter stored = Get_<ProxyParameter>("Proxy", null);
        return stored == null ? new ProxyParameter() : new ProxyParameter { UseProxy = stored.UseProxy, Address = stored.Address, Port = stored.Port };
    }

    public void SetProxyParameter(ProxyParameter parameter)
    {
        if (parameter == null) throw new ArgumentNullException("parameter");
        if (parameter.UseProxy && string.IsNullOrEmpty(parameter.Address)) throw new ArgumentException("Address is empty.", "parameter");
        Set_("Proxy", new ProxyParameter { UseProxy = parameter.UseProxy, Address = parameter.Address, Port = parameter.Port });
    }

    public bool GetLna(BroadcastTypes broadcastTypes) { CheckBroadcastType_(broadcastTypes); return Get_("Lna" + broadcastTypes, false); }

    public void SetLna(BroadcastTypes broadcastTypes, bool enable) { CheckBroadcastType_(broadcastTypes); Set_("Lna" + broadcastTypes, enable); }

    public bool GetAttenuator(BroadcastTypes broadcastTypes) { CheckBroadcastType_(broadcastTypes); return Get_("Attenuator" + broadcastTypes, false); }

    public void SetAttenuator(BroadcastTypes broadcastTypes, bool enable) { CheckBroadcastType_(broadcastTypes); Set_("Attenuator" + broadcastTypes, enable); }

    public LnbPower GetLnbPower() { return (LnbPower)Get_("LnbPower", 0); }

    public void SetLnbPower(LnbPower lnbPower)
    {
        if (!Enum.IsDefined(typeof(LnbPower), lnbPower)) throw new ArgumentOutOfRangeException("lnbPower");
        Set_("LnbPower", (int)lnbPower);
    }

    public bool GetFrequencyAutoTuningPermission() { return Get_("FrequencyAutoTuning", false); }

    public void SetFrequencyAutoTuningPermission(bool permission) { Set_("FrequencyAutoTuning", permission); }

    public void SetTranscodeParameter(uint index, XmlDocument xml)
    {
        if (xml == null) throw new ArgumentNullException("xml");
        Set_("Transcode" + index, xml.OuterXml);
    }

    public XmlDocument GetTranscodeParameter(uint index)
    {
        string stored = Get_<string>("Transcode" + index, null);
        if (stored == null) throw new ArgumentOutOfRangeException("index");
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(stored);
        return xml;
    }

    public void RemoveTranscodeParameter(uint index)
    {
        if (Get_<string>("Transcode" + index, null) == null) throw new ArgumentOutOfRangeException("index");
        Set_("Transcode" + index, null);
    }

    public uint GetBitrateForH264Preview() { return Get_("H264PreviewBitrate", 0u); }

    public void SetBitrateForH264Preview(uint bitrate)
    {
        if (bitrate == 0) throw new ArgumentOutOfRangeException("bitrate");
        Set_("H264PreviewBitrate", bitrate);
    }

    public bool GetExternalLna(BroadcastTypes broadcastTypes) { CheckBroadcastType_(broadcastTypes); return Get_("ExternalLna" + broadcastTypes, false); }

    public void SetExternalLna(BroadcastTypes broadcastTypes, bool enable) { CheckBroadcastType_(broadcastTypes); Set_("ExternalLna" + broadcastTypes, enable); }

    public bool GetProgramScanEnableResumeSuspend() { return Get_("ProgramScanResumeSuspend", false); }

    public void SetProgramScanEnableResumeSuspend(bool enable) { Set_("ProgramScanResumeSuspend", enable); }

    public ICommandParameter GetICommandParameter()
    {
        CommandParameter stored = Get_<CommandParameter>("CommandParameter", null);
        return stored == null ? new CommandParameter() : new CommandParameter { AccessMode = stored.AccessMode, Interval = stored.Interval };
    }

    public void SetICommandParameter(ICommandParameter parameter)
    {
        if (parameter == null) throw new ArgumentNullException("parameter");
        Set_("CommandParameter", new CommandParameter { AccessMode = parameter.AccessMode, Interval = parameter.Interval });
    }

    public ICommandRecordingQualityParameter GetICommandRecordingQualityParameter()
    {
        return new CommandRecordingQualityParameter { Bitrate = Get_("CommandBitrate", 0u) };
    }

    public void SetICommandRecordingQualityParameter(ICommandRecordingQualityParameter parameter)
    {
        if (parameter == null) throw new ArgumentNullException("parameter");
        Set_("CommandBitrate", parameter.Bitrate);
    }

    private sealed class CommandParameter : ICommandParameter
    {
        public ICommandAccessMode AccessMode { get; set; }
        public uint Interval { get; set; }
    }

    private sealed class CommandRecordingQualityParameter : ICommandRecordingQualityParameter
    {
        public uint Bitrate { get; set; }
    }
}
