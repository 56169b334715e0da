using System;

namespace Ixtevik.MvvmToolkit.Commands
{
    /// <summary>
    /// デリゲートを呼び出す<see cref="DelegateCommandBase"/>です。
    /// </summary>
    /// <typeparam name="T">引数の型</typeparam>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        /// <summary>
        /// 実行されるデリゲートです。
        /// </summary>
        private readonly Action<T> m_execute;
        /// <summary>
        /// 取得されるデリゲートです。
        /// </summary>
        private readonly Func<T, bool> m_canExecute;

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="execute">実行されるデリゲート</param>
        public DelegateCommand(Action<T> execute) : this(execute, null) { }
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="execute">実行されるデリゲート</param>
        /// <param name="canExecute">取得されるデリゲート</param>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentException("execute");
            }
            m_execute = execute;
            m_canExecute = canExecute ?? (obj => true);
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        protected override void ExecuteCore(object parameter)
        {
            T p = default(T);
            if (parameter is T)
            {
                p = (T)parameter;
            }
            else if (parameter != null)
            {
                // null 以外が設定されてるが変換に失敗した場合は例外をスロー
                throw new ArgumentException(string.Format("parameter は {0} へ変換できるか，null でなくてはいけない。", typeof(T).Name));
            }
            m_execute(p);
        }
        /// <summary>
        /// コマンドが実行できるかどうか
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        /// <returns><see langword="false"/>:実行できない、<see langword="true"/>:実行できる</returns>
        protected override bool CanExecuteCore(object parameter)
        {
            T p = default(T);
            if (parameter is T)
            {
                p = (T)parameter;
            }
            else if (parameter != null)
            {
                // null 以外が設定されてるが変換に失敗した場合は例外をスロー
                throw new ArgumentException(string.Format("parameter は {0} へ変換できるか，null でなくてはいけない。", typeof(T).Name));
            }
            return m_canExecute(p);
        }

        /// <summary>
        /// <see cref="DelegateCommandBase.ExecuteCore(object)"/> を型をパラメーターにして呼び出します。
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        public void Execute(T parameter)
        {
            m_execute(parameter);
        }
        /// <summary>
        /// <see cref="DelegateCommandBase.CanExecuteCore(object)"/> を型をパラメーターにして呼び出します。
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        /// <returns><see langword="false"/>:実行できない、<see langword="true"/>:実行できる</returns>
        public bool CanExecute(T parameter)
        {
            return m_canExecute(parameter);
        }
    }
    /// <summary>
    /// デリゲートを呼び出す<see cref="DelegateCommandBase"/>です。
    /// </summary>
    public class DelegateCommand : DelegateCommandBase
    {
        /// <summary>
        /// 実行されるデリゲートです。
        /// </summary>
        private readonly Action m_execute;
        /// <summary>
        /// 取得されるデリゲートです。
        /// </summary>
        private readonly Func<bool> m_canExecute;

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="execute">実行されるデリゲート</param>
        public DelegateCommand(Action execute) : this(execute, null) { }
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="execute">実行されるデリゲート</param>
        /// <param name="canExecute">取得されるデリゲート</param>
        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentException("execute");
            }
            m_execute = execute;
            m_canExecute = canExecute ?? (() => true);
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public void Execute()
        {
            m_execute();
        }
        /// <summary>
        /// コマンドが実行できるかどうか
        /// </summary>
        public bool CanExecute()
        {
            return m_canExecute();
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        protected override void ExecuteCore(object parameter)
        {
            m_execute();
        }
        /// <summary>
        /// コマンドが実行できるかどうか
        /// </summary>
        /// <param name="parameter">コマンドで使うの変数</param>
        /// <returns><see langword="false"/>:実行できない、<see langword="true"/>:実行できる</returns>
        protected override bool CanExecuteCore(object parameter)
        {
            return m_canExecute();
        }
    }
}
