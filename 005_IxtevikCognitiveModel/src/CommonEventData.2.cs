using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixtevik.CognitiveModel
{
    public class NameAndVersion
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
    }

    [JsonObject("platform")]
    public class Platform : NameAndVersion
    {
        public Platform(string name, string version, string architecture)
        {
            Name = name;
            Version = version;
            Architecture = architecture;
        }

        [JsonProperty("architecture")]
        public string Architecture { get; set; }
    }

    [JsonObject("application")]
    public class Application : NameAndVersion
    {
        public Application(string name, string version, Platform platform)
        {
            Name = name;
            Version = version;
            Platform = platform;
        }

        [JsonProperty("platform")]
        public Platform Platform { get; set; }
    }

    [JsonObject("user")]
    public class User
    {
        public User(string id, uint areaCode)
        {
            Id = id;
            AreaCode = areaCode;
        }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("area_code")]
        public uint AreaCode { get; set; }
    }

    public class CommonEventData
    {
        public CommonEventData(Application app, List<DeviceName> devices, User user)
        {
            Time = DateTime.Now;
            Application = app;
            DeviceNames = devices;
            User = user;
        }

        /// <summary>
        /// [必須] 送信する時刻 yyyy-MM-dd HH:mm:ss
        /// </summary>
        [JsonProperty("time")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime Time { get; set; }


        /// <summary>
        /// [必須] 送信元のアプリケーション情報
        /// </summary>
        [JsonProperty("application")]
        public Application Application { get; set; }

        /// <summary>
        /// [必須] 送信元の端末の名称及びパージョン
        /// </summary>
        [JsonProperty("device")]
        public List<DeviceName> DeviceNames { get; set; }

        /// <summary>
        /// ユーザ情報
        /// </summary>
        [JsonProperty("user")]
        public User User { get; set; }
    }

    public class CustomDateTimeConverter : IsoDateTimeConverter
    {
        public CustomDateTimeConverter()
        {
            DateTimeFormat = "yyyy'-'MM'-'dd HH':'mm':'ss";
            Culture = System.Globalization.CultureInfo.CurrentCulture;
        }
    }
}
