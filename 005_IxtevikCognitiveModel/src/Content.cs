/*
 * Holds one programme genre as three byte values under fixed keys, so Json.NET writes each genre
 * as a small object, and Program keeps a list of them.
 */
using System.Collections.Generic;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// コンテンツジャンル
    /// 番組を構成するサブ・コンテンツを表現する
    /// <para>本クラスは省略可能な下記のディクショナリ項目により構成される</para>
    /// <para>“content_nibble_level_1”: 番組情報のコンテントの大分類内の中分類</para>
    /// <para>“content_nibble_level_2”: content_nibble_level_1 の小分類</para>
    /// <para>“user_nibble”: 番組情報のコンテントのユーザー定義情報</para>
    /// <para>content level 2は、content level 1に従う</para>
    /// <para>1つのサブ・コンテンツが複数のジャンルに属する場合、</para>
    /// <para>順序に意味はないが、可能な限り、複数個導入する</para>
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
