/*
 * Declares the contract for managing recorded content: listing partitions and contents, keyword
 * search, thumbnails, protection and removal, the chapter editor, the writer queue, and saved
 * full-text search conditions. Every method returns a bool and passes an error string out, so
 * callers check both. The long-running editor and writer are started by a Start call, and their
 * progress is followed through their state events or the matching Get…State call.
 */
using System.Collections.Generic;
using System.IO;
using Ixtevik.WebSocket.Data;

namespace Ixtevik.WebSocket
{
    /* note:
     * このQtInternetのバインディングライブラリによって公開されるAPIは
     * メインスレッドからのみ呼ぶこと
     * HandlerへコールバックはQtInternetライブラリのメインスレッドの内部から呼ばれます
     * したがって、呼ぶ出す処理が時間を要する可能性もあるため
     * 明示的に非同期で処理するようにしてください
     */
    public interface IContentManageControl
    {
        /// <summary>
        /// チャプター編集のステータスが変化したときのonイベント
        /// </summary>
        event DtvEventHandler ChapterEditorStateChanged;
        /// <summary>
        /// ライターの状態が変化したときのonイベント
        /// </summary>
        event DtvEventHandler WriterStateChanged;
        /// <summary>
        /// 全文検索の条件が設定済み条件列から削除された際のonイベント
        /// </summary>
        event DtvEventHandler SearchConditionUpdate;
        /// <summary>
        /// パーティション一覧の更新通知
        /// </summary>
        event DtvEventHandler PartitionListUpdated;

        /// <summary>
        /// Returns the whole partition list in one call; PartitionListUpdated is the signal that a
        /// fresh call may return something different.
        /// </summary>
        bool GetPartitionList(out List<Partition> list, out string errorInfo);
        /// <summary>
        /// Lists contents with no keyword filter, unlike SearchContentList, which is documented as
        /// sorting matches by newest recording first.
        /// </summary>
        bool GetContentList(out List<Content> list, out string errorInfo);
        /// <summary>
        /// パラメータで指定されたキーワードに一致するコンテンツのリストを
        /// 録画日時の新しい順にソートして出力する
        /// </summary>
        bool SearchContentList(string searchKey, out List<Content> list, out string errorInfo);
        /// <summary>
        /// パラメータで指定されたキーワードに一致するコンテンツのリストの個数
        /// を返す
        /// パーティション未設定(0xFF)の場合は、パーティション未設定以外のコンテンツを検索
        /// パーティション設定されている場合(0xFF以外)、パーティションの一致+パーティション未設定のコンテンツを検索
        /// ジャンル未設定(0xFF)の場合は、ジャンル未設定以外のコンテンツを検索
        /// ジャンル設定されている場合(0xFF以外)、ジャンルの一致+ジャンル未設定のコンテンツを検索
        /// </summary>
        bool SearchContentListCount(ContentSearchCondition condition, out uint count, out string errorInfo);
        /// <summary>
        /// パラメータで指定されたキーワードに指定したコンテンツIDが含まれているかを返す
        /// </summary>
        bool CheckSearchContentInclude(string searchKey, uint contentId, out bool isInclude, out string errorInfo);
        /// <summary>
        /// Fetches one Content by id; its Content.GetKeyThumbnailInfo is where the keyIndex from
        /// GetThumbnail is looked up.
        /// </summary>
        bool GetContentInfo(uint contentId, out Content content, out string errorInfo);
        /// <summary>
        /// パラメータで指定されたコンテンツIDに該当するサムネイルを取得する
        /// サムネイルの利用は、keyIndex を使って Content.GetKeyThumbnailInfo
        /// にて取得して使うべき
        /// </summary>
        bool GetThumbnail(uint contentId, out Stream stream, out uint keyIndex, out string errorInfo);
        /// <summary>
        /// Applies one protect flag to every content id in the list in a single call, so mixed
        /// settings need separate calls.
        /// </summary>
        bool SetContentProtect(bool protect, List<uint> contents, out string errorInfo);
        /// <summary>
        /// Takes the same list-of-ids form as SetContentProtect, so a batch of contents can be
        /// removed in one request.
        /// </summary>
        bool RemoveContents(List<uint> contents, out string errorInfo);

        /// <summary>
        /// チャプター編集機能を起動する
        /// ステータスを変更したとき以下のイベントが発生する
        /// IContentManageControl.ChapterEditorStateChanged
        /// </summary>
        bool StartChapterEditor(uint contentId, out string errorInfo);
        /// <summary>
        /// Reads on demand the editor state that ChapterEditorStateChanged announces, for use after
        /// StartChapterEditor.
        /// </summary>
        bool GetChapterEditorState(out EditorStateInfo info, out string errorInfo);

        /// <summary>
        /// ライターを起動する
        /// 指定された録画データIDはキューに登録される
        /// キューは1つしかないため、パラメータ指定のセットが処理される
        /// コンテンツ別の処理ステータスが変更でイベント通知されるため、
        /// そちらを参照する
        /// ステータスを変更したとき
        /// IContentManageControl.WriterStateChanged
        /// </summary>
        bool StartWriter(List<uint> contentIds, out string errorInfo);
        /// <summary>
        /// Reads the writer's processing state on demand, alongside the per-content changes that
        /// WriterStateChanged reports after StartWriter.
        /// </summary>
        bool GetWriterState(out ProcessStateInfo info, out string errorInfo);

        /// <summary>
        /// 登録済みの全文検索条件を取得する
        /// 公開フラグがTrueのものを返す
        /// </summary>
        bool GetSearchConditions(out List<ContentSearchCondition> list, out string errorInfo);
        /// <summary>
        /// 指定した全文検索条件を登録する
        /// 指定されたKEYが登録済みの場合は、値の更新を行う
        /// 指定されたKEYが未設定の場合は、条件の新規登録
        /// </summary>
        bool SetSearchCondition(ContentSearchCondition condition, out UpdateInfo info, out string errorInfo);

        /// <summary>
        /// 全文検索の条件を削除する
        /// 公開フラグに依存しないで削除する
        /// </summary>
        bool RemoveSearchCondition(string key, out string errorInfo);
    }
}
