/*
 * Warning dialog whose texts come from Resources first and then from the language file. The date
 * is merged into the first label last. Its check box writes the inverse of its state to
 * Options.ShowExitWarning as soon as it changes.
 */
using System;
using System.Windows.Forms;

namespace SendLaterHelper.Forms
{
    /// <summary>
    /// Warns on exit that scheduled messages are not sent yet; date is when the next one is due.
    /// </summary>
    public class FormExit : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblExitInfo;
        private System.Windows.Forms.Label lblExitInfo2;
        private System.Windows.Forms.CheckBox chckUnsentDontShow;
        private System.Windows.Forms.Button btnClose;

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
            this.lblExitInfo = new System.Windows.Forms.Label();
            this.lblExitInfo2 = new System.Windows.Forms.Label();
            this.chckUnsentDontShow = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblExitInfo
            // 
            this.lblExitInfo.Location = new System.Drawing.Point(12, 12);
            this.lblExitInfo.Name = "lblExitInfo";
            this.lblExitInfo.Size = new System.Drawing.Size(380, 48);
            this.lblExitInfo.TabIndex = 0;
            // 
            // lblExitInfo2
            // 
            this.lblExitInfo2.Location = new System.Drawing.Point(12, 64);
            this.lblExitInfo2.Name = "lblExitInfo2";
            this.lblExitInfo2.Size = new System.Drawing.Size(380, 36);
            this.lblExitInfo2.TabIndex = 1;
            // 
            // chckUnsentDontShow
            // 
            this.chckUnsentDontShow.AutoSize = true;
            this.chckUnsentDontShow.Location = new System.Drawing.Point(12, 114);
            this.chckUnsentDontShow.Name = "chckUnsentDontShow";
            this.chckUnsentDontShow.TabIndex = 2;
            this.chckUnsentDontShow.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(312, 110);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormExit
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 147);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.chckUnsentDontShow);
            this.Controls.Add(this.lblExitInfo2);
            this.Controls.Add(this.lblExitInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FormExit(string date)
        {
            InitializeComponent();

            this.Text = Resources.Text.exitTitle;
            lblExitInfo.Text = Resources.Text.lblExitInfo;
            lblExitInfo2.Text = Resources.Text.lblExitInfo2;
            chckUnsentDontShow.Text = Resources.Text.chckUnsentDontShow;
            btnClose.Text = Resources.Text.btnClose;

            // Needs InitializeComponent first, because the lookup goes by the form and control
            // names. When no language file is loaded, the failure is logged and the Resources
            // texts stay.
            Globals.Lang.LocalizeForm(this);

            // {0} in the text, localized or not, stands for the date.
            lblExitInfo.Text = String.Format(lblExitInfo.Text, date);

            // Set before the handler is attached, so loading the saved value does not write it
            // back.
            chckUnsentDontShow.Checked = !Options.ShowExitWarning;
            chckUnsentDontShow.CheckedChanged += delegate(object sender, EventArgs args)
            {
                Options.ShowExitWarning = !chckUnsentDontShow.Checked;
            };
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
