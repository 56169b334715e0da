using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// 予約情報
    /// </summary>
    [JsonObject("reservation")]
    public class Reservation
    {
        /// <summary>
        /// 予約ID
        /// [必須]対象が保持する予約を一意に識別するために与えられるID
        /// </summary>
        [JsonProperty("id")]
        public UInt32 ReservationId { set; get; }

        /// <summary>
        /// サービス情報
        /// </summary>
        [JsonProperty("service", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null)]
        public Service Service { set; get; }

        /// <summary>
        /// 予約開始時刻
        /// </summary>
        [DefaultValue(typeof(DateTime), ""), JsonProperty("start_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public DateTime StartTime { set; get; }

        /// <summary>
        /// 予約時間
        /// </summary>
        [JsonProperty("duration", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(typeof(TimeSpan), "00:00:00")]
        public TimeSpan Duration { set; get; }

        /// <summary>
        /// 予約番組情報
        /// </summary>
        [JsonProperty("program", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null)]
        public Program Program { set; get; }
    }
}
