/*
 * Wraps process-level actions: opening the online help page with an optional anchor, making sure
 * SendLater.exe runs for an add-in session, and finding the Outlook main window. Each method
 * enumerates or starts processes through System.Diagnostics and keeps no state between calls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;


namespace SendLaterHelper
{
    public static class Helper
    {
        public static void ShowHelpWebsite(string sPage = null)
        {
            Process.Start("http://www.help-site.example/WebHelp/SendLaterHelp.htm" + (String.IsNullOrEmpty(sPage) ? "" : "#" + sPage));
        }

        /// <summary>
        /// Returns true only when a running SendLater.exe was found; after launching a new one it
        /// still returns false, which lets callers tell a fresh start from an existing instance.
        /// </summary>
        public static bool StartServiceIfRequired(string session)
        {
            bool isRunning = false;
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    // Processes whose module path cannot be read throw here and are skipped by the
                    // empty catch.
                    if (process.MainModule.FileName.EndsWith("SendLater.exe"))
                    {
                        isRunning = true;
                        break;
                    }
                }
                catch
                {
                    // just skip
                    // some systems do not permit to access the main module file name from processes
                }
            }

            if (!isRunning)
            {
                string sExe = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\SendLater.exe";
                try
                {
                    Process.Start(sExe, "-AddinSession " + session);
                }
                catch
                {
                }
            }

            return isRunning;
        }

        public static IntPtr OutlookMWHandle()
        {
            IntPtr hWnd = IntPtr.Zero;

            // Takes the first process named OUTLOOK; the result stays IntPtr.Zero when none exists
            // or that process has no main window.
            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName == "OUTLOOK")
                {
                    hWnd = process.MainWindowHandle;
                    break;
                }
            }

            return hWnd;
        }
    }
}
