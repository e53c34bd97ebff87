/*
 * Runs a hidden window that trades text commands with two other windows, a service and an add-in,
 * which it finds by window class and title. Outgoing commands go through SendCmdToService or
 * SendCmdToAddin as WM_COPYDATA messages. Incoming WM_COPYDATA reaches OnCopyData, which splits
 * the text into arguments and calls the ICopyDataMethods method of the same name, implemented
 * explicitly on this form. Lib4TeamActivate and Lib4TeamShowLimits block, pumping messages until
 * the matching _End command clears their flag or the service window disappears. Lib4TeamGetRest
 * reads the value that the SetRest command stores.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SendLaterHelper.Forms
{
    public class FormMain : Form, ICopyDataMethods
    {
        private const string dbgMODULENAME = "FormMain";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnWizard;
        private System.Windows.Forms.Button btnService;
        private System.Windows.Forms.Button btnWelcome;
        private System.Windows.Forms.TextBox txtLatest;
        private System.Windows.Forms.Label lblLatest;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.Button btnServer;
        private System.Windows.Forms.Button btnExitWarning;
        private System.Windows.Forms.Button btnNewMail;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnWizardReminder;

        /// <summary>
        /// Set by every FormMain constructor, so Instance returns the most recently built form, or
        /// null before any exists.
        /// </summary>
        private static FormMain m_instance;

        /// <summary>
        /// Latest wizard opened by LaunchWizzard, which replaces it on each call; UpdateRecipients
        /// forwards to it only while it is non-null.
        /// </summary>
        private FormWizard wizardForm;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnWizard = new System.Windows.Forms.Button();
            this.btnService = new System.Windows.Forms.Button();
            this.btnWelcome = new System.Windows.Forms.Button();
            this.txtLatest = new System.Windows.Forms.TextBox();
            this.lblLatest = new System.Windows.Forms.Label();
            this.btnOptions = new System.Windows.Forms.Button();
            this.btnServer = new System.Windows.Forms.Button();
            this.btnExitWarning = new System.Windows.Forms.Button();
            this.btnNewMail = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnWizardReminder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnWizard
            // 
            this.btnWizard.Location = new System.Drawing.Point(12, 12);
            this.btnWizard.Name = "btnWizard";
            this.btnWizard.Size = new System.Drawing.Size(75, 23);
            this.btnWizard.TabIndex = 2;
            this.btnWizard.Text = "wizzard";
            this.btnWizard.UseVisualStyleBackColor = true;
            this.btnWizard.Click += new System.EventHandler(this.btnWizard_Click);
            // 
            // btnService
            // 
            this.btnService.Location = new System.Drawing.Point(93, 12);
            this.btnService.Name = "btnService";
            this.btnService.Size = new System.Drawing.Size(75, 23);
            this.btnService.TabIndex = 3;
            this.btnService.Text = "activated?";
            this.btnService.UseVisualStyleBackColor = true;
            this.btnService.Click += new System.EventHandler(this.btnService_Click);
            // 
            // btnWelcome
            // 
            this.btnWelcome.Location = new System.Drawing.Point(174, 12);
            this.btnWelcome.Name = "btnWelcome";
            this.btnWelcome.Size = new System.Drawing.Size(75, 23);
            this.btnWelcome.TabIndex = 4;
            this.btnWelcome.Text = "welcome";
            this.btnWelcome.UseVisualStyleBackColor = true;
            this.btnWelcome.Click += new System.EventHandler(this.btnWelcome_Click);
            // 
            // txtLatest
            // 
            this.txtLatest.Location = new System.Drawing.Point(12, 149);
            this.txtLatest.Multiline = true;
            this.txtLatest.Name = "txtLatest";
            this.txtLatest.Size = new System.Drawing.Size(261, 120);
            this.txtLatest.TabIndex = 5;
            // 
            // lblLatest
            // 
            this.lblLatest.AutoSize = true;
            this.lblLatest.Location = new System.Drawing.Point(9, 133);
            this.lblLatest.Name = "lblLatest";
            this.lblLatest.Size = new System.Drawing.Size(155, 13);
            this.lblLatest.TabIndex = 6;
            this.lblLatest.Text = "Latest commands from Service:";
            // 
            // btnOptions
            // 
            this.btnOptions.Location = new System.Drawing.Point(12, 42);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(75, 23);
            this.btnOptions.TabIndex = 7;
            this.btnOptions.Text = "options";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnServer
            // 
            this.btnServer.Location = new System.Drawing.Point(93, 41);
            this.btnServer.Name = "btnServer";
            this.btnServer.Size = new System.Drawing.Size(75, 23);
            this.btnServer.TabIndex = 8;
            this.btnServer.Text = "server";
            this.btnServer.UseVisualStyleBackColor = true;
            this.btnServer.Click += new System.EventHandler(this.btnServer_Click);
            // 
            // btnExitWarning
            // 
            this.btnExitWarning.Location = new System.Drawing.Point(174, 41);
            this.btnExitWarning.Name = "btnExitWarning";
            this.btnExitWarning.Size = new System.Drawing.Size(75, 23);
            this.btnExitWarning.TabIndex = 9;
            this.btnExitWarning.Text = "exit warning";
            this.btnExitWarning.UseVisualStyleBackColor = true;
            this.btnExitWarning.Click += new System.EventHandler(this.btnExitWarning_Click);
            // 
            // btnNewMail
            // 
            this.btnNewMail.Location = new System.Drawing.Point(12, 70);
            this.btnNewMail.Name = "btnNewMail";
            this.btnNewMail.Size = new System.Drawing.Size(75, 23);
            this.btnNewMail.TabIndex = 11;
            this.btnNewMail.Text = "new mail";
            this.btnNewMail.UseVisualStyleBackColor = true;
            this.btnNewMail.Click += new System.EventHandler(this.btnNewMail_Click);
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(174, 70);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 12;
            this.btnTest.Text = "TEST";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnWizardReminder
            // 
            this.btnWizardReminder.Location = new System.Drawing.Point(93, 70);
            this.btnWizardReminder.Name = "btnWizardReminder";
            this.btnWizardReminder.Size = new System.Drawing.Size(75, 37);
            this.btnWizardReminder.TabIndex = 13;
            this.btnWizardReminder.Text = "wizard reminder";
            this.btnWizardReminder.UseVisualStyleBackColor = true;
            this.btnWizardReminder.Click += new System.EventHandler(this.btnWizardReminder_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 281);
            this.Controls.Add(this.btnWizardReminder);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnNewMail);
            this.Controls.Add(this.btnExitWarning);
            this.Controls.Add(this.btnServer);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.lblLatest);
            this.Controls.Add(this.txtLatest);
            this.Controls.Add(this.btnWelcome);
            this.Controls.Add(this.btnService);
            this.Controls.Add(this.btnWizard);
            this.Name = "FormMain";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "bravebex.sl.hlp";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FormMain()
        {
            InitializeComponent();
            m_instance = this;
            this.txtLatest.Text += "ses id: " + Options.SessionID + Environment.NewLine;
            bool res = Helper.StartServiceIfRequired(Options.SessionID);
            if (res)
                if (this.Visible)
                    this.txtLatest.Text += "started service" + Environment.NewLine;


            // Zero opacity now and the collapse in the Load handler keep the form unseen while it
            // still owns a window that WM_COPYDATA replies can target.
            this.ShowInTaskbar = false;
            this.Opacity = 0.0;
            this.Load += delegate(object s, EventArgs e)
            {
                this.Visible = false;
                this.Size = new System.Drawing.Size(0, 0);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            };
        }

        public static FormMain Instance => m_instance;

        /// <summary>
        /// Tries the first window class, then the second, both with the same title; returns
        /// IntPtr.Zero if neither window exists.
        /// </summary>
        private static IntPtr FindServiceHWND()
        {
            IntPtr hwndService = WinAPI.FindWindow("ThunderFormDC", "braveBex.SendLater.exe");
            if (hwndService == IntPtr.Zero)
                hwndService = WinAPI.FindWindow("ThunderRT6FormDC", "braveBex.SendLater.exe");
            return hwndService;
        }

        /// <summary>
        /// A missing service window is only logged; the command is dropped and the caller gets no
        /// error.
        /// </summary>
        private static void SendCmdToService(IntPtr hwndFrom, string sCmd)
        {
            IntPtr hwndService = FindServiceHWND();
            if (hwndService == IntPtr.Zero)
            {
                Globals.errLogger("SendCmdToService", "hwndService == 0");
                return;
            }
            WinAPI.SendCopyData(hwndService, hwndFrom, sCmd, IntPtr.Zero, false);
        }
        private static IntPtr FindAddinHWND()
        {
            return WinAPI.FindWindow("ThunderRT6FormDC", "braveBex.SendLater.Addin");
        }

        private static void SendCmdToAddin(IntPtr hwndFrom, string sCmd)
        {
            IntPtr hwndAddin = FindAddinHWND();
            if (hwndAddin == IntPtr.Zero)
            {
                Globals.errLogger("SendCmdToAddin", "hwndAddin == 0");
                return;
            }
            WinAPI.SendCopyData(hwndAddin, hwndFrom, sCmd, IntPtr.Zero, false);
        }

        /// <summary>
        /// Last value stored by SetRest; -1 means nothing received yet, an empty value or one that
        /// is not an integer.
        /// </summary>
        private int m_nSetRest = -1;
        /// <summary>
        /// Returns whatever m_nSetRest holds after the send. It is a fresh value only if the
        /// service's SetRest reply has already been handled; otherwise it is the previous value or
        /// -1.
        /// </summary>
        public int Lib4TeamGetRest()
        {
            SendCmdToService(this.Handle, "GetRest");
            return m_nSetRest;
        }


        /// <summary>
        /// Parks the parent off screen at minus twice its own size (a 400×300 form goes to
        /// -800,-600), clears TopMost and hides it from the taskbar while the service shows its
        /// form. Afterwards it restores those settings and the original position.
        /// </summary>
        public void Lib4TeamActivate(Form frmParent)
        {
            int oldLeft = frmParent.Left;
            int oldTop = frmParent.Top;

            bool oldTopMost = frmParent.TopMost;
            bool oldShowInTaskbar = frmParent.ShowInTaskbar;

            frmParent.TopMost = false;

            frmParent.Left = (-2) * frmParent.Width;
            frmParent.Top = (-2) * frmParent.Height;
            frmParent.ShowInTaskbar = false;

            WinAPI.ActivateServiceWindow(WinAPI.ServiceWindow.Activate);

            // The flag is raised before sending, so an end reply handled during the send clears it
            // instead of being overwritten.
            m_bShowingActivate = true;
            SendCmdToService(this.Handle, "AsyncShowForm,Activate1");
            // DoEvents lets WndProc run so ShowForm_Activate1_End can clear the flag; the window
            // check stops the loop from spinning forever if the service is gone.
            while (m_bShowingActivate)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
                if (FindServiceHWND() == IntPtr.Zero)
                {
                    // Если Service закрыли - дадим выход из цикла
                    m_bShowingActivate = false;
                }
            }

            frmParent.TopMost = oldTopMost;
            frmParent.ShowInTaskbar = oldShowInTaskbar;

            frmParent.Location = new System.Drawing.Point(oldLeft, oldTop);
        }

        void ICopyDataMethods.ShowForm_Activate1_End(String[] args)
        {
            m_bShowingActivate = false;
        }

        private bool m_bShowingLimits = false;
        private bool m_bShowingActivate = false;

        public void Lib4TeamShowLimits(IntPtr hwndParent)
        {
            WinAPI.ActivateServiceWindow(WinAPI.ServiceWindow.Activate);

            m_bShowingLimits = true;
            // Sends the parent handle as a decimal number, e.g. "AsyncShowForm,Limits1,1234"; this
            // waits the same way as Lib4TeamActivate.
            SendCmdToService(this.Handle, "AsyncShowForm,Limits1," + hwndParent.ToInt32().ToString());
            while (m_bShowingLimits)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
                if (FindServiceHWND() == IntPtr.Zero)
                {
                    // Если Service закрыли - дадим выход из цикла
                    m_bShowingLimits = false;
                }
            }
        }

        void ICopyDataMethods.ShowForm_Limits1_End(String[] args)
        {
            m_bShowingLimits = false;
        }

        public void ShowSendlaterOptions()
        {
            WinAPI.ActivateServiceWindow(WinAPI.ServiceWindow.Options);
            SendCmdToAddin(this.Handle, "ShowOptions");
        }

        public void DisplayNewMail()
        {
            SendCmdToAddin(this.Handle, "DisplayNewMail");
        }

        /// <summary>
        /// Unlike the two Async commands, this returns right after sending and does not wait for a
        /// reply.
        /// </summary>
        public void ShowSendlaterLogin()
        {
            WinAPI.ActivateServiceWindow(WinAPI.ServiceWindow.Server);
            SendCmdToService(this.Handle, "SyncShowForm,Login");
        }

        protected override void WndProc(ref Message m)
        {
            // Listen for operating system messages.
            switch (m.Msg)
            {
                // WM_COPYDATA is handled here and not passed to base.WndProc; every other message
                // is.
                case WinAPI.WM_COPYDATA:
                    OnCopyData(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// расширяем стандартную обработку OnCopyData
        /// </summary>
        /// <param name="m"></param>
        protected void OnCopyData(ref Message m)
        {
            WinAPI.COPYDATASTRUCT cdata = (WinAPI.COPYDATASTRUCT)m.GetLParam(typeof(WinAPI.COPYDATASTRUCT));
            // A null payload becomes an empty string, which then matches no method name.
            string sCmd = cdata.lpData ?? "";

            // Commas and semicolons are both separators, so "SaveSetting,Key,Val" becomes
            // {"SaveSetting","Key","Val"}. A bare "Exit" gets a trailing ';' and becomes
            // {"Exit",""}, so dispatched args always have at least two elements. Argument values
            // cannot contain either separator.
            sCmd = sCmd.Replace(',', ';');
            if (!sCmd.Contains(";"))
                sCmd += ";";
            string[] args = sCmd.Split(';');

            if (this.Visible)
                this.txtLatest.Text += sCmd + Environment.NewLine;
            
            #region Передача команд в интерфейс
            // Matches args[0] against the interface's method names ignoring case and invokes the
            // first match with the whole array, command name included at index 0. Unknown commands
            // are silently ignored.
            var mtds = typeof(ICopyDataMethods).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (var mtd in mtds)
                if (mtd.Name.ToLower() == args[0].ToLower())
                {
                    mtd.Invoke(CopyDataMethods, new object[] { args });
                    return;
                }
            #endregion
        }

        /// <summary>
        /// The handlers are explicit interface implementations, so they can only be called through
        /// this interface-typed reference.
        /// </summary>
        private ICopyDataMethods CopyDataMethods => this;

        /// <summary>
        /// args is not read; buttons and the welcome flow pass null. If Close throws, the error is
        /// swallowed and the field is overwritten anyway.
        /// </summary>
        void ICopyDataMethods.LaunchWizzard(String[] args)
        {
            //отображаем мастер. Если пробовали закрыть - закрываем предыдущий.
            if (wizardForm != null)
            {
                //try to close existing
                try { wizardForm.Close(); wizardForm = null; }
                catch { }
            }
            wizardForm = new FormWizard();
            wizardForm.Show();
        }

        //отображаем приветствие
        void ICopyDataMethods.LaunchWelcome(String[] args)
        {
            //даем немного времени запуститься outlook`у
            System.Threading.Thread.Sleep(1000);

            // On first run the welcome form always shows, and closing it opens the wizard. While
            // the wizard is incomplete, the welcome form shows unless NoShowWelcome is set; the
            // reminder dialog then comes after it closes, or at once if it is disabled. A Yes
            // answer opens the wizard unless IgnoreWizardReminder is set. Once the wizard is
            // completed, only the welcome form can show.
            if (Options.HelperFirstRun)
            {
                var welcome = new FormWelcome();
                welcome.Closing += delegate (object sender, System.ComponentModel.CancelEventArgs eventArgs)
                {
                    CopyDataMethods.LaunchWizzard(null);
                };
                welcome.Show();
                return;
            }

            if (!Options.WizzardCompleted)
            {
                if (!Options.NoShowWelcome)
                {
                    var welcome = new FormWelcome();
                    welcome.Closing += delegate (object sender, System.ComponentModel.CancelEventArgs eventArgs)
                    {
                        // The reminder is modal, so the welcome form's closing waits for the
                        // user's answer.
                        if (!Options.IgnoreWizardReminder
                            && new FormWizardReminder().ShowDialog() == DialogResult.Yes)
                            CopyDataMethods.LaunchWizzard(null);
                    };
                    welcome.Show();
                }
                else
                    //если отключено отображение Welcome formы
                {
                    //то последнее напоминание о мастере показываем сразу
                    if (!Options.IgnoreWizardReminder
                        && new FormWizardReminder().ShowDialog() == DialogResult.Yes)
                        CopyDataMethods.LaunchWizzard(null);
                    return;
                }
            }
            else
                //если мастер пройден, но  все равно хотим показывать сообщение Welcome
                if (!Options.NoShowWelcome)
                new FormWelcome().Show();

        }


        /// <summary>
        /// обновляем ID для сайта предложений
        /// </summary>
        /// <param name="args"></param>
        void ICopyDataMethods.UpdateSession(String[] args)
        {
            // A bare "UpdateSession" command arrives as {"UpdateSession",""} and is ignored,
            // keeping the old ID.
            if (args.Length < 2 || string.IsNullOrEmpty(args[1]))
                return;
            Options.SessionID = args[1];
        }

        void ICopyDataMethods.ShowExitWarning(String[] args)
        {
            if (!Options.ShowExitWarning)
                return;
            // The date is optional; without it FormExit receives an empty string.
            var date = (args.Length >= 2)?args[1]:string.Empty;
            // FormExit gets its own thread and message loop, so this handler returns without
            // waiting for the window to close.
            var formThread = new System.Threading.Thread(() => 
            {
                Application.Run(new FormExit(date));
            });
            formThread.Start();

        }

        void ICopyDataMethods.Exit(String[] args)
        {
            Application.Exit();
        }

        void ICopyDataMethods.UpdateRecipients(String[] args)
        {
            if (wizardForm != null)
                wizardForm.UpdateRecipients();
        }

        /// <summary>
        /// сохранение настроек
        /// </summary>
        /// <param name="args"></param>
        void ICopyDataMethods.SaveSetting(String[] args)
        {
            // Needs both a key and a value; "SaveSetting,Key" yields only two elements and saves
            // nothing.
            if (args.Length < 3)
                return;
            Options.Save(args[1], args[2]);
        }

        void ICopyDataMethods.TestArgs(String[] args)
        {
            string res = string.Empty;
            // Starts at 1 to skip the command name in args[0].
            for (int i = 1; i < args.Length; i++)
            {
                res += args[i] + Environment.NewLine;
            }
            System.Windows.Forms.MessageBox.Show(res);
        }

        void ICopyDataMethods.SetRest(String[] args)
        {
            // "SetRest,42" stores 42; "SetRest,abc" and a bare "SetRest" (args {"SetRest",""})
            // both store -1. GetUpperBound(0) >= 1 means at least two elements.
            int rest = -1;
            if (args != null)
                if (args.GetUpperBound(0) >= 1)
                {
                    string sRest = args[1];
                    if (!string.IsNullOrEmpty(sRest))
                        if (!int.TryParse(sRest, out rest))
                            rest = -1;
                }
            m_nSetRest = rest;
        }

        private void btnWizard_Click(object sender, EventArgs e)
        {
            this.CopyDataMethods.LaunchWizzard(null);

        }

        private void btnService_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Options.activated().ToString());
        }

        private void btnWelcome_Click(object sender, EventArgs e)
        {
            FormWelcome wForm = new FormWelcome();
            wForm.Show();
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            this.ShowSendlaterOptions();
        }

        private void btnServer_Click(object sender, EventArgs e)
        {
            FormMain.Instance.ShowSendlaterLogin();
        }

        private void btnExitWarning_Click(object sender, EventArgs e)
        {
            // Builds the same array shape OnCopyData would pass, with the command name first and
            // the date text second.
            this.CopyDataMethods.ShowExitWarning(new string[] { "ShowExitWarning", "whenever :>" });
        }

        private void btnNewMail_Click(object sender, EventArgs e)
        {
            this.DisplayNewMail();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // Shows the value m_nSetRest holds after the GetRest send, possibly the -1 default.
            MessageBox.Show(Lib4TeamGetRest().ToString());
        }

        private void btnWizardReminder_Click(object sender, EventArgs e)
        {
            new FormWizardReminder().ShowDialog();
        }
    }
}
