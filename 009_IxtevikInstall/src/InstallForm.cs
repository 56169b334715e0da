/*
 * Shows a borderless install menu window and drives one install run from it. The install button
 * wires a MessageManager's status, confirmation and error events to this form, checks the platform
 * through InstallManager, and starts the install asynchronously. The completion callback sends the
 * final message and the button re-enabling to the UI thread through Invoke. Status text lives in
 * sStatusInfo and reaches the screen only through Invalidate and OnPaint. A system resume or
 * session end during a run sets the static stopInstallFlag, which turns the final message into the
 * abort message.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.Diagnostics;
using Ixtevik.Install.Install;

namespace Ixtevik.Install
{
    internal class InstallForm : Form
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Button installButton;
        private Button finishButton;

        private PictureBox urlButton;

        private readonly String URL = "http://www.ixtevik.example";
        private readonly String COPYRIGHT = "Copyright (C) IXTEVIK CORPORATION. All rights reserved.";

        private System.Drawing.StringFormat copyStringFormat;
        private readonly RectangleF copyRectangle = new RectangleF(12, 358, 576, 12);

        private readonly String BOARDNAME1 = "PIX-DT300";
        /// <summary>
        /// Status text drawn by DrawString; UpdateStatus replaces it or appends to it.
        /// </summary>
        private String sStatusInfo = "";

        private readonly Font copyrightFontSize = new Font("ＭＳ Ｐゴシック", 10);
        private readonly Font versionFontSize = new Font("ＭＳ Ｐゴシック", 16);
        private readonly Font stdFontSize = new Font("ＭＳ Ｐゴシック", 12);
        private readonly Font statusFontSize = new Font("ＭＳ Ｐゴシック", 10);

        private readonly SolidBrush writeBrush = new SolidBrush(Color.FromArgb(250, 250, 250));

        private IAsyncResult ar;

        /// <summary>
        /// Static and reset at each install start. The power-resume and session-end handlers set it
        /// while isInstall is true, and the completion callback reads it.
        /// </summary>
        public static bool stopInstallFlag;

        private readonly String PROCESS_FILENAME = "shutdown.exe";
        private readonly String PROCESS_ARGUMENTS = "-r -t 0";

        /// <summary>
        /// True from the install click until FinishInstall runs; the system event handlers only act
        /// while it is set.
        /// </summary>
        private bool isInstall;

        /// <summary>
        ///コンストラクタ
        /// </summary>
        public InstallForm()
        {
            //必須 コンポーネント設計変数
            InitializeComponent();

            //文字列出力
            {
                copyStringFormat = new StringFormat();
                copyStringFormat.Alignment = StringAlignment.Center;
                copyStringFormat.LineAlignment = StringAlignment.Center;
            }

            // SystemEvents are static, so these handlers keep the form referenced until Dispose
            // removes them.
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            Microsoft.Win32.SystemEvents.SessionEnded += SystemEvents_SessionEnded;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を
        /// 指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Unsubscribed on every Dispose call, whatever disposing is, to release the static
            // event references.
            Microsoft.Win32.SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            Microsoft.Win32.SystemEvents.SessionEnded -= SystemEvents_SessionEnded;
            base.Dispose(disposing);
        }


        /// <summary>
        /// 描画イベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            //テキスト描画
            DrawString(e.Graphics);
        }

        /// <summary>
        /// ブラウザ起動
        /// </summary>
        /// <param name="source">URL</param>
        private void LaunchBrowser(string source)
        {
            // Mono's shell execute gives up on URLs even where xdg-open exists, so there the system handler is started by name
            ProcessStartInfo hyperLink = Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", source) : new ProcessStartInfo(source);
            Process p = new Process();
            // Errors from starting the URL handler are swallowed, so a missing handler leaves the
            // form unchanged.
            try
            {
                p.StartInfo = hyperLink;
                // No Kill after Start: it would stop the system URL handler (xdg-open under Mono) before it opens the page
                p.Start();
                p.Dispose();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                p = null;
            }
        }

        /// <summary>
        /// フォームに貼付ける位置を動かない部品は、デザイナではなくコードから貼る
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallForm));

            this.installButton = new Button();
            this.finishButton = new Button();
            this.urlButton = new PictureBox();

            ((System.ComponentModel.ISupportInitialize)(this.urlButton)).BeginInit();
            this.SuspendLayout();
            // 
            // installButton
            // 
            this.installButton.BackColor = System.Drawing.Color.Transparent;
            this.installButton.Font = new System.Drawing.Font("MS UI Gothic", 17F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.installButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.installButton.Location = new System.Drawing.Point(277, 170);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(270, 38);
            this.installButton.TabIndex = 4;
            this.installButton.TabStop = false;
            this.installButton.Text = "インストール";
            this.installButton.UseVisualStyleBackColor = false;
            this.installButton.Click += new EventHandler(ClickInstallButton);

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
            this.finishButton.Click += new EventHandler(ClickFinishButton);
            // 
            // urlButton
            // 
            this.urlButton.BackColor = System.Drawing.Color.Transparent;
            this.urlButton.BackgroundImage = global::Ixtevik.Install.Properties.Resources.instmenu_url_NML;
            this.urlButton.InitialImage = global::Ixtevik.Install.Properties.Resources.instmenu_url_NML;
            this.urlButton.Location = new System.Drawing.Point(20, 20);
            this.urlButton.Name = "urlButton";
            this.urlButton.Size = new System.Drawing.Size(38, 38);
            this.urlButton.TabIndex = 6;
            this.urlButton.TabStop = false;
            this.urlButton.MouseLeave += new EventHandler(ChangeURLButtonToNormal);
            this.urlButton.Click += new EventHandler(ClickURLButton);
            this.urlButton.MouseEnter += new EventHandler(ChangeURLButtonToOver);
            // 
            // InstallForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = global::Ixtevik.Install.Properties.Resources.stvs_instmenu_bg;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(600, 380);
            this.Controls.Add(this.urlButton);
            this.Controls.Add(this.finishButton);
            this.Controls.Add(this.installButton);
            this.DoubleBuffered = true;
            this.ForeColor = SystemColors.Control;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "StationTV S インストールメニュー";
            ((System.ComponentModel.ISupportInitialize)(this.urlButton)).EndInit();
            this.ResumeLayout(false);
        }

        private void ClickInstallButton(object sender, EventArgs e)
        {
            isInstall = true;
            stopInstallFlag = false;    // 前回のインストール中の中断は引き継がない
            //文言クリア
            UpdateStatus("", false);
            installButton.Enabled = false;
            finishButton.Enabled = false;

            // install実行
            MessageManager manager = new MessageManager();
            manager.StatusNotified += NotifyStatus;
            manager.ConfirmRequired += Confirm;
            manager.ErrorNotified += NotifyError;
            InstallManager install = new InstallManager(manager);
            
             // If the platform check fails no install starts; the buttons are re-enabled and the
             // abort message is appended.
             if (!install.VerifyPlatform())
             {
                 FinishInstall();
                 UpdateStatus("\n" + MessageManager.ALL_ABORT_MESSAGE, true);
                 return;
             }

            //インストール実行
            ar = install.BeginInstall(asyncResult =>
            {
                String message = "";
                bool result = install.EndInstall(asyncResult);
                // A run counts as finished only when EndInstall returns true and no stop was
                // flagged. For example, a true result with a resume during the run still shows the
                // abort message.
                if (result && !stopInstallFlag)
                {
                    message = "\n\n" + MessageManager.ALL_FINISH_MESSAGE;
                }
                else
                {
                    message = "\n\n" + MessageManager.ALL_ABORT_MESSAGE;
                }
                // The message is applied and the buttons re-enabled on the UI thread through
                // Invoke, because this callback comes from BeginInstall rather than a UI event.
                Invoke(new System.EventHandler((_, _) =>
                   {
                       UpdateStatus(message, true);
                       FinishInstall();
                   }));

                // After a stop, the abort message is also shown as an error dialog.
                if (stopInstallFlag)
                {
                    NotifyError(MessageManager.ALL_ABORT_MESSAGE);
                }
            }
            );
        }

        private void FinishInstall()
        {
            finishButton.Enabled = true;
            installButton.Enabled = true;
            isInstall = false;
        }

        private DialogResult NotifyError(string message)
        {
            DialogResult result = DialogResult.Cancel;
            if (message != null)
            {
                // Invoke waits for the delegate, so result is set before it is returned. A null
                // message returns Cancel without showing anything.
                Invoke(new EventHandler((_, _) =>
                {
                    result = System.Windows.Forms.MessageBox.Show(message, this.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }));
            }
            return result;
        }

        private DialogResult Confirm(string message)
        {
            DialogResult result = DialogResult.Cancel;
            if (message != null)
            {
                Invoke(new EventHandler((_, _) =>
                {
                    // As in NotifyError, Invoke blocks until the OK/Cancel dialog closes. A null
                    // message leaves Cancel as the answer.
                    result = System.Windows.Forms.MessageBox.Show(message, this.Text,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                }));
            }
            return result;
        }

        private bool NotifyStatus(string message)
        {
            if (message != null)
            {
                Invoke(new EventHandler((_, _) =>
                {
                    UpdateStatus(message, false);
                }));
            }
            // Reports true to the caller whether or not a message was given.
            return true;
        }

        private void UpdateStatus(string message, bool append)
        {
            if (append)
            {
                sStatusInfo += message;
            }
            else
            {
                sStatusInfo = message;
            }
            // Only a replace with null leaves sStatusInfo null, and then no repaint is requested;
            // appending null keeps the old text.
            if (sStatusInfo == null)
            {
                return;
            }

            // Invalidate schedules OnPaint, which draws the new text through DrawString.
            Invalidate();
        }

        private void ClickFinishButton(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ClickURLButton(object sender, EventArgs e)
        {
            LaunchBrowser(URL);
        }

        private void SystemReboot()
        {

            // Only an OK answer starts shutdown.exe with -r -t 0, a restart with no delay, without
            // a window.
            DialogResult result = Confirm(MessageManager.REBOOT_OKCANCEL_MESSAGE);
            if (result == DialogResult.OK)
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.FileName = PROCESS_FILENAME;
                processStartInfo.Arguments = PROCESS_ARGUMENTS;
                processStartInfo.CreateNoWindow = true;
                Process.Start(processStartInfo);
            }
        }
        private void ChangeURLButtonToOver(object sender, EventArgs e)
        {
            urlButton.BackgroundImage = global::Ixtevik.Install.Properties.Resources.instmenu_url_OVR;
        }

        private void ChangeURLButtonToNormal(object sender, EventArgs e)
        {
            urlButton.BackgroundImage = global::Ixtevik.Install.Properties.Resources.instmenu_url_NML;
        }


        /// <summary>
        /// 文字列描画
        /// </summary>
        /// <param name="g"></param>
        private void DrawString(Graphics g)
        {
            try
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                //コピーライト
                g.DrawString(COPYRIGHT, copyrightFontSize, writeBrush, copyRectangle, copyStringFormat);
                //製品情報。ドライバとか
                g.DrawString(BOARDNAME1, stdFontSize, writeBrush, 277, 58);
                //文言表示
                g.DrawString(sStatusInfo, statusFontSize, writeBrush, 277, 217);
            }
            catch (Exception ex) { }
        }

        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            // Only a resume while an install is running flags a stop; suspend and other modes are
            // ignored.
            if (e.Mode == Microsoft.Win32.PowerModes.Resume)
            {
                if (isInstall)
                {
                    stopInstallFlag = true;
                }
            }
        }

        private void SystemEvents_SessionEnded(object sender, Microsoft.Win32.SessionEndedEventArgs e)
        {
            // A session end during a run also flags a stop, which the completion callback then
            // reports as an abort.
            if (isInstall)
            {
                stopInstallFlag = true;
            }
        }
    }
}
