using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SendLaterHelper.FormControls;
using SendLaterHelper.Forms;
using Xunit;

namespace SendLaterHelper.Tests
{
    public class WizardTests : IDisposable
    {
        public WizardTests()
        {
            Options.WizzardCompleted = false;
            Options.WizzardLastStep = 1;
        }

        public void Dispose()
        {
            Ui.CloseAll();
        }

        private static FormWizard Open()
        {
            return Ui.Run(() =>
            {
                var wizard = new FormWizard();
                wizard.Show();
                return wizard;
            });
        }

        // A mouse click on a step: the list selects the item under the mouse, then the wizard reacts.
        private static void ClickStep(WizzardSteps steps, int index)
        {
            // The point passed on is 5 pixels in from the item's left edge and at half its height,
            // so it falls inside the item.
            var item = steps.GetItemRectangle(index);
            steps.SelectedIndex = index;
            // OnMouseDown is protected on Control, so reflection is used to raise it as a real
            // left click would (one click, wheel delta 0).
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(steps, new object[] { new MouseEventArgs(MouseButtons.Left, 1, item.X + 5, item.Y + item.Height / 2, 0) });
        }

        [Fact]
        public void Navigation_StoresTheFurthestStep_GreysStepsBeyond_AndReopensThere()
        {
            var wizard = Open();
            Ui.Run(() =>
            {
                var next = Ui.Find<Button>(wizard, "btnNext");
                var back = Ui.Find<Button>(wizard, "btnPrev");
                var title = Ui.Find<Label>(wizard, "lblStepTitle");
                var steps = Ui.Find<WizzardSteps>(wizard, "lstWizzardSteps");
                var pages = Ui.Find<WizardControl>(wizard, "wizardControl1");

                // With the stored step at 1, the wizard opens on page 0 with no Back button and
                // the first title. Only items 0 and 1 are enabled, which is one item past the
                // stored step.
                Assert.Equal(0, pages.SelectedIndex);
                Assert.False(back.Visible);
                Assert.Equal(Resources.Text.lblStepTitle, title.Text);
                Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(0, 5).Select(steps.IsItemEnabled));

                // Two Next clicks reach page 2. The stored step becomes 3 (page index + 1), and
                // the enabled items grow to 0 through 3, again one past it.
                next.PerformClick();
                next.PerformClick();
                Assert.Equal(2, pages.SelectedIndex);
                Assert.Equal(2, steps.SelectedIndex);
                Assert.Equal(Resources.Text.rdStep3, title.Text);
                Assert.True(back.Visible);
                Assert.Equal(3, Options.WizzardLastStep);
                Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(0, 5).Select(steps.IsItemEnabled));

                // Going back does not lower the stored step, which records the furthest step
                // reached.
                back.PerformClick();
                Assert.Equal(1, pages.SelectedIndex);
                Assert.Equal(3, Options.WizzardLastStep);

                // Item 4 is disabled, so the click is rejected: the list selection returns from 4
                // to 1 and the page stays at 1.
                ClickStep(steps, 4);
                Assert.Equal(1, pages.SelectedIndex);
                Assert.Equal(1, steps.SelectedIndex);

                // Item 3 is enabled, so the page changes to it and the stored step rises to 4.
                ClickStep(steps, 3);
                Assert.Equal(3, pages.SelectedIndex);
                Assert.Equal(4, Options.WizzardLastStep);
                wizard.Close();
            });

