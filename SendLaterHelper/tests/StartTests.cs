/*
 * Tests startup and logging. The checks cover the FormMain that Ui creates in this process, and a
 * separately started helper executable that must log its start and launch the service. They also
 * cover the entries written to the .log and .err files. Log files are read from their length
 * before each test, so only new text counts. ServicePids scans /proc, so the startup test needs a
 * /proc process table.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SendLaterHelper.Tests
{
    public class StartTests
    {
        [Fact]
        public void FormMain_ShowsItsSessionLine()
        {
            // Ui sets Options.SessionID to "tests" before building FormMain, so the status box
            // shows that ID.
            Assert.Contains("ses id: tests", Ui.Run(() => Ui.Find<TextBox>(Ui.Main, "txtLatest").Text));
            // FormMain.Instance is expected to be the single instance Ui created.
            Assert.Same(Ui.Main, Forms.FormMain.Instance);
        }

        [Fact]
        public void Start_LoadsTheLanguageAndStartsTheService()
        {
            string log = Path.Combine(Globals.GetAppLogPath(), "SendLaterHelper.log");
            long logLength = File.Exists(log) ? new FileInfo(log).Length : 0;
            // Service processes that were already running are left out, so only those the helper
            // launched are checked and killed.
            var before = ServicePids();

            using (Process helper = Process.Start(new ProcessStartInfo(Path.Combine(Ui.BinDir, "SendLaterHelper.exe")) { UseShellExecute = false }))
            {
                try
                {
                    // Matches the line Program.Main logs after loading the language.
                    Assert.True(Ui.WaitFor(() => ReadFrom(log, logLength).Contains("in Program.Main: started, language EN")), "start logged");
                    Assert.True(Ui.WaitFor(() => ServicePids().Except(before).Any()), "service started");
                    Assert.True(Ui.WaitFor(() => WinAPI.FindWindow(null, "braveBex.SendLater.exe") != IntPtr.Zero), "service window");
                }
                finally
                {
                    // Runs even when an assert fails, so no helper or service launched by the test
                    // outlives it.
                    helper.Kill();
                    foreach (int pid in ServicePids().Except(before))
                        Process.GetProcessById(pid).Kill();
                }
            }
        }

        // Under Mono a program's process is named after the runtime, so its command line tells it.
        private static int[] ServicePids()
        {
            // Numeric /proc entries are processes. A process that exits during the scan makes
            // reading its cmdline throw, and that counts as no match.
            return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(n => n.All(char.IsDigit))
                .Where(n => { try { return File.ReadAllText("/proc/" + n + "/cmdline").Contains("SendLater.exe"); } catch (IOException) { return false; } })
                .Select(int.Parse).ToArray();
        }

        [Fact]
        public void ErrLogger_WritesTheErrFileInTheLoggersFormat()
        {
            string err = Path.Combine(Globals.GetAppLogPath(), "SendLaterHelper.err");
            long length = File.Exists(err) ? new FileInfo(err).Length : 0;

            // The code 4096 is expected to appear as 0x1000, and the exception is expected to be
            // logged with its HResult 0x80131509 and its type name.
            Globals.errLogger("StartTests.point", 4096, "text", "info");
            Globals.errLogger("StartTests.point", new InvalidOperationException("broken"));

            // Splitting on line breaks and dropping empty parts must leave exactly the two entries
            // written above.
            string[] lines = ReadFrom(err, length).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\S* .+ Err\[0x1000\] in StartTests\.point: text \(info\)$", lines[0]);
            Assert.Matches(@" Err\[0x80131509\] in StartTests\.point: InvalidOperationException: broken$", lines[1]);
        }

        [Fact]
        public void Logger_AddsToTheFilesOfAnEarlierRun()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // Two loggers on the same folder, one after the other. Each must append rather
                // than overwrite, and an logtErr entry is expected in both the .log and the .err
                // file.
                foreach (string text in new[] { "first run", "second" })
                    using (var logger = new Logger(dir, "SendLaterHelper", true, true))
                        logger.Log(text, 1, "StartTests.point", ELogType.logtErr, ELogLevel.loglMin);

                foreach (string file in new[] { "SendLaterHelper.log", "SendLaterHelper.err" })
                {
                    string[] lines = File.ReadAllLines(Path.Combine(dir, file));
                    Assert.Equal(2, lines.Length);
                    Assert.EndsWith(": first run", lines[0]);
                    Assert.EndsWith(": second", lines[1]);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// FileShare.ReadWrite lets the file be read while a logger still has it open; reading
        /// starts at offset and runs to the end.
        /// </summary>
        internal static string ReadFrom(string path, long offset)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(offset, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }
}
