/*
 * Tests the text commands the helper's main window accepts over WM_COPYDATA. Each test sends a
 * command with Ui.Send, then polls Options or FormMain on the UI thread with Ui.WaitFor until the
 * expected change shows. Tests that change the session ID put it back to "tests", the ID Ui sets
 * up, so later tests share one session.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace SendLaterHelper.Tests
{
    /// <summary>
    /// Commands sent as WM_COPYDATA through WinAPI.SendCopyData to the helper's main window.
    /// </summary>
    public class CommandTests
    {
        [Fact]
        public void SaveSetting_WritesAStringOption_NameCaseIgnored_EitherSeparator()
        {
            Options.TestOpt = "before";
            // Command and option names are matched without regard to case, and the fields may be
            // split by commas or semicolons.
            Ui.Send("SaveSetting,TestOpt,comma");
            Assert.True(Ui.WaitFor(() => Options.TestOpt == "comma"));

            Ui.Send("savesetting;testopt;semicolon");
            Assert.True(Ui.WaitFor(() => Options.TestOpt == "semicolon"));
        }

        [Fact]
        public void UpdateSession_MovesThePerSessionOptions()
        {
            string first = Guid.NewGuid().ToString("N"), second = Guid.NewGuid().ToString("N");
            try
            {
                Ui.Send("UpdateSession," + first);
                Assert.True(Ui.WaitFor(() => Options.SessionID == first));
                // Set after switching to first, so this value belongs to that session.
                Options.DefaultStartTime = new TimeSpan(10, 30, 0);

                Ui.Send("UpdateSession," + second);
                Assert.True(Ui.WaitFor(() => Options.SessionID == second));
                // A fresh session is expected to read 9:00, so the 10:30 stayed with first.
                Assert.Equal(new TimeSpan(9, 0, 0), Options.DefaultStartTime);

                Ui.Send("UpdateSession,");
                Ui.Send("UpdateSession," + first);
                Assert.True(Ui.WaitFor(() => Options.SessionID == first));
                // Returning to first must bring its 10:30 back.
                Assert.Equal(new TimeSpan(10, 30, 0), Options.DefaultStartTime);
            }
            finally
            {
                Options.SessionID = "tests";
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\braveBex\SendLater\" + first, false);
            }
        }

        [Fact]
        public void UnknownCommand_ChangesNothing()
        {
            Options.TestOpt = "before";
            string marker = Guid.NewGuid().ToString("N");
            try
            {
                // Neither a near-miss command name nor a bare option name may act as SaveSetting.
                // The UpdateSession with a fresh marker then acts as a barrier: commands are
                // handled in the order they were sent, so once the marker shows, the two commands
                // before it have been handled.
                Ui.Send("SaveSettingX,TestOpt,changed");
                Ui.Send("TestOpt,changed");
                Ui.Send("UpdateSession," + marker);
                Assert.True(Ui.WaitFor(() => Options.SessionID == marker));
                Assert.Equal("before", Options.TestOpt);
            }
            finally
            {
                Options.SessionID = "tests";
            }
        }

        [Fact]
        public void Activated_StaysFalse_WithTheServiceAnsweringAndWithNone()
        {
            using (new StandIn())
            {
                // activated() must stay false both before and after the StandIn process answers
                // the request.
                Assert.False(Ui.Run(() => Options.activated()));
                // The stand-in's SetRest answer arrives after the request.
                Assert.True(Ui.WaitFor(() => Ui.Main.Lib4TeamGetRest() == 30));
                Assert.False(Ui.Run(() => Options.activated()));
            }
            // Waits until the service window is gone after StandIn is disposed, so the SetRest
            // values below come from the test alone.
            Assert.True(Ui.WaitFor(() => WinAPI.FindWindow(null, "braveBex.SendLater.exe") == IntPtr.Zero));
            Ui.Send("SetRest,5");
            Assert.True(Ui.WaitFor(() => Ui.Main.Lib4TeamGetRest() == 5));
            Ui.Send("SetRest,abc");
            // A non-numeric rest is expected to become -1.
            Assert.True(Ui.WaitFor(() => Ui.Main.Lib4TeamGetRest() == -1));
            Assert.False(Ui.Run(() => Options.activated()));
        }
    }
}
