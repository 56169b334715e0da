namespace Ixtevik.WebSocket.Data
{
    public enum ChangedAppSettingType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown,
        /// <summary>
        /// 録画モード（単/自）
        /// </summary>
        RecordMode,
        /// <summary>
        /// ディスク領域
        /// </summary>
        RecordPartition,
        /// <summary>
        /// スキップ方法設定
        /// </summary>
        RemoconSkipType,
        /// <summary>
        /// フォーカスされた番組の表示状態
        /// </summary>
        IsFocusProgramPopup,
        /// <summary>
        /// 認知症支援モードの設定状態
        /// </summary>
        CognitiveEnable,
    }
}
