/*
 * Sets up Windows Forms rendering, loads the language strings from the program's folder, logs the
 * start with the loaded language ID, then runs FormMain's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace SendLaterHelper
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Globals.Lang.InitEx(Globals.GetAppPath(), "SendLaterHelper");
            Globals.infLogger("Program.Main", "started, language " + Globals.Lang.LangID);

            Application.Run(new Forms.FormMain());
        }
    }
}
