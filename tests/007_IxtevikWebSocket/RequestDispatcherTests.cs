/*
 * Tests RequestDispatcher by sending it JSON request strings and reading back the JSON response it
 * hands to its callback, with a fake IDtvControl built on RealProxy. Each test puts lambdas under
 * method names in a shared dictionary. The proxy runs the lambda for the called method with the
 * call's argument array, so a lambda can fill out parameters. Calls that return an interface get a
 * nested fake that shares the same dictionary. SetUp gives each test a fresh dictionary and proxy.
 * The last test starts a real DtvWebSocketServer on a loopback port and checks that a response and
 * a pushed event reach a WebSocket client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;

using Newtonsoft.Json.Linq;
using NUnit.Framework;
using Ixtevik.WebSocket;
using Ixtevik.WebSocket.Data;

namespace Ixtevik.Tests.WebSocket
{
    /// <summary>
    /// The caller's I*Control: each method answers through the function the test puts under its name
    /// (args as the method has them, out parameters set in args); the I*Control properties give the same fake.
    /// </summary>
    class FakeControl : RealProxy
    {
        /// <summary>
        /// Keyed by method name only, so overloads share one entry, and event subscriptions arrive
        /// under their accessor names, such as add_ReservationUpdate.
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> on_;

        public FakeControl(Type type, Dictionary<string, Func<object[], object>> on) : base(type) { on_ = on; }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // The same array is passed to the lambda and then returned as the out arguments, so a
            // lambda that writes args[3] sets the method's fourth parameter as seen by the caller.
            object[] args = call.Args;
            Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
            Func<object[], object> answer;
            // A registered lambda wins. Without one, an interface-typed return gets a nested fake
            // over the same dictionary, so handlers reached through I*Control properties still hit
            // the test's lambdas. Anything else returns null.
            object ret = on_.TryGetValue(call.MethodName, out answer) ? answer(args)
                       : returnType.IsInterface ? new FakeControl(returnType, on_).GetTransparentProxy() : null;
            // All arguments are handed back as out arguments (count args.Length), whether or not
            // they were written.
            return new ReturnMessage(ret, args, args.Length, call.LogicalCallContext, call);
        }
    }

    [TestFixture]
    public class RequestDispatcherTests
    {
        private Dictionary<string, Func<object[], object>> on_;
        private IDtvControl control_;

        [SetUp]
        public void SetUp()
        {
            on_ = new Dictionary<string, Func<object[], object>>();
            // Each test starts with an empty handler map, so lambdas from one test never answer
            // another.
            control_ = (IDtvControl)new FakeControl(typeof(IDtvControl), on_).GetTransparentProxy();
        }

        /// <summary>
        /// A new dispatcher is made per call, so state carries between two Sends only through on_.
        /// The result stays null if the callback has not run by the time Dispatch returns.
        /// </summary>
        private JObject Send(string message)
        {
            JObject response = null;
            new RequestDispatcher(control_).Dispatch(message, "session1", (sender, args) => response = JObject.Parse(Encoding.UTF8.GetString(args.Data)));
            return response;
        }

        [Test]
        public void ProgramListIsAskedForTheRequestedDayAndBroadcast()
        {
            object[] got = null;
            // args[3] is the list out parameter. The whole array is kept so the first three inputs
            // can be checked afterwards.
            on_["GetProgramList"] = args => { got = args; args[3] = new List<Program> { new Program { objectId = 5, eventName = "News" } }; return true; };

            JObject res = Send("{\"Name\":\"reqGetProgramList\",\"Data\":{\"dateSegment\":\"NextDay\",\"broadcastType\":2}}");

            Assert.That(res["Name"].ToString(), Is.EqualTo("resGetProgramList"));
            Assert.That(res["Result"].ToString(), Is.EqualTo("success"));
            Assert.That(res["Data"][0]["eventName"].ToString(), Is.EqualTo("News"));
            // The request gives no third value, yet the control must receive 0xffff. The numeric
            // broadcastType 2 must arrive as BroadcastType.BS.
            Assert.That(got.Take(3), Is.EqualTo(new object[] { DateSegment.NextDay, BroadcastType.BS, (ushort)0xffff }));
        }

        [Test]
        public void ProgramListWithUnknownDateIsRefusedBeforeTheControl()
        {
            // The dispatcher turns control exceptions into failures (see the throwing-control
            // test). A call that got through would therefore show "control called" instead of the
            // dateSegment text and fail the ErrorText check.
            on_["GetProgramList"] = args => { throw new AssertionException("control called"); };

            JObject res = Send("{\"Name\":\"reqGetProgramList\",\"Data\":{\"dateSegment\":\"Yesterday\",\"broadcastType\":\"BS\"}}");

            Assert.That(res["Result"].ToString(), Is.EqualTo("failure"));
            Assert.That(res["ErrorText"].ToString(), Does.Contain("Invalid dateSegment"));
        }

        [Test]
        public void ReservationIsSetWithItsRepeatThenRemoved()
        {
            Reservation reservation = null;
            List<uint> removed = null;
            // args[1] is the out object id. The response's Data must carry this 7.
            on_["SetReservation"] = args => { reservation = (Reservation)args[0]; args[1] = 7u; return true; };
            on_["RemoveReservations"] = args => { removed = (List<uint>)args[0]; return true; };

            JObject set = Send("{\"Name\":\"reqSetProgramReservation\",\"Data\":{\"recordTargetId\":41,\"recordQuality\":\"HX\",\"detachable\":true,"
                             + "\"repeatParam\":{\"type\":\"Series\",\"repeatMaxCount\":3}}}");
            JObject remove = Send("{\"Name\":\"reqRemoveReservations\",\"Data\":{\"objectIds\":[7,8]}}");

            Assert.That(set["Data"].Value<uint>(), Is.EqualTo(7));
            // The request gives no recordType. Program must follow from the request name
            // reqSetProgramReservation.
            Assert.That(reservation.recordType, Is.EqualTo(RecordType.Program));
            Assert.That(reservation.recordTargetId, Is.EqualTo(41));
            Assert.That(reservation.recordQuality, Is.EqualTo(RecordQuality.HX));
            Assert.That(reservation.repeatParam.type, Is.EqualTo(RepeatType.Series));
            Assert.That(reservation.repeatParam.repeatMaxCount, Is.EqualTo(3));
            Assert.That(remove["Result"].ToString(), Is.EqualTo("success"));
            Assert.That(removed, Is.EqualTo(new uint[] { 7, 8 }));
        }

        [Test]
        public void ReservationListBySearchIdIsNotOffered()
        {
            // No handler is registered, so the failure must come from the dispatcher itself.
            JObject res = Send("{\"Name\":\"reqGetReservationList\",\"Data\":{\"searchId\":3}}");

            Assert.That(res["Result"].ToString(), Is.EqualTo("failure"));
            Assert.That(res["ErrorText"].ToString(), Does.Contain("Not implement search function"));
            Assert.That(res["Data"], Is.Empty);
        }

        [Test]
        public void ProgramSearchConditionIsRegisteredFromTheRequestFields()
        {
            SearchCondition condition = null;
            // args[1] is the out UpdateInfo, whose updateType the response's Data must echo.
            on_["SetSearchCondition"] = args => { condition = (SearchCondition)args[0]; args[1] = new UpdateInfo(UpdateType.Add); return true; };

            JObject res = Send("{\"Name\":\"reqRegistProgramSearchCondition\",\"Data\":{\"key\":\"k1\",\"keywords\":[\"news\",\"sport\"],"
                             + "\"broadcastType\":\"BS\",\"dayOfWeek\":3,\"channelServiceId\":101}}");

            Assert.That(res["Result"].ToString(), Is.EqualTo("success"));
            Assert.That(res["Data"]["updateType"].Value<int>(), Is.EqualTo((int)UpdateType.Add));
            Assert.That(condition.key, Is.EqualTo("k1"));
            Assert.That(condition.keywords, Is.EqualTo(new[] { "news", "sport" }));
            Assert.That(condition.broadcastType, Is.EqualTo(SearchCondition.BroadcastWaveType.BS));
            // The numeric dayOfWeek is read as a DayOfTheWeek value, which this test fixes as
            // Monday for 3.
            Assert.That(condition.dayOfWeek, Is.EqualTo(SearchCondition.DayOfTheWeek.Monday));
            Assert.That(condition.channelServiceId, Is.EqualTo(101));
        }

        [Test]
        public void ContentSearchConditionIsRegisteredAndAnEmptyKeyIsNotRemoved()
        {
            ContentSearchCondition condition = null;
            on_["SetSearchCondition"] = args => { condition = (ContentSearchCondition)args[0]; args[1] = new UpdateInfo(UpdateType.Add); return true; };
            // The throwing handler makes any call that reaches the control show up in ErrorText
            // instead of the argument message.
            on_["RemoveSearchCondition"] = args => { throw new AssertionException("control called"); };

            JObject set = Send("{\"Name\":\"reqRegistContentSearchCondition\",\"Data\":{\"key\":\"c1\",\"viewed\":\"Unviewed\"}}");
            JObject remove = Send("{\"Name\":\"reqRemoveContentSearchCondition\",\"Data\":{\"searchKey\":\"\"}}");

            Assert.That(set["Result"].ToString(), Is.EqualTo("success"));
            Assert.That(condition.key, Is.EqualTo("c1"));
            Assert.That(condition.viewed, Is.EqualTo(ContentSearchCondition.ViewedState.Unviewed));
            Assert.That(remove["Result"].ToString(), Is.EqualTo("failure"));
            Assert.That(remove["ErrorText"].ToString(), Does.Contain("Invalid argument: searchKey"));
        }

        [Test]
        public void SettingValueGoesBackAndTheControlsRefusalIsPassedOn()
        {
            // The out parameter must be given a byte, the type the method declares, not a boxed
            // int.
            on_["GetEpgMagnificationRatio"] = args => { args[0] = (byte)3; return true; };
            // Writing args[1] and returning false models a refusal. The dispatcher must copy that
            // text verbatim into ErrorText.
            on_["SetEpgMagnificationRatio"] = args => { args[1] = "ratio out of range"; return false; };

            JObject get = Send("{\"Name\":\"reqGetEpgMagnificationRatio\",\"Data\":{}}");
            JObject set = Send("{\"Name\":\"reqSetEpgMagnificationRatio\",\"Data\":{\"ratio\":9}}");

            Assert.That(get["Data"]["value"].Value<int>(), Is.EqualTo(3));
            Assert.That(set["Result"].ToString(), Is.EqualTo("failure"));
            Assert.That(set["ErrorText"].ToString(), Is.EqualTo("ratio out of range"));
        }

        // No handler reaches IWindowControl; the viewer-side requests go to IDtvControl itself.
        [Test]
        public void BmlKeyGoesToTheViewer()
        {
            object[] got = null;
            on_["SetBmlKey"] = args => { got = args; return true; };

            JObject res = Send("{\"Name\":\"reqSendBmlKey\",\"Data\":{\"keyCode\":\"Blue\",\"pressed\":true}}");

            Assert.That(res["Name"].ToString(), Is.EqualTo("resSendBmlKey"));
            Assert.That(res["Result"].ToString(), Is.EqualTo("success"));
            Assert.That(got.Take(2), Is.EqualTo(new object[] { BmlKey.Blue, true }));
        }

        /// <summary>
        /// Only names in the dispatcher's table are accepted, even when a name looks like a message
        /// type.
        /// </summary>
        [TestCase("{\"Name\":\"reqNoSuchThing\",\"Data\":{}}", "Unknown request: reqNoSuchThing")]
        [TestCase("{\"Name\":\"RequestMessageTransaction\"}", "Unknown request: RequestMessageTransaction")]
        [TestCase("hello", "Invalid message")]
        [TestCase("{\"Data\":{}}", "Invalid message")]
        public void UnknownOrUnreadableMessageIsAnsweredWithFailure(string message, string error)
        {
            JObject res = Send(message);

            Assert.That(res["Result"].ToString(), Is.EqualTo("failure"));
            Assert.That(res["ErrorText"].ToString(), Does.Contain(error));
        }

        [Test]
        public void ControlThatThrowsOrMissingDataStillGetsAFailureAnswer()
        {
            on_["GetProgramInfo"] = args => { throw new InvalidOperationException("tuner gone"); };

            // The exception message must reach ErrorText.
            JObject thrown = Send("{\"Name\":\"reqProgramInfo\",\"Data\":{\"objectId\":1}}");
            // Even without Data, the response keeps the matching response name.
            JObject noData = Send("{\"Name\":\"reqProgramInfo\"}");

            Assert.That(thrown["Result"].ToString(), Is.EqualTo("failure"));
            Assert.That(thrown["ErrorText"].ToString(), Does.Contain("tuner gone"));
            Assert.That(noData["Name"].ToString(), Is.EqualTo("resProgramInfo"));
            Assert.That(noData["Result"].ToString(), Is.EqualTo("failure"));
        }

        [Test]
        public void ServerAnswersItsClientAndSendsControlEventsToIt()
        {
            DtvEventHandler reservationUpdate = null;
            // Captures the handler the server subscribes, so the test can raise ReservationUpdate
            // itself.
            on_["add_ReservationUpdate"] = args => { reservationUpdate = (DtvEventHandler)args[0]; return null; };
            on_["GetReservationList"] = args => { args[0] = new List<Reservation> { new Reservation { objectId = 9 } }; return true; };
            // Binding to port 0 lets the OS pick a free port, which is released before the server
            // takes it. Another process could grab it in between.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new DtvWebSocketServer();
            server.Start(port, control_, null);
            var received = new List<JObject>();
            try
            {
                using (var client = new WebSocketSharp.WebSocket("ws://localhost:" + port + "/"))
                {
                    // OnMessage runs on the client's thread, hence the lock around the shared
                    // list.
                    client.OnMessage += (sender, e) => { lock (received) received.Add(JObject.Parse(e.Data)); };
                    client.Connect();
                    client.Send("{\"Name\":\"reqGetReservationList\",\"Data\":{\"searchId\":0}}");
                    // After(5000, 50) polls every 50 ms for up to 5 s until one response has
                    // arrived.
                    Assert.That(() => { lock (received) return received.Count; }, Is.EqualTo(1).After(5000, 50));
                    // Raising the captured event must make the server push a second message, named
                    // after the event, to the connected client.
                    reservationUpdate(this, new ReservationUpdateInfo(UpdateType.Add, new List<uint> { 9 }));
                    Assert.That(() => { lock (received) return received.Count; }, Is.EqualTo(2).After(5000, 50));
                }
            }
            finally
            {
                // Stops the server even when an assertion inside fails, so its port is freed.
                server.Stop();
            }

            Assert.That(received[0]["Name"].ToString(), Is.EqualTo("resGetReservationList"));
            Assert.That(received[0]["Data"][0]["objectId"].Value<int>(), Is.EqualTo(9));
            Assert.That(received[1]["Name"].ToString(), Is.EqualTo("ReservationUpdate"));
            Assert.That(received[1]["Data"]["objectIds"][0].Value<int>(), Is.EqualTo(9));
        }
    }
}
