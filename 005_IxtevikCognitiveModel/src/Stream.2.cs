using System;
using Newtonsoft.Json;

namespace Ixtevik.CognitiveModel
{
    public class Stream
    {
        /// <summary>
        /// [必須]高解像度番組を再生する開始エントリポイント
        /// </summary>
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonProperty("time")]
        public DateTime Time { get; set; }


        /// <summary>
        /// [必須]高解像度番組を再生する速さ。1.0 が通常の速さ。
        /// </summary>
        [JsonProperty("speed")]
        public double Speed { get; set; }
    }
}
