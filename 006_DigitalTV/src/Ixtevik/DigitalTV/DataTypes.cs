/*
 * The public data types the controls take and hand out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Ixtevik.DigitalTV.Type;
using Ixtevik.IntervalList;

namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// InitParameter is required: Initialize_ throws ArgumentNullException when it is null. Init_
    /// passes EnableOutputCapabilityDetection straight to the DeviceControl constructor.
    /// </summary>
    public sealed class InitParameter
    {
        public bool InhibitStandbyControl { get; set; }
        public CharacterSet CharacterSet { get; set; }
        public bool EnableOutputCapabilityDetection { get; set; }
        /// <summary>
        /// Init_ treats this as a bit set and tests only the DisableDeviceDetection bit with a
        /// bitwise AND. Any other bits leave restricted mode off.
        /// </summary>
        public RestrictionFlags RestrictionFlags { get; set; }
    }

    public sealed class WifiRouterSetting
    {
    }

    /// <summary>
    /// Append-only list of IntervalItem entries kept in the order they were added. The indexer and
    /// Count are its only ways to read it back.
    /// </summary>
    public sealed class IntervalList
    {
        private readonly List<IntervalItem> items = new List<IntervalItem>();

        /// <summary>
        /// Set on its own. Nothing here compares it with the StartPosition of the items, so keeping
        /// them consistent is up to the caller.
        /// </summary>
        public uint EndPosition { get; set; }
        /// <summary>
        /// The int count of the backing list is cast to uint, so a loop over it uses uint while the
        /// indexer below takes int.
        /// </summary>
        public uint Count { get { return (uint)items.Count; } }
        /// <summary>
        /// Read-only access by position. An index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException from the backing List.
        /// </summary>
        public IntervalItem this[int index] { get { return items[index]; } }

        /// <summary>
        /// Appends as given. There is no sorting, no duplicate check and no null check, so a null
        /// item is stored and later returned by the indexer.
        /// </summary>
        public void Add(IntervalItem item)
        {
            items.Add(item);
        }
    }

    public sealed class PlayItem
    {
        public uint InTime { get; set; }
        public uint OutTime { get; set; }
    }

    /// <summary>
    /// The collection is created once and never replaced, so PlayItems is never null. Callers add
    /// and remove items on it in place.
    /// </summary>
    public sealed class Playlist
    {
        private readonly Collection<PlayItem> playItems = new Collection<PlayItem>();
        public Collection<PlayItem> PlayItems { get { return playItems; } }
    }

    public sealed class VideoParameter
    {
        public VideoEncodeType VideoEncodeType { get; set; }
        public uint Bitrate { get; set; }
    }

    public sealed class ProxyParameter
    {
        public bool UseProxy { get; set; }
        public string Address { get; set; }
        public ushort Port { get; set; }
    }

    /// <summary>
    /// Internal setters mean only this assembly fills a PartitionInfo. Callers can only read it.
    /// </summary>
    public sealed class PartitionInfo
    {
        public uint PartitionId { get; internal set; }
        public char DriveLetter { get; internal set; }
        public PartitionType PartitionType { get; internal set; }
        public ulong TotalSize { get; internal set; }
        public ulong FreeSize { get; internal set; }
    }

    public sealed class OutputParameter
    {
        public IntPtr WindowHandle { get; set; }
    }

    public sealed class SignalParameter
    {
        public ushort Level { get; internal set; }
        public ushort Quality { get; internal set; }
    }

    /// <summary>
    /// Index and EmbeddedBitmap are fixed by the constructor. The caller may still set Rectangle,
    /// but RelativeCoordinate can only be set inside this assembly.
    /// </summary>
    public sealed class BitmapParameter
    {
        public BitmapParameter(uint index, Bitmap embeddedBitmap)
        {
            Index = index;
            EmbeddedBitmap = embeddedBitmap;
        }

        public uint Index { get; private set; }
        public Bitmap EmbeddedBitmap { get; private set; }
        public Rectangle Rectangle { get; set; }
        public RectangleF RelativeCoordinate { get; internal set; }
    }

    /// <summary>
    /// Chapters is created once and filled in place by the caller.
    /// DeviceInfoConverter.ToNativeProfile maps CheckoutProfile.SD to 2 and every other profile to
    /// 1.
    /// </summary>
    public sealed class CheckoutParameter
    {
        private readonly Collection<uint> chapters = new Collection<uint>();
        public string Title { get; set; }
        public string GenreName { get; set; }
        public Collection<uint> Chapters { get { return chapters; } }
        public CheckoutProfile CheckoutProfile { get; set; }
    }

    /// <summary>
    /// DeviceInfoConverter.ToNativeProfile maps SdCheckoutProfile.RPL3 to 3 and every other profile
    /// to 1. As with CheckoutParameter, Chapters is a fixed collection filled in place.
    /// </summary>
    public sealed class SdCheckoutParameter
    {
        private readonly Collection<uint> chapters = new Collection<uint>();
        public string TextInfo { get; set; }
        public uint RepOffset { get; set; }
        public Collection<uint> Chapters { get { return chapters; } }
        public SdCheckoutProfile SdCheckoutProfile { get; set; }
    }

    public sealed class RecordParameter
    {
        public uint PartitionId1 { get; internal set; }
        public uint PartitionId2 { get; internal set; }
    }

    /// <summary>
    /// All setters are internal, so content records come filled from inside this assembly and are
    /// read-only to callers.
    /// </summary>
    public sealed class ContentInfo
    {
        public uint ContentId { get; internal set; }
        public string Title { get; internal set; }
        public BroadcastTypes BroadcastTypes { get; internal set; }
        public ushort ServiceId { get; internal set; }
        public string ServiceName { get; internal set; }
        public DateTime StartTime { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        public string ThumbnailFileName { get; internal set; }
        public RecordParameter RecordParameter { get; internal set; }
    }

    public sealed class EventContent
    {
        public byte Genre { get; internal set; }
    }

    public sealed class DataContent
    {
        public byte ComponentTag { get; internal set; }
    }

    public sealed class AudioComponent
    {
        public byte ComponentTag { get; internal set; }
    }

    public sealed class ComponentGroup
    {
        public byte GroupType { get; internal set; }
    }

    public sealed class DigitalCopyControl
    {
        public byte CopyControlType { get; internal set; }
    }

    public sealed class ExtendItemInfo
    {
        public string ItemDescription { get; internal set; }
        public string Item { get; internal set; }
    }

    public sealed class CasId
    {
        public ushort Value { get; internal set; }
    }

    public sealed class CAContractInfo
    {
        public bool Contracted { get; internal set; }
    }

    public sealed class DeviceInfo
    {
        public string DeviceName { get; internal set; }
        public DeviceType DeviceType { get; internal set; }
        public CaptureDeviceCapability Capability { get; internal set; }
        public char DriveLetter { get; internal set; }
    }

    public sealed class MailInfo
    {
        public uint MailId { get; internal set; }
        public DateTime ReceivedTime { get; internal set; }
        public string Subject { get; internal set; }
        public string Body { get; internal set; }
    }

    /// <summary>
    /// ReservationId can only be assigned inside this assembly. Every other field is public to set,
    /// so a caller fills those before passing the object to SetReservation.
    /// </summary>
    public sealed class ReservationInfo
    {
        public uint ReservationId { get; internal set; }
        public uint ChannelServiceId { get; set; }
        public ushort EventId { get; set; }
        public DateTime StartTime { get; set; }
        public TimeSpan Duration { get; set; }
        public ReservationType ReservationType { get; set; }
        public ReservationPriority Priority { get; set; }
        public string Title { get; set; }
    }

    /// <summary>
    /// Value is typed object, so nothing here checks that it matches the kind of Key or Condition.
    /// </summary>
    public sealed class SearchItem
    {
        public SearchKey Key { get; set; }
        public ConditionType Condition { get; set; }
        public object Value { get; set; }
    }

    public sealed class SortItem
    {
        public SearchKey Key { get; set; }
        public OrderType Order { get; set; }
    }

    public interface ICommandParameter
    {
        ICommandAccessMode AccessMode { get; set; }
        uint Interval { get; set; }
    }

    public interface ICommandRecordingQualityParameter
    {
        uint Bitrate { get; set; }
    }
}

// 検索対象（番組, 予約, タイトル一覧）
internal enum SearchScope : int
{
    /// <summary>
    /// The explicit values fix the integer each scope carries, independent of declaration order.
    /// </summary>
    Program = 0,
    Reservation = 1,
    TitleList = 2,
}

// 信号レベル監視の状態（監視中, 低下検出, 初期）
internal enum LevelCheckMode : int
{
    /// <summary>
    /// Explicit values put Initial at 2, after the two monitoring states, even though it names the
    /// starting state.
    /// </summary>
    Monitoring = 0,
    LevelLow = 1,
    Initial = 2,
}
