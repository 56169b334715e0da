using System;
using System.Collections.ObjectModel;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// 番組情報を表します。
    /// <remarks>このクラスは、プロパティのみで構成されたデータ構造クラスです。</remarks></summary>
    public sealed class ProgramInfo
    {
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="ProgramInfo"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public ProgramInfo()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// サービスが一意に決まるときのサービス ID。
        /// </summary>
        /// <value>一意に決まるときのサービス ID。</value>
        public uint ProgramId { get; internal set; }
        /// <summary>
        /// 放送の種類を取得します。
        /// </summary>
        /// <value>放送の種類を表す <see cref="Ixtevik.DigitalTV.Type.BroadcastTypes"/>。</value>
        public BroadcastTypes BroadcastTypes { get; internal set; }
        /// <summary>
        /// サービス ID を取得します。
        /// </summary>
        /// <value>サービス ID。</value>
        public ushort ServiceId { get; internal set; }
        /// <summary>
        /// イベント ID を取得します。
        /// </summary>
        /// <value>イベント ID。</value>
        public ushort EventId { get; internal set; }
        /// <summary>
        /// 開始時刻を取得します。
        /// </summary>
        /// <value>開始時刻。</value>
        public DateTime StartTime { get; internal set; }
        /// <summary>
        /// 番組の放送時間を取得します。
        /// </summary>
        /// <value>番組の放送時間。</value>
        public TimeSpan Duration { get; internal set; }
        /// <summary>
        /// フリーCA 方式かどうかを取得します。
        /// </summary>
        /// <value>フリーCA かどうかを表す値。フリーCA 方式なら true、有料放送なら false。</value>
        public bool FreeCAMode { get; internal set; }
        /// <summary>
        /// 番組名を取得します。
        /// </summary>
        /// <value>番組名。</value>
        public string EventName { get; internal set; }
        /// <summary>
        /// 地上デジタル放送の場合の、番組名を取得します。
        /// </summary>
        /// <value>地上デジタル放送の場合の番組名。</value>
        public ReadOnlyCollection<byte> ISDBCharacterEventName { get; internal set; }
        /// <summary>
        /// 番組説明文を取得します。
        /// </summary>
        /// <value>番組説明文。</value>
        public string EventDescription { get; internal set; }
        /// <summary>
        /// 番組内容を取得します。
        /// </summary>
        /// <value>番組内容を表す <see cref="EventContent"/>。</value>
        public EventContent EventContent { get; internal set; }
        /// <summary>
        /// デジタルコピー制御を取得します。
        /// </summary>
        /// <value><see cref="DigitalCopyControl"/>。</value>
        public DigitalCopyControl DigitalCopyControl { get; internal set; }
        /// <summary>
        /// 年齢制限レート情報を取得します。
        /// </summary>
        /// <value>年齢制限レート情報。</value>
        public byte ParentalRate { get; internal set; }
        /// <summary>
        /// CA 契約情報を取得します。
        /// </summary>
        /// <value>CA 契約情報を表す <see cref="CAContractInfo"/>。</value>
        public CAContractInfo CAContractInfo { get; internal set; }
        /// <summary>
        /// ARIB STD-B20 の共有イベントの情報を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{SharedEvent}"/>。</value>
        public ReadOnlyCollection<SharedEvent> SharedEvents { get; internal set; }
        /// <summary>
        /// ARIB STD-B21 の中継イベントの情報を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{RelayEvent}"/>。</value>
        public ReadOnlyCollection<RelayEvent> RelayEvents { get; internal set; }
        /// <summary>
        /// 映像 ES に関する情報を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{VideoComponent}"/>。</value>
        public ReadOnlyCollection<VideoComponent> VideoComponents { get; internal set; }
        /// <summary>
        /// 音声 ES に関する情報を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{AudioComponent}"/>。</value>
        public ReadOnlyCollection<AudioComponent> AudioComponents { get; internal set; }
        /// <summary>
        /// 字幕に関する情報を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{SubtitleContent}"/>。</value>
        public ReadOnlyCollection<SubtitleContent> SubtitleContents { get; internal set; }
        /// <summary>
        /// データデコーダに関する情報を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{DataContent}"/>。</value>
        public ReadOnlyCollection<DataContent> DataContents { get; internal set; }
        /// <summary>
        /// 番組が属するコンポーネントグループを取得します。
        /// </summary>
        /// <value>番組が属するコンポーネントグループ <see cref="ComponentGroup"/>。</value>
        public ComponentGroup ComponentGroup { get; internal set; }
        /// <summary>
        /// 拡張記述の番組情報を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{ExtendItemInfo}"/>。</value>
        public ReadOnlyCollection<ExtendItemInfo> ExtendItems { get; internal set; }
        /// <summary>
        /// 取得元の EIT の種類を取得します。
        /// </summary>
        /// <value>EIT の種類を表す <see cref="EitType"/>。</value>
        public EitType SourceType { get; internal set; }
        /// <summary>
        /// EIT の登録日時を取得します。
        /// </summary>
        /// <value>EIT の登録日時。</value>
        public DateTime RegisterTime { get; internal set; }
        #endregion
    }
}
