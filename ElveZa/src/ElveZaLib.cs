using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using Microsoft.Exchange.WebServices.Data;
using Microsoft.Exchange.WebServices.Autodiscover;

namespace ElveZa
{
    // this gets exposed to either vb.net  or vbscript
    [ComVisible(true)]
    [ProgId("ElveZaLib.ElveZaLib")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ElveZaLib : IElveZaLib
    {
        private string m_sUsername;
        private string m_sPassword;
        private string m_sResultUrl;
        private bool m_bCancelling;
        private string m_sLastError;

        // STAThread that calls Application.DoEvents until the AutoDiscover worker thread completes
        bool IElveZaLib.AutoDiscover(
            string sEmailAddress,
            string sUsername,
            string sPassword)
        {
            m_sUsername = sUsername;
            m_sPassword = sPassword;
            m_sResultUrl = null;
            m_bCancelling = false;
            m_sLastError = null;

            return AutoDiscoverWithDoEvents(sEmailAddress);
        }

        // cancel DoEvents wait thread, and abort the AutoDiscover thread
        void IElveZaLib.Cancel()
        {
            m_bCancelling = true;
        }

        string IElveZaLib.ResultUrl
        {
            get { return (m_sResultUrl); }
        }

        string IElveZaLib.LastError
        {
            get { return (m_sLastError); }
        }

        // STAThread that calls Application.DoEvents until the AutoDiscover worker thread completes
        private bool AutoDiscoverWithDoEvents(string sEmailAddress)
        {
            Thread thread = new Thread(AutoDiscoverWithDoEvents_ThreadProc);
            bool bAbort = false;

            m_sResultUrl = null;
            thread.Start(sEmailAddress);
            while (!thread.Join(1))
            {
                System.Windows.Forms.Application.DoEvents();

                if (!bAbort && m_bCancelling)
                {
                    thread.Abort();
                    bAbort = true;
                }
            }

            return (!string.IsNullOrEmpty(m_sResultUrl));
        }

        // worker thread that calls AutoDiscover
        private void AutoDiscoverWithDoEvents_ThreadProc(object p)
        {
            try
            {
                // do the AutoDiscover
                AutoDiscover((string)p);
            }
            catch (Exception)
            {
            }
        }

        // does the AutoDiscover and sets the m_sResultUrl
        private bool AutoDiscover(string sEmailAddress)
        {
            ExchangeService service = null;

            m_sResultUrl = null;
            m_sLastError = null;
            try
            {
                service = new ExchangeService();

                service.Credentials = new WebCredentials(m_sUsername, m_sPassword);
                service.UseDefaultCredentials = false;

                service.Url = null;

                service.AutodiscoverUrl(sEmailAddress, redirectionUrl => AutoDiscover_Callback(redirectionUrl, sEmailAddress));

                m_sResultUrl = service.Url.ToString();

            }
            catch (ThreadAbortException)
            {
                // Hey, don't print-out the stack on this one. That is the exception our thread Abort listens for,
                // and we don't need to see it pollute our output window.
            }
            catch (Exception e)
            {
                m_sLastError = e.ToString();
            }

            service = null;

            return (!string.IsNullOrEmpty(m_sResultUrl));
        }


        // returns false only if the redirection should not be followed.
        private static bool AutoDiscover_Callback(string redirectionUrl, string sEmailAddress)
        {
            Uri uri = new Uri(redirectionUrl);
            string sDomain = sEmailAddress.Substring(sEmailAddress.LastIndexOf('@') + 1).ToLowerInvariant();
            // The default for the validation callback is to reject the URL.
            bool result = false;

            if (uri.Scheme == "https" && (uri.Host == sDomain || uri.Host.EndsWith("." + sDomain)))
            {
                result = true;
            }

            return result;
        }
    }
}
