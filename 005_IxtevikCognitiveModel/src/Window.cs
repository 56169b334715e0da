/*
 * Describes the playback window and the sound state: a Window with a size and a state is wrapped
 * in a Video, and a Status holds that Video next to an Audio with its volume. When Json.NET writes
 * a Status, it becomes nested objects, with video containing window, next to audio. The window
 * state goes through StringEnumConverter, so it appears as the enum member's name rather than a
 * number. Every class sets all its properties in its constructor, and none checks its arguments.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// ウィンドウ情報
    /// </summary>
    [JsonObject("window")]
    public class Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="state"></param>
        public Window(int width, int height, WindowState state)
        {
            // Width and height are signed ints with no range check, so zero or negative values
            // pass straight into the JSON.
            Width = width;
            Height = height;
            State = state;
        }

        /// <summary>
        /// 横幅
        /// </summary>
        [JsonProperty("width")]
        public int Width { set; get; }

        /// <summary>
        /// 縦幅
        /// </summary>
        [JsonProperty("height")]
        public int Height { set; get; }

        /// <summary>
        /// ステータス
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("state")]
        public WindowState State { set; get; }
    }

    /// <summary>
    /// ビデオ情報
    /// </summary>
    [JsonObject("video")]
    public class Video
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="window"></param>
        public Video(Window window)
        {
            Window = window;
        }

        /// <summary>
        /// ウィンドウ情報
        /// </summary>
        [JsonProperty("window")]
        public Window Window { set; get; }
    }

    /// <summary>
    /// オーディオ情報
    /// </summary>
    [JsonObject("audio")]
    public class Audio
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="volume"></param>
        public Audio(int volume)
        {
            // Volume is stored as given, and no scale or limits are enforced here.
            Volume = volume;
        }

        /// <summary>
        /// ボリューム
        /// </summary>
        [JsonProperty("volume")]
        public int Volume { set; get; }
    }

    /// <summary>
    /// ステイタス
    /// </summary>
    [JsonObject("status")]
    public class Status
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="video"></param>
        /// <param name="audio"></param>
        public Status(Video video, Audio audio)
        {
            // Either part may be null, and Json.NET then writes that property as null under its
            // default settings.
            Video = video;
            Audio = audio;
        }

        /// <summary>
        /// ビデオ状態
        /// </summary>
        [JsonProperty("video")]
        public Video Video { set; get; }

        /// <summary>
        /// オーディオ状態
        /// </summary>
        [JsonProperty("audio")]
        public Audio Audio { set; get; }
    }
}
