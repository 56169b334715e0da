using System;
using System.Linq;
using System.Threading;
using System.Xml;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;
using NUnit.Framework;

namespace Ixtevik.Tests.DigitalTV
{
    // Each test starts SdkRoot on the stand-in tuner and works through the controls it hands out.
    [TestFixture, NonParallelizable]
    public class SdkRootTests
    {
        SdkRoot root;
        AutoResetEvent eventSeen;
        DtvEvent lastEvent;

        [SetUp]
        public void Start()
        {
            eventSeen = new AutoResetEvent(false);
            root = SdkRoot.Initialize((s, e) => { lastEvent = e.DtvEvent; eventSeen.Set(); }, false);
        }

        [TearDown]
        public void Stop() => root.Dispose();

        [Test]
        public void SecondInitializeWhileRunningThrows()
        {
            Assert.Throws<InvalidOperationException>(() => SdkRoot.Initialize((s, e) => { }, false));
            Assert.Throws<ArgumentNullException>(() => SdkRoot.Initialize(null, false, new InitParameter()));
        }

        [Test]
        public void SearchDeviceListsTunerAndRaisesEvent()
        {
            IDeviceControl device = root.GetIDeviceControl();
            device.SearchDevice();
            Assert.That(device.GetDeviceList()[1].DeviceName, Is.EqualTo("Stand-in DTV tuner"));
            Assert.That(eventSeen.WaitOne(2000), Is.True);
            Assert.That(device.GetIChannelControl(1).GetSignalParameter().Level, Is.GreaterThan(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => device.GetIChannelControl(9));
            Assert.That(device.GetICasControl(1).GetCasInfo().CasId.Value, Is.EqualTo(0x0005));
        }

        [Test]
        public void ProgramScanRunsOnceAtATime()
        {
            IDeviceControl device = root.GetIDeviceControl();
            device.SearchDevice();
            IProgramScanControl scan = device.GetIProgramScanControl(1);
            scan.StartProgramScan();
            Assert.Throws<InvalidOperationException>(() => scan.StartProgramScan());
            scan.AbortProgramScan();
            Assert.Throws<InvalidOperationException>(() => scan.AbortProgramScan());
        }

        [Test]
        public void ServiceListAndProgramme()
        {
            IProgramControl program = root.GetIProgramControl();
            var bs = program.GetServiceList(BroadcastTypes.BS, 65535);
            Assert.That(bs.Values.All(s => s.BroadcastTypes == BroadcastTypes.BS), Is.True);
            Assert.That(program.GetServiceList().Count, Is.GreaterThan(bs.Count));
            ProgramInfo now = program.GetProgramInfo(bs.Keys.First(), SearchDirection.Current);
            Assert.That(now.StartTime, Is.LessThanOrEqualTo(DateTime.Now));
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
            uint id = reservations.SetReservation(info);
            Assert.That(eventSeen.WaitOne(2000) && lastEvent == DtvEvent.ReservationAdd, Is.True);
            Assert.That(reservations.GetReservationList()[id].Title, Is.EqualTo("r"));
            Assert.Throws<InvalidOperationException>(() => reservations.SetReservation(info));
            Assert.That(reservations.GetDuplicatedReservation(info), Is.EqualTo(new[] { id }));
            reservations.DeleteReservation(id);
            Assert.Throws<ArgumentOutOfRangeException>(() => reservations.DeleteReservation(id));
            Assert.Throws<ArgumentNullException>(() => reservations.SetReservation(null));
        }

        [Test]
        public void ConfigReadsAndChangesSettings()
        {
            IConfig config = root.GetIConfig();
            config.SetZipCode(1500001);
            Assert.That(config.GetZipCode(), Is.EqualTo(1500001u));
            Assert.Throws<ArgumentOutOfRangeException>(() => config.SetZipCode(10000000));
            Assert.Throws<ArgumentOutOfRangeException>(() => config.GetLna(BroadcastTypes.None));
            config.SetNewPassword(0, 1234);
            Assert.That(config.HavePassword() && config.IsCorrectPassword(1234), Is.True);
            Assert.Throws<UnauthorizedAccessException>(() => config.SetParentalLevel(10, 1));
            var xml = new XmlDocument();
            xml.LoadXml("<t bitrate=\"4000\"/>");
            config.SetTranscodeParameter(1, xml);
            Assert.That(config.GetTranscodeParameter(1).OuterXml, Is.EqualTo(xml.OuterXml));
            Assert.Throws<ArgumentOutOfRangeException>(() => config.GetTranscodeParameter(2));
        }

        [Test]
        public void PartitionsRegisterSelectRemove()
        {
            IConfig config = root.GetIConfig();
            PartitionInfo found = config.SearchPartition().Single();
            config.RegisterPartition(found.DriveLetter);
            config.SelectRecordPartition(PartitionPriority.Secondary, found.PartitionId);
            uint primary, secondary;
            config.GetSelectedRecordPartitionId(out primary, out secondary);
            Assert.That(secondary, Is.EqualTo(found.PartitionId));
            Assert.Throws<InvalidOperationException>(() => config.RemovePartition(primary));
            config.RemovePartition(found.PartitionId);
            Assert.That(config.GetRecordPartitionList().ContainsKey(found.PartitionId), Is.False);
        }

        [Test]
        public void ContentsMailCommandAndSystem()
        {
            IContentControl content = root.GetIContentControl();
            ContentInfo first = content.GetContentList(null, null).Values.First();
            Assert.That(content.GetThumbnailFilePath(first.ContentId), Does.EndWith(first.ThumbnailFileName));
            Assert.Throws<ArgumentOutOfRangeException>(() => content.GetContentInfo(9999));
            IMailControl mail = root.GetIMailControl();
            uint mailId = mail.GetMailList().Keys.Single();
            mail.DeleteMail(mailId);
            Assert.That(mail.GetMailList(), Is.Empty);
            Assert.That(root.GetICommandControl().Synchronize(), Is.EqualTo(0u));
            root.GetISystemControl().Suspend();
            Assert.Throws<InvalidOperationException>(() => root.GetISystemControl().Suspend());
            Assert.Throws<InvalidOperationException>(() => root.GetICommandControl().Synchronize());
            root.GetISystemControl().Resume();
        }
    }
}
