/*
 * Holds one relay entry of a hierarchical event: a group type byte plus the network, transport
 * stream, service and event ids that identify the related event. Every property has a public
 * getter and an internal setter, so code outside this assembly only reads values filled in here,
 * and each reads zero until it is set.
 */
namespace Ixtevik.DigitalTV {
    using System;
    using Ixtevik.DigitalTV.Type;
    
    /// <summary>
    /// 階層イベント（中継）情報クラス
    /// </summary>
    public sealed class RelayEvent {
        
        
        /// <summary>
        /// Creates an instance with every field zero; values are assigned afterwards through the
        /// internal setters.
        /// </summary>
        public RelayEvent() {
        }
        
        /// <summary>
        /// グループタイプを返します.
        /// </summary>
        public Byte GroupType {
            get {
                return this.m_group_type;
            }
            internal set {
                this.m_group_type = value;
            }
        }
        
        /// <summary>
        /// オリジナルネットワークIDを返します.
        /// </summary>
        public UInt16 OriginalNetworkId {
            get {
                return this.m_OriginalNetworkId;
            }
            internal set {
                this.m_OriginalNetworkId = value;
            }
        }
        
        /// <summary>
        /// トランスポートストリームIDを返します.
        /// </summary>
        public UInt16 TransportStreamId {
            get {
                return this.m_TransportStreamId;
            }
            internal set {
                this.m_TransportStreamId = value;
            }
        }
        
        /// <summary>
        /// サービスIDを返します.
        /// </summary>
        public UInt16 ServiceId {
            get {
                return this.m_ServiceId;
            }
            internal set {
                this.m_ServiceId = value;
            }
        }
        
        /// <summary>
        /// イベントIDを返します.
        /// </summary>
        public UInt16 EventId {
            get {
                return this.m_EventId;
            }
            internal set {
                this.m_EventId = value;
            }
        }
        /// <summary>
        /// Backing fields for the properties above; no assignment is range-checked.
        /// </summary>
        private UInt16 m_TransportStreamId;
        
        private UInt16 m_ServiceId;
        
        private Byte m_group_type;
        
        private UInt16 m_OriginalNetworkId;
        
        private UInt16 m_EventId;
    }
}
