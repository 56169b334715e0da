/*
 * Stand-in for the digital TV tuner device and its native driver/SDK library, which 006_DigitalTV's
 * managed layer calls through its native layer (NativeLayer, ArthurControl, NativeEventBuffer). This
 * machine has no tuner, so this file keeps one small in-memory tuner: one capture device, a few
 * services per broadcast type with their programmes, reservations, recorded contents, mail,
 * partitions and settings. Each call answers from that state and returns 0 or an error code like
 * the native library; events go to the registered sinks one at a time, in the order they are
 * raised, on one callback thread at a time. A Record reservation is recorded when its start time comes
 * (the content appears at once and EvContentUpdate is raised). The tuner is built when the first
 * session opens and dropped when the last one closes (power on/off). Compiled into 006 through its
 * csproj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DigitalTvTuner
{
    internal sealed class TunerDevice { public uint Id; public string Name; public int Type; public int Capability; public char Drive; public ushort SignalLevel; public ushort CasId; public ushort[] CasGroupIds; public byte RmpGeneration; public byte RmpHead; public ulong RmpBody; public int OutputCapability; }
    internal sealed class TunerService { public uint Key; public int BroadcastType; public ushort NetworkId; public ushort TsId; public ushort ServiceId; public string Name; public int ServiceType; public uint Number; public uint PhysicalChannel; public bool Active; }
    internal sealed class TunerProgram { public uint Id; public uint ServiceKey; public ushort EventId; public DateTime Start; public TimeSpan Duration; public string Name; public string Description; public byte Genre; }
    internal sealed class TunerReservation { public uint Id; public uint ServiceKey; public ushort EventId; public DateTime Start; public TimeSpan Duration; public int Type; public int Priority; public string Title; }
    internal sealed class TunerContent { public uint Id; public uint ServiceKey; public string Title; public DateTime Start; public TimeSpan Duration; public uint PartitionId; public string Thumbnail; }
    internal sealed class TunerMail { public uint Id; public DateTime Received; public string Subject; public string Body; }
    internal sealed class TunerPartition { public uint Id; public char Drive; public int Type; public ulong Size; public ulong Free; public bool Registered; }

    internal static class TunerLibrary
    {
        public const int Ok = 0, NotFound = 2, InvalidHandle = 6, Busy = 170, InvalidParameter = 87;

        // Native event codes the library reports to its sinks (code, parameter).
        public const uint EvDeviceDetected = 0x0101, EvDeviceDetectionComplete = 0x0102;
        public const uint EvReservationAdd = 0x0201, EvReservationDelete = 0x0202;
        public const uint EvProgramScanStart = 0x0301, EvProgramScanComplete = 0x0302, EvProgramScanAbort = 0x0303;
        public const uint EvContentUpdate = 0x0501;

        static readonly object sync = new object();
        static readonly Dictionary<int, Action<uint, uint>> sinks = new Dictionary<int, Action<uint, uint>>();
        static readonly HashSet<int> sessions = new HashSet<int>();
        static readonly Queue<KeyValuePair<uint, uint>> pending = new Queue<KeyValuePair<uint, uint>>();
        static readonly List<Timer> recordings = new List<Timer>();
        static bool delivering;
        static int nextHandle = 1;
        static uint nextId;
        static TunerDevice device;
        static List<TunerService> services;
        static List<TunerProgram> programs;
        static Dictionary<uint, TunerReservation> reservations;
        static Dictionary<uint, TunerContent> contents;
        static Dictionary<uint, TunerMail> mails;
        static List<TunerPartition> partitions;
        static Dictionary<string, object> settings;
        static bool scanning, suspended;

        static void PowerOn()
        {
            nextId = 1;
            device = new TunerDevice { Id = 1, Name = "Stand-in DTV tuner", Type = 1, Capability = 0x04 | 0x08, Drive = 'T', SignalLevel = 72, CasId = 0x0005,
                CasGroupIds = new ushort[] { 0x0101, 0x0102 }, RmpGeneration = 1, RmpHead = 0x12, RmpBody = 0x3456789AUL,
                OutputCapability = 0x01 | 0x02 };
            services = new List<TunerService>();
            programs = new List<TunerProgram>();
            var names = new Dictionary<int, string[]> { { 1, new[] { "TR General", "TR Education" } }, { 2, new[] { "BS One", "BS Two" } }, { 4, new[] { "CS Movie", "CS Sports" } }, { 16, new[] { "1Seg General" } } };
            DateTime hour = DateTime.Now.Date.AddHours(DateTime.Now.Hour);
            foreach (var pair in names)
            {
                for (int i = 0; i < pair.Value.Length; i++)
                {
                    var service = new TunerService { Key = nextId++, BroadcastType = pair.Key, NetworkId = (ushort)(0x7F00 + pair.Key), TsId = (ushort)(0x4000 + pair.Key * 16 + i), ServiceId = (ushort)(pair.Key * 100 + i + 1), Name = pair.Value[i], ServiceType = 1, Number = (uint)(pair.Key * 10 + i + 1), PhysicalChannel = (uint)(13 + pair.Key + i), Active = true };
                    services.Add(service);
                    for (int p = -1; p < 3; p++)
                        programs.Add(new TunerProgram { Id = nextId++, ServiceKey = service.Key, EventId = (ushort)(0x1000 + programs.Count), Start = hour.AddHours(p), Duration = TimeSpan.FromHours(1), Name = service.Name + " programme " + (p + 2), Description = "Programme on " + service.Name, Genre = (byte)(p + 1) });
                }
            }
            reservations = new Dictionary<uint, TunerReservation>();
            contents = new Dictionary<uint, TunerContent>();
            var first = programs[0];
            uint contentId = nextId++;
            contents.Add(contentId, new TunerContent { Id = contentId, ServiceKey = first.ServiceKey, Title = first.Name, Start = first.Start, Duration = first.Duration, PartitionId = 1, Thumbnail = contentId + ".jpg" });
            mails = new Dictionary<uint, TunerMail>();
            uint mailId = nextId++;
            mails.Add(mailId, new TunerMail { Id = mailId, Received = DateTime.Now, Subject = "Welcome", Body = "Programme guide mail service started." });
            partitions = new List<TunerPartition> { new TunerPartition { Id = 1, Drive = 'C', Type = 0, Size = 500UL << 30, Free = 200UL << 30, Registered = true }, new TunerPartition { Id = 2, Drive = 'D', Type = 1, Size = 64UL << 30, Free = 60UL << 30 } };
            settings = new Dictionary<string, object> { { "AreaCode", 0 }, { "PrimaryPartition", 1u }, { "SecondaryPartition", 0u }, { "ParentalLevel", 0u }, { "SuspendMode", 0 }, { "PrefectureCode", 13 }, { "ZipCode", 1000001u }, { "DownloadPermission", true }, { "LnbPower", 0 }, { "FrequencyAutoTuning", false }, { "H264PreviewBitrate", 2000u }, { "ProgramScanResumeSuspend", false } };
            scanning = false;
            suspended = false;
        }

        // Called under sync: queues the event; one callback thread at a time hands the queue on in
        // order. It is not a pool thread: work the sinks queue from a pool thread may run last-first.
        static void Raise(uint code, uint parameter)
        {
            pending.Enqueue(new KeyValuePair<uint, uint>(code, parameter));
            if (delivering)
            {
                return;
            }
            delivering = true;
            new Thread(Deliver) { IsBackground = true }.Start();
        }

        static void Deliver()
        {
            while (true)
            {
                KeyValuePair<uint, uint> next;
                Action<uint, uint>[] targets;
                lock (sync)
                {
                    if (pending.Count == 0)
                    {
                        delivering = false;
                        return;
                    }
                    next = pending.Dequeue();
                    targets = sinks.Values.ToArray();
                }
                foreach (var sink in targets)
                {
                    sink(next.Key, next.Value);
                }
            }
        }

        static int Check(int session)
        {
            return sessions.Contains(session) ? Ok : InvalidHandle;
        }

        public static int OpenSession(out int session)
        {
            lock (sync)
            {
                if (sessions.Count == 0) PowerOn();
                session = nextHandle++;
                sessions.Add(session);
                return Ok;
            }
        }

        public static int CloseSession(int session)
        {
            lock (sync)
            {
                if (!sessions.Remove(session)) return InvalidHandle;
                if (sessions.Count == 0)
                {
                    foreach (var timer in recordings) timer.Dispose();
                    recordings.Clear();
                }
                return Ok;
            }
        }

        public static int RegisterEventSink(Action<uint, uint> sink, out int cookie)
        {
            lock (sync) { cookie = nextHandle++; sinks.Add(cookie, sink); return Ok; }
        }

        public static int UnregisterEventSink(int cookie)
        {
            lock (sync) { return sinks.Remove(cookie) ? Ok : InvalidHandle; }
        }

        public static int EnumDevices(int session, out TunerDevice[] devices)
        {
            lock (sync)
            {
                devices = null;
                if (Check(session) != Ok) return InvalidHandle;
                devices = new[] { device };
                return Ok;
            }
        }

        // Device search: lists the devices and reports each to every client (master and slaves).
        public static int DetectDevices(int session, out TunerDevice[] devices)
        {
            lock (sync)
            {
                int result = EnumDevices(session, out devices);
                if (result != Ok) return result;
                foreach (var found in devices) Raise(EvDeviceDetected, found.Id);
                Raise(EvDeviceDetectionComplete, (uint)devices.Length);
                return Ok;
            }
        }

        public static int GetDevice(int session, uint deviceId, out TunerDevice result)
        {
            lock (sync)
            {
                result = null;
                if (Check(session) != Ok) return InvalidHandle;
                if (device.Id != deviceId) return NotFound;
                result = device;
                return Ok;
            }
        }

        public static int GetSignal(int session, uint deviceId, out ushort level, out ushort quality)
        {
            lock (sync)
            {
                level = quality = 0;
                if (Check(session) != Ok) return InvalidHandle;
                if (device.Id != deviceId) return NotFound;
                level = suspended ? (ushort)0 : device.SignalLevel;
                quality = (ushort)(level > 0 ? 100 - (100 - level) / 2 : 0);
                return Ok;
            }
        }

        public static int GetServices(int session, int broadcastType, out TunerService[] result)
        {
            lock (sync)
            {
                result = null;
                if (Check(session) != Ok) return InvalidHandle;
                result = services.Where(s => s.BroadcastType == broadcastType).ToArray();
                return Ok;
            }
        }

        public static int GetPrograms(int session, uint serviceKey, out TunerProgram[] result)
        {
            lock (sync)
            {
                result = null;
                if (Check(session) != Ok) return InvalidHandle;
                if (!services.Any(s => s.Key == serviceKey)) return NotFound;
                result = programs.Where(p => p.ServiceKey == serviceKey).OrderBy(p => p.Start).ToArray();
                return Ok;
            }
        }

        public static int StartProgramScan(int session, uint deviceId)
        {
            lock (sync)
            {
                if (Check(session) != Ok) return InvalidHandle;
                if (device.Id != deviceId) return NotFound;
                if (scanning) return Busy;
                scanning = true;
                Raise(EvProgramScanStart, deviceId);
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Thread.Sleep(500);
                    lock (sync)
                    {
                        if (!scanning) return;
                        scanning = false;
                        Raise(EvProgramScanComplete, deviceId);
                    }
                });
                return Ok;
            }
        }

        public static int AbortProgramScan(int session, uint deviceId)
        {
            lock (sync)
            {
                if (Check(session) != Ok) return InvalidHandle;
                if (!scanning) return NotFound;
                scanning = false;
                Raise(EvProgramScanAbort, deviceId);
                return Ok;
            }
        }

        public static int GetReservations(int session, out TunerReservation[] result)
        {
            lock (sync)
            {
                result = null;
                if (Check(session) != Ok) return InvalidHandle;
                result = reservations.Values.OrderBy(r => r.Start).ToArray();
                return Ok;
            }
        }

        public static int AddReservation(int session, TunerReservation reservation, out uint id)
        {
            lock (sync)
            {
                id = 0;
                if (Check(session) != Ok) return InvalidHandle;
                if (!services.Any(s => s.Key == reservation.ServiceKey)) return NotFound;
                id = nextId++;
                reservation.Id = id;
                reservations.Add(id, reservation);
                Raise(EvReservationAdd, id);
                if (reservation.Type == 1)
                {
                    long wait = Math.Max(0L, Math.Min((long)int.MaxValue, (long)(reservation.Start - DateTime.Now).TotalMilliseconds));
                    recordings.Add(new Timer(_ => Record(reservation), null, wait, Timeout.Infinite));
                }
                return Ok;
            }
        }

        // A Record reservation's start time has come: its recording is listed as a content.
        static void Record(TunerReservation reservation)
        {
            lock (sync)
            {
                if (sessions.Count == 0 || !reservations.Remove(reservation.Id)) return;
                uint contentId = nextId++;
                contents.Add(contentId, new TunerContent { Id = contentId, ServiceKey = reservation.ServiceKey, Title = reservation.Title, Start = reservation.Start, Duration = reservation.Duration, PartitionId = 1, Thumbnail = contentId + ".jpg" });
                Raise(EvContentUpdate, contentId);
            }
        }

        public static int DeleteReservation(int session, uint id)
        {
            lock (sync)
            {
                if (Check(session) != Ok) return InvalidHandle;
                if (!reservations.Remove(id)) return NotFound;
                Raise(EvReservationDelete, id);
                return Ok;
            }
        }

        public static int GetContents(int session, out TunerContent[] result)
        {
            lock (sync)
            {
                result = null;
                if (Check(session) != Ok) return InvalidHandle;
                result = contents.Values.ToArray();
                return Ok;
            }
        }

        public static int GetMails(int session, out TunerMail[] result)
        {
            lock (sync)
            {
                result = null;
                if (Check(session) != Ok) return InvalidHandle;
                result = mails.Values.OrderBy(m => m.Received).ToArray();
                return Ok;
            }
        }

        public static int DeleteMail(int session, uint id)
        {
            lock (sync)
            {
                if (Check(session) != Ok) return InvalidHandle;
                return mails.Remove(id) ? Ok : NotFound;
            }
        }

        public static int GetPartitions(int session, out TunerPartition[] result)
        {
            lock (sync)
            {
                result = null;
                if (Check(session) != Ok) return InvalidHandle;
                result = partitions.ToArray();
                return Ok;
            }
        }

        public static int SetPartitionRegistered(int session, uint id, bool registered)
        {
            lock (sync)
            {
                if (Check(session) != Ok) return InvalidHandle;
                var partition = partitions.FirstOrDefault(p => p.Id == id);
                if (partition == null) return NotFound;
                partition.Registered = registered;
                return Ok;
            }
        }

        public static int GetSetting(int session, string name, out object value)
        {
            lock (sync)
            {
                value = null;
                if (Check(session) != Ok) return InvalidHandle;
                return settings.TryGetValue(name, out value) ? Ok : NotFound;
            }
        }

        public static int SetSetting(int session, string name, object value)
        {
            lock (sync)
            {
                if (Check(session) != Ok) return InvalidHandle;
                if (value == null) settings.Remove(name);
                else settings[name] = value;
                return Ok;
            }
        }

        public static int SetPowerState(int session, bool suspend)
        {
            lock (sync)
            {
                if (Check(session) != Ok) return InvalidHandle;
                if (suspended == suspend) return Busy;
                suspended = suspend;
                return Ok;
            }
        }

        // Command server sync: the server side is the tuner's own reservation store here; it
        // reports how many reservations were handed over.
        public static int SyncCommandServer(int session, out uint count)
        {
            lock (sync)
            {
                count = 0;
                if (Check(session) != Ok) return InvalidHandle;
                if (suspended) return Busy;
                count = (uint)reservations.Count;
                return Ok;
            }
        }
    }
}
