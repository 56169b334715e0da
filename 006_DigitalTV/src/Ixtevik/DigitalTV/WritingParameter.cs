/*
 * Gathers everything a write uses: the disc title, the original playlist, the user-defined
 * playlists and the video and audio parameters. The title, original playlist and both parameter
 * objects have public setters and stay null until assigned. The user playlist collection is
 * created empty with the object and can only be replaced from inside this assembly, so callers add
 * playlists to it in place.
 */
namespace Ixtevik.DigitalTV {
    using System.Collections.ObjectModel;
    using Ixtevik.DigitalTV.Type;
    
    /// <summary>
    /// 書き込み情報の定義クラス
    /// </summary>
    public sealed class WritingParameter {
        public WritingParameter() {
        }
        
        /// <summary>
        /// ライティングのタイトルテキストを返します.
        /// </summary>
        public TitleText DiscTitle {
            get {
                return this.m_DiscTitle;
            }
            set {
                this.m_DiscTitle = value;
            }
        }
        
        /// <summary>
        /// ライティング情報に関連づけられた、オリジナルプレイリストを返します.
        /// </summary>
        public Playlist OriginalPlaylist {
            get {
                return this.m_OriginalPlaylist;
            }
            set {
                this.m_OriginalPlaylist = value;
            }
        }
        
        /// <summary>
        /// ライティング情報に関連づけられた、ユーザー定義のプレイリスト
        /// </summary>
        public Collection<Playlist> UserDefinedPlaylists {
            get {
                return this.m_UserDefinedPlaylists;
            }
            internal set {
                this.m_UserDefinedPlaylists = value;
            }
        }
        
        public VideoParameter VideoParameter {
            get {
                return this.m_VideoParameter;
            }
            set {
                this.m_VideoParameter = value;
            }
        }
        
        public AudioParameter AudioParameter {
            get {
                return this.m_AudioParameter;
            }
            set {
                this.m_AudioParameter = value;
            }
        }
        
        /// <summary>
        /// Created empty so that UserDefinedPlaylists is not null before any internal assignment
        /// replaces it.
        /// </summary>
        private Collection<Playlist> m_UserDefinedPlaylists = new Collection<Playlist>();
        
        private Playlist m_OriginalPlaylist;
        
        private TitleText m_DiscTitle;
        
        private VideoParameter m_VideoParameter;
        
        private AudioParameter m_AudioParameter;
    }
}
