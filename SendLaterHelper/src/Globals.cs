/*
 * Holds process-wide helpers: the language settings kept in Options, the application and log
 * folders, and one lazily created Logger. Every logging method writes through that Logger. The
 * errLogger overloads all end in the four-argument one, which joins the text and the extra info.
 * warLogger and infLogger write with error number 0.
 */
using System;
using System.IO;
using System.Reflection;

namespace SendLaterHelper
{
    /// <summary>
    /// Application-wide state: the loaded language file, the paths and the loggers.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// The language file loaded at start by Lang.InitEx.
        /// </summary>
        public static Lang Lang { get; } = new Lang();

        /// <summary>
        /// Lang.InitEx reads this, and writes EN into it when it is empty.
        /// </summary>
        public static string RegLangID
        {
            get { return Options.LangID; }
            set { Options.LangID = value; }
        }

        /// <summary>
        /// Lang.InitEx stores here the file name it found by langid.
        /// </summary>
        public static string RegLangFilename
        {
            get { return Options.LangFilename; }
            set { Options.LangFilename = value; }
        }

        public static string GetAppPath()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// The folder for the log and the form dumps: the user's application data folder\company\product,
        /// created when missing.
        /// </summary>
        public static string GetAppLogPath()
        {
            string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Options.CompanyShortName, Options.ProductShortName);
            Directory.CreateDirectory(sPath);
            return sPath;
        }

        /// <summary>
        /// Built on first use, so the log folder is created only once something is logged.
        /// </summary>
        private static Logger m_logger;

        private static Logger Log
        {
            get
            {
                if (m_logger == null)
                    m_logger = new Logger(GetAppLogPath(), "SendLaterHelper", true, true);
                return m_logger;
            }
        }

        public static void errLogger(string sPoint, int nErrNo, string sText, string sInfo)
        {
            // Info is appended in parentheses only when it is non-empty: Failed with x.lng gives
            // Failed (x.lng).
            Log.Log(String.IsNullOrEmpty(sInfo) ? sText : sText + " (" + sInfo + ")", nErrNo, sPoint, ELogType.logtErr, ELogLevel.loglMin);
        }

        public static void errLogger(string sPoint, int nErrNo, string sText)
        {
            errLogger(sPoint, nErrNo, sText, null);
        }

        public static void errLogger(string sPoint, string sText)
        {
            errLogger(sPoint, 0, sText, null);
        }

        public static void errLogger(string sPoint, Exception ex, string sInfo)
        {
            // The exception's HResult becomes the error number, and its type name prefixes the
            // message, as in IOException: text.
            errLogger(sPoint, ex.HResult, ex.GetType().Name + ": " + ex.Message, sInfo);
        }

        public static void errLogger(string sPoint, Exception ex)
        {
            errLogger(sPoint, ex, null);
        }

        public static void warLogger(string sPoint, string sText)
        {
            Log.Log(sText, 0, sPoint, ELogType.logtWarn, ELogLevel.loglMin);
        }

        public static void infLogger(string sPoint, string sText)
        {
            Log.Log(sText, 0, sPoint, ELogType.logtInfo, ELogLevel.loglMin);
        }
    }
}
