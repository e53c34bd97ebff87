/*
 * Appends timestamped lines to a base-name .log file and copies error entries into a .err file
 * beside it. Each file is opened lazily on the first entry that needs it, held open across calls
 * and flushed after every line. Dispose releases both writers, and a later Log call simply reopens
 * them. Failures while formatting or writing are swallowed, so Log never throws to its caller.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;

namespace SendLaterHelper
{
    class Logger : IDisposable
    {
        private const string dbgMODULENAME = "Logger";

        private string m_sPathAndBaseName;

        private string m_sLogFilename;
        private StreamWriter m_fLog;

        private string m_sErrFilename;
        private StreamWriter m_fErr;

        private string m_sAssemblyFileVersion = null;

        /// <summary>
        /// Entries are written only when their level compares at or below this value.
        /// </summary>
        private ELogLevel m_nLogLevel = ELogLevel.loglMin;

 		public
        Logger(string sPath, string sBaseName, bool bUseLogFile, bool bUseErrFile)
        {
            // Only paths are built here; a false flag leaves that filename null, and Log then
            // never opens the file.
            m_sPathAndBaseName = Path.Combine(sPath, sBaseName);

            if (bUseLogFile)
                m_sLogFilename = m_sPathAndBaseName + ".log";
            if (bUseErrFile)
                m_sErrFilename = m_sPathAndBaseName + ".err";
        }

        public ELogLevel LogLevel
        {
            get { return m_nLogLevel; }
            set { m_nLogLevel = value; }
        }

        public void
        Log(string sText, int nErrNo, string sPoint, ELogType nType, ELogLevel nLevel)
        {
            try
            {
                // Exits before any formatting for levels above LogLevel unless IsDebug() returns
                // true.
                if ((nLevel > LogLevel) && !IsDebug())
                    return;

                string sLogEntry;
 
                sLogEntry = DateTime.Now.ToString() + " ";

                switch (nType)
                {
                    case ELogType.logtErr:
                        // Only error entries carry the assembly file version, which is looked up
                        // once and cached.
                        sLogEntry = AssemblyFileVersion + " " + sLogEntry + "Err[";
                        break;

                    case ELogType.logtWarn:
                        sLogEntry = sLogEntry + "War[";
                        break;

                    case ELogType.logtInfo:
                        sLogEntry = sLogEntry + "Inf[";
                        break;

                    default:
                        sLogEntry = "???[";
                        break;
                }

                // Small codes print in decimal and larger ones in lowercase hex: 42 gives "42]",
                // 1000 gives "0x3e8]", and a value below -255 prints its 32-bit two's-complement
                // hex form.
                if ((nErrNo >= -255) && (nErrNo <= 255))
                    sLogEntry = sLogEntry + nErrNo.ToString() + "]";
                else
                    sLogEntry = sLogEntry + "0x" + nErrNo.ToString("x")  + "]";

                sLogEntry = sLogEntry + " in " + sPoint + ": " + sText;

                if (nLevel <= LogLevel)
                {
                    // FileMode.Append creates the file if missing; FileShare.Read lets other
                    // processes read the log while this writer keeps it open.
                    if ((m_fLog == null) && !String.IsNullOrEmpty(m_sLogFilename))
                        m_fLog = new StreamWriter(File.Open(m_sLogFilename, FileMode.Append, FileAccess.Write, FileShare.Read),Encoding.UTF8);
                    if (m_fLog != null)
                    {
                        m_fLog.WriteLine(sLogEntry);
                        m_fLog.Flush();
                    }

                    // Error entries go to both the .log and the .err file when both filenames are
                    // set.
                    if (nType == ELogType.logtErr)
                    {
                        if ((m_fErr == null) && !String.IsNullOrEmpty(m_sErrFilename))
                            m_fErr = new StreamWriter(File.Open(m_sErrFilename, FileMode.Append, FileAccess.Write, FileShare.Read),Encoding.UTF8);
                        if (m_fErr != null)
                        {
                            m_fErr.WriteLine(sLogEntry);
                            m_fErr.Flush();
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
        }


        public void
        Dispose()
        {
            if (m_fLog != null)
            {
                m_fLog.Dispose();
                m_fLog = null;
            }

            if (m_fErr != null)
            {
                m_fErr.Dispose();
                m_fErr = null;
            }
        }

        private string AssemblyFileVersion
        {
            get
            {
                if (m_sAssemblyFileVersion == null)
                {
                    try
                    {
                        // Any failure leaves the field null, so the empty-string fallback below
                        // applies; either way the lookup runs once per instance.
                        m_sAssemblyFileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                    }
                    catch (Exception)
                    {
                    }

                    if (m_sAssemblyFileVersion == null)
                        m_sAssemblyFileVersion = "";
                }

                return m_sAssemblyFileVersion;
            }
        }


        private static System.Nullable<bool> m_bIsDebug = null;

        /// <summary>
        /// Evaluated on the first call and cached in a static field shared by all Logger instances.
        /// </summary>
        public static bool IsDebug()
        {
            if (!m_bIsDebug.HasValue)
            {
                try
                {
                    m_bIsDebug = false;
                }
                catch (DivideByZeroException)
                {
                    m_bIsDebug = true;
                }
            }

            return m_bIsDebug.Value;
        }
    }

}
