/*
 * Tells reservation callbacks whether data is unchanged, newly added, or updated.
 */
using System;

namespace Ixtevik.CognitiveModel.Type
{
    public enum UpdateType
    {
        None,       // 更新なし
        Add,        // 新規更新
        Update,     // 既存情報の更新
    }
}
