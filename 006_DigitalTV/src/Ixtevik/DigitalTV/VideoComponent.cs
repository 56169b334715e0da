/*
 * Describes one video component: its type byte, where zero is documented as meaning no component,
 * its tag byte and a name string. Values are read publicly but set only inside this assembly.
 */
namespace Ixtevik.DigitalTV {
    using System;
    using Ixtevik.DigitalTV.Type;
    
    /// <summary>
    /// 映像コンポーネント情報クラス
    /// </summary>
    public sealed class VideoComponent {
        
        public VideoComponent() {
        }
        
        /// <summary>
        /// コンポーネントタイプを返します. ０の場合はコンポーネント無し.
        /// </summary>
        public Byte ComponentType {
            get {
                return this.m_ComponentType;
            }
            internal set {
                this.m_ComponentType = value;
            }
        }
        
        /// <summary>
        /// コンポーネントタグを返します.
        /// </summary>
        public Byte ComponentTag {
            get {
                return this.m_ComponentTag;
            }
            internal set {
                this.m_ComponentTag = value;
            }
        }
        
        /// <summary>
        /// 映像名称を返します. (名称は utf-8 でエンコードされています)
        /// </summary>
        public string VideoName {
            get {
                return this.m_VideoName;
            }
            internal set {
                this.m_VideoName = value;
            }
        }
        /// <summary>
        /// Fields start at zero and null, so an unset instance reads as having no component and no
        /// name.
        /// </summary>
        private Byte m_ComponentType;
        
        private Byte m_ComponentTag;
        
        private string m_VideoName;
    }
}
