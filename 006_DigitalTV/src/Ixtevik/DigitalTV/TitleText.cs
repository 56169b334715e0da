/*
 * Collects a disc title to write: two byte collections, one for each text form, and a CharCode
 * that selects the encoding to write with. The collections are created with the object and exposed
 * without setters, so callers fill them in place and they are never null.
 */
namespace Ixtevik.DigitalTV {
    using System;
    using System.Collections.ObjectModel;
    using Ixtevik.DigitalTV.Type;
    
    /// <summary>
    /// タイトルテキスト情報クラス タイトルテキストの書き込みに使用します．<br/>
    /// (異なる文字コードを混在して書き込みを行いたい場合には使用しないでください．)
    /// </summary>
    public sealed class TitleText {
        public TitleText() {
        }
        
        /// <summary>
        /// euc-jp形式のテキストを格納して返します. (このプロパティは Byte型の Collection です)
        /// </summary>
        public Collection<System.Byte> AsciiTitle {
            get {
                return this.m_AsciiText;
            }
        }
        
        /// <summary>
        /// utf-8形式のテキストを格納して返します. (このプロパティは Byte型の Collection です)
        /// </summary>
        public Collection<System.Byte> LocalizedTitle {
            get {
                return this.m_LocalizedText;
            }
        }
        
        /// <summary>
        /// 書き込みを行う際の指定する文字コードを定義します.
        /// </summary>
        public Ixtevik.DigitalTV.Type.CharCode CharCode {
            get {
                return this.m_CharCode;
            }
            set {
                this.m_CharCode = value;
            }
        }
        
        /// <summary>
        /// Unlike the byte collections, this has a public setter, so callers choose it before
        /// writing; it holds the enum's default value until set.
        /// </summary>
        private Ixtevik.DigitalTV.Type.CharCode m_CharCode;
        
        private Collection<System.Byte> m_AsciiText = new Collection<System.Byte>();
        
        private Collection<System.Byte> m_LocalizedText = new Collection<System.Byte>();
    }
}
