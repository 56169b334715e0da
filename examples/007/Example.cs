// 007 example: the caller's side. The I*Control interfaces are kept over a few values in memory,
// the server is started on a localhost port, and a client sends requests and prints the answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Ixtevik.Common;
using Ixtevik.WebSocket;
using Ixtevik.WebSocket.Data;

namespace Ixtevik.Examples.WebSocket
{
    /// <summary>
    /// Logger passed to server.Start. Debug messages are discarded, and every other level is
    /// printed indented with its level and category.
    /// </summary>
    class ConsoleLogger : IPixLogger
    {
        public void Debug(string message, string category) { }
        public void Info(string message, string category) { Console.WriteLine("  [info] {0}: {1}", category, message); }
        public void Error(string message, string category) { Console.WriteLine("  [error] {0}: {1}", category, message); }
        public void Warn(string message, string category) { Console.WriteLine("  [warn] {0}: {1}", category, message); }
        public void Fatal(string message, string category) { Console.WriteLine("  [fatal] {0}: {1}", category, message); }
    }

    /// <summary>
    /// Keeps programmes in memory. They are stored in List in the order added, each one's broadcast
    /// type is held in broadcast_, and stored search conditions are appended to conditions_.
    /// </summary>
    class Programs : IProgramControl
    {
        public event DtvEventHandler SearchConditionUpdate;
        /// <summary>
        /// Public so that Reservations can find a programme to attach as a reservation's
        /// programInfo.
        /// </summary>
        public readonly List<Program> List = new List<Program>();
        /// <summary>
        /// Every Program in List needs an entry here, which Add ensures. The type filters index
        /// this dictionary directly, so a missing entry throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Program, BroadcastType> broadcast_ = new Dictionary<Program, BroadcastType>();
        private readonly List<SearchCondition> conditions_ = new List<SearchCondition>();

        /// <summary>
        /// Example: Add(101, TR, "Morning News", today at 07:00) stores startDate and endDate as
        /// Unix seconds exactly 3600 apart.
        /// </summary>
        public void Add(uint id, BroadcastType type, string name, DateTime start)
        {
            // DateTimeOffset applies the local offset to a local or unspecified DateTime, so the
            // stored seconds are UTC-based. GetProgramList converts them back with LocalDateTime.
            var program = new Program { objectId = id, eventName = name, startDate = new DateTimeOffset(start).ToUnixTimeSeconds(),
                                        endDate = new DateTimeOffset(start.AddHours(1)).ToUnixTimeSeconds() };
            List.Add(program);
            broadcast_[program] = type;
        }

