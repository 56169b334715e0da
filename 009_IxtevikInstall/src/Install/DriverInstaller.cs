/*
 * Base for driver installers. It holds a BoardStatus value that callers can read and set, and
 * ExistOtherProduct always returns false, so no other product is ever reported.
 */
using Ixtevik.Install.Common;

namespace Ixtevik.Install.Install
{
    abstract class DriverInstaller : BaseInstaller
    {
        protected BoardStatus status;

        /// <summary>
        /// Boardステータスを取得/設定する
        /// </summary>
        public BoardStatus BoardStatus
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }

        /// <summary>
        /// 他製品の存在確認メソッド(子クラスで実装する)
        /// </summary>
        /// <returns>結果</returns>
        public override bool ExistOtherProduct()
        {
            return false;
        }
    }
}
