//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// RMP 管理者 ID を表します。
    /// </summary>
    public sealed class RmpId
    {
        private bool mIsValidRmpMakerID = true;
        private byte mGeneration;
        private byte mHead;
        private ulong mBody;
        private ushort mCheckCode;
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="RmpId"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public RmpId()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// RMP 管理者 ID が有効なのかを表す値を取得します。
        /// </summary>
        /// <value>有効の場合は <c>true</c>、無効の場合は <c>false</c>。</value>
        public bool IsValidRmpMakerID
        {
            get { return mIsValidRmpMakerID; }
            internal set { mIsValidRmpMakerID = value; }
        }
        /// <summary>
        /// 世代を取得します。
        /// </summary>
        /// <value>世代。</value>
        public byte Genearation
        {
            get { return mGeneration; }
            internal set { mGeneration = value; }
        }
        /// <summary>
        /// ヘッダー部を取得します。
        /// </summary>
        /// <value>ヘッダー部。</value>
        public byte Head
        {
            get { return mHead; }
            internal set { mHead = value; }
        }
        /// <summary>
        /// 本体部を取得します。
        /// </summary>
        /// <value>本体部。</value>
        public ulong Body
        {
            get { return mBody; }
            internal set { mBody = value; }
        }
        /// <summary>
        /// チェックコードを取得します。
        /// </summary>
        /// <value>チェックコード。</value>
        public ushort CheckCode
        {
            get { return mCheckCode; }
            internal set { mCheckCode = value; }
        }
        #endregion
    }
}
