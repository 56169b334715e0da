/*
 * Carries programme details as plain properties with lower-case names and no JSON attributes.
 */
using System;

namespace Ixtevik.CognitiveModel
{
    public class ServerProgramInfo
    {
        public ServerProgramInfo()
        {
            // New instances start with an unknown broadcast type and the INVALID_GENRE marker, so
            // callers can tell a genre that was never set from one that was.
            this.broadcast_type = WebSocket.Data.BroadcastType.Unknown;
            this.main_genre = INVALID_GENRE;
        }

        public static byte INVALID_GENRE = 0xFF;

        // 放送種別
        public WebSocket.Data.BroadcastType broadcast_type { set; get; }
        // サービスID
        public UInt16 service_id { set; get; }
        // イベントID
        public UInt16 event_id { set; get; }
        // 番組開始時刻
        public DateTime start_time { set; get; }
        // 番組時間
        public TimeSpan duration { set; get; }
        // イベント名
        public string name { set; get; }
        // イベント名（かな）
        public string name_kana { set; get; }
        // 番組情報
        public string content { set; get; }
        // メインジャンル
        public byte main_genre { set; get; }
        // サムネイル
        public string thumbnail_uri { set; get; }
    }
}
