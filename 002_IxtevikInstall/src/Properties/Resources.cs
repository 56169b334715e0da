using System.Drawing;
using System.IO;

namespace Ixtevik.Install.Properties
{
    /// <summary>
    /// フォームの画像リソース(プロジェクトに埋め込んだ画像を読み込む)
    /// </summary>
    internal class Resources
    {
        internal static Bitmap stvs_instmenu_bg
        {
            get { return Load("stvs_instmenu_bg.png"); }
        }

        internal static Bitmap instmenu_url_NML
        {
            get { return Load("instmenu_url_NML.png"); }
        }

        internal static Bitmap instmenu_url_OVR
        {
            get { return Load("instmenu_url_OVR.png"); }
        }

        private static Bitmap Load(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("Ixtevik.Install.Properties." + name))
            using (Bitmap image = new Bitmap(stream))
            {
                // A copy that no longer reads from the stream: Mono paints a stream-backed one blank at first
                return new Bitmap(image);
            }
        }
    }
}
