/*
 * A five-page setup wizard that loads user settings from Options into its controls and writes each
 * change back as soon as the user makes it. The settings are default send time, direct send,
 * sending submitted mails and status email. btnNext_Click and btnPrev_Click keep m_nPage, the tab
 * control, the step list and the title in step. Clicks on the step list replay those handlers one
 * page at a time. When Options is not activated, checking a restricted box shows the limits dialog
 * and unchecks it again. The constructor localizes text, fills the controls, wires handlers and
 * replays Next clicks up to the last step reached before showing the window in front.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace SendLaterHelper.Forms
{
	public class FormWizard : Form
	{

		/// <summary>
		/// Combo box item holding minutes since midnight; it displays through Options.Time2Str and
		/// converts back to a TimeSpan through Span.
		/// </summary>
		private class CTimeCboItem
		{
			private int m_nMinutes;
			public CTimeCboItem(int nMinutes)
			{
				m_nMinutes = nMinutes;
			}
			public CTimeCboItem(TimeSpan ts)
			{
				// Only Hours and Minutes are used, so days and seconds are dropped; 1 day 2:15:40
				// becomes 135 minutes.
				m_nMinutes = ts.Hours * 60 + ts.Minutes;
			}
			public override string ToString()
			{
				return Options.Time2Str(m_nMinutes);
			}

			public int Minutes
			{
				get
				{
					return m_nMinutes;
				}
			}

			public TimeSpan Span
			{
				get
				{
					// Splits the minutes back into hours and minutes, for example 570 becomes
					// 9:30.
					return new TimeSpan(m_nMinutes / 60, m_nMinutes % 60, 0);
				}
			}
		}

		/// <summary>
		/// One-based; the tab control and the step list are indexed with m_nPage - 1.
		/// </summary>
		private int m_nPage = 1; // the current page

		private System.ComponentModel.IContainer components;
		private SendLaterHelper.FormControls.WizardControl wizardControl1;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.ComboBox cmbxDefaultTime;
		private System.Windows.Forms.Label lblDefaultTimeInfo;
		private System.Windows.Forms.Label lblDefaultTime;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblStepTitle;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.PictureBox pictDirectSend;
		private System.Windows.Forms.Button btnDirectSendSettings;
		private System.Windows.Forms.Label lblDirectSendInfo2;
		private System.Windows.Forms.Label lblDirectSendInfo;
		private System.Windows.Forms.Label lblPro2;
		private System.Windows.Forms.CheckBox chckDirectSend;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.PictureBox pictExtraRecipients;
		private System.Windows.Forms.Label lblStatusEmailInfo;
		private System.Windows.Forms.Label lblPro;
		private System.Windows.Forms.CheckBox chckStatusEmail;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.Button btnOptions;
		private System.Windows.Forms.Label lblFinishedInfo2;
		private System.Windows.Forms.Label lblFinishedInfo;
		private System.Windows.Forms.Label lblFinished;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.CheckBox chckSendSubmitted;
		private System.Windows.Forms.Label lblPro3;
		private System.Windows.Forms.Label lblSendSubmittedInfo;
		private SendLaterHelper.FormControls.WizzardSteps lstWizzardSteps;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnGoPro;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnPrev;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnNewMail;

		private LangControl lang;

		public FormWizard()
		{
			InitializeComponent();

			// set localized strings

			btnHelp.Text = Resources.Text.btnHelp;
			btnGoPro.Text = Resources.Text.btnGoPro;

			lblStepTitle.Text = Resources.Text.lblStepTitle;

			btnNewMail.Text = Resources.Text.btnNewMail;


			//page 4

			chckStatusEmail.Text = Resources.Text.chckStatusEmail;
			lblPro.Text = Resources.Text.lblProOnly;
			lblStatusEmailInfo.Text = Resources.Text.lblStatusEmailInfo;

			//page 2
			chckDirectSend.Text = Resources.Text.chchDirectSend;
			lblPro2.Text = Resources.Text.lblProOnly;
			lblDirectSendInfo.Text = Resources.Text.lblDirectSendInfo;
			lblDirectSendInfo2.Text = Resources.Text.lblDirectSendInfo2;
			btnDirectSendSettings.Text = Resources.Text.btnSettings;

			//page 1
			lblDefaultTime.Text = Resources.Text.lblDefaultTime;
			lblDefaultTimeInfo.Text = Resources.Text.lblDefaultTimeInfo;

			//page 3
			chckSendSubmitted.Text = Resources.Text.lblSendSubmitted;
			lblSendSubmittedInfo.Text = Resources.Text.lblSendSubmittedInfo;

			//page 5
			btnOptions.Text = Resources.Text.btnOptions;
			lblFinished.Text = Resources.Text.lblFinished;
			lblFinishedInfo.Text = Resources.Text.lblFinishedInfo;
			lblFinishedInfo2.Text = Resources.Text.lblFinishedInfo2;


			Globals.Lang.LocalizeForm(this);

            WinAPI.ShortTimeFormat_ClearCache();
            // Clears cached culture data so the time strings built below follow the current system
            // settings.
            System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();

			// The Go Pro button and the pro-only labels are visible only while Options is not
			// activated.
			btnGoPro.Visible = lblPro.Visible = lblPro2.Visible = lblPro3.Visible = !Options.activated();

			checkSendMail();


			btnNewMail.Visible = false;

			// One entry per tab page, five in all; index 0 matches page 1.
			lstWizzardSteps.Items.Clear();
			lstWizzardSteps.Items.Add(lang["rdStep1"]);
			lstWizzardSteps.Items.Add(lang["rdStep2"]);
			lstWizzardSteps.Items.Add(lang["rdStep3"]);
			lstWizzardSteps.Items.Add(lang["rdStep4"]);
			lstWizzardSteps.Items.Add(lang["rdStep5"]);
			lstWizzardSteps.SelectedIndex = 0;

			lstWizzardSteps_EnableItems();

			lstWizzardSteps.ItemHeight = 30;


			//read options
			chckStatusEmail.Checked = Options.InboxStatusEmail;
			// If an unactivated user checks the box, setting Checked back to false raises this
			// handler again, and that second call takes the else branch and stores false.
			chckStatusEmail.CheckedChanged += delegate(object sender, EventArgs args)
			{
				if (!Options.activated() && chckStatusEmail.Checked)
				{
					L4T_ShowLimits();
					chckStatusEmail.Checked = false;
				}
				else
				{
					Options.InboxStatusEmail = chckStatusEmail.Checked;
				}

				checkAsterisks();
			};

			chckDirectSend.Checked = Options.DirectSend;
			// When the box is checked and stored, the login settings open at once. The
			// send-submitted logic is then re-run because its availability depends on direct send.
			chckDirectSend.CheckStateChanged += delegate(object sender, EventArgs args)
			{
				if (!Options.activated() && chckDirectSend.Checked)
				{
					L4T_ShowLimits();
					chckDirectSend.Checked = false;
				}
				else
				{
					Options.DirectSend = chckDirectSend.Checked;
					if (chckDirectSend.Checked)
					{
						btnDirectSendSettings_Click(sender, args);
					}
				}

				btnDirectSendSettings.Enabled = chckDirectSend.Checked;
				// The shared handler ignores its sender and args, so nulls are passed.
				OnChckSendSubmittedOnCheckStateChanged(null, null);
			};
			btnDirectSendSettings.Enabled = chckDirectSend.Checked;

			//default send time 

			TimeSpan span = Options.DefaultStartTime;

			//fill strings
			System.Collections.Generic.List<CTimeCboItem> listTimeCboItems =
				new System.Collections.Generic.List<CTimeCboItem>(24 * 2 + 1);

			// Adds 48 half-hour slots from 0 to 1410 minutes; the list capacity leaves room for
			// one extra item.
			for (int time = 0; time < 24 * 60; time += 30)
			{
				listTimeCboItems.Add(new CTimeCboItem(time));
			}
			// A stored time off the half-hour grid is inserted in order by rounding up. For 9:10,
			// (550 + 29) / 30 = 19, which places it between 9:00 (index 18) and 9:30.
			if (span.Minutes != 0 && span.Minutes != 30)
				listTimeCboItems.Insert((span.Hours * 60 + span.Minutes + 29) / 30, new CTimeCboItem(span));

			//done. fill combobox.
			cmbxDefaultTime.Items.AddRange(listTimeCboItems.ToArray());
			// Selects the item whose display text matches the stored time. The handler is attached
			// after this, so the initial selection does not write back to Options.
			cmbxDefaultTime.Text = Options.Time2Str(span);
			cmbxDefaultTime.SelectedIndexChanged += delegate(object sender, EventArgs args)
			{
				// Every item is a CTimeCboItem, so the as-cast yields the chosen slot.
				Options.DefaultStartTime = (cmbxDefaultTime.SelectedItem as CTimeCboItem).Span;
			};

			//handle send submitted checkbox
			lblPro3.Text = Options.activated() ? lang["lblEnableDirectSend"] : lang["lblProOnly"];
			lblPro3.Visible = !Options.activated() || !chckDirectSend.Checked;
			chckSendSubmitted.Checked = Options.SendSubmitedMails;
			chckSendSubmitted.CheckStateChanged += OnChckSendSubmittedOnCheckStateChanged;
			// When activated, the send-submitted box is usable only while direct send is on.
			if (Options.activated() && !chckDirectSend.Checked)
			{
				chckSendSubmitted.Enabled = false;
			}

			// Replays Next clicks to return to the last step reached; WizzardLastStep 3 gives two
			// clicks and page 3. A value of 1 or less gives no clicks.
			if (!Options.WizzardCompleted)
			{
				//go to step x in wizzard
				for (int nTry = Options.WizzardLastStep - 1,
					nCount = 0; nCount < nTry; nCount++)
				{
					btnNext_Click(this, new EventArgs());
				}
			}

			Options.HelperFirstRun = false;

			checkAsterisks();

			//show in foreground

			WindowState = FormWindowState.Normal;
			// The designer sets TopMost to true; clearing it after activation lets the window come
			// to the front without staying above other windows.
			Activate();
			WinAPI.SetActiveWindow(Handle);
			WinAPI.SetForegroundWindow(Handle);
			TopMost = false;

		}

		/// <summary>
		/// Shared by the send-submitted checkbox and the direct-send handler. It uses the same
		/// uncheck-and-re-enter pattern, and it updates lblPro3 only when activated.
		/// </summary>
		private void OnChckSendSubmittedOnCheckStateChanged(object sender, EventArgs args)
		{
			if (!Options.activated() && chckSendSubmitted.Checked)
			{
				L4T_ShowLimits();
				chckSendSubmitted.Checked = false;
			}
			else
			{
				Options.SendSubmitedMails = chckSendSubmitted.Checked;
			}
			if (Options.activated() && !chckDirectSend.Checked)
			{
				lblPro3.Text = lang["lblEnableDirectSend"];
				lblPro3.ForeColor = Color.Black;
				lblPro3.Visible = true;
			}
			else if (Options.activated() && chckDirectSend.Checked)
			{
				lblPro3.Visible = false;
			}

			if (Options.activated())
				chckSendSubmitted.Enabled = chckDirectSend.Checked;
			checkAsterisks();
		}

		public void UpdateRecipients()
		{
		}

		/// <summary>
		/// Advances one page and records the highest page reached in WizzardLastStep. On the last
		/// page it marks the wizard completed and closes the form.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (m_nPage != wizardControl1.TabCount)
			{
				m_nPage++;
				if (m_nPage > Options.WizzardLastStep)
					Options.WizzardLastStep = m_nPage;
			}
			else
			{
				Options.WizzardCompleted = true;
				Close();
			}

			// On the last page the new-mail button appears, and Next is relabelled Finish below.
			if (m_nPage == wizardControl1.TabCount)
			{
				btnNewMail.Visible = true;
				checkSendMail();
			}

			if (m_nPage > 1)
				btnPrev.Visible = true;

			if (m_nPage == wizardControl1.TabCount)
				btnNext.Text = lang["btnFinish"];

			lstWizzardSteps_EnableItems();
			wizardControl1.SelectedIndex = lstWizzardSteps.SelectedIndex = m_nPage - 1;
			// Page 1 uses the general title; other pages use their step list text, or "err41" if
			// that item is not a string.
			lblStepTitle.Text = (m_nPage == 1)
									? lang["lblStepTitle"]
									: (lstWizzardSteps.Items[m_nPage - 1] as string ?? "err41");

			lstWizzardSteps.Refresh();
		}

		/// <summary>
		/// There is no lower bound check here; hiding btnPrev on page 1 keeps m_nPage from going
		/// below 1.
		/// </summary>
		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			m_nPage--;
			btnNext.Text = lang["btnNext"];

			btnNewMail.Visible = false;

			if (m_nPage == 1)
				btnPrev.Visible = false;

			lstWizzardSteps_EnableItems();
			wizardControl1.SelectedIndex = lstWizzardSteps.SelectedIndex = m_nPage - 1;
			lblStepTitle.Text = (m_nPage == 1)
									? lang["lblStepTitle"]
									: (lstWizzardSteps.Items[m_nPage - 1] as string ?? "err41");

			lstWizzardSteps.Refresh();
		}

		/// <summary>
		/// A step is enabled if it is at most one past the current page or at most one past the
		/// furthest step reached. With WizzardLastStep 3 on page 1, nDone is 2, so items 0 to 3 are
		/// enabled and item 4 is disabled.
		/// </summary>
		private void lstWizzardSteps_EnableItems()
		{
			int nSelected = m_nPage - 1; // current page
			int nDone = Options.WizzardLastStep - 1; // step reached "first time"

			if (nDone < nSelected)
				nDone = nSelected;

			for (int nItem = 0; nItem < wizardControl1.TabCount; nItem++)
			{
				bool bNext = nItem <= nSelected + 1;
				bool bReached = !(nItem > nDone + 1);

				if (bNext || bReached)
					lstWizzardSteps.EnableItem(nItem);
				else
					lstWizzardSteps.DisableItem(nItem);
			}
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			Helper.ShowHelpWebsite("SendLater_Configuration_Wizard.htm");
		}

		private void btnGoPro_Click(object sender, System.EventArgs e)
		{
			L4T_Activate();
		}

		private void L4T_Activate()
		{
			FormMain.Instance.Lib4TeamActivate(this);

			btnGoPro.Visible = lblPro.Visible = lblPro2.Visible = !Options.activated();

			checkSendMail();
			checkAsterisks();
		}

		private void L4T_ShowLimits()
		{
			FormMain.Instance.Lib4TeamShowLimits(Handle);
			btnGoPro.Visible = lblPro.Visible = lblPro2.Visible = !Options.activated();

			checkSendMail();
			checkAsterisks();
		}

		/// <summary>
		/// For the send-submitted text, a trailing "*" is stripped when activated or direct send is
		/// on, then re-added whenever direct send is off. For the direct-send and status-email
		/// texts, it is only stripped, and only when activated.
		/// </summary>
		private void checkAsterisks()
		{
			//remove * if activated
			if (Options.activated() || chckDirectSend.Checked)
			{
				if (chckSendSubmitted.Text.EndsWith("*"))
					chckSendSubmitted.Text = chckSendSubmitted.Text.Substring(0, chckSendSubmitted.Text.Length - 1);
			}

			if (!chckDirectSend.Checked && !chckSendSubmitted.Text.EndsWith("*")) chckSendSubmitted.Text += "*";


			if (Options.activated() && chckDirectSend.Text.EndsWith("*"))
				chckDirectSend.Text = chckDirectSend.Text.Substring(0, chckDirectSend.Text.Length - 1);
			if (Options.activated() && chckStatusEmail.Text.EndsWith("*")) chckStatusEmail.Text =
				chckStatusEmail.Text.Substring(0, chckStatusEmail.Text.Length - 1);
		}

		private void checkSendMail()
		{
			// When activated, the new-mail button takes the hidden Go Pro button's place;
			// otherwise it sits 8 pixels to its right.
			btnNewMail.Left = Options.activated() ? btnGoPro.Left : btnGoPro.Right + 8;
		}

		/// <summary>
		/// A click changes the list selection first, and that is compared with the current page. A
		/// disabled target restores the selection. Otherwise Next or Prev is replayed one page at a
		/// time so each page's updates run; from index 0 to 3 that is three Next clicks.
		/// </summary>
		private void lstWizzardSteps_MouseDown(object sender, MouseEventArgs e)
		{
			int nCurrent = m_nPage - 1;
			int nGoal = lstWizzardSteps.SelectedIndex;
			int nDir = nGoal - nCurrent > 0 ? 1 : -1;

			if (nCurrent == nGoal)
				return;

			if (!lstWizzardSteps.IsItemEnabled(nGoal))
			{
				lstWizzardSteps.SelectedIndex = nCurrent;
				return;
			}

			for (int nNew = nCurrent; nNew != nGoal; nNew += nDir)
				if (nDir > 0)
					btnNext_Click(sender, e);
				else
					btnPrev_Click(sender, e);

		}

		/// <summary>
		/// Pins the selection to the current page on every mouse move over the list.
		/// </summary>
		private void lstWizzardSteps_MouseMove(object sender, MouseEventArgs e)
		{
			lstWizzardSteps.SelectedIndex = m_nPage - 1;
		}

		private void btnNewMail_Click(object sender, System.EventArgs e)
		{
			FormMain.Instance.DisplayNewMail();
			// The wizard counts as completed only when a new mail is started from the last page.
			if (m_nPage == wizardControl1.TabCount) Options.WizzardCompleted = true;
			Close();
		}

		private void btnDirectSendSettings_Click(object sender, System.EventArgs e)
		{
			FormMain.Instance.ShowSendlaterLogin();
		}

		/// <summary>
		/// Toggling TopMost on and then off raises the wizard above the options window without
		/// leaving it always on top.
		/// </summary>
		private void btnOptions_Click(object sender, System.EventArgs e)
		{
			FormMain.Instance.ShowSendlaterOptions();

			//bring wizard forward again.
			TopMost = true;
			WindowState = FormWindowState.Normal;
			TopMost = false;
			Activate();
			WinAPI.SetActiveWindow(Handle);
			WinAPI.SetForegroundWindow(Handle);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWizard));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblStepTitle = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnNewMail = new System.Windows.Forms.Button();
			this.btnGoPro = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnPrev = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.lang = new SendLaterHelper.LangControl();
			this.lstWizzardSteps = new SendLaterHelper.FormControls.WizzardSteps();
			this.wizardControl1 = new SendLaterHelper.FormControls.WizardControl();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmbxDefaultTime = new System.Windows.Forms.ComboBox();
			this.lblDefaultTimeInfo = new System.Windows.Forms.Label();
			this.lblDefaultTime = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.pictDirectSend = new System.Windows.Forms.PictureBox();
			this.btnDirectSendSettings = new System.Windows.Forms.Button();
			this.lblDirectSendInfo2 = new System.Windows.Forms.Label();
			this.lblDirectSendInfo = new System.Windows.Forms.Label();
			this.lblPro2 = new System.Windows.Forms.Label();
			this.chckDirectSend = new System.Windows.Forms.CheckBox();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.lblSendSubmittedInfo = new System.Windows.Forms.Label();
			this.lblPro3 = new System.Windows.Forms.Label();
			this.chckSendSubmitted = new System.Windows.Forms.CheckBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.pictExtraRecipients = new System.Windows.Forms.PictureBox();
			this.lblStatusEmailInfo = new System.Windows.Forms.Label();
			this.lblPro = new System.Windows.Forms.Label();
			this.chckStatusEmail = new System.Windows.Forms.CheckBox();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.lblFinishedInfo2 = new System.Windows.Forms.Label();
			this.lblFinishedInfo = new System.Windows.Forms.Label();
			this.lblFinished = new System.Windows.Forms.Label();
			this.btnOptions = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.wizardControl1.SuspendLayout();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictDirectSend)).BeginInit();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictExtraRecipients)).BeginInit();
			this.tabPage5.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lblStepTitle
			// 
			resources.ApplyResources(this.lblStepTitle, "lblStepTitle");
			this.lblStepTitle.Name = "lblStepTitle";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.btnNewMail);
			this.panel1.Controls.Add(this.btnGoPro);
			this.panel1.Controls.Add(this.btnHelp);
			this.panel1.Controls.Add(this.btnPrev);
			this.panel1.Controls.Add(this.btnNext);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnNewMail
			// 
			resources.ApplyResources(this.btnNewMail, "btnNewMail");
			this.btnNewMail.Name = "btnNewMail";
			this.btnNewMail.UseVisualStyleBackColor = true;
			this.btnNewMail.Click += new System.EventHandler(this.btnNewMail_Click);
			// 
			// btnGoPro
			// 
			resources.ApplyResources(this.btnGoPro, "btnGoPro");
			this.btnGoPro.Name = "btnGoPro";
			this.btnGoPro.UseVisualStyleBackColor = true;
			this.btnGoPro.Click += new System.EventHandler(this.btnGoPro_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnPrev
			// 
			resources.ApplyResources(this.btnPrev, "btnPrev");
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.UseVisualStyleBackColor = true;
			this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// lang
			// 
			this.lang.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.lang, "lang");
			this.lang.Name = "lang";
			this.lang.TextOffset = new System.Drawing.Point(0, 0);
			this.lang.UnparsedTexts = ((System.Collections.Generic.List<string>)(resources.GetObject("lang.UnparsedTexts")));
			// 
			// lstWizzardSteps
			// 
			this.lstWizzardSteps.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lstWizzardSteps.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			resources.ApplyResources(this.lstWizzardSteps, "lstWizzardSteps");
			this.lstWizzardSteps.FormattingEnabled = true;
			this.lstWizzardSteps.Name = "lstWizzardSteps";
			this.lstWizzardSteps.TabStop = false;
			this.lstWizzardSteps.UseTabStops = false;
			this.lstWizzardSteps.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstWizzardSteps_MouseDown);
			this.lstWizzardSteps.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lstWizzardSteps_MouseMove);
			// 
			// wizardControl1
			// 
			this.wizardControl1.Controls.Add(this.tabPage4);
			this.wizardControl1.Controls.Add(this.tabPage3);
			this.wizardControl1.Controls.Add(this.tabPage1);
			this.wizardControl1.Controls.Add(this.tabPage2);
			this.wizardControl1.Controls.Add(this.tabPage5);
			resources.ApplyResources(this.wizardControl1, "wizardControl1");
			this.wizardControl1.Name = "wizardControl1";
			this.wizardControl1.SelectedIndex = 0;
			this.wizardControl1.TabStop = false;
			// 
			// tabPage4
			// 
			this.tabPage4.BackColor = System.Drawing.SystemColors.Window;
			this.tabPage4.Controls.Add(this.pictureBox1);
			this.tabPage4.Controls.Add(this.cmbxDefaultTime);
			this.tabPage4.Controls.Add(this.lblDefaultTimeInfo);
			this.tabPage4.Controls.Add(this.lblDefaultTime);
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Name = "tabPage4";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::SendLaterHelper.Properties.Resources.L_B193_remake;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// cmbxDefaultTime
			// 
			this.cmbxDefaultTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbxDefaultTime, "cmbxDefaultTime");
			this.cmbxDefaultTime.FormattingEnabled = true;
			this.cmbxDefaultTime.Name = "cmbxDefaultTime";
			// 
			// lblDefaultTimeInfo
			// 
			resources.ApplyResources(this.lblDefaultTimeInfo, "lblDefaultTimeInfo");
			this.lblDefaultTimeInfo.Name = "lblDefaultTimeInfo";
			// 
			// lblDefaultTime
			// 
			resources.ApplyResources(this.lblDefaultTime, "lblDefaultTime");
			this.lblDefaultTime.Name = "lblDefaultTime";
			// 
			// tabPage3
			// 
			this.tabPage3.BackColor = System.Drawing.SystemColors.Window;
			this.tabPage3.Controls.Add(this.pictDirectSend);
			this.tabPage3.Controls.Add(this.btnDirectSendSettings);
			this.tabPage3.Controls.Add(this.lblDirectSendInfo2);
			this.tabPage3.Controls.Add(this.lblDirectSendInfo);
			this.tabPage3.Controls.Add(this.lblPro2);
			this.tabPage3.Controls.Add(this.chckDirectSend);
			resources.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Name = "tabPage3";
			// 
			// pictDirectSend
			// 
			this.pictDirectSend.Image = global::SendLaterHelper.Properties.Resources.wizard_step_2;
			resources.ApplyResources(this.pictDirectSend, "pictDirectSend");
			this.pictDirectSend.Name = "pictDirectSend";
			this.pictDirectSend.TabStop = false;
			// 
			// btnDirectSendSettings
			// 
			resources.ApplyResources(this.btnDirectSendSettings, "btnDirectSendSettings");
			this.btnDirectSendSettings.Name = "btnDirectSendSettings";
			this.btnDirectSendSettings.UseVisualStyleBackColor = true;
			this.btnDirectSendSettings.Click += new System.EventHandler(this.btnDirectSendSettings_Click);
			// 
			// lblDirectSendInfo2
			// 
			resources.ApplyResources(this.lblDirectSendInfo2, "lblDirectSendInfo2");
			this.lblDirectSendInfo2.Name = "lblDirectSendInfo2";
			// 
			// lblDirectSendInfo
			// 
			resources.ApplyResources(this.lblDirectSendInfo, "lblDirectSendInfo");
			this.lblDirectSendInfo.Name = "lblDirectSendInfo";
			// 
			// lblPro2
			// 
			resources.ApplyResources(this.lblPro2, "lblPro2");
			this.lblPro2.ForeColor = System.Drawing.Color.Red;
			this.lblPro2.Name = "lblPro2";
			// 
			// chckDirectSend
			// 
			resources.ApplyResources(this.chckDirectSend, "chckDirectSend");
			this.chckDirectSend.Name = "chckDirectSend";
			this.chckDirectSend.UseVisualStyleBackColor = true;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.SystemColors.Window;
			this.tabPage1.Controls.Add(this.lblSendSubmittedInfo);
			this.tabPage1.Controls.Add(this.lblPro3);
			this.tabPage1.Controls.Add(this.chckSendSubmitted);
			this.tabPage1.Controls.Add(this.pictureBox2);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			// 
			// lblSendSubmittedInfo
			// 
			resources.ApplyResources(this.lblSendSubmittedInfo, "lblSendSubmittedInfo");
			this.lblSendSubmittedInfo.Name = "lblSendSubmittedInfo";
			// 
			// lblPro3
			// 
			resources.ApplyResources(this.lblPro3, "lblPro3");
			this.lblPro3.ForeColor = System.Drawing.Color.Red;
			this.lblPro3.Name = "lblPro3";
			// 
			// chckSendSubmitted
			// 
			resources.ApplyResources(this.chckSendSubmitted, "chckSendSubmitted");
			this.chckSendSubmitted.Name = "chckSendSubmitted";
			this.chckSendSubmitted.UseVisualStyleBackColor = true;
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.SystemColors.Window;
			this.tabPage2.Controls.Add(this.pictExtraRecipients);
			this.tabPage2.Controls.Add(this.lblStatusEmailInfo);
			this.tabPage2.Controls.Add(this.lblPro);
			this.tabPage2.Controls.Add(this.chckStatusEmail);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			// 
			// pictExtraRecipients
			// 
			this.pictExtraRecipients.Image = global::SendLaterHelper.Properties.Resources.wizzard_step_4;
			resources.ApplyResources(this.pictExtraRecipients, "pictExtraRecipients");
			this.pictExtraRecipients.Name = "pictExtraRecipients";
			this.pictExtraRecipients.TabStop = false;
			// 
			// lblStatusEmailInfo
			// 
			resources.ApplyResources(this.lblStatusEmailInfo, "lblStatusEmailInfo");
			this.lblStatusEmailInfo.Name = "lblStatusEmailInfo";
			// 
			// lblPro
			// 
			resources.ApplyResources(this.lblPro, "lblPro");
			this.lblPro.ForeColor = System.Drawing.Color.Red;
			this.lblPro.Name = "lblPro";
			// 
			// chckStatusEmail
			// 
			resources.ApplyResources(this.chckStatusEmail, "chckStatusEmail");
			this.chckStatusEmail.Name = "chckStatusEmail";
			this.chckStatusEmail.UseVisualStyleBackColor = true;
			// 
			// tabPage5
			// 
			this.tabPage5.BackColor = System.Drawing.SystemColors.Window;
			this.tabPage5.Controls.Add(this.lblFinishedInfo2);
			this.tabPage5.Controls.Add(this.lblFinishedInfo);
			this.tabPage5.Controls.Add(this.lblFinished);
			this.tabPage5.Controls.Add(this.btnOptions);
			resources.ApplyResources(this.tabPage5, "tabPage5");
			this.tabPage5.Name = "tabPage5";
			// 
			// lblFinishedInfo2
			// 
			resources.ApplyResources(this.lblFinishedInfo2, "lblFinishedInfo2");
			this.lblFinishedInfo2.Name = "lblFinishedInfo2";
			// 
			// lblFinishedInfo
			// 
			resources.ApplyResources(this.lblFinishedInfo, "lblFinishedInfo");
			this.lblFinishedInfo.Name = "lblFinishedInfo";
			// 
			// lblFinished
			// 
			resources.ApplyResources(this.lblFinished, "lblFinished");
			this.lblFinished.Name = "lblFinished";
			// 
			// btnOptions
			// 
			resources.ApplyResources(this.btnOptions, "btnOptions");
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.UseVisualStyleBackColor = true;
			this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
			// 
			// FormWizard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.lang);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lstWizzardSteps);
			this.Controls.Add(this.lblStepTitle);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.wizardControl1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWizard";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.wizardControl1.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictDirectSend)).EndInit();
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictExtraRecipients)).EndInit();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
