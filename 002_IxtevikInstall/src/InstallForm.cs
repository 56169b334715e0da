using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Ixtevik.Install.Common;

namespace Ixtevik.Install
{
    /// <summary>
    /// Xit mobile アプリのインストーラメニューの画面クラス 
    /// </summary>
    class InstallForm : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button installButton;
        private System.Windows.Forms.Button finishButton;

        private StringFormat copyStringFormat = null;
        /// <summary>
        /// The handle BeginInstall returned; the completion callback collects the result with the
        /// handle it is given, which may arrive before this field is set.
        /// </summary>
        private IAsyncResult ar;

        // Copyright表記
        private readonly string COPYRIGHT = "Copyright (C) IXTEVIK CORPORATION. All rights reserved.";
        private readonly RectangleF copyRectangle = new RectangleF(12.0f, 358.0f, 576.0f, 12.0f);

        /// <summary>
        /// The embedded newline splits the board list across two lines where DrawString places it.
        /// </summary>
        private readonly string BOARDNAME1 = "PIX-DT300 / PIX-DT300N / XIT-STK100 / \nXIT-STK110 / XIT-STK110-LM";

        /// <summary>
        /// True only from the install click until FinishInstall; the power and session handlers
        /// read it to decide whether to raise stopInstallFlag.
        /// </summary>
        private bool isInstall = false;

        /// <summary>
        /// TVアプリのインストール状況をフォーム上に表示するメッセージストリング
        /// </summary>
        private string sStatusInfo = "";

        private readonly Font copyrightFontSize = new Font("ＭＳ Ｐゴシック", 10);
        private readonly Font versionFontSize = new Font("ＭＳ Ｐゴシック", 16);
        private readonly Font stdFontSize = new Font("ＭＳ Ｐゴシック", 12, FontStyle.Bold);
        private readonly Font statusFontSize = new Font("ＭＳ Ｐゴシック", 10);
        private readonly SolidBrush writeBrush = new SolidBrush(Color.FromArgb(250, 250, 250));

        /// <summary>
        /// Static and shared: the install click clears it, the system event handlers set it, and the
        /// install completion callback reads it to pick the abort message.
        /// </summary>
        public static bool stopInstallFlag = false;


        /// <summary>
        /// Used only by SystemReboot to build the restart command.
        /// </summary>
        private readonly string PROCESS_FILENAME = "shutdown.exe";
        private readonly string PROCESS_ARGUMENTS = "-r -t 0";

        /// <summary>
        /// コンストラクタ
        /// </summary>

        public InstallForm()
        {
            InitializeComponent();

            copyStringFormat = new StringFormat();
            copyStringFormat.Alignment = StringAlignment.Center;
            copyStringFormat.LineAlignment = StringAlignment.Center;

            // These subscriptions let a resume from sleep or a logoff during an install mark the
            // install as stopped.
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            SystemEvents.SessionEnded += SystemEvents_SessionEnded;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            SystemEvents.SessionEnded -= SystemEvents_SessionEnded;
            base.Dispose(disposing);
        }

        // 再描画イベント
        protected override void OnPaint(PaintEventArgs e)
        {
            // All text is redrawn from fields each time; UpdateStatus triggers this by
            // invalidating the form.
            this.DrawString(e.Graphics);
        }

