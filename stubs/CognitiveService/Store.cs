/*
 * Stand-in for the cognitive (PIS) web service: keeps, per PIS client ID, what each event call sends
 * (reservations, the live and file playback under way) and, over all clients, the services seen and
 * how often each was played. The two queries answer from that data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CognitiveService
{
    class Store
    {
        class Client
        {
            public readonly Dictionary<uint, JObject> Reservations = new Dictionary<uint, JObject>();
            public readonly Dictionary<uint, JObject> Custom = new Dictionary<uint, JObject>();
            public JObject Live;
            public JObject File;
        }

        static readonly string[] Broadcastings = { "none", "tr", "bs", "cs", "adtv" };

        readonly Dictionary<string, Client> clients = new Dictionary<string, Client>();
        readonly Dictionary<string, uint> plays = new Dictionary<string, uint>();
        readonly HashSet<string> services = new HashSet<string>();
        public readonly List<JObject> Received = new List<JObject>();

        public int Handle(string method, Uri url, string clientId, string body, out string answer)
        {
            answer = "";
            if (string.IsNullOrEmpty(clientId))
            {
                answer = "no client id";
                return 401;
            }
            var path = url.AbsolutePath.Trim('/');
            if (method == "GET" && (path == "preview_point" || path == "thumbnail_uri"))
            {
                return Query(path, url, out answer);
            }
            if (method != "POST" || !path.StartsWith("event/"))
            {
                answer = "unknown";
                return 404;
            }

            var data = JsonConvert.DeserializeObject<JObject>(body, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            if (!IsTime(data["time"]) || !(data["application"] is JObject) || !(data["device"] is JArray))
            {
                answer = "time, application and device are required";
                return 400;
            }
            if (!clients.TryGetValue(clientId, out var client))
            {
                client = clients[clientId] = new Client();
            }

            var status = Event(path.Substring("event/".Length), data, client, out answer);
            if (status == 200)
            {
                Received.Add(data);
            }
            return status;
        }

        int Event(string name, JObject data, Client client, out string answer)
        {
            answer = "{}";
            var reservation = data["reservation"] as JObject;
            var content = data["content"] as JObject;
            switch (name)
            {
                case "reservation_event":
                case "reservation_custom":
                    if (reservation?["id"] == null) return Refuse("reservation id is required", out answer);
                    var store = name == "reservation_event" ? client.Reservations : client.Custom;
                    var id = (uint)reservation["id"];
                    switch ((string)data["update_type"])
                    {
                        case "add":
                            if (store.ContainsKey(id)) { answer = "reservation " + id + " exists"; return 409; }
                            break;
                        case "update":
                            if (!store.ContainsKey(id)) { answer = "no reservation " + id; return 404; }
                            break;
                        case "none":
                            return 200;
                        default:
                            return Refuse("update_type must be add, update or none", out answer);
                    }
                    store[id] = reservation;
                    See(reservation["service"]);
                    return 200;

                case "reservation_deleted":
                    if (reservation?["id"] == null) return Refuse("reservation id is required", out answer);
                    var deleted = (uint)reservation["id"];
                    if (!client.Reservations.Remove(deleted) && !client.Custom.Remove(deleted))
                    {
                        answer = "no reservation " + deleted;
                        return 404;
                    }
                    return 200;

                case "live_play":
                    if (!(data["status"] is JObject)) return Refuse("status is required", out answer);
                    if (!(content?["service"] is JObject)) return Refuse("content.service is required", out answer);
                    client.Live = content;
                    Play(content["service"]);
                    return 200;

                case "file_play":
                    var stream = data["stream"] as JObject;
                    if (stream == null || !IsTime(stream["time"]) || stream["speed"] == null) return Refuse("stream time and speed are required", out answer);
                    if (!(content?["service"] is JObject)) return Refuse("content.service is required", out answer);
                    client.File = content;
                    Play(content["service"]);
                    return 200;

                case "live_stop":
                    if (client.Live == null) { answer = "no live playback"; return 409; }
                    client.Live = null;
                    return 200;

                case "file_stop":
                    if (client.File == null) { answer = "no file playback"; return 409; }
                    client.File = null;
                    return 200;

                default:
                    answer = "unknown event " + name;
                    return 404;
            }
        }

        int Query(string path, Uri url, out string answer)
        {
            var query = System.Web.HttpUtility.ParseQueryString(url.Query);
            var broadcasting = query["broadcasting"] == "4k" ? "adtv" : query["broadcasting"];
            if (!Broadcastings.Contains(broadcasting) || string.IsNullOrEmpty(query["service_id"]))
            {
                answer = "broadcasting and service_id are required";
                return 400;
            }
            var ids = query["service_id"].Split(',').Select(ushort.Parse);
            var result = new JObject();
            foreach (var id in ids)
            {
                var key = Key(broadcasting, id);
                if (path == "preview_point" && plays.TryGetValue(key, out var count))
                {
                    result[id.ToString()] = count;
                }
                else if (path == "thumbnail_uri" && services.Contains(key))
                {
                    result[id.ToString()] = "http://" + url.Authority + "/thumbnail/" + key + ".png";
                }
            }
            answer = result.ToString(Formatting.None);
            return 200;
        }

        static int Refuse(string reason, out string answer)
        {
            answer = reason;
            return 400;
        }

        static bool IsTime(JToken token)
        {
            return token?.Type == JTokenType.String
                && DateTime.TryParseExact((string)token, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
        }

        static string Key(string broadcasting, ulong serviceId)
        {
            return broadcasting + "/" + serviceId;
        }

        string See(JToken service)
        {
            if (!(service is JObject)) return null;
            var key = Key((string)service["broadcasting"], (ulong)service["service_id"]);
            services.Add(key);
            return key;
        }

        void Play(JToken service)
        {
            var key = See(service);
            plays[key] = plays.TryGetValue(key, out var count) ? count + 1 : 1;
        }
    }
}
