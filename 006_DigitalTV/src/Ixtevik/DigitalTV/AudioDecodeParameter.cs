/*
 * Holds the audio decoding settings as two plain fields that callers set and read back. The
 * decode-mode setter is the only check in this class. The downmix flag is stored as given and does
 * not depend on the mode.
 */
using System;
using Ixtevik.DigitalTV.Type;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// 音声デコードパラメーターを表します。
    /// </summary>
    public sealed class AudioDecodeParameter
    {
        /// <summary>
        /// Starts as the zero value of AudioDecodeMode, because the constructor assigns nothing and
        /// the setter only runs on an explicit assignment.
        /// </summary>
        private AudioDecodeMode mDecodeMode;
        private bool mEnableDownmix;
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="AudioDecodeParameter"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public AudioDecodeParameter()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// 音声デコードモードを取得または設定します。
        /// </summary>
        /// <value>音声デコードモードを表す <see cref="Ixtevik.DigitalTV.Type.AudioDecodeMode"/>。</value>
        /// <exception cref="System.ArgumentOutOfRangeException">指定された値が有効範囲外です。</exception>
        public AudioDecodeMode DecodeMode
        {
            get { return mDecodeMode; }
            set
            {
                // Only PCM and AAC are accepted. Any other value, including an integer cast to the
                // enum, throws, and the previously stored mode stays as it was.
                switch (value) {
                    case AudioDecodeMode.PCM:
                    case AudioDecodeMode.AAC:
                        mDecodeMode = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("value");
                }
            }
        }
        /// <summary>
        /// <remarks>そのストリームにMPEG-1規格オーディオーフォーマットが含まれていた場合のみ有効です。</remarks>
        /// ダウンミックスが有効なのかを表す値を取得または設定します。
        /// </summary>
        /// <value>ダウンミックスが有効の場合は <c>true</c>、ダウンミックスが無効場合は <c>false</c>。</value>
        public bool EnableDownmix
        {
            get { return mEnableDownmix; }
            // No validation here, so the flag can be set whatever the decode mode is.
            set { mEnableDownmix = value; }
        }
        #endregion
    }
}
