/*
 * Stores one extended event entry, a description and its item text, as a two-key string dictionary
 * that Program keeps in a list.
 */
using System.Collections.Generic;

namespace Ixtevik.CognitiveModel
{
    /// <summary>
    /// 拡張イベント
    /// </summary>
    public class ExtendedEvent : Dictionary<string, string>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="itemDescription"></param>
        /// <param name="item"></param>
        public ExtendedEvent(string itemDescription, string item)
        {
            Add("item_description", itemDescription);
            Add("item", item);
        }
    }
}
