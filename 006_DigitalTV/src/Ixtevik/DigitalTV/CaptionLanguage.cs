using Ixtevik.DigitalTV.Type;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// 字幕言語を表します。
    /// </summary>
    public sealed class CaptionLanguage
    {
        /// <summary>
        /// 指定された <see cref="CaptionLanguage"/> を使用して、<see cref="CaptionLanguage"/> クラス新しいインスタンスを生成します。
        /// </summary>
        /// <param name="language">コピー元の <see cref="CaptionLanguage"/>。</param>
        public CaptionLanguage(CaptionLanguage language)
        {
            mLanguageTag = language.mLanguageTag;
            mLanguageCode = language.mLanguageCode;
        }
        private LanguageTag mLanguageTag = LanguageTag.First;
        private LanguageCode mLanguageCode = LanguageCode.JPN;
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="CaptionLanguage"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public CaptionLanguage()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// 言語の概念を取得します。
        /// </summary>
        /// <value>言語の概念を表す <see cref="Ixtevik.DigitalTV.Type.LanguageTag"/>。</value>
        public LanguageTag LanguageTag
        {
            get { return mLanguageTag; }
            internal set { mLanguageTag = value; }
        }
        /// <summary>
        /// 言語のコードを取得します。
        /// </summary>
        /// <value>言語のコードを表す <see cref="Ixtevik.DigitalTV.Type.LanguageCode"/>。</value>
        public LanguageCode LanguageCode
        {
            get { return mLanguageCode; }
            internal set { mLanguageCode = value; }
        }
        #endregion
    }
}
