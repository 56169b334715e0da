/*
 * Holds the audio output state: a mute flag and a volume level. The two values are independent, so
 * muting does not change the stored volume. The volume setter range-checks against VolumeMin and
 * VolumeMax, but it stores a value only when it is not VolumeMin.
 */
using System;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// 音声の出力パラメーターを表します。
    /// </summary>
    public sealed class AudioOutputParameter
    {
        private bool mIsMute;
        /// <summary>
        /// Starts at 0 on a new instance; the setter never gives it the value VolumeMin.
        /// </summary>
        private int mVolume;
        /// <summary>
        /// ボリュームの最小値を表わします。このフィールドは定数です。
        /// </summary>
        public const int VolumeMin = -1;
        /// <summary>
        /// ボリュームの最大値を表わします。このフィールドは定数です。
        /// </summary>
        public const int VolumeMax = 10000;
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="AudioOutputParameter"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public AudioOutputParameter()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// 音声出力がミュートしているのかを表す値を取得または設定します。
        /// </summary>
        /// <value>音声出力がミュートになっているなら <c>true</c>、ミュートになっていないなら <c>false</c>。</value>
        public bool IsMute
        {
            get { return mIsMute; }
            // Stored as given. Volume is not touched, so unmuting brings back the same level.
            set { mIsMute = value; }
        }
        /// <summary>
        /// 音声ボリュームを取得または設定します。
        /// </summary>
        /// <value>ボリューム値。</value>
        /// <exception cref="System.ArgumentOutOfRangeException">指定された値が有効範囲外です。</exception>
        public int Volume
        {
            get { return mVolume; }
            set
            {
                // The bounds are inclusive. For example, -2 and 10001 throw, while -1 and 10000
                // pass this test.
                if (value < VolumeMin || value > VolumeMax) {
                    throw new ArgumentOutOfRangeException("value");
                }
                else if (value != VolumeMin) {
                    // Reached for 0 through 10000. A value of -1 passes the range test but skips
                    // this assignment, so the getter keeps returning the earlier volume.
                    mVolume = value;
                }
            }
        }
        #endregion
    }
}
