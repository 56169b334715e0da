/*
 * Wraps one device name in a single-entry string dictionary, so Json.NET writes it as an object
 * with a "name" key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// デバイス名
    /// 辞書型で来る
    /// </summary>
    public class DeviceName : Dictionary<String, string>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name"></param>
        public DeviceName(String name)
        {
            Add("name", name);
        }
    }
}
