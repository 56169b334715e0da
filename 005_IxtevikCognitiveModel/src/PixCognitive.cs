/*
 * Talks to the cognitive (PIS) web service. Initialize takes the service's base address and the
 * PIS client ID; the two queries ask per service ID, the event calls post their event data as
 * Json.NET writes it under the data classes' attribute names, the common event data at the top
 * level beside the event's own objects, and answer true only when the service took it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// Owns one HttpClient at a time, registered with the model's CompositeDisposable so that
    /// ModelBase.Dispose disposes it; Initialize may be called again to point at another service.
    /// </summary>
    public class PixCognitive : Ixtevik.MvvmToolkit.ModelBase, Interface.IPixCognitive
    {
        private const string LogCategory = "PixCognitive";
        /// <summary>
        /// Sent as a default header on every request made by the client that Initialize builds.
        /// </summary>
        private const string ClientIdHeader = "X-PIS-Client-Id";

        /// <summary>
        /// Null before Initialize and after Dispose; SendEvent and Query read it once into a local,
        /// and when it is null they log a warning and return false or an empty map.
        /// </summary>
        private HttpClient _client;

        public Ixtevik.Common.IPixLogger LoggerHandle { get; set; }

        /// <summary>初期化</summary>
        /// <param name="serviceAddress">サービスのアドレス</param>
        /// <param name="clientId">PISクライアントUUID</param>
        public void Initialize(string serviceAddress, string clientId)
        {
            // The trailing slash matters for relative requests: with a base ending in /api, a
            // relative event/live_stop replaces the api segment, while with /api/ it is appended
            // after it.
            var address = serviceAddress.EndsWith("/") ? serviceAddress : serviceAddress + "/";
            var client = new HttpClient { BaseAddress = new Uri(address) };
            client.DefaultRequestHeaders.Add(ClientIdHeader, clientId);

            // Only the newest client stays registered for disposal, and the new one is registered
            // before it is published to _client.
            if (_client != null)
            {
                CompositeDisposable.Remove(_client);
            }
            CompositeDisposable.Add(client);
            _client = client;
            LoggerHandle?.Info("Initialize: " + address, LogCategory);
        }

        public Task<Dictionary<UInt16, UInt32>> GetPreviewPoint(Broadcasting type, List<UInt16> serviceIds)
        {
            return Query<UInt32>("preview_point", type, serviceIds);
        }

        public Task<Dictionary<UInt16, String>> GetThumbnailUri(Broadcasting type, List<UInt16> serviceIds)
        {
            return Query<String>("thumbnail_uri", type, serviceIds);
        }

        public Boolean ReservationEvent(Type.UpdateType type, CommonEventData commonEventData, Reservation reservation)
        {
            // update_type is the enum member name in lower case, so a member named Add is sent as
            // add.
            return SendEvent("reservation_event", commonEventData,
                new JProperty("update_type", type.ToString().ToLowerInvariant()),
                new JProperty("reservation", ToToken(reservation)));
        }

        public Boolean ReservationCustom(Type.UpdateType type, CommonEventData commonEventData, Reservation reservation)
        {
            return SendEvent("reservation_custom", commonEventData,
                new JProperty("update_type", type.ToString().ToLowerInvariant()),
                new JProperty("reservation", ToToken(reservation)));
        }

        public Boolean ReservationDeleted(CommonEventData commonEventData, Reservation reservation)
        {
            return SendEvent("reservation_deleted", commonEventData, new JProperty("reservation", ToToken(reservation)));
        }

        public Boolean LivePlay(CommonEventData commonEventData, Status status, ContentData content)
        {
            return SendEvent("live_play", commonEventData,
                new JProperty("status", ToToken(status)),
                new JProperty("content", ToToken(content)));
        }

        public Boolean LiveStop(CommonEventData commonEventData)
        {
            return SendEvent("live_stop", commonEventData);
        }

        public Boolean FilePlay(CommonEventData commonEventData, Stream stream, ContentData content)
        {
            return SendEvent("file_play", commonEventData,
                new JProperty("stream", ToToken(stream)),
                new JProperty("content", ToToken(content)));
        }

        public Boolean FileStop(CommonEventData commonEventData)
        {
            return SendEvent("file_stop", commonEventData);
        }

        /// <summary>リソース解放</summary>
        public override void Dispose()
        {
            // Clearing _client first sends later calls down the not-initialized path. A request
            // already holding the old client gets an ObjectDisposedException, which SendEvent and
            // Query turn into false or an empty map.
            _client = null;
            base.Dispose();
        }

        private static JToken ToToken(object value)
        {
            // A null argument is sent as an explicit JSON null, so the event's property is present
            // with no value.
            return value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        private bool SendEvent(string eventName, CommonEventData commonEventData, params JProperty[] eventData)
        {
            var client = _client;
            if (client == null)
            {
                LoggerHandle?.Warn(eventName + ": not initialized", LogCategory);
                return false;
            }

            // The common event data forms the top-level object and the event's properties are
            // appended beside it; a name already present makes JObject.Add throw before any
            // request is attempted.
            var body = commonEventData == null ? new JObject() : JObject.FromObject(commonEventData);
            foreach (var property in eventData)
            {
                body.Add(property);
            }

            try
            {
                // The caller is synchronous. PostAsync runs inside Task.Run so its continuations
                // do not need the calling thread's synchronization context.
                // GetAwaiter().GetResult() rethrows the original exception rather than an
                // AggregateException, which the filter below relies on.
                using (var content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json"))
                using (var response = Task.Run(() => client.PostAsync("event/" + eventName, content)).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        LoggerHandle?.Warn(eventName + ": refused " + (int)response.StatusCode, LogCategory);
                        return false;
                    }
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is ObjectDisposedException)
            {
                // Network failures, timeouts (TaskCanceledException) and a client disposed
                // mid-request are logged and reported as false; any other exception reaches the
                // caller.
                LoggerHandle?.Error(eventName + ": " + ex.Message, LogCategory);
                return false;
            }

            LoggerHandle?.Debug(eventName + ": sent", LogCategory);
            return true;
        }

        private async Task<Dictionary<UInt16, T>> Query<T>(string path, Broadcasting type, List<UInt16> serviceIds)
        {
            var client = _client;
            if (client == null)
            {
                LoggerHandle?.Warn(path + ": not initialized", LogCategory);
                return new Dictionary<UInt16, T>();
            }

            // For path preview_point and service IDs 1024 and 1025 the request is
            // preview_point?broadcasting=<escaped type>&service_id=1024,1025. An empty list sends
            // an empty service_id, and a null list makes string.Join throw, which faults the
            // returned task.
            var query = path + "?broadcasting=" + Uri.EscapeDataString(type.ToStringForPIS())
                + "&service_id=" + string.Join(",", serviceIds);
            try
            {
                using (var response = await client.GetAsync(query).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        LoggerHandle?.Warn(path + ": refused " + (int)response.StatusCode, LogCategory);
                        return new Dictionary<UInt16, T>();
                    }
                    var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // Response keys are JSON property names parsed as UInt16. A body of JSON null
                    // gives an empty map, while a body that is not valid JSON throws a Json.NET
                    // exception that the filter does not catch, so the task faults.
                    return JsonConvert.DeserializeObject<Dictionary<UInt16, T>>(json) ?? new Dictionary<UInt16, T>();
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is ObjectDisposedException)
            {
                LoggerHandle?.Error(path + ": " + ex.Message, LogCategory);
                return new Dictionary<UInt16, T>();
            }
        }
    }
}
