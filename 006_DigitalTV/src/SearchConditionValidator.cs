/*
 * Static checks for search conditions built from a SearchKey, a ConditionType and a value. They
 * test whether a broadcast type names a single network, whether a record's type bits include every
 * requested network, whether a value's runtime type suits its key, and whether an operator is
 * allowed on a key in a given scope. Each check depends only on its arguments and shares no state,
 * so callers may use them in any order.
 */
using System;
using System.Runtime.InteropServices;

using Ixtevik.DigitalTV.Type;

internal static class SearchConditionValidator {
#region メソッド
  /// <summary>
  /// True only when the value is exactly one of the four listed flags; a combination such as TR |
  /// BS, or any other value, falls to default and returns false.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static Boolean IsSingleBroadcastType(BroadcastTypes broadcastType) {
    switch (broadcastType) {
    case BroadcastTypes.TR:
    case BroadcastTypes.BS:
    case BroadcastTypes.CS:
    case BroadcastTypes.OneSegment:
      return true;
    default:
      return false;
    }
  }

  /// <summary>
  /// Only the low 8 bits of dataType are compared. Every flag requested in broadcastType must also
  /// be set in that byte, so asking for TR | BS against data carrying only TR fails the BS test and
  /// returns false. A request with none of the four flags returns true.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static Boolean MatchesBroadcastTypes(Int32 dataType, BroadcastTypes broadcastType) {
    var type = (BroadcastTypes)(dataType & 0xFF);

    if ((broadcastType & BroadcastTypes.TR) != 0 && (type & BroadcastTypes.TR) == 0) {
      return false;
    }
    if ((broadcastType & BroadcastTypes.BS) != 0 && (type & BroadcastTypes.BS) == 0) {
      return false;
    }
    if ((broadcastType & BroadcastTypes.CS) != 0 && (type & BroadcastTypes.CS) == 0) {
      return false;
    }
    if ((broadcastType & BroadcastTypes.OneSegment) != 0 && (type & BroadcastTypes.OneSegment) == 0) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Null checks accept any target, including null. Every other relation needs a non-null target
  /// whose runtime type equals the key's type exactly, so an Int32 5 for ServiceId fails where
  /// (UInt16)5 passes. NotUse returns false, and keys not listed leave type null, so the final
  /// comparison is false for them too.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static Boolean IsValueTypeValid(SearchKey key, ConditionType relation, Object target) {
    var type = default(Type);

    switch (relation) {
    case ConditionType.IsNull:
    case ConditionType.IsNotNull:
      return true;
    default:
      break;
    }
    if (target == null) {
      return false;
    }

    switch (key) {
    case SearchKey.NotUse:
      return false;
    case SearchKey.BroadcastType:
      type = typeof(BroadcastTypes);
      break;
    case SearchKey.TransportStreamId:
    case SearchKey.ServiceId:
    case SearchKey.EventId:
      type = typeof(UInt16);
      break;
    case SearchKey.DigitalNumber:
    case SearchKey.PrimaryKey:
      type = typeof(UInt32);
      break;
    case SearchKey.ServiceName:
    case SearchKey.EventName:
    case SearchKey.EventDescription:
    case SearchKey.ExtendedEventTitle:
    case SearchKey.ExtendedEventText:
    case SearchKey.Title:
    case SearchKey.Keyword:
      type = typeof(String);
      break;
    case SearchKey.StartTime:
    case SearchKey.EndTime:
      type = typeof(DateTime);
      break;
    case SearchKey.Duration:
      type = typeof(TimeSpan);
      break;
    case SearchKey.ParentalRate:
    case SearchKey.Genre:
    case SearchKey.EventCharacteristic:
      type = typeof(Byte);
      break;
    case SearchKey.Subgenre:
      type = typeof(Byte[]);
      break;
    case SearchKey.IsDetachable:
      type = typeof(Boolean);
      break;
    default:
      break;
    }

    return target.GetType() == type;
  }

  /// <summary>
  /// A lookup of which keys each operator allows; any other pair, including operators not listed,
  /// returns false. Equality suits identifiers, times and flags; ordering suits only times,
  /// duration and parental rate; LIKE suits only text keys, so Like on StartTime gives false.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static Boolean IsConditionApplicable(SearchScope mode, ConditionType type, SearchKey key) {
    switch (type) {
    case ConditionType.Equal:
    case ConditionType.NotEqual:
      switch (key) {
      case SearchKey.BroadcastType:      // 放送種別
      case SearchKey.PrimaryKey:         // DB主キー
      case SearchKey.TransportStreamId:  // TSID
      case SearchKey.ServiceId:          // サービスID
      case SearchKey.DigitalNumber:      // デジタル番号
      case SearchKey.EventId:            // イベントID
      case SearchKey.Genre:              // ジャンル
      case SearchKey.Subgenre:           // サブジャンル
      case SearchKey.EventCharacteristic:// イベント種別
      case SearchKey.StartTime:          // 放送開始時間
      case SearchKey.EndTime:            // 放送終了時間
      case SearchKey.Duration:           // 放送時間
      case SearchKey.ParentalRate:       // パレンタルレート
      case SearchKey.IsDetachable:       // 削除可否フラグ
        return true;
      default:
        break;
      }
      break;
    case ConditionType.MoreThan:                   // 比較演算子: 「>」
    case ConditionType.OrMore:                     // 比較演算子: 「>=」
    case ConditionType.LessThan:                   // 比較演算子: 「<」
    case ConditionType.OrLess:                     // 比較演算子: 「<=」
      switch (key) {
      case SearchKey.StartTime:          // 放送開始時間
      case SearchKey.EndTime:            // 放送終了時間
      case SearchKey.Duration:           // 放送時間
      case SearchKey.ParentalRate:       // パレンタルレート
        return true;
      default:
        break;
      }
      break;
    case ConditionType.Like:                      // 比較演算子: 「LIKE・・」
    case ConditionType.NotLike:                   // 比較演算子: 「NOT LIKE」
      switch (key) {
      case SearchKey.ServiceName:        // サービス名
      case SearchKey.EventName:          // イベント名
      case SearchKey.EventDescription:   // イベント概要（看板）
      case SearchKey.ExtendedEventTitle: // 拡張イベント項目（詳細）
      case SearchKey.ExtendedEventText:  // 拡張イベント内容（詳細）
      case SearchKey.Title:              // タイトルー覧
      case SearchKey.Keyword:            // キーワード
        return true;
      default:
        break;
      }
      break;
    case ConditionType.IsNull:                    // NULLチェック「IS NULL」
    case ConditionType.IsNotNull:                 // NULLチェック「IS NOT NULL」
      switch (key) {
      case SearchKey.EventId:            // イベントID
      case SearchKey.EventName:          // イベント名
      case SearchKey.Keyword:            // キーワード
      case SearchKey.ServiceName:        // サービス名
      case SearchKey.ParentalRate:       // パレンタルレート
      case SearchKey.Genre:              // ジャンル
      case SearchKey.Subgenre:           // サブジャンル
      case SearchKey.EventCharacteristic:// イベント種別
      case SearchKey.EventDescription:   // イベント概要（看板）
      case SearchKey.ExtendedEventTitle: // 拡張イベント項目（詳細）
      case SearchKey.ExtendedEventText:  // 拡張イベント内容（詳細）
        return true;
      default:
        // mode matters only here: Title accepts IS NULL and IS NOT NULL only in the TitleList
        // scope.
        if (mode == SearchScope.TitleList && key == SearchKey.Title) {  // タイトル一覧
          return true;
        }
        break;
      }
      break;
    }

    return false;
  }
#endregion
}
