// Stand-in for the SendLater service (braveBex.SendLater.exe, a VB6 program) and its Outlook add-in
// (braveBex.SendLater.Addin), which do not run here. It opens their two hidden windows, prints every
// command that reaches them, answers the service's requests at once (GetRest with a rest that is
// never 0: the licence stays refused; AsyncShowForm,Activate1 and AsyncShowForm,Limits1 with the end
// of a form that is never shown) and sends each line of its standard input to the helper window.
using System;
using System.Threading;
using System.Windows.Forms;
using SendLaterHelper;

namespace SendLaterStandIn
{
    class CommandWindow : Form
    {
        private const int REST = 30;

        public CommandWindow(string sName)
        {
            Text = sName;
            ShowInTaskbar = false;
            CreateHandle();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg != WinAPI.WM_COPYDATA)
            {
                base.WndProc(ref m);
                return;
            }
            string sCmd = ((WinAPI.COPYDATASTRUCT)m.GetLParam(typeof(WinAPI.COPYDATASTRUCT))).lpData ?? "";
            Console.WriteLine(Text + ": " + sCmd);

            string[] args = sCmd.Split(',', ';');
            string sAnswer = null;
            if (args[0] == "GetRest")
                sAnswer = "SetRest," + REST;
            else if (args[0] == "AsyncShowForm" && args.Length > 1)
                sAnswer = "ShowForm_" + args[1] + "_End";
            if (sAnswer != null)
                WinAPI.SendCopyData(m.WParam, Handle, sAnswer, IntPtr.Zero, false);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Console.WriteLine("SendLater stand-in started " + String.Join(" ", args));
            var service = new CommandWindow("braveBex.SendLater.exe");
            new CommandWindow("braveBex.SendLater.Addin");
            IntPtr hwndService = service.Handle;

            var input = new Thread(() =>
            {
                string sLine;
                while ((sLine = Console.ReadLine()) != null)
                {
                    IntPtr hwndHelper = WinAPI.FindWindow(null, "bravebex.sl.hlp");
                    if (hwndHelper == IntPtr.Zero)
                        Console.WriteLine("no helper window bravebex.sl.hlp");
                    else
                        WinAPI.SendCopyData(hwndHelper, hwndService, sLine, IntPtr.Zero, false);
                }
            });
            input.IsBackground = true;
            input.Start();

            Application.Run();
        }
    }
}
