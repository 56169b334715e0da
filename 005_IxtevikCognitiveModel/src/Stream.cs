using Newtonsoft.Json;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// Stream情報
    /// </summary>
    public partial class Stream
    {
        /// <summary>
        /// 速度
        /// 5倍速視聴の時に、5倍速で観てる最中に再生速度を上げてる時など
        /// [必須]高解像度番組を再生する速さ。1.0 が通常の速さ。
        /// </summary>
        [JsonProperty("speed")]
        public double Speed { set; get; }
    }
}
