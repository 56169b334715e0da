/*
 * The native-call halves of the controls: argument checks, the call into the tuner library
 * (DigitalTvTuner.TunerLibrary) with the session held in ArthurControl, and the conversion of its
 * records to the public types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using DigitalTvTuner;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

internal struct NativeBuffer
{
}

internal static class NativeConvert
{
    public static unsafe int Session(ArthurControl* control, bool disposed, string method, string category)
    {
        if (disposed || control == null)
        {
            Logger.PutLog("LOG " + method + " this object is already disposed.", category);
            throw new InvalidOperationException("Error occurred while internal method.");
        }
        return control->Session;
    }

    public static ChannelInfo ToChannelInfo(TunerService s)
    {
        return new ChannelInfo { ChannelServiceId = s.Key, BroadcastTypes = (BroadcastTypes)s.BroadcastType, NetworkId = s.NetworkId, TransportStreamId = s.TsId, ServiceId = s.ServiceId, ServiceName = s.Name, ServiceType = (ServiceType)s.ServiceType, RemoteControlNumber = s.Number, DigitalNumber = s.Number, PhysicalChannel = s.PhysicalChannel };
    }

    public static ProgramInfo ToProgramInfo(TunerProgram p, TunerService s)
    {
        return new ProgramInfo { ProgramId = p.Id, BroadcastTypes = (BroadcastTypes)s.BroadcastType, ServiceId = s.ServiceId, EventId = p.EventId, StartTime = p.Start, Duration = p.Duration, EventName = p.Name, EventDescription = p.Description, EventContent = new EventContent { Genre = p.Genre } };
    }

    public static ReservationInfo ToReservationInfo(TunerReservation r)
    {
        return new ReservationInfo { ReservationId = r.Id, ChannelServiceId = r.ServiceKey, EventId = r.EventId, StartTime = r.Start, Duration = r.Duration, ReservationType = (ReservationType)r.Type, Priority = (ReservationPriority)r.Priority, Title = r.Title };
    }
}

internal sealed class SystemControl : BaseControl, ISystemControl
{
    public unsafe SystemControl(ArthurControl* arthurControl)
        : base(arthurControl)
    {
    }

    private unsafe void SetPower_(bool suspend, string method)
    {
        int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, method, "ISystemControl");
        int result = TunerLibrary.SetPowerState(session, suspend);
        if (result == TunerLibrary.Busy) throw new InvalidOperationException(suspend ? "Already suspended." : "Not suspended.");
        Module1.Check(result, method, "ISystemControl");
    }

    public void Suspend() { SetPower_(true, "Ixtevik::DigitalTV::SystemControl::Suspend"); }

    public void Resume() { SetPower_(false, "Ixtevik::DigitalTV::SystemControl::Resume"); }
}

internal sealed partial class CommandControl
{
    public unsafe CommandControl(ArthurControl* arthurControl)
        : base(arthurControl)
    {
    }

    private void ReleaseResources()
    {
        isExecuting = false;
    }

    public unsafe uint Synchronize()
    {
        int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::CommandControl::Synchronize", "ICommandControl");
        if (isExecuting) throw new InvalidOperationException("Already executing.");
        isExecuting = true;
        try
        {
            uint count;
            int result = TunerLibrary.SyncCommandServer(session, out count);
            if (result == TunerLibrary.Busy) throw new InvalidOperationException("Device is suspended.");
            Module1.Check(result, "Ixtevik::DigitalTV::CommandControl::Synchronize", "ICommandControl");
            return count;
        }
        finally
        {
            isExecuting = false;
        }
    }
}

internal sealed partial class MailControl
{
    private void ReleaseResources()
    {
        mailList = null;
    }

    public unsafe Dictionary<uint, MailInfo> GetMailList()
    {
        int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::MailControl::GetMailList", "IMailControl");
        TunerMail[] mails;
        Module1.Check(TunerLibrary.GetMails(session, out mails), "Ixtevik::DigitalTV::MailControl::GetMailList", "IMailControl");
        mailList = mails.Take(MaxMailCount).ToDictionary(m => m.Id, m => new MailInfo { MailId = m.Id, ReceivedTime = m.Received, Subject = m.Subject, Body = m.Body });
        return new Dictionary<uint, MailInfo>(mailList);
    }

    public unsafe void DeleteMail(uint mailId)
    {
        int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::MailControl::DeleteMail", "IMailControl");
        Module1.Check(TunerLibrary.DeleteMail(session, mailId), "Ixtevik::DigitalTV::MailControl::DeleteMail", "IMailControl");
        if (mailList != null) mailList.Remove(mailId);
    }
}

internal sealed partial class ProgramControl
{
    bool disposed;

    public unsafe ProgramControl(ArthurControl* arthurControl)
        : base(arthurControl)
    {
    }

    private void ReleaseResources()
    {
        disposed = true;
        ClearServiceList(BroadcastTypes.TR | BroadcastTypes.BS | BroadcastTypes.CS | BroadcastTypes.OneSegment);
    }

    private unsafe int Session_ { get { return NativeConvert.Session(SdkRoot_, disposed || dispose_Complete_, "Ixtevik::DigitalTV::ProgramControl", "IProgramControl"); } }

    // 放送波ごとのService Listを（キャッシュから）取り出して条件に合うものを追加する
    private void CollectServiceList(BroadcastTypes broadcastType, UInt16 serviceId, Dictionary<UInt32, ChannelInfo> serviceList, ListScope listScope)
    {
        TunerService[] services;
        Module1.Check(TunerLibrary.GetServices(Session_, (int)broadcastType, out services), "Ixtevik::DigitalTV::ProgramControl::CollectServiceList", "ProgramControl");
        initialized = true;
        Dictionary<UInt32, ChannelInfo> cache = services.ToDictionary(s => s.Key, NativeConvert.ToChannelInfo);
        switch (broadcastType)
        {
            case BroadcastTypes.TR: terrestrialServices = cache; break;
            case BroadcastTypes.BS: bsServices = cache; break;
            case BroadcastTypes.CS: csServices = cache; break;
            default: oneSegmentServices = cache; break;
        }
        foreach (TunerService s in services)
        {
            if (serviceId != 65535 && s.ServiceId != serviceId) continue;
            if ((listScope == ListScope.Active && !s.Active) || (listScope == ListScope.Inactive && s.Active)) continue;
            serviceList[s.Key] = cache[s.Key];
        }
    }

    public ProgramInfo GetProgramInfo(UInt32 channelServiceId, SearchDirection direction)
    {
        Logger.Write("ENTER " + "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
        try
        {
            if (direction != SearchDirection.Current && direction != SearchDirection.Next && direction != SearchDirection.Previous)
            {
                throw new ArgumentOutOfRangeException("direction");
            }
            int session = Session_;
            TunerProgram[] programs;
            int result = TunerLibrary.GetPrograms(session, channelServiceId, out programs);
            if (result == TunerLibrary.NotFound) throw new ArgumentOutOfRangeException("channelServiceId");
            Module1.Check(result, "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
            DateTime now = DateTime.Now;
            int current = Array.FindIndex(programs, p => p.Start <= now && now < p.Start + p.Duration);
            int index = current < 0 ? -1 : current + (direction == SearchDirection.Next ? 1 : direction == SearchDirection.Previous ? -1 : 0);
            if (index < 0 || index >= programs.Length) throw new InvalidOperationException("No Program Info");
            TunerService[] services;
            TunerService service = null;
            foreach (BroadcastTypes type in new[] { BroadcastTypes.TR, BroadcastTypes.BS, BroadcastTypes.CS, BroadcastTypes.OneSegment })
            {
                Module1.Check(TunerLibrary.GetServices(session, (int)type, out services), "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
                service = service ?? services.FirstOrDefault(s => s.Key == channelServiceId);
            }
            return NativeConvert.ToProgramInfo(programs[index], service);
        }
        catch (Exception ex)
        {
            Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IProgramControl");
            throw;
        }
        finally
        {
            Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
        }
    }
}

internal sealed partial class ReservationControl
{
    public unsafe ReservationControl(ArthurControl* arthurControl)
        : base(arthurControl)
    {
        isInitialized = true;
    }

    private void ReleaseResources()
    {
        isInitialized = false;
    }

    private unsafe int Session_ { get { return NativeConvert.Session(SdkRoot_, !isInitialized || dispose_Complete_, "Ixtevik::DigitalTV::ReservationControl", "IReservationControl"); } }

    public Dictionary<UInt32, ReservationInfo> GetReservationList()
    {
        TunerReservation[] reservations;
        Module1.Check(TunerLibrary.GetReservations(Session_, out reservations), "Ixtevik::DigitalTV::ReservationControl::GetReservationList", "IReservationControl");
        return reservations.ToDictionary(r => r.Id, NativeConvert.ToReservationInfo);
    }

    private static void CheckReservation_(ReservationInfo reservation)
    {
        if (reservation == null) throw new ArgumentNullException("reservation");
        if (reservation.Duration <= TimeSpan.Zero) throw new ArgumentOutOfRangeException("reservation", "Duration must be positive.");
        if (!Enum.IsDefined(typeof(ReservationType), reservation.ReservationType)) throw new ArgumentOutOfRangeException("reservation", "ReservationType");
    }

    private UInt32[] GetDuplicatedReservation(ReservationInfo reservation, bool sameTypeOnly)
    {
        CheckReservation_(reservation);
        DateTime end = reservation.StartTime + reservation.Duration;
        return GetReservationList().Values
            .Where(r => r.ReservationId != reservation.ReservationId && r.StartTime < end && reservation.StartTime < r.StartTime + r.Duration)
            .Where(r => !sameTypeOnly || r.ReservationType == reservation.ReservationType)
            .Select(r => r.ReservationId).ToArray();
    }

    private UInt32[] GetDuplicatedReservation(UInt32 reservationId, bool sameTypeOnly)
    {
        ReservationInfo reservation;
        if (!GetReservationList().TryGetValue(reservationId, out reservation)) throw new ArgumentOutOfRangeException("reservationId");
        return GetDuplicatedReservation(reservation, sameTypeOnly);
    }

    public UInt32 SetReservation(ReservationInfo reservation, bool allowDuplicate)
    {
        CheckReservation_(reservation);
        if (isUpdating) throw new InvalidOperationException("Reservation is updating.");
        if (!allowDuplicate && GetDuplicatedReservation(reservation, true).Length > 0) throw new InvalidOperationException("Reservation is duplicated.");
        isUpdating = true;
        try
        {
            uint id;
            int result = TunerLibrary.AddReservation(Session_, new TunerReservation { ServiceKey = reservation.ChannelServiceId, EventId = reservation.EventId, Start = reservation.StartTime, Duration = reservation.Duration, Type = (int)reservation.ReservationType, Priority = (int)reservation.Priority, Title = reservation.Title }, out id);
            if (result == TunerLibrary.NotFound) throw new ArgumentOutOfRangeException("reservation", "ChannelServiceId");
            Module1.Check(result, "Ixtevik::DigitalTV::ReservationControl::SetReservation", "IReservationControl");
            return id;
        }
        finally
        {
            isUpdating = false;
        }
    }

    public void DeleteReservation(UInt32 reservationId)
    {
        int result = TunerLibrary.DeleteReservation(Session_, reservationId);
        if (result == TunerLibrary.NotFound) throw new ArgumentOutOfRangeException("reservationId");
        Module1.Check(result, "Ixtevik::DigitalTV::ReservationControl::DeleteReservation", "IReservationControl");
    }
}

internal partial class ContentControl
{
    Dictionary<UInt32, ContentInfo> contents;

    public unsafe ContentControl(ArthurControl* arthurControl)
        : base(arthurControl)
    {
    }

    private void ReleaseResources()
    {
        contents = null;
    }

    private unsafe int Session_ { get { return NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::ContentControl", "IContentControl"); } }

    // ネイティブのコンテンツ一覧を読み込んで変換する
    private void ProcessContentInfo()
    {
        TunerContent[] items;
        Module1.Check(TunerLibrary.GetContents(Session_, out items), "Ixtevik::DigitalTV::ContentControl::ProcessContentInfo", "ContentControl");
        TunerService[] services = new[] { 1, 2, 4, 16 }.SelectMany(t => { TunerService[] s; TunerLibrary.GetServices(Session_, t, out s); return s ?? new TunerService[0]; }).ToArray();
        contents = items.ToDictionary(c => c.Id, c =>
        {
            TunerService s = services.FirstOrDefault(x => x.Key == c.ServiceKey);
            return new ContentInfo { ContentId = c.Id, Title = c.Title, StartTime = c.Start, Duration = c.Duration, ThumbnailFileName = c.Thumbnail, BroadcastTypes = s == null ? BroadcastTypes.None : (BroadcastTypes)s.BroadcastType, ServiceId = s == null ? (ushort)0 : s.ServiceId, ServiceName = s == null ? null : s.Name, RecordParameter = new RecordParameter { PartitionId1 = c.PartitionId } };
        });
    }

    private Dictionary<UInt32, ContentInfo> GetContentList(Collection<SearchItem> searchItems, Collection<SortItem> sortItems, bool reload)
    {
        if (searchItems != null)
        {
            foreach (SearchItem item in searchItems)
            {
                if (item == null || !SearchConditionValidator.IsConditionApplicable(SearchScope.c, item.Condition, item.Key)) throw new ArgumentException("Invalid search condition.", "searchItems");
            }
        }
        if (reload || contents == null) ProcessContentInfo();
        return new Dictionary<UInt32, ContentInfo>(contents);
    }

    private string GetThumbnailDirectory(UInt32 partitionId)
    {
        TunerPartition[] partitions;
        Module1.Check(TunerLibrary.GetPartitions(Session_, out partitions), "Ixtevik::DigitalTV::ContentControl::GetThumbnailDirectory", "ContentControl");
        TunerPartition partition = partitions.FirstOrDefault(p => p.Id == partitionId);
        return partition == null ? null : partition.Drive + ":\\Thumbnail\\";
    }

    public ContentInfo GetContentInfo(UInt32 contentId)
    {
        ProcessContentInfo();
        ContentInfo content;
        if (!contents.TryGetValue(contentId, out content)) throw new ArgumentOutOfRangeException("contentId");
        return content;
    }

    public string GetThumbnailFilePath(UInt32 contentId)
    {
        return GetThumbnailFilePathCore(contentId);
    }
}

internal partial class DeviceControl
{
    public unsafe DeviceControl(ArthurControl* arthurControl, bool isSlave, bool enableOutputCapabilityDetection)
        : base(arthurControl)
    {
        Init_();
        is_Slave_ = isSlave;
        enableOutputCapabilityDetection_ = enableOutputCapabilityDetection;
    }

    private void Dispose_()
    {
        lock (lock_DeviceList_)
        {
            foreach (PageCacheTunerPlayer player in tunerList_.Values) player.Dispose();
            tunerList_.Clear();
        }
    }

    private unsafe int Session_ { get { return NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::DeviceControl", "IDeviceControl"); } }

    // デバイス一覧をネイティブから読み直す
    private unsafe void ReloadDevice_(bool keepExisting)
    {
        TunerDevice[] devices;
        Module1.Check(TunerLibrary.EnumDevices(Session_, out devices), "Ixtevik::DigitalTV::DeviceControl::ReloadDevice", "DeviceControl");
        lock (lock_DeviceList_)
        {
            foreach (TunerDevice device in devices)
            {
                if (tunerList_.ContainsKey(device.Id)) continue;
                if (tunerList_.Count >= MAX_TUNER_COUNT) break;
                PageCacheTunerPlayer player = new PageCacheTunerPlayer(SdkRoot_);
                ((DeviceEntry)player)._Deleted = new DeviceHandle { NativeId = device.Id };
                player.UpdateDeviceInfo();
                tunerList_.Add(device.Id, player);
                mapItemIDToNativeID_[device.Id] = device.Id;
            }
        }
    }

    internal void OnProgramScanEnd_(uint deviceId)
    {
        lock (lock_DeviceList_)
        {
            PageCacheTunerPlayer player;
            if (tunerList_ != null && tunerList_.TryGetValue(deviceId, out player)) player.SignalScanComplete();
        }
    }

    public IChannelControl GetIChannelControl(uint deviceId)
    {
        PageCacheTunerPlayer player = GetTunerPlayer_(deviceId);
        if (player._Deleted == null) player._Deleted = player.CreateSession_();
        return player._Deleted;
    }

    public IProgramScanControl GetIProgramScanControl(uint deviceId)
    {
        if (is_Slave_) throw new InvalidOperationException("Not supported by slave mode.");
        return GetTunerPlayer_(deviceId);
    }

    public ICasControl GetICasControl(uint deviceId)
    {
        return GetTunerPlayer_(deviceId);
    }
}

partial class PageCacheTunerPlayer
{
    private unsafe int Session_ { get { return NativeConvert.Session(Control_, cfb, "Ixtevik::DigitalTV::TunerPlayer", "TunerPlayer"); } }

    private uint NativeId_ { get { return ((DeviceEntry)this)._Deleted.NativeId; } }

    internal unsafe PlaybackSession CreateSession_()
    {
        return new PlaybackSession(Control_, NativeId_);
    }

    internal void UpdateDeviceInfo()
    {
        TunerDevice device;
        Module1.Check(TunerLibrary.GetDevice(Session_, NativeId_, out device), "Ixtevik::DigitalTV::TunerPlayer::UpdateDeviceInfo", "TunerPlayer");
        DeviceHandle handle = ((DeviceEntry)this)._Deleted;
        handle.Name = device.Name;
        handle.Type = (DeviceType)device.Type;
        handle.Capability = (CaptureDeviceCapability)device.Capability;
        handle.DriveLetter = device.Drive;
    }

    // スキャンコマンドをネイティブへ送る
    private void a(ScanCommand command)
    {
        int result = command == ScanCommand.Running ? TunerLibrary.StartProgramScan(Session_, NativeId_) : TunerLibrary.AbortProgramScan(Session_, NativeId_);
        if (result == TunerLibrary.Busy) throw new InvalidOperationException("Already Scanning");
        if (result == TunerLibrary.NotFound && command == ScanCommand.Stopped) throw new InvalidOperationException("Not Scanning");
        Module1.Check(result, "Ixtevik::DigitalTV::TunerPlayer::ScanCommand", "IProgramScanControl");
    }

    private void b()
    {
        _Deleted = null;
        if (scanCompleteEvent != null) scanCompleteEvent.Close();
        scanCompleteEvent = null;
    }

    public virtual void StartProgramScan()
    {
        if (cfb) throw new InvalidOperationException("Error occurred while internal method.");
        if (isScanning) throw new InvalidOperationException("Already Scanning");
        if (scanCompleteEvent == null) scanCompleteEvent = new AutoResetEvent(false);
        a(ScanCommand.Running);
        isScanning = true;
    }

    public CasInfo GetCasInfo()
    {
        TunerDevice device;
        Module1.Check(TunerLibrary.GetDevice(Session_, NativeId_, out device), "Ixtevik::DigitalTV::TunerPlayer::GetCasInfo", "ICasControl");
        return new CasInfo { CasId = new CasId { Value = device.CasId } };
    }

    public virtual DriveStatus SelectDrive(MediumFormatType formatType, uint driveNumber, bool force)
    {
        throw new InvalidOperationException("Not supported");
    }
}

internal partial class PlaybackSession
{
    private uint deviceId_;

    public unsafe PlaybackSession(ArthurControl* control, uint deviceId)
        : base(control)
    {
        deviceId_ = deviceId;
        channelLock = new object();
        suspendLock = new object();
    }

    // 信号レベル取得
    private unsafe SignalParameter h()
    {
        ushort level, quality;
        Module1.Check(TunerLibrary.GetSignal(NativeConvert.Session(Control_, cfb, "Ixtevik::DigitalTV::ChannelControl::GetSignalParameter", "IChannelControl"), deviceId_, out level, out quality), "Ixtevik::DigitalTV::ChannelControl::GetSignalParameter", "IChannelControl");
        return new SignalParameter { Level = level, Quality = quality };
    }

    // 信号レベル監視（1回分）
    private void d()
    {
        SignalParameter signal = h();
        levelSampleCount++;
        levelSampleTotal += signal.Level;
        levelCheckMode = signal.Level < signalThreshold ? LevelCheckMode.b : LevelCheckMode.a;
    }

    private void b()
    {
        if (levelStopEvent != null) levelStopEvent.Set();
        currentChannel = null;
    }
}

internal partial class ContentPlayer
{
    private void c()
    {
        Contents = null;
        IsLoaded = false;
    }

    public CasInfo GetCasInfo()
    {
        throw new InvalidOperationException("Not supported");
    }
}

internal partial class DiscWriter
{
    internal override void Release(bool flag)
    {
        selectedDrive = 0;
    }

    public virtual DriveStatus SelectDrive(MediumFormatType formatType, uint driveNumber, bool force)
    {
        if (IsDisposed) throw new InvalidOperationException("Error occurred while internal method.");
        if (formatType == MediumFormatType.Unknown) throw new ArgumentOutOfRangeException("formatType");
        if (driveNumber > MaxDriveCode) throw new ArgumentOutOfRangeException("driveNumber");
        if (selectedDrive != 0 && selectedDrive != driveNumber && !force) throw new InvalidOperationException("Drive is already selected.");
        selectedDrive = driveNumber;
        return DriveStatus.NoDisc;
    }
}

internal abstract partial class ControlBase
{
    private void a()
    {
        Release(true);
    }
}

internal sealed unsafe partial class NativeEventArgs
{
    public NativeEventArgs(UInt32 parameter, NativeEventHandle* handle)
        : this(parameter)
    {
        p_param = handle;
    }

    public UInt32 EventCode { get { return p_param == null ? 0u : p_param->Code; } }

    private void a()
    {
        if (p_param != null)
        {
            Module1.b((void*)p_param);
            p_param = null;
        }
    }
}

internal partial class OutputControl
{
    public unsafe OutputControl(ArthurControl* control)
        : base(control)
    {
        EmbeddedBitmaps = new Dictionary<uint, BitmapParameter>();
    }

    public ChannelInfo GetChannelInfo()
    {
        if (IsDisposed) throw new InvalidOperationException("Error occurred while internal method.");
        if (CurrentChannel == null) throw new InvalidOperationException("No Channel");
        return CurrentChannel;
    }

    private bool IsUnderExclusiveModeTransition()
    {
        return IsTransitioning;
    }

    private bool RedrawEmbeddedBitmap()
    {
        return HasOutput || EmbeddedBitmaps != null;
    }

    private void DisposeManaged()
    {
        if (EmbeddedBitmaps != null) EmbeddedBitmaps.Clear();
        CurrentChannel = null;
    }

    private unsafe void DisposeNative()
    {
        NativeHandle = null;
    }
}
