using Ixtevik.DigitalTV.Type;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// 字幕に関するパラメーターを制御します。
    /// </summary>
    public sealed class CaptionParameter
    {
        /// <summary>
        /// 指定された <see cref="CaptionParameter"/> のインスタンスを使用して、<see cref="CaptionParameter"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="object">コピー元の <see cref="CaptionParameter"/>。</param>
        public CaptionParameter(CaptionParameter @object)
        {
            mEnableCaption = @object.mEnableCaption;
            mLanguageTag = @object.mLanguageTag;
        }

        private bool mEnableCaption = true;
        private LanguageTag mLanguageTag = LanguageTag.First;
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="CaptionParameter"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public CaptionParameter()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// 字幕機能が有効なのかを表す値を取得または設定します。
        /// </summary>
        /// <value>字幕機能が有効の場合は true、無効の場合は <c>false</c>。</value>
        public bool EnableCaption
        {
            get { return mEnableCaption; }
            set { mEnableCaption = value; }
        }
        /// <summary>
        /// 言語の概念を取得または設定します。
        /// </summary>
        /// <value>言語の概念を表す <see cref="Ixtevik.DigitalTV.Type.LanguageTag"/>。</value>
        public LanguageTag LanguageTag
        {
            get { return mLanguageTag; }
            set { mLanguageTag = value; }
        }
        #endregion
    }
}