        public bool GetProgramList(DateSegment segment, BroadcastType type, ushort serviceId, out List<Program> list, out string errorInfo)
        {
            // The segment's numeric value is added to today as a number of days, so a value of 1
            // selects tomorrow.
            DateTime day = DateTime.Today.AddDays((int)segment);
            // A programme matches when its type equals the requested one and its local start date
            // is that day. With offset 0 and TR, programmes 101 and 102 match, while 201 fails on
            // both type and day.
            list = List.Where(p => broadcast_[p] == type && DateTimeOffset.FromUnixTimeSeconds(p.startDate.Value).LocalDateTime.Date == day).ToList();
            errorInfo = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns false with an error text when no programme has the id; SetReservation relies on
        /// this to refuse reservations for unknown programmes.
        /// </summary>
        public bool GetProgramInfo(uint programId, out Program program, out string errorInfo)
        {
            program = List.FirstOrDefault(p => p.objectId == programId);
            errorInfo = (program == null) ? "no program " + programId : string.Empty;
            return program != null;
        }

        /// <summary>
        /// Thumbnail requests get the same programme lookup as GetProgramInfo.
        /// </summary>
        public bool GetProgramThumbnail(uint programId, out Program program, out string errorInfo) { return GetProgramInfo(programId, out program, out errorInfo); }

        public bool SearchProgramList(string searchKey, out List<Program> list, out string errorInfo)
        {
            // A case-sensitive substring match on the event name, so an empty key matches every
            // programme.
            list = List.Where(p => p.eventName.Contains(searchKey)).ToList();
            errorInfo = string.Empty;
            return true;
        }

        public bool SearchProgramListCount(SearchCondition condition, out uint count, out string errorInfo)
        {
            // Counts each programme once if its name contains any of the keywords; an empty
            // keyword list gives 0.
            count = (uint)List.Count(p => condition.keywords.Any(k => p.eventName.Contains(k)));
            errorInfo = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the stored conditions through the returned
        /// list.
        /// </summary>
        public bool GetSearchConditions(out List<SearchCondition> list, out string errorInfo) { list = conditions_.ToList(); errorInfo = string.Empty; return true; }

        public bool SetSearchCondition(SearchCondition condition, out UpdateInfo info, out string errorInfo)
        {
            conditions_.Add(condition);
            info = new UpdateInfo(UpdateType.Add);
            errorInfo = string.Empty;
            // The event is raised after the condition is stored, so a handler that reads the list
            // already sees it.
            SearchConditionUpdate?.Invoke(this, info);
            return true;
        }

        public bool RemoveSearchCondition(string key, out string errorInfo)
        {
            // Every condition with the key is removed; when none is removed, the call fails with
            // the key in the error text.
            errorInfo = (conditions_.RemoveAll(c => c.key == key) == 0) ? "no search condition " + key : string.Empty;
            return errorInfo.Length == 0;
        }

        /// <summary>
        /// Returns every programme of the type, whatever its day.
        /// </summary>
        public List<Program> GetCurrentPrograms(BroadcastType type, bool includeAll = false) { return List.Where(p => broadcast_[p] == type).ToList(); }
        public bool GetRecordingPrograms(BroadcastType type, out List<Program> programs, out string errorInfo) { programs = new List<Program>(); errorInfo = string.Empty; return true; }
        public bool GetServiceList(BroadcastType type, bool withPreviewPoint, out List<Service> serviceList, out string errorInfo) { serviceList = new List<Service>(); errorInfo = string.Empty; return true; }
        /// <summary>
        /// Fails with the NotKept text.
        /// </summary>
        public bool GetServiceLogo(LogoType logoType, BroadcastType bcType, ushort serviceId, out Stream stream, out string errorInfo) { stream = null; errorInfo = Example.NotKept; return false; }
    }

    /// <summary>
    /// Keeps reservations in memory. Ids come from a counter starting at 1, programme reservations
    /// are checked against the shared Programs, and each change raises ReservationUpdate with the
    /// affected ids.
    /// </summary>
    class Reservations : IReservationControl
    {
        public event DtvEventHandler ReservationUpdate;
        public event DtvEventHandler SearchConditionUpdate;
        public event DtvEventHandler AutoRecordConditionUpdate;
        /// <summary>
        /// Reservations are kept in the order they were set; ChangeReservation keeps an entry in
        /// its place.
        /// </summary>
        private readonly List<Reservation> list_ = new List<Reservation>();
        /// <summary>
        /// This is the same Programs instance the Dtv exposes, so reservations see the programmes
        /// added in Main.
        /// </summary>
        private readonly Programs programs_;
        /// <summary>
        /// The next id to hand out. It only grows, so after id 1 is removed the next reservation
        /// gets 2.
        /// </summary>
        private uint nextId_ = 1;

        public Reservations(Programs programs) { programs_ = programs; }

        public bool GetReservationList(out List<Reservation> list, out string errorInfo) { list = list_.ToList(); errorInfo = string.Empty; return true; }

        public bool GetReservationInfo(uint reservationId, out Reservation reservation, out string errorInfo)
        {
            reservation = list_.FirstOrDefault(r => r.objectId == reservationId);
            errorInfo = (reservation == null) ? "no reservation " + reservationId : string.Empty;
            return reservation != null;
        }

        /// <summary>
        /// Example: a Program reservation that targets 102 first gets id 1, with programme 102
        /// attached as its programInfo and its state set to Waiting.
        /// </summary>
        public bool SetReservation(Reservation reservation, out uint reservationId, out string errorInfo)
        {
            reservationId = 0;
            Program program;
            // Only programme reservations are checked. For a missing target, GetProgramInfo has
            // already filled errorInfo, and reservationId stays 0.
            if (reservation.recordType == RecordType.Program && !programs_.GetProgramInfo(reservation.recordTargetId, out program, out errorInfo))
            {
                return false;
            }
            reservation.objectId = reservationId = nextId_++;
            // This lookup runs for every record type, so a reservation whose target id is not a
            // programme gets null here.
            reservation.programInfo = programs_.List.FirstOrDefault(p => p.objectId == reservation.recordTargetId);
            reservation.reservationState = ReservationState.Waiting;
            list_.Add(reservation);
            errorInfo = string.Empty;
            // The update event follows the add, so a handler can read the new reservation back
            // through GetReservationInfo.
            OnReservationUpdate(UpdateType.Add, new List<uint> { reservationId });
            return true;
        }

        public bool ChangeReservation(Reservation reservation, bool isSwitchAutoRecordToProgram, out string errorInfo)
        {
            // Matches on objectId and replaces the whole stored object, so fields the caller
            // leaves out are not kept from the old entry.
            int index = list_.FindIndex(r => r.objectId == reservation.objectId);
            errorInfo = (index < 0) ? "no reservation " + reservation.objectId : string.Empty;
            if (index < 0) return false;
            list_[index] = reservation;
            OnReservationUpdate(UpdateType.Update, new List<uint> { reservation.objectId });
            return true;
        }

        public bool RemoveReservations(List<uint> reservationIds, out string errorInfo)
        {
            // Ids that match nothing are ignored, and the call still succeeds.
            list_.RemoveAll(r => reservationIds.Contains(r.objectId));
            errorInfo = string.Empty;
            // The Delete event carries the ids as requested, including any that were not present.
            OnReservationUpdate(UpdateType.Delete, reservationIds);
            return true;
        }

        /// <summary>
        /// SetReservation, ChangeReservation and RemoveReservations all raise ReservationUpdate
        /// through this method.
        /// </summary>
        public void OnReservationUpdate(UpdateType type, List<uint> reservationIds) { ReservationUpdate?.Invoke(this, new ReservationUpdateInfo(type, reservationIds)); }

        public bool GetAutoRecordConditions(out List<AutoRecordCondition> conditions, out string errorInfo) { conditions = new List<AutoRecordCondition>(); errorInfo = string.Empty; return true; }
        public bool SetAutoRecordCondition(string searchKey, out uint autoRecordConditionId, out string errorInfo) { autoRecordConditionId = 0; errorInfo = Example.NotKept; return false; }
        public bool RemoveAutoRecordCondition(uint autoRecordConditionId, out string errorInfo) { errorInfo = Example.NotKept; return false; }
    }

    /// <summary>
    /// Holds only the EPG magnification ratio; the popup and thumbnail settings return fixed
    /// values.
    /// </summary>
    class Settings : ISettingControl
    {
        public event DtvEventHandler AppSettingChanged;
        /// <summary>
        /// Starts at 1, and ClearSettings resets it to 1.
        /// </summary>
        private byte ratio_ = 1;

        public bool GetEpgMagnificationRatio(out byte ratio, out string errorInfo) { ratio = ratio_; errorInfo = string.Empty; return true; }
        /// <summary>
        /// AppSettingChanged carries the new ratio as its argument once it is stored; ClearSettings
        /// does not raise it.
        /// </summary>
        public bool SetEpgMagnificationRatio(byte ratio, out string errorInfo) { ratio_ = ratio; errorInfo = string.Empty; AppSettingChanged?.Invoke(this, ratio); return true; }
        public bool GetEpgPopupSetting(out bool popup, out string errorInfo) { popup = true; errorInfo = string.Empty; return true; }
        public bool GetProgramThumbnailEnable(out bool enable, out string errorInfo) { enable = false; errorInfo = string.Empty; return true; }
        public bool ClearSettings(out string errorInfo) { ratio_ = 1; errorInfo = string.Empty; return true; }
    }

    // The parts this example does not keep answer "not kept".
    class Contents : IContentManageControl
    {
        public event DtvEventHandler ChapterEditorStateChanged;
        public event DtvEventHandler WriterStateChanged;
        public event DtvEventHandler SearchConditionUpdate;
        public event DtvEventHandler PartitionListUpdated;

        /// <summary>
        /// The list and count queries succeed with empty results, while the per-item calls below
        /// fail with NotKept.
        /// </summary>
        public bool GetPartitionList(out List<Partition> list, out string errorInfo) { list = new List<Partition>(); errorInfo = string.Empty; return true; }
        public bool GetContentList(out List<Content> list, out string errorInfo) { list = new List<Content>(); errorInfo = string.Empty; return true; }
        public bool SearchContentList(string searchKey, out List<Content> list, out string errorInfo) { list = new List<Content>(); errorInfo = string.Empty; return true; }
        public bool SearchContentListCount(ContentSearchCondition condition, out uint count, out string errorInfo) { count = 0; errorInfo = string.Empty; return true; }
        public bool CheckSearchContentInclude(string searchKey, uint contentId, out bool isInclude, out string errorInfo) { isInclude = false; errorInfo = string.Empty; return true; }
        public bool GetContentInfo(uint contentId, out Content content, out string errorInfo) { content = null; errorInfo = Example.NotKept; return false; }
        public bool GetThumbnail(uint contentId, out Stream stream, out uint keyIndex, out string errorInfo) { stream = null; keyIndex = 0; errorInfo = Example.NotKept; return false; }
        public bool SetContentProtect(bool protect, List<uint> contents, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool RemoveContents(List<uint> contents, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool StartChapterEditor(uint contentId, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool GetChapterEditorState(out EditorStateInfo info, out string errorInfo) { info = null; errorInfo = Example.NotKept; return false; }
        public bool StartWriter(List<uint> contentIds, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool GetWriterState(out ProcessStateInfo info, out string errorInfo) { info = null; errorInfo = Example.NotKept; return false; }
        public bool GetSearchConditions(out List<ContentSearchCondition> list, out string errorInfo) { list = new List<ContentSearchCondition>(); errorInfo = string.Empty; return true; }
        public bool SetSearchCondition(ContentSearchCondition condition, out UpdateInfo info, out string errorInfo) { info = null; errorInfo = Example.NotKept; return false; }
        public bool RemoveSearchCondition(string key, out string errorInfo) { errorInfo = Example.NotKept; return false; }
    }

    /// <summary>
    /// No window is ever open: HaveOpenWindow is false, closing all windows succeeds, and the other
    /// window calls fail with NotKept.
    /// </summary>
    class Windows : IWindowControl
    {
        public event DtvEventHandler PreviewWindowSizeChanging;
        public event DtvEventHandler IsVisibleChanged;

        public bool HaveOpenWindow { get { return false; } }
        public bool ShowWindow(WindowType type, out string errorInfo, bool startPreview = true) { errorInfo = Example.NotKept; return false; }
        public bool CloseWindow(WindowType type, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool CloseAllWindow(out string errorInfo) { errorInfo = string.Empty; return true; }
        public bool ToggleWindow(WindowType type, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool ShowPopupWindow(PopupType type, OwnerWindow owner, string argument, uint width, uint height, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool ClosePopupWindow(OwnerWindow owner, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool TransitionStandbyMode(out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool TogglePreviewWindowState(out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool TogglePreviewWindowTopMost(out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public void OnStartWindowSizeChanging() { PreviewWindowSizeChanging?.Invoke(this, null); }
    }

    /// <summary>
    /// Top-level control handed to the server. It holds one Programs shared with its Reservations,
    /// plus Contents, Windows and Settings instances created with it.
    /// </summary>
    class Dtv : IDtvControl
    {
        public event DtvEventHandler ProgramStandby;
        public event DtvEventHandler ProgramStandbyCancel;
        public event DtvEventHandler CurrentEventUpdate;
        public event DtvEventHandler AudioInfoUpdate;
        public event DtvEventHandler SubtitleInfoUpdate;
        public event DtvEventHandler ContentUpdate;
        public event DtvEventHandler RecordStateChanged;
        public event DtvEventHandler FilePlayInfoUpdate;
        public event DtvEventHandler TunerConnectionChanged;
        public event DtvEventHandler AribError;
        public event DtvEventHandler AribErrorCleared;
        public event DtvEventHandler NotSupportedItemUpdate;

        /// <summary>
        /// Holds whatever SetSegmentSelectType last stored; before the first call it is the enum's
        /// default value.
        /// </summary>
        private SegmentSelectType segmentSelect_;
        /// <summary>
        /// Main fills Programs before the server starts, and Reservations gets the same instance to
        /// resolve reservation targets.
        /// </summary>
        public Dtv(Programs programs) { IProgramControl = programs; IReservationControl = new Reservations(programs); }

        public IReservationControl IReservationControl { get; private set; }
        /// <summary>
        /// Contents, Windows and Settings are created with the Dtv and never replaced.
        /// </summary>
        public IContentManageControl IContentManageControl { get; } = new Contents();
        public IProgramControl IProgramControl { get; private set; }
        public IWindowControl IWindowControl { get; } = new Windows();
        public ISettingControl ISettingControl { get; } = new Settings();
        public bool IsConnectionReady { get { return true; } }

        public bool SetSegmentSelectType(SegmentSelectType type, out string errorInfo) { segmentSelect_ = type; errorInfo = string.Empty; return true; }
        public bool GetSegmentSelectType(out SegmentSelectType type, out string errorInfo) { type = segmentSelect_; errorInfo = string.Empty; return true; }
        /// <summary>
        /// Prints the key and whether it went down or up, and always succeeds.
        /// </summary>
        public bool SetBmlKey(BmlKey key, bool pressed, out string errorInfo) { Console.WriteLine("  (viewer) BML key {0} {1}", key, pressed ? "down" : "up"); errorInfo = string.Empty; return true; }
        public bool GetReceiverTime(out ReceiverTime time, out string errorInfo) { time = new ReceiverTime(); errorInfo = string.Empty; return true; }

        public bool GetInitializeInfo(out InitializeInfo info, out string errorInfo) { info = null; errorInfo = Example.NotKept; return false; }
        public bool GetCurrentState(out CurrentState state, out string errorInfo) { state = null; errorInfo = Example.NotKept; return false; }
        public bool GetRecordSetting(out RecordSetting setting, out string errorInfo) { setting = null; errorInfo = Example.NotKept; return false; }
        public bool SelectChannel(BroadcastType type, ushort serviceId, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool UpDownSelectChannel(int direction, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool StartLiveRecording(LiveRecordingMode mode, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool StopRecording(BroadcastType type, ushort serviceId, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool SetAudioVolume(double volume, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool SetMute(bool isMute, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool SelectAudio(byte componentTag, DualMonoMode mode, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool SelectSubtitle(LanguageTag tag, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool SearchCurrentEventTitle(out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool StartFilePlay(uint contentId, PlayMode mode, bool isResume, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool TrickPlay(TrickPlayMode mode, double seekPosition, out string errorInfo) { errorInfo = Example.NotKept; return false; }
        public bool GetRemoconSkipType(out RemoconSkipType type, out string errorInfo) { type = default(RemoconSkipType); errorInfo = Example.NotKept; return false; }
        public bool GetFilePlayInfo(uint contentId, out FilePlayInfo playinfo, out string errorInfo) { playinfo = null; errorInfo = Example.NotKept; return false; }
        /// <summary>
        /// These On* helpers raise the matching event with a single id, or null, as its argument;
        /// the other parameters are not passed on.
        /// </summary>
        public void OnProgramStandby(BroadcastType type, ushort serviceId) { ProgramStandby?.Invoke(this, serviceId); }
        public void OnCurrentEventUpdate() { CurrentEventUpdate?.Invoke(this, null); }
        public void OnFilePlayInfoUpdate(uint contentId, uint currentPos, uint duration) { FilePlayInfoUpdate?.Invoke(this, contentId); }
        public void OnContentUpdate(uint contentId, UpdateType type) { ContentUpdate?.Invoke(this, contentId); }
    }

    /// <summary>
    /// Starts the server over the in-memory controls and sends six requests, one at a time, from a
    /// WebSocket client. The exit code is 0 only when six answers arrived.
    /// </summary>
    static class Example
    {
        /// <summary>
        /// Error text for every operation these controls do not keep; those calls return false with
        /// it.
        /// </summary>
        public const string NotKept = "not kept in this example";

        static int Main(string[] args)
        {
            // A port given as the first argument is parsed with int.Parse, which throws on
            // non-numeric text; without one, a free loopback port is picked.
            int port = (args.Length > 0) ? int.Parse(args[0]) : FreePort();
            var programs = new Programs();
            // Two TR programmes today at 07:00 and 20:00 and one BS programme tomorrow at 21:00,
            // each lasting one hour.
            programs.Add(101, BroadcastType.TR, "Morning News", DateTime.Today.AddHours(7));
            programs.Add(102, BroadcastType.TR, "Nature Documentary", DateTime.Today.AddHours(20));
            programs.Add(201, BroadcastType.BS, "Tomorrow's Movie", DateTime.Today.AddDays(1).AddHours(21));

            var server = new DtvWebSocketServer();
            // The server starts before the client connects and gets a Dtv built over the same
            // programmes.
            server.Start(port, new Dtv(programs), new ConsoleLogger());
            // The client's callback increments this with Interlocked, and the send loop reads it
            // to tell when the current request has been answered.
            int answers = 0;
            using (var client = new WebSocketSharp.WebSocket("ws://localhost:" + port + "/"))
            {
                // Only messages containing a "Result" key count as answers; any other message is
                // printed but not counted.
                client.OnMessage += (sender, e) => { Console.WriteLine("<- " + e.Data); if (e.Data.Contains("\"Result\"")) Interlocked.Increment(ref answers); };
                client.Connect();
                // The six requests: list today's TR programmes, reserve programme 102, list
                // reservations, remove reservation 1 (the first id handed out), list again, and
                // send an unknown request name.
                string[] requests =
                {
                    "{\"Name\":\"reqGetProgramList\",\"Data\":{\"dateSegment\":\"CurrentDay\",\"broadcastType\":\"TR\"}}",
                    "{\"Name\":\"reqSetProgramReservation\",\"Data\":{\"recordTargetId\":102,\"recordQuality\":\"DR\",\"detachable\":false}}",
                    "{\"Name\":\"reqGetReservationList\",\"Data\":{\"searchId\":0}}",
                    "{\"Name\":\"reqRemoveReservations\",\"Data\":{\"objectIds\":[1]}}",
                    "{\"Name\":\"reqGetReservationList\",\"Data\":{\"searchId\":0}}",
                    "{\"Name\":\"reqNoSuchRequest\",\"Data\":{}}",
                };
                foreach (string request in requests)
                {
                    // Each request waits for one more answer than counted so far, which keeps
                    // requests and answers in step.
                    int expected = answers + 1;
                    Console.WriteLine("-> " + request);
                    client.Send(request);
                    // Polls every 50 ms up to 100 times, so each request waits about 5 seconds at
                    // most before the loop moves on.
                    for (int wait = 0; answers < expected && wait < 100; wait++) Thread.Sleep(50);
                }
                // A short pause lets late messages print before the client is disposed.
                Thread.Sleep(200);
            }
            server.Stop();
            Console.WriteLine("answers received: {0} of {1}", answers, 6);
            // Returns 1 when any of the six requests went unanswered, the unknown request name
            // included.
            return (answers == 6) ? 0 : 1;
        }

        /// <summary>
        /// Asks for port 0 so the system assigns a free loopback port, reads the assigned number,
        /// and stops the listener to release the port for the server.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
