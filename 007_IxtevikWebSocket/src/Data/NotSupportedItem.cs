/*
 * Lists features that can be flagged as unsupported, each followed by its Japanese label; Unknown
 * is zero and the default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum NotSupportedItem
    {
        Unknown,
        ApplicationVolume,                  // ★ボリューム設定
        AutoRecoveryContentProtectionError, // 著作権保護の自動回復
        DebugLogOutput,                     // デバックログ出力
        OfflineRecord,                      // チューナ固定
        DataService,                        // データ放送
        PreviewSettingMenu,                 // ★音量設定
        OneTouchChannel,                    // ★ワンタッチ登録
        Fullscreen,                         // ★フルスクリーン
        FastPlay,                           // 倍速再生
        ChapterEditor,                      // チャプター編集
        RecordContentsSearch,               // 録画済み番組検索
        ProgramSearch,                      // 番組検索
        AutoReservation,                    // 自動録画の番組検索条件に追加
        ReservationRecordQuality,           // 予約録画の録画品質の変更
        RemoteControl,                      // リモコン“▼番組表 E”
        ReservationRecord,                  // 録画「予約」
        ProgramTable,                       // 番組表「表示」
        Writing,                            // 書き込み
        SegmentSelect,                      // セグメント
        /// <summary>
        /// Members take consecutive values from zero, so Recording is 20; inserting a member
        /// earlier would shift every later value.
        /// </summary>
        Recording,                          // 録画開始
    }
}
