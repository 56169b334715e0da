using Ixtevik.WebSocket.Data;

namespace Ixtevik.WebSocket
{
    public interface IDtvControl
    {
        /// <summary>
        /// 予約の実行中通知イベント
        /// </summary>
        event DtvEventHandler ProgramStandby;
        /// <summary>
        /// 予約の実行中通知キャンセルイベント
        /// </summary>
        event DtvEventHandler ProgramStandbyCancel;
        /// <summary>
        /// 現在の番組情報の更新通知
        /// </summary>
        event DtvEventHandler CurrentEventUpdate;
        /// <summary>
        /// 音声情報の更新通知
        /// </summary>
        event DtvEventHandler AudioInfoUpdate;
        /// <summary>
        /// 字幕
        /// </summary>
        event DtvEventHandler SubtitleInfoUpdate;
        /// <summary>
        /// コンテンツ情報の更新通知
        /// </summary>
        event DtvEventHandler ContentUpdate;
        /// <summary>
        /// 録画状態の変化(開始)を通知
        /// </summary>
        event DtvEventHandler RecordStateChanged;
        /// <summary>
        /// ファイル再生情報の更新通知(rec/ts/mpeg4)
        /// </summary>
        event DtvEventHandler FilePlayInfoUpdate;
        /// <summary>
        /// チューナー接続状態の更新通知
        /// </summary>
        event DtvEventHandler TunerConnectionChanged;
        /// <summary>
        /// ARIBエラーの通知
        /// </summary>
        event DtvEventHandler AribError;
        /// <summary>
        /// ARIBエラーの解消通知
        /// </summary>
        event DtvEventHandler AribErrorCleared;
        /// <summary>
        /// 放送がサポートしない機能の使用
        /// Key:機能、Val:DataValueType
        /// </summary>
        event DtvEventHandler NotSupportedItemUpdate;

        IReservationControl IReservationControl { get; }
        IContentManageControl IContentManageControl { get; }
        IProgramControl IProgramControl { get; }
        IWindowControl IWindowControl { get; }
        ISettingControl ISettingControl { get; }

        /// <summary>
        /// ARIB接続が有効の場合はtrue、
        /// 無効の場合はfalse
        /// </summary>
        bool IsConnectionReady { get; }

        /// <summary>
        /// 初期情報取得
        /// </summary>
        bool GetInitializeInfo(out InitializeInfo info, out string errorInfo);
        /// <summary>
        /// 各種の現在状態取得
        /// </summary>
        bool GetCurrentState(out CurrentState state, out string errorInfo);
        /// <summary>
        /// 録画設定
        /// </summary>
        bool GetRecordSetting(out RecordSetting setting, out string errorInfo);
        /// <summary>
        /// D提示用受信装置の時刻データ
        /// </summary>
        bool GetReceiverTime(out ReceiverTime time, out string errorInfo);

        /// <summary>
        /// 放送中と同じセグメントの場合のみはセグメント切り替えを行うように設定
        /// </summary>
        bool SetSegmentSelectType(SegmentSelectType type, out string errorInfo);
        /// <summary>
        /// 初めてテレビ視聴アプリが起動した時に、放送中と同じセグメントならセグメント切り替えを行うか確認する
        /// </summary>
        bool GetSegmentSelectType(out SegmentSelectType type, out string errorInfo);

        /// <summary>
        /// 指定チャンネルへ切り替え
        /// 正常に切り替わると、ProgramStandby Onイベント発生
        /// </summary>
        bool SelectChannel(BroadcastType type, ushort serviceId, out string errorInfo);
        /// <summary>
        /// チャンネルをアップダウン切替
        /// 切り替わると、自動でOnProgramStandby が実行される
        /// </summary>
        bool UpDownSelectChannel(int direction, out string errorInfo);

        /// <summary>
        /// 現在のチャンネルでそのまま録画を開始
        /// 継続時間情報が含まれていない場合、継続時間は 30min。番組情報の継続時間釣りの設定を使う
        /// 録画開始すると、IDtvControl.RecordStateChanged Onイベントが発生
        /// </summary>
        bool StartLiveRecording(LiveRecordingMode mode, out string errorInfo);
        /// <summary>
        /// 指定チャンネルの録画を停止
        /// 停止すると、IDtvControl.RecordStateChanged Onイベントが発生
        /// </summary>
        bool StopRecording(BroadcastType type, ushort serviceId, out string errorInfo);

        /// <summary>
        /// ライブ再生のボリューム設定: 0～1
        /// </summary>
        bool SetAudioVolume(double volume, out string errorInfo);
        /// <summary>
        /// ライブ再生の消音設定
        /// </summary>
        bool SetMute(bool isMute, out string errorInfo);

        /// <summary>
        /// ライブ再生の音声切り替え
        /// </summary>
        bool SelectAudio(byte componentTag, DualMonoMode mode, out string errorInfo);

        /// <summary>
        /// ライブ再生の字幕言語切り替え
        /// </summary>
        bool SelectSubtitle(LanguageTag tag, out string errorInfo);

        /// <summary>
        /// TV視聴アプリの起動時（電源入りライブ起動時の場合)に、現在のタイトル情報を検索して番組表画面へ遷移する
        /// </summary>
        bool SearchCurrentEventTitle(out string errorInfo);
        /// <summary>
        /// ファイル（コンテンツ）再生の開始
        /// 時間情報はコンテンツIDの再生情報をもとに、最後の再生場所、もしくは初めから再生開始する
        /// 名前は再生情報をもとに切り替える
        /// ステータスは、conent.Info.Playstatus　より参照可能
        /// ファイル再生を開始すると、IDtvControl.FilePlayInfoUpdate Onイベントが発生
        /// </summary>
        bool StartFilePlay(uint contentId, PlayMode mode, bool isResume, out string errorInfo);
        /// <summary>
        /// ファイル再生の再生速度、再生位置を変更
        /// 変更すると IDtvControl.FilePlayInfoUpdate Onイベントが発生
        /// </summary>
        bool TrickPlay(TrickPlayMode mode, double seekPosition, out string errorInfo);
        /// <summary>
        /// リモコンのスキップの挙動取得
        /// </summary>
        bool GetRemoconSkipType(out RemoconSkipType type, out string errorInfo);

        /// <summary>
        /// 再生停止時・ファイル再生開始時のファイル再生情報の取得
        /// プレーヤーが保持していない場合は、ファイル無しエラーが戻る 
        /// （max 4byteがあふれた場合は、4byteまでで戻す）
        /// データは Util::Datavalue に格納
        /// </summary>
        bool GetFilePlayInfo(uint contentId, out FilePlayInfo playinfo, out string errorInfo);

        /// <summary>
        /// 文字スーパーキー情報の通知
        /// 3,8.5,10,12,14を選択時1:押下/0:押下なしで送られてくる
        /// </summary>
        bool SetBmlKey(BmlKey key, bool pressed, out string errorInfo);


        /// <summary>
        /// 予約開始通知
        /// </summary>
        void OnProgramStandby(BroadcastType type, ushort serviceId);
        /// <summary>
        /// 番組情報更新通知
        /// </summary>
        void OnCurrentEventUpdate();
        /// <summary>
        /// ファイル再生情報更新通知（rec/ts/mpeg4）
        /// </summary>
        void OnFilePlayInfoUpdate(uint contentId, uint currentPos, uint duration);
        /// <summary>
        /// コンテンツ情報更新通知
        /// </summary>
        void OnContentUpdate(uint contentId, UpdateType type);
    }
}
