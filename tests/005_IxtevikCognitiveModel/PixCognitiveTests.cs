/*
 * Tests the cognitive model client against a separate HTTP service process that the fixture builds
 * if needed and starts once under mono on a free loopback port. Common and Content build the event
 * data the calls share, and Initialized gives a client pointed at the service. Each test checks
 * either the JSON shape of the data types or the true/false and result values the client returns
 * for accepted, refused and unreachable calls. The service is killed after the last test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Ixtevik.CognitiveModel;
using Ixtevik.CognitiveModel.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace Ixtevik.Tests.CognitiveModel
{
    // Runs against the stand-in service (stubs/CognitiveService), started here as its users start it.
    public class PixCognitiveTests
    {
        Process service;
        string address;

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time; its folder is
        /// tests/005_IxtevikCognitiveModel, so going up two levels reaches the repository root
        /// whatever the working directory.
        /// </summary>
        static string Root([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));

        [OneTimeSetUp]
        public void StartService()
        {
            var exe = Path.Combine(Root(), "stubs", "CognitiveService", "bin", "Debug", "CognitiveService.exe");
            // The service is built with dotnet only when its exe is absent, and the build is
            // awaited before the service starts.
            if (!File.Exists(exe))
                Process.Start("dotnet", "build \"" + Path.Combine(Root(), "stubs", "CognitiveService", "CognitiveService.csproj") + "\"").WaitForExit();
            // Binding port 0 lets the system choose a free port; the listener is stopped straight
            // away so the service can bind that port itself.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            address = "http://localhost:" + port + "/";
            service = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the first output line blocks until the service reports it is listening, so
            // no test sends a request before the port is open.
            Assert.IsTrue(service.StandardOutput.ReadLine().StartsWith("CognitiveService listening"));
        }

        [OneTimeTearDown]
        public void StopService() => service.Kill();

        static CommonEventData Common() => new CommonEventData(
            new Application("app", "1.0", new Platform("Windows", "10", "x64")), new List<DeviceName> { new DeviceName("tuner") }, new User("u1", 13));

        static ContentData Content(uint serviceId) => new ContentData
        {
            Service = new Service(serviceId, Broadcasting.adtv),
            Program = new Program { EventId = 7, StartTime = new DateTime(2026, 12, 25, 9, 0, 0), Name = "news", ContentsList = new List<Content> { new Content(1, 2, 3) } },
        };

        IPixCognitive Initialized(string clientId = "client")
        {
            var model = new PixCognitive();
            model.Initialize(address, clientId);
            return model;
        }

        [Test]
        public void DataIsWrittenUnderItsAttributeNames()
        {
            // The anonymous object's property names c, x and s become the top-level JSON keys the
            // paths below start from; ContentData built as in Content must yield no id key.
            var json = JObject.Parse(JsonConvert.SerializeObject(new { c = Common(), x = Content(101), s = new Status(new Video(new Window(640, 480, WindowState.maximized)), new Audio(30)) }));
            Assert.AreEqual("2026-12-25 09:00:00", (string)json.SelectToken("x.program.start_time"));
            Assert.AreEqual("adtv", (string)json.SelectToken("x.service.broadcasting"));
            Assert.AreEqual(3, (int)json.SelectToken("x.program.content[0].user_nibble"));
            Assert.AreEqual("x64", (string)json.SelectToken("c.application.platform.architecture"));
            Assert.AreEqual(13, (int)json.SelectToken("c.user.area_code"));
            Assert.AreEqual("tuner", (string)json.SelectToken("c.device[0].name"));
            Assert.AreEqual("maximized", (string)json.SelectToken("s.video.window.state"));
            Assert.IsNull(json.SelectToken("x.id"));
        }

        [Test]
        public void EventsAreTakenAndQueriesAnswerFromThem()
        {
            // This uses the shared root's client, which the test disposes at the end; after
            // PixCognitiveRoot.Instance.Dispose the same client must answer false.
            var model = PixCognitiveRoot.Instance.IPixCognitive;
            model.Initialize(address, "root");
            var reservation = new Reservation { ReservationId = 5, Service = new Service(102, Broadcasting.adtv) };
            Assert.IsTrue(model.ReservationEvent(Ixtevik.CognitiveModel.Type.UpdateType.Add, Common(), reservation));
            Assert.IsTrue(model.ReservationCustom(Ixtevik.CognitiveModel.Type.UpdateType.Add, Common(), reservation));
            Assert.IsTrue(model.ReservationDeleted(Common(), reservation));
            Assert.IsTrue(model.LivePlay(Common(), new Status(new Video(new Window(640, 480, WindowState.normal)), new Audio(30)), Content(101)));
            Assert.IsTrue(model.LiveStop(Common()));
            Assert.IsTrue(model.FilePlay(Common(), new Ixtevik.CognitiveModel.Stream { Time = DateTime.Now, Speed = 1.0 }, Content(101)));
            Assert.IsTrue(model.FileStop(Common()));
            var ids = new List<ushort> { 101, 102, 103 };
            // Services 101 to 103 are queried; only 101 was played and 102 reserved, and the
            // preview map holds just 101 with 2 while the thumbnail map holds keys 101 and 102.
            Assert.AreEqual(new Dictionary<ushort, uint> { [101] = 2 }, model.GetPreviewPoint(Broadcasting.adtv, ids).Result);
            var uris = model.GetThumbnailUri(Broadcasting.adtv, ids).Result;
            CollectionAssert.AreEquivalent(new ushort[] { 101, 102 }, uris.Keys);
            PixCognitiveRoot.Instance.Dispose();
            Assert.IsFalse(model.LiveStop(Common()));
        }

        [Test]
        public void RefusedCallsAnswerFalse()
        {
            // Each call below is expected to answer false for the reason in its message;
            // Initialized("") gives a client with an empty client id.
            var model = Initialized("refused");
            Assert.IsFalse(model.LiveStop(Common()), "nothing playing");
            Assert.IsFalse(model.ReservationDeleted(Common(), new Reservation { ReservationId = 9 }), "unknown reservation");
            Assert.IsFalse(model.LivePlay(Common(), null, Content(101)), "status missing");
            Assert.IsFalse(Initialized("").FileStop(Common()), "no client id");
        }

        [Test]
        public void UnreachableServiceAnswersFalseAndEmpty()
        {
            var model = new PixCognitive();
            // Nothing listens on port 1 of localhost, so each request fails to connect; the client
            // must turn that into false and an empty result instead of throwing.
            model.Initialize("http://localhost:1/", "client");
            Assert.IsFalse(model.FileStop(Common()));
            Assert.IsEmpty(model.GetThumbnailUri(Broadcasting.tr, new List<ushort> { 1 }).Result);
        }
    }
}
