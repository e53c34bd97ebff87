/*
 * Tests what LaunchWelcome and the ShowExitWarning command open, given the welcome-related Options
 * flags. Each test sets one flag, starts the command, and then checks which forms are open and
 * which Options changed. The Options are static and shared by every test, so the constructor
 * resets them before each test and Dispose closes the forms after it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SendLaterHelper.Forms;
using Xunit;

namespace SendLaterHelper.Tests
{
    public class WelcomeTests : IDisposable
    {
        /// <summary>
        /// Gives tests Ui.Main typed as ICopyDataMethods, so LaunchWelcome is called through that
        /// interface.
        /// </summary>
        private static ICopyDataMethods Commands
        {
            get { return Ui.Main; }
        }

        /// <summary>
        /// xUnit creates a new instance for every test, so these resets run before each one.
        /// Without them a flag left by one test would change the outcome of the next, such as
        /// NoShowWelcome set by the checkbox test.
        /// </summary>
        public WelcomeTests()
        {
            Options.HelperFirstRun = false;
            Options.WizzardCompleted = false;
            Options.NoShowWelcome = false;
            Options.IgnoreWizardReminder = false;
        }

        public void Dispose()
        {
            Ui.CloseAll();
        }

        [Fact]
        public void LaunchWelcome_OnTheFirstRun_ShowsTheWelcome_WhoseClosingOpensTheWizard()
        {
            Options.HelperFirstRun = true;
            Ui.Run(() => Commands.LaunchWelcome(null));
            var welcome = Ui.OpenForms<FormWelcome>().Single();
            // The wizard must not open together with the welcome; it is expected only once the
            // welcome has been closed.
            Assert.Empty(Ui.OpenForms<FormWizard>());

            Ui.Run(() => Ui.Find<Button>(welcome, "btnClose").PerformClick());
            Assert.Single(Ui.OpenForms<FormWizard>());
            // Closing the welcome both opens the wizard and clears the first-run flag, so a second
            // launch would not be a first run.
            Assert.False(Options.HelperFirstRun);
        }

        [Fact]
        public void LaunchWelcome_WizardNotCompleted_ReminderIgnored_ShowsOnlyTheWelcome()
        {
            Options.IgnoreWizardReminder = true;
            Ui.Run(() => Commands.LaunchWelcome(null));
            var welcome = Ui.OpenForms<FormWelcome>().Single();

            Ui.Post(() => welcome.Close());
            // The pass condition is a false result: no FormWizardReminder may appear within the
            // 1000 limit, because IgnoreWizardReminder is set.
            Assert.False(Ui.WaitFor(() => Application.OpenForms.OfType<FormWizardReminder>().Any(), 1000));
            Assert.True(Ui.Run(() => welcome.IsDisposed));
            Assert.Empty(Ui.OpenForms<FormWizard>());
        }

        [Fact]
        public void LaunchWelcome_WizardCompleted_ShowsTheWelcome_AndNothingOnceItsCheckboxTurnedItOff()
        {
            Options.WizzardCompleted = true;
            Ui.Run(() => Commands.LaunchWelcome(null));
            var welcome = Ui.OpenForms<FormWelcome>().Single();
            Ui.Run(() => Ui.Find<CheckBox>(welcome, "chckNoShowWelcome").CheckState = CheckState.Checked);
            // Ticking the box has to store NoShowWelcome at once, before the welcome is closed.
            Assert.True(Options.NoShowWelcome);
            Ui.Run(() => welcome.Close());

            Ui.Run(() => Commands.LaunchWelcome(null));
            // With NoShowWelcome now stored, a second launch must open no form besides Ui.Main.
            Assert.Empty(Ui.OpenForms<Form>().Where(f => f != Ui.Main));
        }

        [Fact]
        public void ExitWarning_ShowsTheDate_AndNothingOnceItsCheckboxTurnedItOff()
        {
            Options.ShowExitWarning = true;
            // The text after the comma is the date that the exit form has to show in lblExitInfo.
            Ui.Send("ShowExitWarning,tomorrow 9:00");
            Assert.True(Ui.WaitFor(() => Application.OpenForms.OfType<FormExit>().Any()));
            var exit = Ui.OpenForms<FormExit>().Single();
            // Control.Invoke runs these checks and changes on the thread that owns the form's
            // handle.
            exit.Invoke((Action)(() =>
            {
                Assert.Contains("tomorrow 9:00", Ui.Find<Label>(exit, "lblExitInfo").Text);
                Ui.Find<CheckBox>(exit, "chckUnsentDontShow").CheckState = CheckState.Checked;
                exit.Close();
            }));
            Assert.False(Options.ShowExitWarning);

            Ui.Send("ShowExitWarning,later");
            // ShowExitWarning is now false, so the same command must open no FormExit within the
            // limit.
            Assert.False(Ui.WaitFor(() => Application.OpenForms.OfType<FormExit>().Any(), 1000));
        }
    }
}
