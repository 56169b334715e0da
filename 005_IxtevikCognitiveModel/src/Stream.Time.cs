using System;
using Newtonsoft.Json;

namespace Ixtevik.CognitiveModel
{
    public partial class Stream
    {
        /// <summary>
        /// 配信時間
        /// [必須]高解像度番組を再生する開始エントリポイント
        /// </summary>
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonProperty("time")]
        public DateTime Time { get; set; }
    }
}
