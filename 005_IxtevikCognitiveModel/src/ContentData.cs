using Newtonsoft.Json;
using System.ComponentModel;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// コンテンツ情報
    /// </summary>
    [JsonObject("content")]
    public class ContentData
    {
        /// <summary>
        /// ID
        /// PISクライアントUUID、ロゴUUID、デザインテンプレートUUID等
        /// コンテント@を一意に識別するために与えられるID
        /// <para>（1以上）  </para>
        /// </summary>
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null)]
        public string ContentId { set; get; }

        /// <summary>
        /// サービス情報
        /// </summary>
        [JsonProperty("service")]
        public Service Service { set; get; }

        /// <summary>
        /// 番組情報
        /// </summary>
        [JsonProperty("program")]
        public Program Program { set; get; }
    }
}
