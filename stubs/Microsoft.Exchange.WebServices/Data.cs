// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices), which the package registry
// does not serve. It holds only the members ElveZa calls; AutodiscoverUrl runs a real POX
// autodiscover (Autodiscover.cs).
using System;
using System.Net;
using Microsoft.Exchange.WebServices.Autodiscover;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Decides whether a redirection to redirectionUrl may be followed.
    /// </summary>
    public delegate bool AutodiscoverRedirectionUrlValidationCallback(string redirectionUrl);

    public sealed class WebCredentials
    {
        private readonly NetworkCredential m_credential;

        public WebCredentials(string username, string password)
        {
            m_credential = new NetworkCredential(username, password);
        }

        internal ICredentials NetworkCredentials
        {
            get { return m_credential; }
        }
    }

    public class ExchangeService
    {
        public WebCredentials Credentials { get; set; }

        public bool UseDefaultCredentials { get; set; }

        /// <summary>
        /// The EWS URL; AutodiscoverUrl sets it.
        /// </summary>
        public Uri Url { get; set; }

        /// <summary>
        /// Finds the EWS URL of emailAddress and sets Url, or throws with the reason. A redirection
        /// is followed only when validateRedirectionUrlCallback approves it.
        /// </summary>
        public void AutodiscoverUrl(string emailAddress, AutodiscoverRedirectionUrlValidationCallback validateRedirectionUrlCallback)
        {
            ICredentials credentials = UseDefaultCredentials ? CredentialCache.DefaultCredentials
                : Credentials == null ? null : Credentials.NetworkCredentials;
            Url = new AutodiscoverClient(credentials,
                url => validateRedirectionUrlCallback != null && validateRedirectionUrlCallback(url)).GetEwsUrl(emailAddress);
        }
    }
}
