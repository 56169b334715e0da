using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixtevik.CognitiveModel
{
    [JsonObject("content")]
    public class ContentData
    {
        /// <summary>
        /// コンテント@を一意に識別するために与えられるID
        /// <para>（1以上）  </para></summary>
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(default(string))]
        public string ContentId { get; set; }


        /// <summary>
        /// サービス情報
        /// </summary>
        [JsonProperty("service")]
        public Service Service { get; set; }


        /// <summary>
        /// 番組情報
        /// </summary>
        [JsonProperty("program")]
        public Program Program { get; set; }
    }

    /// <summary>
    /// 番組を構成するサブ・コンテンツを表現する
    /// <para>本クラスは省略可能な下記のディクショナリ項目により構成される</para>
    /// <para>“content_nibble_level_1”: 番組情報のコンテントの大分類内の中分類</para>
    /// <para>“content_nibble_level_2”: content_nibble_level_1 の小分類</para>
    /// <para>“user_nibble”: 番組情報のコンテントのユーザー定義情報</para>
    /// <para>content level 2は、content level 1に従う</para>
    /// <para>1つのサブ・コンテンツが複数のジャンルに属する場合、</para>
    /// <para>順序に意味はないが、可能な限り、複数個導入する</para>
    /// </summary>
    public class Content : Dictionary<string, byte>
    {
        public Content(byte level1, byte level2, byte user)
        {
            Add("content_nibble_level_1", level1);
            Add("content_nibble_level_2", level2);
            Add("user_nibble", user);
        }
    }

    public class ExtendedEvent : Dictionary<string, string>
    {
        public ExtendedEvent(string itemDescription, string item)
        {
            Add("item_description", itemDescription);
            Add("item", item);
        }
    }

    [JsonObject("program")]
    public class Program
    {
        /// <summary>
        /// イベントID
        /// </summary>
        [JsonProperty("event_id")]
        public uint EventId { get; set; }

        /// <summary>
        /// [必須]番組の開始時刻（時刻を yyyy-MM-dd HH:mm:ss）
        /// </summary>
        [JsonProperty("start_time")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// [必須]番組の長さ
        /// </summary>
        [JsonProperty("duration")]
        public TimeSpan Duration { get; set; }


        /// <summary>
        /// [必須]番組の無料視聴可否
        /// </summary>
        [JsonProperty("free_CA_mode")]
        public bool FreeCaMode { get; set; }


        /// <summary>
        /// [必須]番組の視聴、推奨年齢
        /// </summary>
        [JsonProperty("parental_rating")]
        public uint ParentalRateing { get; set; }


        /// <summary>
        /// 番組の名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }


        /// <summary>
        /// 番組の内容
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }


        /// <summary>
        /// 番組を構成するサブ・コンテンツのリスト
        /// </summary>
        [JsonProperty("content")]
        public List<Content> ContentsList { get; set; }


        /// <summary>
        /// 番組に含まれる拡張情報のリスト
        /// </summary>
        [JsonProperty("extended_event")]
        public List<ExtendedEvent> ExtendedEventList { get; set; }
    }

    [JsonObject("reservation")]
    public class Reservation
    {
        /// <summary>
        /// [必須]対象が保持する予約を一意に識別するために与えられるID
        /// </summary>
        [JsonProperty("id")]
        public uint ReservationId { get; set; }


        /// <summary>
        /// 予約されている番組に関連するサービス情報
        /// </summary>
        [JsonProperty("service", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(default(string))]
        public Service Service { get; set; }


        /// <summary>
        /// 番組の開始時刻
        /// </summary>
        [JsonProperty("start_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(typeof(DateTime), "")]
        public DateTime StartTime { get; set; }


        /// <summary>
        /// 予定されている番組録画の長さ
        /// </summary>
        [JsonProperty("duration", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(typeof(TimeSpan), "00:00:00")]
        public TimeSpan Duration { get; set; }


        /// <summary>
        /// 予約されている番組情報
        /// </summary>
        [JsonProperty("program", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(default(string))]
        public Program Program { get; set; }
    }

    [JsonObject("service")]
    public class Service
    {
        public Service(uint serviceId, Broadcasting type)
        {
            ServiceId = serviceId;
            Broadcasting = type;
        }

        /// <summary>
        /// 放送方式
        /// </summary>
        [JsonProperty("broadcasting")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Broadcasting Broadcasting { get; set; }


        /// <summary>
        /// サービスを一意に識別するために与えられるID
        /// </summary>
        [JsonProperty("service_id")]
        public uint ServiceId { get; set; }
    }
}