            // A new wizard reopens at the stored step: 4 − 1 gives page index 3.
            var again = Open();
            Ui.Run(() => Assert.Equal(3, Ui.Find<WizardControl>(again, "wizardControl1").SelectedIndex));
        }

        [Fact]
        public void LastPage_NextReadsFinish_AndClosesTheWizardAsCompleted()
        {
            // A stored step of 5 opens the wizard on its last page. There Next reads Finish and
            // btnNewMail is shown.
            Options.WizzardLastStep = 5;
            var wizard = Open();
            Ui.Run(() =>
            {
                var next = Ui.Find<Button>(wizard, "btnNext");
                Assert.Equal(Resources.Text.btnFinish, next.Text);
                Assert.True(Ui.Find<Button>(wizard, "btnNewMail").Visible);
                next.PerformClick();
                Assert.True(wizard.IsDisposed);
            });
            Assert.True(Options.WizzardCompleted);
        }

        [Fact]
        public void LastPageButtons_AskTheAddinAndTheService()
        {
            Options.WizzardLastStep = 5;
            using (var service = new StandIn())
            {
                var wizard = Open();
                Ui.Run(() => Ui.Find<Button>(wizard, "btnOptions").PerformClick());
                // Options is asked of the add-in window, while Go Pro is sent to the service
                // window.
                Assert.True(service.WaitForLine("braveBex.SendLater.Addin: ShowOptions"));

                Ui.Run(() => Ui.Find<Button>(wizard, "btnGoPro").PerformClick());
                Assert.True(service.WaitForLine("braveBex.SendLater.exe: AsyncShowForm,Activate1"));
                Assert.True(Ui.Run(() => Ui.Find<Button>(wizard, "btnGoPro").Visible));

                // New Mail does what Finish does after asking the add-in: it closes the wizard and
                // marks it completed.
                Ui.Run(() => Ui.Find<Button>(wizard, "btnNewMail").PerformClick());
                Assert.True(service.WaitForLine("braveBex.SendLater.Addin: DisplayNewMail"));
                Assert.True(Ui.Run(() => wizard.IsDisposed));
                Assert.True(Options.WizzardCompleted);
            }
        }

        [Fact]
        public void TimeList_HoldsEveryHalfHourAndTheStoredTime_AndStoresTheChoice()
        {
            try
            {
                // A new SessionID gives the test a registry key of its own, which the finally
                // block deletes, so no start time is stored when the test begins.
                Options.SessionID = Guid.NewGuid().ToString("N");
                var combo = Ui.Run(() => Ui.Find<ComboBox>(Open(), "cmbxDefaultTime"));
                Ui.Run(() =>
                {
                    // 48 items means every half hour in 24 hours. With nothing stored, the text
                    // shows 9:00 (540 minutes).
                    Assert.Equal(48, combo.Items.Count);
                    Assert.Equal(Options.Time2Str(9 * 60), combo.Text);
                });

                // 9:10 is not a half-hour mark, so it is added to the list as a 49th item. Items
                // 18 to 20 are then 540 (18 × 30, 9:00), 550 (the stored 9:10) and 570 (9:30).
                Options.DefaultStartTime = new TimeSpan(9, 10, 0);
                combo = Ui.Run(() => Ui.Find<ComboBox>(Open(), "cmbxDefaultTime"));
                Ui.Run(() =>
                {
                    Assert.Equal(49, combo.Items.Count);
                    Assert.Equal(new[] { 540, 550, 570 }.Select(Options.Time2Str), combo.Items.Cast<object>().Skip(18).Take(3).Select(i => i.ToString()));
                    Assert.Equal(Options.Time2Str(550), combo.Text);
                    // Index 20 now holds 9:30, so selecting it must store 9:30 as
                    // DefaultStartTime.
                    combo.SelectedIndex = 20;
                });
                Assert.Equal(new TimeSpan(9, 30, 0), Options.DefaultStartTime);
            }
            finally
            {
                // Passing false keeps DeleteSubKeyTree from throwing when the key was never
                // created.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\braveBex\SendLater\" + Options.SessionID, false);
                Options.SessionID = "tests";
            }
        }

        [Fact]
        public void ProCheckbox_WhileNotActivated_AsksForTheLimitsAndStaysUnchecked()
        {
            using (var service = new StandIn())
            {
                var wizard = Open();
                Ui.Run(() =>
                {
                    // Ticking DirectSend while the label reads pro-only makes the box stay
                    // unchecked. The service is asked for the Limits1 form, and Options.DirectSend
                    // stays false.
                    Assert.Equal(Resources.Text.lblProOnly, Ui.Find<Label>(wizard, "lblPro2").Text);
                    var directSend = Ui.Find<CheckBox>(wizard, "chckDirectSend");
                    directSend.CheckState = CheckState.Checked;
                    Assert.False(directSend.Checked);
                });
                Assert.True(service.WaitForLine("braveBex.SendLater.exe: AsyncShowForm,Limits1,"));
                Assert.False(Options.DirectSend);
            }
        }
    }
}
