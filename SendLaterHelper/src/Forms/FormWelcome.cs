/*
 * Welcome dialog whose texts come from Resources first and then from the language file. Its check
 * box writes Options.NoShowWelcome as soon as it changes.
 */
using System;
using System.Windows.Forms;

namespace SendLaterHelper.Forms
{
    public class FormWelcome : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblWelcomeTitle;
        private System.Windows.Forms.Label lblWelcomeInfo;
        private System.Windows.Forms.CheckBox chckNoShowWelcome;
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
            this.lblWelcomeTitle = new System.Windows.Forms.Label();
            this.lblWelcomeInfo = new System.Windows.Forms.Label();
            this.chckNoShowWelcome = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblWelcomeTitle
            // 
            this.lblWelcomeTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblWelcomeTitle.Location = new System.Drawing.Point(12, 12);
            this.lblWelcomeTitle.Name = "lblWelcomeTitle";
            this.lblWelcomeTitle.Size = new System.Drawing.Size(380, 26);
            this.lblWelcomeTitle.TabIndex = 0;
            // 
            // lblWelcomeInfo
            // 
            this.lblWelcomeInfo.Location = new System.Drawing.Point(12, 48);
            this.lblWelcomeInfo.Name = "lblWelcomeInfo";
            this.lblWelcomeInfo.Size = new System.Drawing.Size(380, 80);
            this.lblWelcomeInfo.TabIndex = 1;
            // 
            // chckNoShowWelcome
            // 
            this.chckNoShowWelcome.AutoSize = true;
            this.chckNoShowWelcome.Location = new System.Drawing.Point(12, 142);
            this.chckNoShowWelcome.Name = "chckNoShowWelcome";
            this.chckNoShowWelcome.TabIndex = 2;
            this.chckNoShowWelcome.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(312, 138);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormWelcome
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 176);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.chckNoShowWelcome);
            this.Controls.Add(this.lblWelcomeInfo);
            this.Controls.Add(this.lblWelcomeTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWelcome";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SendLater";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FormWelcome()
        {
            InitializeComponent();

            lblWelcomeTitle.Text = Resources.Text.lblWelcomeTitle;
            lblWelcomeInfo.Text = Resources.Text.lblWelcomeInfo;
            chckNoShowWelcome.Text = Resources.Text.chckNoShowWelcome;
            btnClose.Text = Resources.Text.btnClose;

            // Lang changes only texts, bounds and AutoSize, so the title's bold 12 pt designer
            // font stays.
            Globals.Lang.LocalizeForm(this);

            // Unlike the exit warning, this box maps to its option directly, not inverted. It is
            // set before subscribing so that loading does not write back.
            chckNoShowWelcome.Checked = Options.NoShowWelcome;
            chckNoShowWelcome.CheckedChanged += delegate(object sender, EventArgs args)
            {
                Options.NoShowWelcome = chckNoShowWelcome.Checked;
            };
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
