using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixtevik.CognitiveModel
{
	[JsonObject("window")]
	public class Window
	{
		public Window(int width, int height, WindowState state)
		{
			Width = width;
			Height = height;
			State = state;
		}

		[JsonProperty("width")]
		public int Width { get; set; }

		[JsonProperty("height")]
		public int Height { get; set; }

		[JsonProperty("state")]
		[JsonConverter(typeof(StringEnumConverter))]
		public WindowState State { get; set; }
	}

	[JsonObject("video")]
	public class Video
	{
		public Video(Window window)
		{
			Window = window;
		}

		[JsonProperty("window")]
		public Window Window { get; set; }
	}

	[JsonObject("audio")]
	public class Audio
	{
		public Audio(int volume)
		{
			Volume = volume;
		}

		[JsonProperty("volume")]
		public int Volume { get; set; }
	}

    [JsonObject("status")]
    public class Status
    {
        public Status(Video video, Audio audio)
        {
            Video = video;
            Audio = audio;
        }

        [JsonProperty("video")]
        public Video Video { get; set; }

        [JsonProperty("audio")]
        public Audio Audio { get; set; }
    }
}
