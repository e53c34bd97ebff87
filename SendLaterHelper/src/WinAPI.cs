using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SendLaterHelper
{
    /// <summary>
    /// The user32 calls used to talk to the SendLater service and the Outlook add-in, which are
    /// VB6 programs: WM_COPYDATA carries ANSI text.
    /// </summary>
    public static class WinAPI
    {
        public const int WM_COPYDATA = 0x004A;

        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("user32.dll", EntryPoint = "FindWindowA", CharSet = CharSet.Ansi)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// Sends sText to hwndTo as WM_COPYDATA from hwndFrom. cbData counts the terminating zero
        /// only when bWithTerminator is set.
        /// </summary>
        public static IntPtr SendCopyData(IntPtr hwndTo, IntPtr hwndFrom, string sText, IntPtr dwData, bool bWithTerminator)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();
            cds.dwData = dwData;
            cds.cbData = Encoding.Default.GetByteCount(sText) + (bWithTerminator ? 1 : 0);
            cds.lpData = sText;
            return SendMessage(hwndTo, WM_COPYDATA, hwndFrom, ref cds);
        }

        /// <summary>
        /// The window that will show a form: the add-in shows the options, the service the rest.
        /// </summary>
        public enum ServiceWindow
        {
            Activate,
            Options,
            Server,
        }

        /// <summary>
        /// Brings the window that will show the form to the front, so that the form opens in front.
        /// </summary>
        public static void ActivateServiceWindow(ServiceWindow window)
        {
            IntPtr hWnd = FindWindow(null, window == ServiceWindow.Options ? "braveBex.SendLater.Addin" : "braveBex.SendLater.exe");
            if (hWnd != IntPtr.Zero)
                SetForegroundWindow(hWnd);
        }

        private static string m_sShortTimeFormat;

        /// <summary>
        /// The user's short time pattern, read once until ShortTimeFormat_ClearCache.
        /// </summary>
        public static string ShortTimeFormat
        {
            get
            {
                if (m_sShortTimeFormat == null)
                    m_sShortTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                return m_sShortTimeFormat;
            }
        }

        public static void ShortTimeFormat_ClearCache()
        {
            m_sShortTimeFormat = null;
        }
    }
}
