/*
 * Holds the service id and event id of one shared hierarchical event. Anyone can read them, but
 * they are set only from inside this assembly, and both are zero until assigned.
 */
namespace Ixtevik.DigitalTV {
    using System;
    using Ixtevik.DigitalTV.Type;
    
    /// <summary>
    /// 階層イベント共有情報クラス
    /// </summary>
    public sealed class SharedEvent {
        public SharedEvent() {
        }
        
        /// <summary>
        /// 共有イベントのサービスIdを返します.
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
        /// 共有イベントのイベントIdを返します.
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
        /// Stored as given, with no range check.
        /// </summary>
        private UInt16 m_ServiceId;
        
        private UInt16 m_EventId;
    }
}
