// Part of the EWS Managed API stand-in (see Data.cs): a plain old XML (POX) autodiscover client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Exchange.WebServices.Autodiscover
{
    public class AutodiscoverException : Exception
    {
        public AutodiscoverException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Posts the autodiscover request for an address to https://domain/autodiscover/autodiscover.xml,
    /// then to https://autodiscover.domain/autodiscover/autodiscover.xml, and reads the EWS URL from
    /// the first settings answer. Redirections (HTTP 3xx or Action redirectUrl) are followed only when
    /// approveRedirect allows them.
    /// </summary>
    public class AutodiscoverClient
    {
        private const int MaxRedirections = 10;
        private const string RequestNamespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/requestschema/2006";
        private const string ResponseSchema = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";

        private readonly ICredentials m_credentials;
        private readonly Func<string, bool> m_approveRedirect;

        public AutodiscoverClient(ICredentials credentials, Func<string, bool> approveRedirect)
        {
            m_credentials = credentials;
            m_approveRedirect = approveRedirect;
        }

        public Uri GetEwsUrl(string emailAddress)
        {
            int at = emailAddress.IndexOf('@');
            if (at < 0)
                throw new AutodiscoverException("'" + emailAddress + "' is not an e-mail address");
            string domain = emailAddress.Substring(at + 1);

            List<string> reasons = new List<string>();
            // Only these two HTTPS addresses are tried in this stub. The EWS Managed API's
            // AutodiscoverUrl also falls back to other routes, such as an HTTP redirect check on
            // autodiscover.domain and a DNS SRV lookup.
            foreach (string url in new[] { "https://" + domain, "https://autodiscover." + domain })
            {
                try
                {
                    return Ask(url + "/autodiscover/autodiscover.xml", emailAddress);
                }
                catch (Exception e) when (e is WebException || e is AutodiscoverException || e is XmlException)
                {
                    reasons.Add(url + ": " + e.Message);
                }
            }
            throw new AutodiscoverException("Autodiscover found no EWS URL for " + emailAddress + ": " + String.Join("; ", reasons));
        }

        private Uri Ask(string url, string emailAddress)
        {
            byte[] body = Encoding.UTF8.GetBytes(
                new XElement(XName.Get("Autodiscover", RequestNamespace),
                    new XElement(XName.Get("Request", RequestNamespace),
                        new XElement(XName.Get("EMailAddress", RequestNamespace), emailAddress),
                        new XElement(XName.Get("AcceptableResponseSchema", RequestNamespace), ResponseSchema))).ToString());

            for (int n = 0; n <= MaxRedirections; n++)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
                request.AllowAutoRedirect = false;
                request.Credentials = m_credentials;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);

                string redirection;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    int status = (int)response.StatusCode;
                    if (status >= 300 && status < 400)
                        redirection = response.Headers[HttpResponseHeader.Location];
                    else
                    {
                        XDocument answer = XDocument.Load(response.GetResponseStream());
                        XElement error = Find(answer, "Error");
                        if (error != null)
                            throw new AutodiscoverException("error " + Value(error, "ErrorCode") + ": " + Value(error, "Message"));
                        if (Value(answer.Root, "Action") == "redirectUrl")
                            redirection = Value(answer.Root, "RedirectUrl");
                        else
                        {
                            string ewsUrl = Value(answer.Root, "EwsUrl");
                            if (String.IsNullOrEmpty(ewsUrl))
                                throw new AutodiscoverException("the answer holds no EWS URL");
                            return new Uri(ewsUrl);
                        }
                    }
                }

                if (String.IsNullOrEmpty(redirection))
                    throw new AutodiscoverException("a redirection without a URL");
                redirection = new Uri(new Uri(url), redirection).ToString();
                if (!m_approveRedirect(redirection))
                    throw new AutodiscoverException("the redirection to " + redirection + " was refused by the validation callback");
                url = redirection;
            }
            throw new AutodiscoverException("more than " + MaxRedirections + " redirections");
        }

        private static XElement Find(XContainer container, string localName)
        {
            return container.Descendants().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private static string Value(XContainer container, string localName)
        {
            XElement element = Find(container, localName);
            return element == null ? null : element.Value.Trim();
        }
    }
}
