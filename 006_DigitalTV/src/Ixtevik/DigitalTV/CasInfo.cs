using System.Collections.ObjectModel;
//-----------------------------------------------------------------------------
namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// CAS 情報を表します。
    /// <remarks>このクラスは、プロパティのみで構成されたデータ構造クラスです。</remarks></summary>
    public sealed class CasInfo
    {
        #region コンストラクタ
        /// <summary>
        /// 既定値を使用して、<see cref="CasInfo"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public CasInfo()
        {}
        #endregion
        #region プロパティ
        /// <summary>
        /// CAS ID を取得します。
        /// </summary>
        /// <value>CAS ID を表す <see cref="CasId"/>。</value>
        public CasId CasId { get; internal set; }
        /// <summary>
        /// グループ ID の一覧を取得します。
        /// </summary>
        /// <value><see cref="ReadOnlyCollection{CasId}"/>。</value>
        public ReadOnlyCollection<CasId> GroupIds { get; internal set; }
        /// <summary>
        /// オリジナルの RMP 管理者 ID を取得します。
        /// </summary>
        /// <value>オリジナルの RMP 管理者 ID を表す <see cref="RmpId"/>。</value>
        public RmpId OriginalRmpMakerID { get; internal set; }
        #endregion
    }
}
