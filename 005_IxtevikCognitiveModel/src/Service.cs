/*
 * Identifies a broadcast service by its ID and broadcasting type, and the type goes through
 * StringEnumConverter, so the JSON holds the enum member's name rather than a number. A separate
 * extension method maps the same type to its own set of strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// サービス情報
    /// </summary>
    [JsonObject("service")]
    public class Service
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="type"></param>
        public Service(UInt32 serviceId, Broadcasting type)
        {
            ServiceId = serviceId;
            Broadcasting = type;
        }

        /// <summary>
        /// 放送タイプ
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("broadcasting")]
        public Broadcasting Broadcasting { set; get; }

        /// <summary>
        /// 番組サービスID
        /// サービスを一意に識別するために与えられるID
        /// </summary>
        [JsonProperty("service_id")]
        public UInt32 ServiceId { set; get; }
    }

    public static class EnumBroadcastingExtend
    {
        public static string ToStringForPIS(this Broadcasting value)
        {
            switch (value) {
                case Broadcasting.none:
                    return "none";

                case Broadcasting.tr:
                    return "tr";

                case Broadcasting.bs:
                    return "bs";

                case Broadcasting.cs:
                    return "cs";

                // adtv is the one value whose string differs from its member name: it maps to
                // "4k".
                case Broadcasting.adtv:
                    return "4k";

                default:
                    // Any value outside the five listed cases, such as an integer cast to
                    // Broadcasting, throws InvalidOperationException instead of returning a
                    // string.
                    throw new InvalidOperationException();
            }
        }
    }
}
