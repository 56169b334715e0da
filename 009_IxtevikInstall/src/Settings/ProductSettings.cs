using Ixtevik.Install.Common;

namespace Ixtevik.Install.Settings
{
    /// <summary>
    /// インストールメニューに同梱した製品の設定
    /// </summary>
    static class ProductSettings
    {
        // 同梱したアプリケーションのバージョン
        public static readonly ProductVersion AppVersion = new ProductVersion(2, 1, 0, 1, new VersionFormat("*-*-*-*"));

        // 同梱したデジタルドライバーのバージョン
        public static readonly ProductVersion DigitalDrvVersion = new ProductVersion(1, 0, 0, 5, new VersionFormat("*-*-*-*"));

        // 対応ボード
        public static readonly BoardType[] SupportedBoards =
        {
            BoardType.PIX_DT300
        };
    }
}
