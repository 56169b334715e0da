/*
 * Collects the settings that choose and decode one audio stream: the encoding type, which channel
 * of a dual-mono pair goes to the device, whether downmixing is on, and the component tag of the
 * stream. These are four independent fields. Only the dual-mono choice is validated; the other
 * three accept any value of their type. A new instance starts with every field at its type's zero
 * value, because the constructor assigns nothing.
 */
using System;
using Ixtevik.DigitalTV.Type;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// デコードされる音声に関するパラメーターを制御します。
    /// </summary>
    public sealed class AudioParameter
    {
        private AudioEncodeType mAudioEncodeType;
        private DualMono mDualMono;
        private bool mEnableDownmix;
        /// <summary>
        /// A byte, so tags are limited to 0 through 255 and larger numbers cannot be represented.
        /// </summary>
        private byte mComponentTag;
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="AudioParameter"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public AudioParameter()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// エンコードされる音声の種類を取得または設定します。
        /// </summary>
        /// <value>エンコードされる音声の種類。</value>
        public AudioEncodeType AudioEncodeType
        {
            get { return mAudioEncodeType; }
            // No range check, unlike DualMono, so any value cast to AudioEncodeType is stored.
            set { mAudioEncodeType = value; }
        }
        /// <summary>
        /// <remarks>そのストリームにMPEG-1規格オーディオーフォーマットが含まれていた場合のみ有効です。</remarks>
        /// 2音声のデュアルモノにおいて、どちらの音声をオーディオデバイスに出力するのかを取得または設定します。
        /// </summary>
        /// <value>どちらの音声をオーディオデバイスに出力するのか。</value>
        /// <exception cref="System.ArgumentOutOfRangeException">指定された値が有効範囲外です。</exception>
        public DualMono DualMono
        {
            get { return mDualMono; }
            set
            {
                // Exactly five values are accepted: Main, Sub, MainSub, MainMain and SubSub.
                // Anything else throws ArgumentOutOfRangeException and leaves the previous choice
                // in place.
                switch (value) {
                    case DualMono.Main:
                    case DualMono.Sub:
                    case DualMono.MainSub:
                    case DualMono.MainMain:
                    case DualMono.SubSub:
                        mDualMono = value;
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
            // Stored as given, with no link to the encode type or to the dual-mono choice.
            set { mEnableDownmix = value; }
        }
        /// <summary>
        /// デコードする音声のコンポーネントタグを取得または設定します。
        /// </summary>
        /// <value>デコードする音声のコンポーネントタグ。</value>
        public byte ComponentTag
        {
            get { return mComponentTag; }
            // Not checked against any list of components, so a tag absent from the stream is still
            // stored.
            set { mComponentTag = value; }
        }
        #endregion
    }
}
