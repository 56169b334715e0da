/*
 * Drives SdkRoot against the tuner library: SetUp starts a master instance with OnEvent as its
 * callback, TearDown disposes it, and Restart swaps in an instance with other settings. OnEvent
 * runs on SDK threads; it appends each event under a lock on the events list, pulses waiters and
 * sets eventSeen, so a test can wait for the next event of any kind or, through WaitFor, for the
 * first of a given kind. Some tests open a TunerLibrary session of their own, to compare the SDK's
 * answers with the device or to act as master. Only one SdkRoot may run at a time, hence
 * NonParallelizable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Xml;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;
using DigitalTvTuner;
using NUnit.Framework;

namespace Ixtevik.Tests.DigitalTV
{
    // Each test starts SdkRoot on the stand-in tuner and works through the controls it hands out.
    [TestFixture, NonParallelizable]
    public class SdkRootTests
    {
        SdkRoot root;
        /// <summary>
        /// An auto-reset event: each WaitOne consumes one Set, so a test waiting twice needs two
        /// events.
        /// </summary>
        AutoResetEvent eventSeen;
        /// <summary>
        /// Only the kind of the latest event; written under the lock, but read after eventSeen
        /// fires without it.
        /// </summary>
        DtvEvent lastEvent;
        readonly List<DtvEventArgs> events = new List<DtvEventArgs>();

        /// <summary>
        /// Called on SDK threads; PulseAll wakes any WaitFor loop so it rechecks the list at once
        /// instead of sleeping out its 100 ms slice.
        /// </summary>
        void OnEvent(object sender, DtvEventArgs e)
        {
            lock (events)
            {
                events.Add(e);
                lastEvent = e.DtvEvent;
                Monitor.PulseAll(events);
            }
            eventSeen.Set();
        }

        // The first event of that kind received so far or within the next two seconds, or null.
        DtvEventArgs WaitFor(DtvEvent kind)
        {
            // Monitor.Wait releases the lock while sleeping, letting OnEvent add; the 100 ms
            // timeout makes the loop recheck the deadline even with no pulse. Events already
            // received count, so a wait begun after the event still finds it.
            lock (events)
            {
                var deadline = DateTime.Now.AddSeconds(2);
                while (!events.Any(e => e.DtvEvent == kind) && DateTime.Now < deadline)
                {
                    Monitor.Wait(events, 100);
                }
                return events.FirstOrDefault(e => e.DtvEvent == kind);
            }
        }

        void Restart(bool isSlave, InitParameter parameter)
        {
            // The running instance is disposed first, because Initialize while one runs throws
            // InvalidOperationException.
            root.Dispose();
            root = SdkRoot.Initialize(OnEvent, isSlave, parameter);
        }

        /// <summary>
        /// Takes the first service of the given type and reserves a 30-minute recording starting
        /// now; the id SetReservation returns is handed back.
        /// </summary>
        uint Record(BroadcastTypes type, string title)
        {
            uint channel = root.GetIProgramControl().GetServiceList(type, 65535).Keys.First();
            var info = new ReservationInfo { ChannelServiceId = channel, StartTime = DateTime.Now, Duration = TimeSpan.FromMinutes(30), ReservationType = ReservationType.Record, Title = title };
            return root.GetIReservationControl().SetReservation(info, true);
        }

        [SetUp]
        public void Start()
        {
            // A fresh event and an empty list keep events from the previous test from satisfying
            // this test's waits.
            eventSeen = new AutoResetEvent(false);
            lock (events) events.Clear();
            root = SdkRoot.Initialize(OnEvent, false);
        }

        [TearDown]
        public void Stop() => root.Dispose();

        [Test]
        public void SecondInitializeWhileRunningThrows()
        {
            // The setup's instance still runs, so a second Initialize is refused; a null callback
            // is refused with ArgumentNullException.
            Assert.Throws<InvalidOperationException>(() => SdkRoot.Initialize((s, e) => { }, false));
            Assert.Throws<ArgumentNullException>(() => SdkRoot.Initialize(null, false, new InitParameter()));
        }

        [Test]
        public void SearchDeviceListsTunerAndRaisesEvent()
        {
            IDeviceControl device = root.GetIDeviceControl();
            // SearchDevice fills the device list, here keyed by 1, and is expected to raise at
            // least one event within two seconds.
            device.SearchDevice();
            Assert.That(device.GetDeviceList()[1].DeviceName, Is.EqualTo("Stand-in DTV tuner"));
            Assert.That(eventSeen.WaitOne(2000), Is.True);
            Assert.That(device.GetIChannelControl(1).GetSignalParameter().Level, Is.GreaterThan(0));
            // Only device 1 exists, so 9 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => device.GetIChannelControl(9));
            CasInfo cas = device.GetICasControl(1).GetCasInfo();
            int master;
            TunerDevice tuner;
            // A session of the test's own reads device 1 straight from TunerLibrary, so the CAS
            // values below are compared with their source rather than with constants.
            TunerLibrary.OpenSession(out master);
            TunerLibrary.GetDevice(master, 1, out tuner);
            TunerLibrary.CloseSession(master);
            Assert.That(cas.CasId.Value, Is.EqualTo(tuner.CasId));
            Assert.That(cas.GroupIds.Select(g => g.Value), Is.EqualTo(tuner.CasGroupIds));
            Assert.That(cas.OriginalRmpMakerID.Body, Is.EqualTo(tuner.RmpBody));
        }

        // The SDK hands detection events on in the order the driver raised them (its user handler is
        // then started on the pool, so the order is read where the SDK receives them).
        [Test]
        public void DeviceDetectedComesBeforeDetectionComplete()
        {
            // The private eventManager_ field is read by reflection; EventRaised sees native codes
            // in the order they arrive, before the SDK passes them to the callback.
            var manager = (EventManager)typeof(SdkRoot).GetField("eventManager_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(root);
            var codes = new List<uint>();
            manager.EventRaised += (s, e) => { lock (codes) codes.Add(e.EventCode); };
            root.GetIDeviceControl().SearchDevice();
            // Polls up to two seconds for the completion code.
            for (int i = 0; i < 20 && !codes.Contains(TunerLibrary.EvDeviceDetectionComplete); i++) Thread.Sleep(100);
            lock (codes)
            {
                // Exactly these two codes in this order; a repeated or extra code fails as well.
                Assert.That(codes, Is.EqualTo(new[] { TunerLibrary.EvDeviceDetected, TunerLibrary.EvDeviceDetectionComplete }));
            }
        }

        // A slave cannot search, but the device that the master's search detects joins its list.
        [Test]
        public void SlaveReachesDeviceDetectedByMaster()
        {
            Restart(true, new InitParameter());
            IDeviceControl device = root.GetIDeviceControl();
            Assert.Throws<InvalidOperationException>(() => device.SearchDevice());
            int master;
            TunerDevice[] found;
            // The test acts as master: its own session runs DetectDevices, and the slave must
            // raise DeviceDetected from that alone.
            TunerLibrary.OpenSession(out master);
            TunerLibrary.DetectDevices(master, out found);
            Assert.That(WaitFor(DtvEvent.DeviceDetected), Is.Not.Null);
            TunerLibrary.CloseSession(master);
            // Once detected, device 1's channel and CAS controls work in the slave too.
            Assert.That(device.GetIChannelControl(1).GetSignalParameter().Level, Is.GreaterThan(0));
            Assert.That(device.GetICasControl(1).GetCasInfo().CasId, Is.Not.Null);
        }

        // With detection on, the capability comes from the device and both detection events arrive.
        [Test]
        public void OutputCapabilityDetectedFromDevice()
        {
            // Without detection enabled, GetOutputCapability throws.
            Assert.Throws<InvalidOperationException>(() => root.GetIDeviceControl().GetOutputCapability());
            Restart(false, new InitParameter { EnableOutputCapabilityDetection = true });
            IDeviceControl device = root.GetIDeviceControl();
            device.SearchDevice();
            Assert.That(WaitFor(DtvEvent.OutputCapabilityDetectionStart), Is.Not.Null);
            // The completion event carries the detected capability as its first argument, which
            // must equal GetOutputCapability; the device reports both DXVA flags.
            Assert.That(WaitFor(DtvEvent.OutputCapabilityDetectionComplete).Args[0], Is.EqualTo(device.GetOutputCapability()));
            Assert.That(device.GetOutputCapability(), Is.EqualTo(OutputCapability.DxvaForMpeg2Video | OutputCapability.DxvaForH264Video));
        }

        // Suspend stops the open channel's signal-level sampling; Resume starts it again.
        [Test]
        public void SuspendAndResumeReachSignalLevelCheck()
        {
            IDeviceControl device = root.GetIDeviceControl();
            device.SearchDevice();
            IChannelControl channel = device.GetIChannelControl(1);
            // A private counter of the channel's signal-level samples, read through reflection.
            var samples = channel.GetType().GetField("levelSampleCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            root.GetISystemControl().Suspend();
            // The channel control was made just before Suspend, so a count of 0 after 5.5 s means
            // no sampling ran while suspended.
            Thread.Sleep(5500);
            Assert.That(samples.GetValue(channel), Is.EqualTo(0u));
            root.GetISystemControl().Resume();
            // Polls up to six seconds after Resume for the first sample.
            for (int i = 0; i < 60 && (uint)samples.GetValue(channel) == 0; i++) Thread.Sleep(100);
            Assert.That(samples.GetValue(channel), Is.GreaterThan(0u));
        }

        [Test]
        public void ProgramScanRunsOnceAtATime()
        {
            IDeviceControl device = root.GetIDeviceControl();
            device.SearchDevice();
            IProgramScanControl scan = device.GetIProgramScanControl(1);
            scan.StartProgramScan();
            // A second start while a scan runs is refused, and so is an abort with no scan
            // running.
            Assert.Throws<InvalidOperationException>(() => scan.StartProgramScan());
            scan.AbortProgramScan();
            Assert.Throws<InvalidOperationException>(() => scan.AbortProgramScan());
        }

        [Test]
        public void ServiceListAndProgramme()
        {
            IProgramControl program = root.GetIProgramControl();
            // The BS filter returns only BS services, and the unfiltered overload returns more, so
            // services of other types exist.
            var bs = program.GetServiceList(BroadcastTypes.BS, 65535);
            Assert.That(bs.Values.All(s => s.BroadcastTypes == BroadcastTypes.BS), Is.True);
            Assert.That(program.GetServiceList().Count, Is.GreaterThan(bs.Count));
            ProgramInfo now = program.GetProgramInfo(bs.Keys.First(), SearchDirection.Current);
            Assert.That(now.StartTime, Is.LessThanOrEqualTo(DateTime.Now));
            // ParamName shows which argument was rejected: None as the broadcast type, and 9999 as
            // the service id.
            Assert.That(Assert.Throws<ArgumentOutOfRangeException>(() => program.GetServiceList(BroadcastTypes.None, 65535)).ParamName, Is.EqualTo("broadcastTypes"));
            Assert.That(Assert.Throws<ArgumentOutOfRangeException>(() => program.GetServiceList(BroadcastTypes.TR, 9999)).ParamName, Is.EqualTo("serviceId"));
            Assert.Throws<ArgumentOutOfRangeException>(() => program.GetProgramInfo(9999, SearchDirection.Current));
        }

        [Test]
        public void ReservationSetListDuplicateDelete()
        {
            IReservationControl reservations = root.GetIReservationControl();
            uint channel = root.GetIProgramControl().GetServiceList().Keys.First();
            var info = new ReservationInfo { ChannelServiceId = channel, StartTime = DateTime.Now.AddHours(1), Duration = TimeSpan.FromMinutes(30), ReservationType = ReservationType.Record, Title = "r" };
            // SetReservation raises ReservationAdd; the check reads lastEvent, so any other event
            // arriving after it fails this line.
            uint id = reservations.SetReservation(info);
            Assert.That(eventSeen.WaitOne(2000) && lastEvent == DtvEvent.ReservationAdd, Is.True);
            Assert.That(reservations.GetReservationList()[id].Title, Is.EqualTo("r"));
            // The same info again is refused as a duplicate, and GetDuplicatedReservation names
            // exactly the id it clashes with.
            Assert.Throws<InvalidOperationException>(() => reservations.SetReservation(info));
            Assert.That(reservations.GetDuplicatedReservation(info), Is.EqualTo(new[] { id }));
            reservations.DeleteReservation(id);
            // A deleted id is out of range from then on; null info is refused with
            // ArgumentNullException.
            Assert.Throws<ArgumentOutOfRangeException>(() => reservations.DeleteReservation(id));
            Assert.Throws<ArgumentNullException>(() => reservations.SetReservation(null));
        }

        [Test]
        public void ConfigReadsAndChangesSettings()
        {
            IConfig config = root.GetIConfig();
            // 1500001 has seven digits and is kept; 10000000, one above the largest seven-digit
            // number, is rejected.
            config.SetZipCode(1500001);
            Assert.That(config.GetZipCode(), Is.EqualTo(1500001u));
            Assert.Throws<ArgumentOutOfRangeException>(() => config.SetZipCode(10000000));
            Assert.Throws<ArgumentOutOfRangeException>(() => config.GetLna(BroadcastTypes.None));
            // After SetNewPassword(0, 1234) a password exists and 1234 is accepted;
            // SetParentalLevel(10, 1) must be refused with UnauthorizedAccessException.
            config.SetNewPassword(0, 1234);
            Assert.That(config.HavePassword() && config.IsCorrectPassword(1234), Is.True);
            Assert.Throws<UnauthorizedAccessException>(() => config.SetParentalLevel(10, 1));
            var xml = new XmlDocument();
            xml.LoadXml("<t bitrate=\"4000\"/>");
            // The XML stored for 1 must come back unchanged; nothing is stored for 2, so it is out
            // of range.
            config.SetTranscodeParameter(1, xml);
            Assert.That(config.GetTranscodeParameter(1).OuterXml, Is.EqualTo(xml.OuterXml));
            Assert.Throws<ArgumentOutOfRangeException>(() => config.GetTranscodeParameter(2));
        }

        [Test]
        public void PartitionsRegisterSelectRemove()
        {
            IConfig config = root.GetIConfig();
            // Single requires the search to find exactly one partition.
            PartitionInfo found = config.SearchPartition().Single();
            config.RegisterPartition(found.DriveLetter);
            config.SelectRecordPartition(PartitionPriority.Secondary, found.PartitionId);
            uint primary, secondary;
            config.GetSelectedRecordPartitionId(out primary, out secondary);
            Assert.That(secondary, Is.EqualTo(found.PartitionId));
            // The primary partition cannot be removed, while the secondary just selected can, and
            // removing it drops it from the list.
            Assert.Throws<InvalidOperationException>(() => config.RemovePartition(primary));
            config.RemovePartition(found.PartitionId);
            Assert.That(config.GetRecordPartitionList().ContainsKey(found.PartitionId), Is.False);
            // 77 is no known partition, and ParamName names the argument.
            Assert.That(Assert.Throws<ArgumentOutOfRangeException>(() => config.RemovePartition(77)).ParamName, Is.EqualTo("partitionId"));
        }

        // A recording's content update wakes the content worker, which reloads and reports the new content.
        [Test]
        public void RecordedContentReportedByWorker()
        {
            // The recording leads to a ContentAdd event whose first argument is the new content
            // id, and GetContentInfo shows the title given to Record.
            Record(BroadcastTypes.BS, "recorded");
            DtvEventArgs added = WaitFor(DtvEvent.ContentAdd);
            Assert.That(added, Is.Not.Null);
            Assert.That(root.GetIContentControl().GetContentInfo((uint)added.Args[0]).Title, Is.EqualTo("recorded"));
        }

        static SearchItem Where(SearchKey key, ConditionType condition, object value) => new SearchItem { Key = key, Condition = condition, Value = value };

        // The list follows every search item and the sort; a value of the wrong type is refused.
        [Test]
        public void ContentSearchFollowsConditionsAndSort()
        {
            IContentControl content = root.GetIContentControl();
            // Exactly one content exists at the start; the two recordings add two, and the loop
            // waits up to three seconds for all three.
            uint original = content.GetContentList(null, null).Keys.Single();
            Record(BroadcastTypes.BS, "news");
            Record(BroadcastTypes.TR, "drama");
            for (int i = 0; i < 30 && content.GetContentList(null, null).Count < 3; i++) Thread.Sleep(100);
            var tr = new Collection<SearchItem> { Where(SearchKey.BroadcastType, ConditionType.Equal, BroadcastTypes.TR) };
            var latestFirst = new Collection<SortItem> { new SortItem { Key = SearchKey.StartTime, Order = OrderType.Descending } };
            // With the TR filter and the latest start first, the new "drama" leads and the
            // original content comes last, so the original is a TR content with an earlier start.
            var found = content.GetContentList(tr, latestFirst).Values.ToList();
            Assert.That(found.Select(c => c.Title).First(), Is.EqualTo("drama"));
            Assert.That(found.Select(c => c.ContentId).Last(), Is.EqualTo(original));
            tr.Add(Where(SearchKey.Title, ConditionType.NotLike, "drama"));
            // Every search item applies at once: NotLike "drama" removes the new recording from
            // the TR list, leaving only the original.
            Assert.That(content.GetContentList(tr, null).Keys, Is.EqualTo(new[] { original }));
            var none = new Collection<SearchItem> { Where(SearchKey.BroadcastType, ConditionType.Equal, BroadcastTypes.BS), Where(SearchKey.Title, ConditionType.Like, "zzz") };
            // Both items must match and no BS content has a title like "zzz", so the list is
            // empty.
            Assert.That(content.GetContentList(none, null), Is.Empty);
            // The value's type must fit the key: an int for ServiceId throws ArgumentException,
            // while a ushort for TransportStreamId passes.
            var wrongType = new Collection<SearchItem> { Where(SearchKey.ServiceId, ConditionType.Equal, 101) };
            Assert.Throws<ArgumentException>(() => content.GetContentList(wrongType, null));
            var tsid = new Collection<SearchItem> { Where(SearchKey.TransportStreamId, ConditionType.Equal, (ushort)0x4010) };
            Assert.DoesNotThrow(() => content.GetContentList(tsid, null));
        }

        // A native event that comes before anyone subscribed, or whose subscriber throws, leaves the
        // event manager usable: later subscribers are not blocked.
        [Test]
        public void NativeEventWithoutOrWithFailingSubscriber()
        {
            // A manager made directly, with no subscriber yet, must take RaiseEvent with null
            // arguments without throwing.
            var manager = new EventManager(OnEvent);
            Assert.DoesNotThrow(() => manager.RaiseEvent(null, null));
            EventRaisedHandler failing = delegate { throw new InvalidOperationException(); };
            manager.EventRaised += failing;
            // The subscriber's exception reaches the caller of RaiseEvent; unsubscribing
            // afterwards from a pool thread within two seconds shows no lock was left held.
            Assert.Throws<InvalidOperationException>(() => manager.RaiseEvent(null, null));
            Assert.IsTrue(System.Threading.Tasks.Task.Run(() => manager.EventRaised -= failing).Wait(2000), "unsubscribing is not blocked");
            ((IDisposable)manager).Dispose();
        }

        [Test]
        public void ContentsMailCommandAndSystem()
        {
            IContentControl content = root.GetIContentControl();
            ContentInfo first = content.GetContentList(null, null).Values.First();
            // The thumbnail path must end with the file name given in the content's info.
            Assert.That(content.GetThumbnailFilePath(first.ContentId), Does.EndWith(first.ThumbnailFileName));
            Assert.Throws<ArgumentOutOfRangeException>(() => content.GetContentInfo(9999));
            IMailControl mail = root.GetIMailControl();
            // Single requires exactly one mail at the start, so deleting it leaves the list empty.
            uint mailId = mail.GetMailList().Keys.Single();
            mail.DeleteMail(mailId);
            Assert.That(mail.GetMailList(), Is.Empty);
            Assert.That(Assert.Throws<ArgumentOutOfRangeException>(() => mail.DeleteMail(4242)).ParamName, Is.EqualTo("mailId"));
            uint channel = root.GetIProgramControl().GetServiceList().Keys.First();
            // A preview reservation two hours ahead; Synchronize must then answer 1.
            root.GetIReservationControl().SetReservation(new ReservationInfo { ChannelServiceId = channel, StartTime = DateTime.Now.AddHours(2), Duration = TimeSpan.FromMinutes(10), ReservationType = ReservationType.Preview });
            Assert.That(root.GetICommandControl().Synchronize(), Is.EqualTo(1u));
            root.GetISystemControl().Suspend();
            // While suspended, a second Suspend and a Synchronize are both refused; Resume lets
            // TearDown dispose a running instance.
            Assert.Throws<InvalidOperationException>(() => root.GetISystemControl().Suspend());
            Assert.Throws<InvalidOperationException>(() => root.GetICommandControl().Synchronize());
            root.GetISystemControl().Resume();
        }
    }
}
