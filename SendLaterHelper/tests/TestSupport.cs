using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SendLaterHelper;
using SendLaterHelper.Forms;
using Xunit;

namespace SendLaterHelper.Tests
{
    /// <summary>
    /// One UI thread with a running message loop, as in the program: the helper's main window and
    /// every form of the tests live on it, and WM_COPYDATA sent to them is dispatched there.
    /// </summary>
    static class Ui
    {
        public static readonly string BinDir = Path.GetDirectoryName(typeof(Ui).Assembly.Location);
        public static readonly FormMain Main;
        private static Control s_invoker;

        static Ui()
        {
            // The thread must not touch this class's static fields while this constructor runs.
            var ready = new ManualResetEvent(false);
            Control invoker = null;
            var thread = new Thread(() =>
            {
                invoker = new Control();
                invoker.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            s_invoker = invoker;

            Options.SessionID = "tests";
            Globals.Lang.Init(Path.Combine(BinDir, "en.lng"), "SendLaterHelper");
            Main = Run(() => new FormMain());
        }

        public static T Run<T>(Func<T> f)
        {
            return (T)s_invoker.Invoke(f);
        }

        public static void Run(Action a)
        {
            s_invoker.Invoke(a);
        }

        /// <summary>Runs a on the UI thread without waiting, for what may open a modal dialog.</summary>
        public static void Post(Action a)
        {
            s_invoker.BeginInvoke(a);
        }

        /// <summary>Polls condition on the UI thread until it holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < milliseconds; Thread.Sleep(50))
                if (Run(condition))
                    return true;
            return false;
        }

        public static void Send(string sCommand)
        {
            WinAPI.SendCopyData(Run(() => Main.Handle), IntPtr.Zero, sCommand, IntPtr.Zero, false);
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static List<T> OpenForms<T>() where T : Form
        {
            return Run(() => Application.OpenForms.OfType<T>().ToList());
        }

        public static void CloseAll()
        {
            Run(() =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Main).ToList())
                    form.Close();
            });
        }
    }

    /// <summary>
    /// The SendLater service and add-in stand-in (stubs/SendLater), started from the test folder;
    /// Lines holds what it printed.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        private readonly Process m_process;
        private readonly List<string> m_lines = new List<string>();

        public StandIn()
        {
            m_process = Process.Start(new ProcessStartInfo(Path.Combine(Ui.BinDir, "SendLater.exe"))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            m_process.OutputDataReceived += (s, e) => { lock (m_lines) if (e.Data != null) m_lines.Add(e.Data); };
            m_process.BeginOutputReadLine();
            Assert.True(Ui.WaitFor(() => WinAPI.FindWindow(null, "braveBex.SendLater.Addin") != IntPtr.Zero), "stand-in started");
        }

        public bool WaitForLine(string start)
        {
            return Ui.WaitFor(() => { lock (m_lines) return m_lines.Any(l => l.StartsWith(start)); });
        }

        public void Dispose()
        {
            m_process.Kill();
            m_process.WaitForExit();
        }
    }
}
