using System;
using System.Windows.Forms;
using ElveZa;

namespace ElveZaExample
{
    /// <summary>
    /// Does a VB caller's part: creates ElveZaLib, runs IElveZaLib.AutoDiscover and prints what it
    /// gives. With --cancel-after ms, a Windows Forms timer calls Cancel while AutoDiscover waits.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 3 && (args.Length != 5 || args[3] != "--cancel-after"))
            {
                Console.Error.WriteLine("usage: ElveZaExample.exe email user password [--cancel-after ms]");
                return 2;
            }

            IElveZaLib lib = new ElveZaLib();
            if (args.Length == 5)
            {
                Timer timer = new Timer();
                timer.Interval = int.Parse(args[4]);
                timer.Tick += delegate
                {
                    timer.Stop();
                    Console.WriteLine("Cancel");
                    lib.Cancel();
                };
                timer.Start();
            }

            DateTime dtStart = DateTime.Now;
            bool bResult = lib.AutoDiscover(args[0], args[1], args[2]);
            Console.WriteLine("AutoDiscover: " + bResult + " after " + (DateTime.Now - dtStart).TotalSeconds.ToString("0.0") + " s");
            Console.WriteLine("ResultUrl: " + lib.ResultUrl);
            Console.WriteLine("LastError: " + lib.LastError);
            return bResult ? 0 : 1;
        }
    }
}
