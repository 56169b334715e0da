/*
 * Abstract base for the control objects: it holds a native control pointer, a back-reference to an
 * owning EventManager, and a disposal flag that derived classes check. The constructor rejects a
 * null pointer. Dispose(true) clears the owner and the pointer and sets the flag. Dispose(false)
 * clears only the pointer. After either path SdkRoot_ returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Ixtevik.DigitalTV;

internal abstract class BaseControl : IDisposable
{
    // ネイティブオブジェクトBaseより Arthur を取得
    private unsafe ArthurControl* arthurCtrl_;

    // 派生クラスのための逆参照
    private EventManager owner_ = null;

    // Disposeフラグ
    protected bool dispose_Complete_;


    #region コンストラクタ／デストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="inArthur">ネイティブArthurポインタ</param>
    protected unsafe BaseControl(ArthurControl* inArthur)
    {
        // The pointer is checked before it is stored, so a constructed object never starts with a
        // null SdkRoot_.
        if (inArthur == null)
        {
            Logger.PutLog("LOG " + "Ixtevik::DigitalTV::BaseControl::BaseControl" +
                                 " " + "invalid argument", "BaseControl");
            throw new System.ArgumentNullException("arthurCtrl");
        }

        arthurCtrl_ = inArthur;
        dispose_Complete_ = false;
    }

    /// <summary>
    /// Disposeメソッド
    /// </summary>
    private unsafe void Dispose_()
    {
        owner_ = null;
        // Derived public methods test this flag and throw InvalidOperationException once it is
        // true.
        dispose_Complete_ = true;//true:明示的自動的解放
        arthurCtrl_ = null;// 使用不可能状態にする（解放済）
    }
    /// <summary>
    /// Finalizeメソッド
    /// </summary>
    private unsafe void Finalize_()
    {
        arthurCtrl_ = null;
    }
    #endregion

    protected unsafe ArthurControl* SdkRoot_ { get { return (arthurCtrl_); } }

    internal EventManager GetMyOwnerPtr_()
    {
        return owner_;
    }

    internal virtual void SetMyOwnerPtr_(EventManager inOwner)
    {
        owner_ = inOwner;
    }

    #region finalyzers

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool isDisposing)
    {
        if (isDisposing)
        {
            Dispose_();
            return;
        }

        Finalize_();
    }

    /// <summary>
    /// Dispose(true) runs first, then finalization is suppressed, so the Dispose(false) path does
    /// not run after an explicit Dispose.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);	// デストラクタ不要の宣言
    }

    #endregion
}
