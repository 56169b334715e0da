/*
 * Turns values from a request's parsed JSON, in the shapes JavaScriptSerializer produces (strings,
 * numbers, ArrayList, dictionaries), into the Data types. Enum values go through ToEnum, which
 * returns the type's Unknown member instead of throwing. Id arrays become lists of uint, and
 * object-shaped parameters are bound to their classes by one shared JavaScriptSerializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;

using Ixtevik.WebSocket.Data;

namespace Ixtevik.WebSocket.Utility
{
    /// <summary>
    /// 要求の JSON 値 (JavaScriptSerializer の形) を Data の型へ変換する
    /// </summary>
    static class Convert
    {
        private static readonly JavaScriptSerializer serializer_ = new JavaScriptSerializer();

        public static BmlKey ToBmlKey(object value) { return ToEnum(value, BmlKey.Unknown); }
        public static BroadcastType ToBroadcastType(object value) { return ToEnum(value, BroadcastType.Unknown); }
        public static DateSegment ToDateSegment(object value) { return ToEnum(value, DateSegment.Unknown); }
        public static PlayMode ToPlayMode(object value) { return ToEnum(value, PlayMode.Unknown); }
        public static RecordQuality ToRecordQuality(object value) { return ToEnum(value, RecordQuality.Unknown); }
        public static SegmentSelectType ToSegmentSelectType(object value) { return ToEnum(value, SegmentSelectType.Unknown); }

        public static List<uint> ToObjectIds(object value)
        {
            // The value must be an ArrayList, that is a JSON array. Each element goes through
            // Convert.ToUInt32, so a non-numeric or out-of-range element throws.
            return ((ArrayList)value).Cast<object>().Select(id => System.Convert.ToUInt32(id)).ToList();
        }

        public static SearchCondition ToSearchCondition(Dictionary<string, object> param)
        {
            return serializer_.ConvertToType<SearchCondition>(param);
        }

        public static ContentSearchCondition ToContentSearchCondition(Dictionary<string, object> param)
        {
            return serializer_.ConvertToType<ContentSearchCondition>(param);
        }

        /// <summary>
        /// param["repeatParam"] (無い場合は繰り返しなし: null)
        /// </summary>
        public static RepeatParameter ToRepeatParameter(Dictionary<string, object> param)
        {
            object repeat;
            // A missing key and an explicit null value both give null.
            return (param.TryGetValue("repeatParam", out repeat) && repeat != null) ? serializer_.ConvertToType<RepeatParameter>(repeat) : null;
        }

        // Name or number; anything not defined in T gives unknown.
        private static T ToEnum<T>(object value, T unknown) where T : struct
        {
            T result;
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            // A name matches ignoring case. A number such as 99 parses, but gives unknown unless
            // 99 is a defined value. Null becomes an empty string, which fails to parse and also
            // gives unknown.
            return (Enum.TryParse(text, true, out result) && Enum.IsDefined(typeof(T), result)) ? result : unknown;
        }
    }
}
