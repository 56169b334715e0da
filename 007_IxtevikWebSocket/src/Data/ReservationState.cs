namespace Ixtevik.WebSocket.Data
{
    public enum ReservationState
    {
        Unknown,       // 不明
        Waiting,       // 待機
        PrepareExecute,// 実行準備
        PreExecute,    // 実行前
        Execute,       // 実行中
        CompleteExecute, // 実行完了
        WaitReservationUpdate, // 予約一覧変更待ち
    }
}
