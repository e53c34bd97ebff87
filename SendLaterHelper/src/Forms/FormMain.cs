using System;
using System.Linq;
using System.Windows.Forms;

namespace SendLaterHelper.Forms
{
    public class FormMain : Form, ICopyDataMethods
    {
        private const string dbgMODULENAME = "FormMain";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnService;
        private System.Windows.Forms.Button btnWelcome;
        private System.Windows.Forms.TextBox txtLatest;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnWizardReminder;

        private static FormMain m_instance;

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
            this.button1 = new System.Windows.Forms.Button();
            this.btnService = new System.Windows.Forms.Button();
            this.btnWelcome = new System.Windows.Forms.Button();
            this.txtLatest = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnWizardReminder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "wizzard";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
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
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 133);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(155, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Latest commands from Service:";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(12, 42);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "options";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(93, 41);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 8;
            this.button3.Text = "server";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(174, 41);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 9;
            this.button4.Text = "exit warning";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(12, 70);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 11;
            this.button6.Text = "new mail";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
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
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtLatest);
            this.Controls.Add(this.btnWelcome);
            this.Controls.Add(this.btnService);
            this.Controls.Add(this.button1);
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

        private static IntPtr FindServiceHWND()
        {
            IntPtr hwndService = WinAPI.FindWindow("ThunderFormDC", "braveBex.SendLater.exe");
            if (hwndService == IntPtr.Zero)
                hwndService = WinAPI.FindWindow("ThunderRT6FormDC", "braveBex.SendLater.exe");
            return hwndService;
        }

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

        private int m_nSetRest = -1;
        public int Lib4TeamGetRest()
        {
            SendCmdToService(this.Handle, "GetRest");
            return m_nSetRest;
        }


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

            m_bShowingActivate = true;
            SendCmdToService(this.Handle, "AsyncShowForm,Activate1");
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
            string sCmd = cdata.lpData ?? "";

            sCmd = sCmd.Replace(',', ';');
            if (!sCmd.Contains(";"))
                sCmd += ";";
            string[] args = sCmd.Split(';');

            if (this.Visible)
                this.txtLatest.Text += sCmd + Environment.NewLine;
            
            #region Передача команд в интерфейс
            var mtds = typeof(ICopyDataMethods).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (var mtd in mtds)
                if (mtd.Name.ToLower() == args[0].ToLower())
                {
                    mtd.Invoke(CopyDataMethods, new object[] { args });
                    return;
                }
            #endregion
        }

        private ICopyDataMethods CopyDataMethods => this;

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
            if (args.Length < 2 || string.IsNullOrEmpty(args[1]))
                return;
            Options.SessionID = args[1];
        }

        void ICopyDataMethods.ShowExitWarning(String[] args)
        {
            if (!Options.ShowExitWarning)
                return;
            var date = (args.Length >= 2)?args[1]:string.Empty;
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
            if (args.Length < 3)
                return;
            Options.Save(args[1], args[2]);
        }

        void ICopyDataMethods.TestArgs(String[] args)
        {
            string res = string.Empty;
            for (int i = 1; i < args.Length; i++)
            {
                res += args[i] + Environment.NewLine;
            }
            System.Windows.Forms.MessageBox.Show(res);
        }

        void ICopyDataMethods.SetRest(String[] args)
        {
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

        private void button1_Click(object sender, EventArgs e)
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

        private void button2_Click(object sender, EventArgs e)
        {
            this.ShowSendlaterOptions();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            FormMain.Instance.ShowSendlaterLogin();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            this.CopyDataMethods.ShowExitWarning(new string[] { "ShowExitWarning", "whenever :>" });
        }

        private void button6_Click(object sender, EventArgs e)
        {
            this.DisplayNewMail();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Lib4TeamGetRest().ToString());
        }

        private void btnWizardReminder_Click(object sender, EventArgs e)
        {
            new FormWizardReminder().ShowDialog();
        }
    }
}
