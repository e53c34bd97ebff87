/*
 * Stores the helper's settings as registry values under
 * HKEY_CURRENT_USER\Software\<company>\<product>, with per-session values in a subkey named by
 * SessionID. Typed properties sit on two kinds of accessors: RegRead/RegWrite helpers that fall
 * back to the default on any failure, and DWordOpt helpers that read any value kind as its string
 * form. Several session options read as false until activated() reports success, while their
 * setters write regardless. SessionID must be set before any session-scoped property is used,
 * because it forms the last segment of that key path.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using SendLaterHelper.Resources;


namespace SendLaterHelper
{
    public static class Options
    {
        /// <summary>
        /// Becomes the last key segment in getRegPathSession(), so session properties follow
        /// whatever value it holds.
        /// </summary>
        public static string SessionID { get; set; }
        public static String CompanyShortName { get { return VB6Res._602; } }
        public static String ProductShortName { get { return VB6Res._603; } }

        public static string LangID
        {
            get
            {
                // A missing key or value yields "" here and then "EN" from the second read; only a
                // value stored as an empty string makes both reads return "".
                string lang = RegReadString("LANG", "");
                if (String.IsNullOrEmpty(lang))
                    return RegReadString("LANG", "EN");
                else
                    return lang; 
            }
            set { RegWriteString("LANG", value); }
        }

        public static string LangFilename
        {
            get { return RegReadString("LANG_", ""); }
            set { RegWriteString("LANG_", value); }
        }

        public static string TestOpt
        {
            get { return ReadDWordOpt("TestOpt", "defaultTest"); }
            set { WriteDWordOpt("TestOpt", value, null, true, RegistryValueKind.String); }
        }

        public static bool WizzardCompleted
        {
            get { return ReadDWordOpt("WizzardCompleted", "0") == "1"; }
            set { WriteDWordOpt("WizzardCompleted", value ? "1" : "0", null, true, RegistryValueKind.String); }
        }

        public static bool ShowExitWarning
        {
            get { return ReadDWordOpt("ShowExitWarning", "1") == "1"; }
            set { WriteDWordOpt("ShowExitWarning", value ? "1" : "0", null, true, RegistryValueKind.String); }
        }

        public static int WizzardLastStep
        {
            get {
                int step = 1;
                // TryParse writes 0 into step when the stored text is not a number, so the initial
                // 1 only matters for a missing value, which parses the "1" default.
                int.TryParse(ReadDWordOpt("WizzardLastStep", "1"), out step);
                return step; 
            }
            set { WriteDWordOpt("WizzardLastStep", value.ToString(), null, true, RegistryValueKind.String); }
        }

        public static bool NoShowWelcome
        {
            get { return ReadDWordOpt("NoShowWelcome", "0") == "1"; }
            set { WriteDWordOpt("NoShowWelcome", value ? "1" : "0", null, true, RegistryValueKind.String); }
        }

        public static bool ExtraRecipients
        {
            get { return ReadDWordOpt("ExtraRecipients", "0", getRegPathSession()) == "1"; }
            set { WriteDWordOpt("ExtraRecipients", value ? "1" : "0", getRegPathSession(), true, RegistryValueKind.String); }
        }

        public static bool HelperFirstRun
        {
            get { return ReadDWordOpt("HelperFirstRun", "1") == "1"; }
            set { WriteDWordOpt("HelperFirstRun", value ? "1" : "0"); }
        }

        public static bool SendSubmitedMails
        {
            // Gated by activated(): without it the getter returns false whatever is stored; the
            // value is written as a DWORD and compared through its string form.
            get { return activated() && ReadDWordOpt("SendSubmitedMails", "0", getRegPathSession()) == "1"; }
            set { WriteDWordOpt("SendSubmitedMails", value ? "1" : "0", getRegPathSession(), true, RegistryValueKind.DWord); }
        }

        public static bool InboxStatusEmail
        {
            get { return activated() && ReadDWordOpt("InboxStatusEmail", "0", getRegPathSession()) == "1"; }
            set { WriteDWordOpt("InboxStatusEmail", value ? "1" : "0", getRegPathSession(), true, RegistryValueKind.DWord); }
        }

        public static bool DirectSend
        {
            // Stored inverted under SendByOutlook: DirectSend is true only when that value is "0",
            // and the default "1" means sending through Outlook.
            get { return activated() && ReadDWordOpt("SendByOutlook", "1", getRegPathSession()) == "0"; }
            set { WriteDWordOpt("SendByOutlook", !value ? "1" : "0", getRegPathSession(), true, RegistryValueKind.DWord); }
        }

        public static bool IgnoreWizardReminder
        {
            get { return ReadDWordOpt("IgnoreWizardReminder", "0") == "1"; }
            set { WriteDWordOpt("IgnoreWizardReminder", value ? "1" : "0", null, true, RegistryValueKind.String); }
        }

        public static TimeSpan DefaultStartTime {
            get
            {
                // Stored as minutes after midnight; the default 540 gives 540 / 60 = 9 hours and
                // 540 % 60 = 0 minutes, i.e. 09:00.
                int nMinutes = RegReadDWORD("DefaultStartTime", 540, getRegPathSession());
                return new TimeSpan(nMinutes / 60, nMinutes % 60, 0);
            }
            set
            {
                // Only hours and minutes are kept, so days and seconds are dropped; 9:30 is
                // written as 570.
                RegWriteDWORD("DefaultStartTime", value.Hours * 60 + value.Minutes, getRegPathSession());
            }
        }

        public static int DefaultAccountID
        {
            get { return RegReadDWORD("SmtpAccounts.DefaultAccountID", -1, getRegPathSession()); }
        }

        public static bool RememberOutlookPassword
        {
            get
            {
                // The account subkey is DefaultAccountID, so with no default account the path ends
                // in "\-1".
                return ReadDWordOpt("RememberPassword", "0", getRegPathSession() + "\\" + DefaultAccountID.ToString()) == "1";
            }
        }

        public static bool RememberOutlookPasswordSaved
        {
            get
            {
                // True when any non-empty value named adata exists; its content is not examined.
                return !String.IsNullOrEmpty(ReadDWordOpt("adata", "", getRegPathSession() + "\\" + DefaultAccountID.ToString()));
            }
        }

        public static string Time2Str(TimeSpan ts)
        {
            return Time2Str(ts.Hours * 60 + ts.Minutes);
        }

        public static string Time2Str(int nMinutes)
        {
            // Adds the minutes to DateTime's default date only so they can be formatted as a time
            // of day with WinAPI.ShortTimeFormat; 570 becomes 9:30 in that pattern.
            DateTime t1 = default(DateTime) + new TimeSpan(nMinutes / 60, nMinutes % 60, 0);
            return t1.ToString(WinAPI.ShortTimeFormat);
        }

        private static object RegReadValue(string sKey, object oDefValue, string sPath = null, bool bCU = true)
        {
            // A null sPath selects the product root key and bCU false switches to
            // HKEY_LOCAL_MACHINE; Registry.GetValue returns null when the key is missing and
            // oDefValue when only the value is missing.
            return Registry.GetValue((bCU ? "HKEY_CURRENT_USER\\" : "HKEY_LOCAL_MACHINE\\") + (sPath ?? getRegPath()),
                sKey, oDefValue);
        }

        private static void RegWriteValue(string sKey, object oValue, RegistryValueKind nValueKind, string sPath = null, bool bCU = true)
        {
            Registry.SetValue((bCU ? "HKEY_CURRENT_USER\\" : "HKEY_LOCAL_MACHINE\\") + (sPath ?? getRegPath()),
                sKey, oValue, nValueKind);
        }

        public static int RegReadDWORD(string sKey, int nDefault, string sPath = null, bool bCU = true)
        {
            int nRes = nDefault;
            try
            {
                object o = RegReadValue(sKey, nDefault, sPath, bCU);
                if (o != null)
                {
                    // A value of another kind, such as a string, makes this cast throw, and the
                    // catch below then returns nDefault.
                    nRes = (int)o;
                }
            }
            catch { }
            return nRes;
        }

        public static void RegWriteDWORD(string sKey, int nValue, string sPath = null, bool bCU = true)
        {
            RegWriteValue(sKey, nValue, RegistryValueKind.DWord, sPath, bCU);
        }

        public static string RegReadString(string sKey, string sDefault, string sPath = null, bool bCU = true)
        {
            string sRes = sDefault;
            try
            {
                object o = RegReadValue(sKey, sDefault, sPath, bCU);
                if (o != null)
                {
                    // The same rule holds for strings: a DWORD stored under this name fails the
                    // cast and yields sDefault.
                    sRes = (string)o;
                }
            }
            catch { }
            return sRes;
        }

        public static void RegWriteString(string sKey, string sValue, string sPath = null, bool bCU = true)
        {
            RegWriteValue(sKey, sValue, RegistryValueKind.String, sPath, bCU);
        }

        public static string ReadDWordOpt(string key, string defaultVal, string path = null, bool HK_CU = true)
        {
            path = path ?? getRegPath();
            var HK = HK_CU ? @"HKEY_CURRENT_USER\" : @"HKEY_LOCAL_MACHINE\";
            // Unlike RegReadString, any stored kind is accepted: a DWORD 1 becomes "1" through
            // ToString, so the string comparisons in the properties work for both kinds.
            Object o = Registry.GetValue(HK + path, key, defaultVal) ?? defaultVal;
            return o.ToString();
        }

        public static void WriteDWordOpt(string key, string val, string path = null, bool HK_CU = true, RegistryValueKind kind = RegistryValueKind.String)
        {
            path = path ?? getRegPath();
            var HK = HK_CU ? @"HKEY_CURRENT_USER\" : @"HKEY_LOCAL_MACHINE\";
            Registry.SetValue(HK + path, key, val, kind);
        }

        public static void Save(string setting, string value)
        {
            // Matches the setting name case-insensitively against public static properties and
            // assigns the first writable match; an unknown name does nothing. The value is passed
            // as a string, so only string-typed properties such as LangID or TestOpt accept it,
            // and SetValue throws for bool or int properties.
            var optProps = typeof(Options).GetProperties();
            foreach (var prop in optProps)
                if (prop.Name.ToLower() == setting.ToLower() && prop.CanWrite)
                {
                    prop.SetValue(null, value, null);
                    break;
                }
        }

        private static string getRegPath()
        {
            // Both segments come from resource strings, so every key path follows those resources.
            return String.Format(@"Software\{0}\{1}", CompanyShortName, ProductShortName);
        }

        internal static string getRegPathSession()
        {
            return getRegPath() + "\\" + SessionID;
        }
        
        internal static bool activated()
        {
            // Reads through Forms.FormMain.Instance on every call, so that instance must exist
            // before gated properties are read; only a result of 0 counts as activated.
            return Forms.FormMain.Instance.Lib4TeamGetRest() == 0;
        }
    }
}
