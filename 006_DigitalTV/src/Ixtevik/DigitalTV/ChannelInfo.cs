using System;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// チャンネル情報を表します。
    /// <remarks>このクラスは、プロパティのみで構成されたデータ構造クラスです。</remarks></summary>
    public sealed class ChannelInfo
    {
        #region プロパティー(内部設定)
        internal void Reset()
        {
            ChannelServiceId = 0;
            BroadcastTypes = BroadcastTypes.None;
            NetworkId = 0;
            TransportStreamId = 0;
            TsName = null;
            BroadcasterId = 0;
            PhysicalFrequency = 0;
            PhysicalChannel = 0;
            RemoteControlNumber = 0;
            ServiceId = 0;
            ServiceType = ServiceType.None;
            ServiceName = null;
            DigitalNumber = 0;
            BranchNumber = 0;
            ChannelServiceLogoId = 0;
            TsRmpMakerID = null;
        }

        internal int ControlFlag { get; set; }

        private BroadcastTypes mBroadcastTypes = BroadcastTypes.None;
        private ServiceType mServiceType = ServiceType.None;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="ChannelInfo"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public ChannelInfo()
        { }
        #endregion
        #region プロパティ
        /// <summary>
        /// チャンネルに関するサービス ID を取得します。
        /// </summary>
        /// <value>チャンネルに関するサービス ID。</value>
        public uint ChannelServiceId { get; internal set; }
        /// <summary>
        /// 放送の種類を取得します。
        /// </summary>
        /// <value>放送の種類を表す <see cref="Ixtevik.DigitalTV.Type.BroadcastTypes"/>。</value>
        public BroadcastTypes BroadcastTypes
        {
            get { return mBroadcastTypes; }
            internal set { mBroadcastTypes = value; }
        }
        /// <summary>
        /// ネットワーク ID を取得します。
        /// </summary>
        /// <value>ネットワーク ID。</value>
        public ushort NetworkId { get; internal set; }
        /// <summary>
        /// トランスポートストリーム ID を取得します。
        /// </summary>
        /// <value>トランスポートストリーム ID。</value>
        public ushort TransportStreamId { get; internal set; }
        /// <summary>
        /// トランスポートストリームの名前を取得します。
        /// </summary>
        /// <value>トランスポートストリームの名前。</value>
        public string TsName { get; internal set; }
        /// <summary>
        /// 放送者 ID を取得します。
        /// </summary>
        /// <value>放送者 ID。</value>
        public byte BroadcasterId { get; internal set; }
        /// <summary>
        /// 物理的な周波数を取得します。
        /// </summary>
        /// <value>物理的な周波数。</value>
        public uint PhysicalFrequency { get; internal set; }
        /// <summary>
        /// 物理チャンネル番号を取得します。
        /// </summary>
        /// <value>物理チャンネル番号。</value>
        public uint PhysicalChannel { get; internal set; }
        /// <summary>
        /// リモコンキー番号を取得します。
        /// </summary>
        /// <value>リモコンキー番号。</value>
        public uint RemoteControlNumber { get; internal set; }
        /// <summary>
        /// サービス ID を取得します。
        /// </summary>
        /// <value>サービス ID。</value>
        public ushort ServiceId { get; internal set; }
        /// <summary>
        /// サービスの種類を取得します。
        /// </summary>
        /// <value>サービスの種類を表す <see cref="Ixtevik.DigitalTV.Type.ServiceType"/>。</value>
        public ServiceType ServiceType
        {
            get { return mServiceType; }
            internal set { mServiceType = value; }
        }
        /// <summary>
        /// サービス名を取得します。
        /// </summary>
        /// <value>サービス名。</value>
        public string ServiceName { get; internal set; }
        /// <summary>
        /// デジタル番号を取得します。
        /// </summary>
        /// <value>デジタル番号。</value>
        public uint DigitalNumber { get; internal set; }
        /// <summary>
        /// ブランチ番号を取得します。
        /// </summary>
        /// <value>ブランチ番号。</value>
        public uint BranchNumber { get; internal set; }
        /// <summary>
        /// サービスロゴ ID を取得します。
        /// </summary>
        /// <value>サービスロゴ ID。</value>
        public uint ChannelServiceLogoId { get; internal set; }
        /// <summary>
        /// トランスポートストリームに関する RMP 管理者 ID を取得します。
        /// </summary>
        /// <value>トランスポートストリームに関する RMP 管理者 ID。</value>
        public RmpId TsRmpMakerID { get; internal set; }
        #endregion
    }
}
