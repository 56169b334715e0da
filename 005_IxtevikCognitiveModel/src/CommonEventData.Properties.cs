using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixtevik.CognitiveModel
{
    public partial class CommonEventData
    {
        /// <summary>
        /// タイムスタンプ
        /// [必須] 送信する時刻 yyyy-MM-dd HH:mm:ss
        /// </summary>
        [JsonProperty("time")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime Time { get; set; }


        /// <summary>
        /// アプリケーション
        /// [必須] 送信元のアプリケーション情報
        /// </summary>
        [JsonProperty("application")]
        public Application Application { get; set; }

        /// <summary>
        /// 使用しているデバイス名
        /// [必須] 送信元の端末の名称及びパージョン
        /// </summary>
        [JsonProperty("device")]
        public List<DeviceName> DeviceNames { get; set; }

        /// <summary>
        /// ユーザー
        /// ユーザ情報
        /// </summary>
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
