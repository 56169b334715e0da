/*
 * Holds one programme genre as three byte values under fixed keys, so Json.NET writes each genre
 * as a small object, and Program keeps a list of them.
 */
using System.Collections.Generic;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// コンテンツジャンル
    /// </summary>
    public class Content : Dictionary<string, byte>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="level1"></param>
        /// <param name="level2"></param>
        /// <param name="user"></param>
        public Content(byte level1, byte level2, byte user)
        {
            Add("content_nibble_level_1", level1);
            Add("content_nibble_level_2", level2);
            Add("user_nibble", user);
        }
    }
}
