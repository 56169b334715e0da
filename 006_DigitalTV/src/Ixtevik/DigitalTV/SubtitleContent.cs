/*
 * Describes the subtitles of one item: a read-only collection of SubtitleLanguage entries, each
 * pairing a language tag byte with a LanguageCode, plus a descriptive text. All setters are
 * internal, so outside code only reads what this assembly fills in.
 */
namespace Ixtevik.DigitalTV {
    using System;
    using System.Collections.ObjectModel;
    
    using Ixtevik.DigitalTV.Type;
    
    /// <summary>
    /// 字幕言語情報クラス
    /// </summary>
    public sealed class SubtitleContent {
        
        public SubtitleContent() {
        }
        
        /// <summary>
        /// サポートする字幕言語情報の配列を返します.
        /// </summary>
        public ReadOnlyCollection<SubtitleLanguage> SubtitleLanguage {
            // Null until assigned. Callers outside this assembly cannot add entries, because the
            // collection is read-only and the setter is internal.
            get {
                return this.m_SubtitleLanguage;
            }
            internal set {
                this.m_SubtitleLanguage = value;
            }
        }
        
        /// <summary>
        /// 字幕情報の詳細を返します. (名称は utf-8 でエンコードされています)
        /// </summary>
        public string ContentText {
            get {
                return this.m_ContentText;
            }
            internal set {
                this.m_ContentText = value;
            }
        }
        
        /// <summary>
        /// The getter returns this stored instance itself.
        /// </summary>
        private ReadOnlyCollection<SubtitleLanguage> m_SubtitleLanguage;

        private string m_ContentText;
    }
    
    /// <summary>
    /// 字幕言語情報クラス
    /// </summary>
    public sealed class SubtitleLanguage {
        /// <summary>
        /// Both values keep their defaults until set internally.
        /// </summary>
        public SubtitleLanguage() {
        }
        
        /// <summary>
        /// 字幕言語の tag を返します.
        /// </summary>
        public System.Byte LanguageTag {
            get {
                return this.m_LanguageTag;
            }
            internal set {
                this.m_LanguageTag = value;
            }
        }
        
        /// <summary>
        /// サポートしている字幕言語を返します.
        /// </summary>
        public LanguageCode LanguageCode {
            get {
                return this.m_LanguageCode;
            }
            internal set {
                this.m_LanguageCode = value;
            }
        }
        
        private LanguageCode m_LanguageCode;

        private System.Byte m_LanguageTag;
    }
}
