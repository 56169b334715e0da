/*
 * Describes the running application, the platform under it and the operating user, each written by
 * Json.NET under the snake-case names in its JsonProperty attributes. Platform and Application
 * share the name and version properties of their common base. An Application holds its Platform as
 * a nested object, so the JSON puts the platform inside the application.
 */
using Newtonsoft.Json;
using System;

namespace Ixtevik.CognitiveModel
{

    /// <summary>
    /// 名前とバージョンの共通クラス
    /// </summary>
    public class NameAndVersion
    {
        /// <summary>
        /// 名前
        /// </summary>
        [JsonProperty("name")]
        public String Name { set; get; }

        /// <summary>
        /// バージョン
        /// </summary>
        [JsonProperty("version")]
        public String Version { set; get; }
    }

    /// <summary>
    /// プラットフォーム
    /// </summary>
    [JsonObject("platform")]
    public class Platform : NameAndVersion
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <param name="architecture"></param>
        public Platform(String name, string version, String architecture)
        {
            // Name and Version are the inherited base properties, and nothing here checks for
            // null, so a null argument is written as a JSON null under Json.NET's default
            // settings.
            this.Name = name;
            this.Version = version;
            this.Architecture = architecture;
        }

        /// <summary>
        /// アーキテクチャ
        /// </summary>
        [JsonProperty("architecture")]
        public String Architecture { set; get; }
    }

    /// <summary>
    /// アプリケーション
    /// </summary>
    [JsonObject("application")]
    public class Application : NameAndVersion
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <param name="platform"></param>
        public Application(String name, string version, Platform platform)
        {
            // The Platform reference is stored as given, not copied, so later changes to that
            // object show up whenever this Application is serialized.
            this.Name = name;
            this.Version = version;
            this.Platform = platform;
        }

        /// <summary>
        /// プラットフォーム
        /// </summary>
        [JsonProperty("platform")]
        public Platform Platform { set; get; }
    }

    /// <summary>
    /// 操作しているユーザ
    /// </summary>
    [JsonObject("user")]
    public class User
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id"></param>
        /// <param name="areaCode"></param>
        public User(String id, UInt32 areaCode)
        {
            // AreaCode is unsigned, so it can't hold a negative code, and it is written as a plain
            // JSON number under area_code.
            this.Id = id;
            this.AreaCode = areaCode;
        }

        /// <summary>
        /// ユーザーID
        /// このユーザーを特定するための固有のID
        /// </summary>
        [JsonProperty("id")]
        public String Id { set; get; }

        /// <summary>
        /// ユーザー都道府県コード
        /// </summary>
        [JsonProperty("area_code")]
        public UInt32 AreaCode { set; get; }
    }
}