        ///<summary>
        /// アプリインストールメニューのフォームを描画する。
        /// </summary>
        private void InitializeComponent()
        {
            // インスタンスの生成
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallForm));
            this.installButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            //
            // installButton
            //
            this.installButton.BackColor = System.Drawing.Color.Transparent;
            this.installButton.Font = new System.Drawing.Font("MS UI Gothic", 17F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.installButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.installButton.Location = new System.Drawing.Point(277, 190);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(270, 38);
            this.installButton.TabIndex = 4;
            this.installButton.TabStop = false;
            this.installButton.Text = "インストール";
            this.installButton.UseVisualStyleBackColor = false;
            this.installButton.Click += new System.EventHandler(this.ClickInstallButton);
            //
            // finishButton
            //
            this.finishButton.BackColor = System.Drawing.Color.Transparent;
            this.finishButton.Font = new System.Drawing.Font("MS UI Gothic", 17F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.finishButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.finishButton.Location = new System.Drawing.Point(458, 303);
            this.finishButton.Name = "finishButton";
            this.finishButton.Size = new System.Drawing.Size(90, 38);
            this.finishButton.TabIndex = 5;
            this.finishButton.TabStop = false;
            this.finishButton.Text = "終了";
            this.finishButton.UseVisualStyleBackColor = false;
            this.finishButton.Click += new System.EventHandler(this.ClickFinishButton);
            //
            // Install Form
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = Ixtevik.Install.Properties.Resources.stvs_instmenu_bg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(600, 380);
            this.Controls.Add(this.finishButton);
            this.Controls.Add(this.installButton);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Xit mobile インストールメニュー";
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Webブラウザを立ち上げる
        /// </summary>
        /// <param name="source">起動するファイルを指定する</param>
        private void LaunchBrowser(string source)
        {
            ProcessStartInfo hyperLink = new ProcessStartInfo(source);
            Process proc = new Process();
            try
            {
                proc.StartInfo = hyperLink;
                proc.Start();
                proc.Dispose();
            }
            catch (Exception)
            {
            }
            finally
            {
                proc = null;
            }
        }

        /// <summary>
        /// インストールボタンをクリックした時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickInstallButton(object sender, EventArgs e)
        {
            // .Net FrameworkのVersionが4.6.2以上でなければ、 メッセージ表示
            CheckDotNetFrameworkVersion();
            this.isInstall = true;
            // A stop raised during an earlier install does not carry over to this one.
            stopInstallFlag = false;
            // Passing append=false clears the previous run's status before new messages arrive.
            this.UpdateStatus("", false);
            this.installButton.Enabled = false;
            this.finishButton.Enabled = false;
            MessageManager msg = new MessageManager();
            msg.StatusNotified += this.NotifyStatus;
            msg.ConfirmRequired += this.Confirm;
            msg.ErrorNotified += this.NotifyError;
            InstallManager install = new InstallManager(msg);
            // A failed platform check ends at once, with the buttons re-enabled and the abort
            // message appended.
            if (!install.VerifyPlatform())
            {
                this.FinishInstall();
                this.UpdateStatus("\n" + MessageManager.ALL_ABORT_MESSAGE, true);
                return;
            }
            ar = install.BeginInstall(delegate(IAsyncResult asyncResult)
            {
                string finishMsg = "";
                bool successed = install.EndInstall(asyncResult);
                // Even a successful install reports the abort message when stopInstallFlag was
                // raised during it.
                if (successed && !stopInstallFlag)
                {
                    finishMsg = "\n\n" + MessageManager.ALL_FINISH_MESSAGE;
                }
                else
                {
                    finishMsg = "\n\n" + MessageManager.ALL_ABORT_MESSAGE;
                }
                // The callback may run off the UI thread, so control and status updates go through
                // Invoke.
                Invoke((EventHandler)delegate
                {
                    this.UpdateStatus(finishMsg, true);
                    this.FinishInstall();
                    CheckDotNetFrameworkVersion();
                });

                //正常終了した場合でのリブートは行わない

                if (stopInstallFlag)
                {
                    // NotifyError does its own Invoke, so it is called outside the block above.
                    NotifyError(MessageManager.ALL_ABORT_MESSAGE);
                }
            });
        }

        /// <summary>
        /// インストール終了後のGUI状態を制御する
        /// </summary>
        private void FinishInstall()
        {
            this.finishButton.Enabled = true;
            this.installButton.Enabled = true;
            this.isInstall = false;
        }

        // .Net FrameworkのVersionが4.6.2以上でなければ、 
        // インストール時にメッセージを表示し、ユーザーの入力を確認して、OKならURLを起動する
        private void CheckDotNetFrameworkVersion()
        {
            // True means the prompt is needed; every failure path leaves it true.
            bool needsFramework = true;
            try
            {
                // A missing key gives a null ndpKey, and the resulting exception is caught, so the
                // prompt is shown; a value that is not an int fails the cast the same way.
                using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full"))
                {
                    object installValue = ndpKey.GetValue("Install");
                    if ((int)installValue != 1)
                    {
                        throw new Exception();
                    }
                    else
                    {
                        object releaseValue = ndpKey.GetValue("Release");

                        if ((int)releaseValue < 394802)// 4.5.2 = 379893, 4.6 = 393295, 4.6.2 = 394802
                        {
                            throw new Exception();
                        }
                    }
                    // Reached only when Install is 1 and Release is at least the threshold.
                    needsFramework = false;
                }
            }
            catch (Exception)
            {
                needsFramework = true;
            }
            if (needsFramework)
            {
                // .NETフレームワークバージョンチェック
                DialogResult ret = Confirm(MessageManager.NEED_DOTNET_FRAMEWORK462);

                // OKクリックされたら
                if (ret == DialogResult.OK)
                {
                    // Opens the download page with the system's default handler after the user
                    // clicks OK; Mono's shell execute gives up on URLs, so there xdg-open is started by name.
                    string url = "https://www.microsoft.com/ja-jp/download/details.aspx?id=53345";
                    Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", url) : new ProcessStartInfo(url));
                }
            }
        }

        // エラーを通知する
        private DialogResult NotifyError(string message)
        {
            // A null message shows no dialog and returns Cancel.
            DialogResult dr = DialogResult.Cancel;
            if (message != null)
            {
                this.Invoke((EventHandler)delegate
                {
                    // Invoke blocks until the dialog closes, so dr holds the user's choice; called
                    // from the form's own thread, Invoke runs the delegate directly.
                    dr = MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                });
            }
            return dr;
        }

        // 確認を促す
        private DialogResult Confirm(string message)
        {
            DialogResult dr = DialogResult.Cancel;
            if (message != null)
            {
                this.Invoke((EventHandler)delegate
                {
                    // An OK/Cancel dialog, so callers can tell the user's choice apart from the
                    // Cancel default.
                    dr = MessageBox.Show(message, this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                });
            }
            return dr;
        }

        // 状態を通知する
        private bool NotifyStatus(string message)
        {
            if (message != null)
            {
                this.Invoke((EventHandler)delegate
                {
                    // Each status message replaces the current text rather than adding to it.
                    this.UpdateStatus(message, false);
                });
            }
            // Always true, whether or not a message was shown.
            return true;
        }

        /// <summary>
        /// アプリのインストール状況を表示する。
        /// </summary>
        /// <param name="message">インストール中の状況</param>
        /// <param name="append">インストール状況を表示する位置を前回の続きから行うかどうか</param>
        private void UpdateStatus(string message, bool append)
        {
            if (append)
            {
                // Example: after NotifyStatus sets a step message, the completion appends a blank
                // line and the finish message below it.
                sStatusInfo += message;
            }
            else
            {
                sStatusInfo = message;
            }
            // Concatenation never yields null, so only a null message passed with append=false
            // skips the repaint.
            if (this.sStatusInfo == null)
            {
                return;
            }
            // redraw
            this.Invalidate();
        }

        /// <summary>
        /// 終了ボタンをクリックした時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickFinishButton(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 再描画
        /// </summary>
        /// <param name="g"></param>
        private void DrawString(Graphics g)
        {
            try
            {
                // Text positions share x 277 with the install button: the board list sits above it
                // at y 150, and the status sits just below its bottom edge (190 + 38 = 228) at y
                // 237.
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                g.DrawString(this.COPYRIGHT, this.copyrightFontSize, this.writeBrush, this.copyRectangle, this.copyStringFormat);
                g.DrawString(this.BOARDNAME1, this.stdFontSize, this.writeBrush, 277.0F, 150.0F);
                g.DrawString(this.sStatusInfo, this.statusFontSize, this.writeBrush, 277.0F, 237.0F);
            }
            catch (Exception)
            {
            }
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // Only a resume while an install is running counts; suspend and other modes are
            // ignored.
            if (Microsoft.Win32.PowerModes.Resume == e.Mode &&
                this.isInstall)
            {
                stopInstallFlag = true;
            }
        }

        private void SystemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
        {
            if (this.isInstall)
            {
                stopInstallFlag = true;
            }
        }

        private void SystemReboot()
        {
            // The restart starts only after the user confirms with OK; the arguments ask for an
            // immediate restart.
            DialogResult result = Confirm(MessageManager.REBOOT_OKCANCEL_MESSAGE);
            if (result == DialogResult.OK)
            {
                Process.Start(new ProcessStartInfo
                    {
                        FileName = PROCESS_FILENAME,
                        Arguments = PROCESS_ARGUMENTS,
                        CreateNoWindow = true
                    });
            }
        }
    }
}
