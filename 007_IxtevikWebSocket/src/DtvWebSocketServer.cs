/*
 * Runs a WebSocket server on localhost that turns each JSON text message into a request object
 * found by name, executes it against IDtvControl, and replies only to the sending session. Start
 * also subscribes to every event declared on IDtvControl and its sub-control interfaces and
 * broadcasts each one to all clients as JSON. Stop undoes those subscriptions with the closures
 * Start stored in unsubscribe_, then stops the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Script.Serialization;

using Newtonsoft.Json;
using WebSocketSharp;
using WebSocketSharp.Server;
using Ixtevik.Common;

[assembly: InternalsVisibleTo("Ixtevik.Tests")]

namespace Ixtevik.WebSocket
{
    /// <summary>
    /// WebSocket サーバー: テキストメッセージ {"Name":"reqXxx","Data":{...}} を reqXxx へ渡し、応答を送り元へ返す。
    /// I*Control のイベントは {"Name":イベント名,"Data":内容} で全クライアントへ通知する。
    /// </summary>
    public class DtvWebSocketServer
    {
        private const string Category = "DtvWebSocketServer";
        private WebSocketServer server_;
        /// <summary>
        /// One closure per subscribed event, each holding the exact handler instance added, so Stop
        /// can remove precisely those handlers.
        /// </summary>
        private readonly List<Action> unsubscribe_ = new List<Action>();

        public bool IsListening { get { return server_ != null && server_.IsListening; } }

        /// <summary>
        /// One dispatcher is shared by every session through the per-session initializer.
        /// Sub-controls that are null are skipped. The server starts before any event subscription,
        /// so an early event can already be broadcast.
        /// </summary>
        public void Start(int port, IDtvControl control, IPixLogger logger)
        {
            Logger.Initialize(logger);
            var dispatcher = new RequestDispatcher(control);
            server_ = new WebSocketServer("ws://localhost:" + port);
            server_.AddWebSocketService<Session>("/", session => session.Dispatcher = dispatcher);
            server_.Start();
            var targets = new Dictionary<Type, object> { { typeof(IDtvControl), control }, { typeof(IProgramControl), control.IProgramControl },
                                                         { typeof(IReservationControl), control.IReservationControl }, { typeof(IContentManageControl), control.IContentManageControl },
                                                         { typeof(ISettingControl), control.ISettingControl }, { typeof(IWindowControl), control.IWindowControl } };
            foreach (var target in targets.Where(t => t.Value != null))
            {
                // GetEvents lists the events the interface declares. An event whose delegate type
                // is not DtvEventHandler would make AddEventHandler throw.
                foreach (EventInfo ev in target.Key.GetEvents())
                {
                    // Since C# 5 the foreach variable is fresh on each iteration, so each handler
                    // reports its own event's name.
                    DtvEventHandler handler = (sender, eventData) => Notify(ev.Name, eventData);
                    ev.AddEventHandler(target.Value, handler);
                    unsubscribe_.Add(() => ev.RemoveEventHandler(target.Value, handler));
                }
            }
            Logger.Info("Started on port " + port, Category);
        }

        /// <summary>
        /// Calling Stop before Start does nothing, because the list is empty and server_ is null.
        /// </summary>
        public void Stop()
        {
            unsubscribe_.ForEach(unsubscribe => unsubscribe());
            unsubscribe_.Clear();
            server_?.Stop();
            server_ = null;
        }

        /// <summary>
        /// Events that arrive while the server is not listening are dropped. Otherwise the JSON has
        /// the form {"Name":&lt;event name&gt;,"Data":&lt;eventData&gt;}.
        /// </summary>
        private void Notify(string name, object eventData)
        {
            if (IsListening)
            {
                server_.WebSocketServices["/"].Sessions.Broadcast(JsonConvert.SerializeObject(new Dictionary<string, object> { { "Name", name }, { "Data", eventData } }));
            }
        }

        private class Session : WebSocketBehavior
        {
            public RequestDispatcher Dispatcher { get; set; }

            protected override void OnMessage(MessageEventArgs e)
            {
                // The reply callback decodes args.Data as UTF-8 and sends it to this session only.
                Dispatcher.Dispatch(e.Data, ID, (sender, args) => Send(Encoding.UTF8.GetString(args.Data)));
            }
        }
    }

    /// <summary>
    /// 要求名から reqXxx を作って実行する。不明な要求・JSON でないメッセージは failure で応答する。
    /// </summary>
    class RequestDispatcher
    {
        private readonly IDtvControl control_;

        public RequestDispatcher(IDtvControl control)
        {
            this.control_ = control;
        }

        /// <summary>
        /// Example: {"Name":"reqFoo","Data":{}} yields name "reqFoo", which is looked up as type
        /// Ixtevik.WebSocket.reqFoo in this assembly. Any name not starting with "req", or naming a
        /// type that does not derive from RequestMessageTransaction, gets an ErrorTransaction.
        /// Malformed JSON, a missing "Name" key or a failed CreateInstance is caught, and jsondata
        /// may then still be null when passed to Execute.
        /// </summary>
        public void Dispatch(string message, string sessionId, SendRequestEventHandler send)
        {
            Dictionary<string, object> jsondata = null;
            string name = null;
            RequestMessageTransaction request;
            try
            {
                jsondata = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(message);
                name = jsondata["Name"] as string;
                Type type = (name != null && name.StartsWith("req")) ? GetType().Assembly.GetType("Ixtevik.WebSocket." + name) : null;
                request = (type != null && type.IsSubclassOf(typeof(RequestMessageTransaction)))
                        ? (RequestMessageTransaction)Activator.CreateInstance(type)
                        : new ErrorTransaction("[ERROR] Unknown request: " + name);
            }
            catch (Exception e)
            {
                request = new ErrorTransaction("[ERROR] Invalid message: " + e.Message);
            }
            // The send callback is attached before Execute, so the response produced during
            // execution reaches the sender.
            request.SendRequest += send;
            request.Execute(control_, sessionId, jsondata);
        }

        /// <summary>
        /// Logs its text as a warning and answers with "resError" and null data.
        /// </summary>
        private class ErrorTransaction : RequestMessageTransaction
        {
            public ErrorTransaction(string errorText)
            {
                errorText_ = errorText;
            }

            protected override void exec(Dictionary<string, object> jsondata)
            {
                Logger.Warn(errorText_, Category);
                SendResponse("resError", null);
            }
        }
    }
}
