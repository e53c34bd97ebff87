/*
 * Reminder dialog whose two buttons close it through their DialogResult values. Through
 * AcceptButton and CancelButton, Enter acts as the wizard button and Esc as the close button.
 */
using System;
using System.Windows.Forms;

namespace SendLaterHelper.Forms
{
    /// <summary>
    /// Shown modally: the wizard button returns DialogResult.Yes, the close button Cancel.
    /// </summary>
    public class FormWizardReminder : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblCompleteWizzard;
        private System.Windows.Forms.CheckBox chchIgnoreWizard;
        private System.Windows.Forms.Button btnWizzard;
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
            this.lblCompleteWizzard = new System.Windows.Forms.Label();
            this.chchIgnoreWizard = new System.Windows.Forms.CheckBox();
            this.btnWizzard = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCompleteWizzard
            // 
            this.lblCompleteWizzard.Location = new System.Drawing.Point(12, 12);
            this.lblCompleteWizzard.Name = "lblCompleteWizzard";
            this.lblCompleteWizzard.Size = new System.Drawing.Size(380, 60);
            this.lblCompleteWizzard.TabIndex = 0;
            // 
            // chchIgnoreWizard
            // 
            this.chchIgnoreWizard.AutoSize = true;
            this.chchIgnoreWizard.Location = new System.Drawing.Point(12, 80);
            this.chchIgnoreWizard.Name = "chchIgnoreWizard";
            this.chchIgnoreWizard.TabIndex = 1;
            this.chchIgnoreWizard.UseVisualStyleBackColor = true;
            // 
            // btnWizzard
            // 
            this.btnWizzard.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnWizzard.Location = new System.Drawing.Point(172, 110);
            this.btnWizzard.Name = "btnWizzard";
            this.btnWizzard.Size = new System.Drawing.Size(130, 25);
            this.btnWizzard.TabIndex = 2;
            this.btnWizzard.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(312, 110);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // FormWizardReminder
            // 
            this.AcceptButton = this.btnWizzard;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(404, 147);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnWizzard);
            this.Controls.Add(this.chchIgnoreWizard);
            this.Controls.Add(this.lblCompleteWizzard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWizardReminder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SendLater";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FormWizardReminder()
        {
            InitializeComponent();

            lblCompleteWizzard.Text = Resources.Text.lblCompleteWizzard;
            chchIgnoreWizard.Text = Resources.Text.chchIgnoreWizard;
            btnWizzard.Text = Resources.Text.btnWizzard;
            btnClose.Text = Resources.Text.btnClose;

            // Runs after the Resources texts so that the language file's texts replace them.
            Globals.Lang.LocalizeForm(this);

            // The option is written on every change, whichever button then closes the form. It is
            // set before subscribing so that loading does not write back.
            chchIgnoreWizard.Checked = Options.IgnoreWizardReminder;
            chchIgnoreWizard.CheckedChanged += delegate(object sender, EventArgs args)
            {
                Options.IgnoreWizardReminder = chchIgnoreWizard.Checked;
            };
        }
    }
}
