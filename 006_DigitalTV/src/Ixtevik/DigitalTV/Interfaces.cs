/*
 * The control interfaces SdkRoot and the device controls hand out.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Ixtevik.DigitalTV.Type;

namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// Each per-device getter takes a uint deviceId, the same key type as the dictionary
    /// GetDeviceList returns.
    /// </summary>
    public interface IDeviceControl
    {
        void SearchDevice();
        Dictionary<uint, DeviceInfo> GetDeviceList();
        OutputCapability GetOutputCapability();
        IChannelControl GetIChannelControl(uint deviceId);
        IProgramScanControl GetIProgramScanControl(uint deviceId);
        ICasControl GetICasControl(uint deviceId);
    }

    public interface IChannelScanControl
    {
    }

    public interface IChannelControl
    {
        SignalParameter GetSignalParameter();
    }

    public interface ISignalLevelControl
    {
        SignalParameter GetSignalParameter();
    }

    public interface IProgramControl
    {
        /// <summary>
        /// Three ways to list services: filtered by broadcast type and service id, unfiltered, or
        /// the entire list with an inactiveOnly switch.
        /// </summary>
        Dictionary<uint, ChannelInfo> GetServiceList(BroadcastTypes broadcastTypes, ushort serviceId);
        Dictionary<uint, ChannelInfo> GetServiceList();
        Dictionary<uint, ChannelInfo> GetEntireServiceList(bool inactiveOnly);
        ProgramInfo GetProgramInfo(uint channelServiceId, SearchDirection direction);
    }

    public interface IProgramScanControl
    {
        void StartProgramScan();
        void AbortProgramScan();
    }

    public interface IBoardScanControl
    {
    }

    public interface IReservationControl
    {
        /// <summary>
        /// Two overloads; the second adds an allowDuplicate flag. Both return a uint.
        /// </summary>
        uint SetReservation(ReservationInfo reservation);
        uint SetReservation(ReservationInfo reservation, bool allowDuplicate);
        /// <summary>
        /// Duplicates can be looked up either for a reservation object not yet stored or by an
        /// existing uint id. Both return an array of uint ids.
        /// </summary>
        uint[] GetDuplicatedReservation(ReservationInfo reservation);
        uint[] GetDuplicatedReservation(uint reservationId);
        Dictionary<uint, ReservationInfo> GetReservationList();
        void DeleteReservation(uint reservationId);
    }

    public interface IContentControl
    {
        /// <summary>
        /// Takes a collection of SearchItem filters and a collection of SortItem orderings, and
        /// returns ContentInfo keyed by uint.
        /// </summary>
        Dictionary<uint, ContentInfo> GetContentList(Collection<SearchItem> searchItems, Collection<SortItem> sortItems);
        ContentInfo GetContentInfo(uint contentId);
        string GetThumbnailFilePath(uint contentId);
    }

    public interface IContentPlayControl
    {
        bool IsDeleted { get; }
    }

    public interface IRecordControl
    {
    }

    public interface IMailControl
    {
        Dictionary<uint, MailInfo> GetMailList();
        void DeleteMail(uint mailId);
    }

    public interface ICommandControl
    {
        uint Synchronize();
    }

    public interface ICasControl
    {
        CasInfo GetCasInfo();
    }

    public interface ICheckoutControl
    {
    }

    public interface ISdCheckoutControl
    {
    }

    public interface IOutputControl
    {
        ChannelInfo GetChannelInfo();
        /// <summary>
        /// Results come back through out parameters rather than a return value.
        /// </summary>
        void GetSourceAudioInfo(out AudioChannel channel);
        Rectangle GetVideoOutputPosition();
        int GetOverScan();
        VideoWideMode GetVideoWideMode();
        /// <summary>
        /// Returns aspect ratio, width and height together through three out parameters.
        /// </summary>
        void GetSourceVideoInfo(out AspectRatio ratio, out uint sourceWidth, out uint sourceHeight);
        void SetEmbeddedBitmap(BitmapParameter parameter);
        void UnsetEmbeddedBitmap(uint index);
        CaptionParameter GetSubtitle();
        CaptionParameter GetTextSuper();
        ProgramInfo[] GetProgramInfo();
    }

    public interface IWritingControl
    {
        /// <summary>
        /// The overload with force adds a flag; both report a DriveStatus.
        /// </summary>
        DriveStatus SelectDrive(MediumFormatType formatType, uint driveNumber);
        DriveStatus SelectDrive(MediumFormatType formatType, uint driveNumber, bool force);
    }

    public interface ISystemControl
    {
        void Suspend();
        void Resume();
    }
}
