using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// 番組情報
    /// </summary>
    [JsonObject("program")]
    public class Program
    {
        /// <summary>
        /// イベントID
        /// </summary>
        [JsonProperty("event_id")]
        public uint EventId { set; get; }

        /// <summary>
        /// 番組開始時間
        /// [必須]番組の開始時刻（時刻を yyyy-MM-dd HH:mm:ss）
        /// </summary>
        [JsonProperty("start_time"), JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime StartTime { set; get; }

        /// <summary>
        /// 番組時間
        /// [必須]番組の長さ
        /// </summary>
        [JsonProperty("duration")]
        public TimeSpan Duration { set; get; }

        /// <summary>
        /// 番組単位CAフリー可否
        /// [必須]番組の無料視聴可否
        /// </summary>
        [JsonProperty("free_CA_mode")]
        public bool FreeCaMode { set; get; }

        /// <summary>
        /// 対象年齢
        /// [必須]番組の視聴、推奨年齢
        /// </summary>
        [JsonProperty("parental_rating")]
        public uint ParentalRateing { set; get; }

        /// <summary>
        /// イベント名
        /// </summary>
        [JsonProperty("name")]
        public string Name { set; get; }

        /// <summary>
        /// イベント詳細
        /// </summary>
        [JsonProperty("text")]
        public string Text { set; get; }

        /// <summary>
        /// コンテンツジャンルリスト
        /// </summary>
        [JsonProperty("content")]
        public List<Content> ContentsList { set; get; }

        /// <summary>
        /// 拡張イベントリスト
        /// </summary>
        [JsonProperty("extended_event")]
        public List<ExtendedEvent> ExtendedEventList { set; get; }     
    }
}
