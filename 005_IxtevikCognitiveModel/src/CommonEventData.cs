/*
 * Bundles the application, the device list and the user shared by an event, together with a
 * timestamp taken at construction. The timestamp goes through CustomDateTimeConverter, which
 * Program and Stream also use, so all their dates come out in one pattern.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// N -> 1 (一つのイベントに対して)
    /// </summary>
    public partial class CommonEventData
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="app"></param>
        /// <param name="devices"></param>
        /// <param name="user"></param>
        public CommonEventData(Application app, List<DeviceName> devices, User user)
        {
            // DateTime.Now is local time, read once when the object is built rather than when it
            // is serialized.
            this.Time = DateTime.Now;
            this.Application = app;
            this.DeviceNames = devices;
            this.User = user;
        }
    }

    public class CustomDateTimeConverter : IsoDateTimeConverter
    {
        public CustomDateTimeConverter()
        {
            // The quoted separators stay literal whatever the culture, so a time of 5:07:09 pm is
            // written as 17:07:09 after a space, with no T and no zone offset.
            DateTimeFormat = "yyyy'-'MM'-'dd HH':'mm':'ss";
            Culture = CultureInfo.CurrentCulture;
        }
    }
}
