using System.Net;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// Describes the connection to a Microsoft SQL Server Reporting Services (SSRS) server.
    /// </summary>
    public class SsrsHost
    {
        private AuthenticationType _authenticationType = AuthenticationType.Ntlm;
        /// <summary>
        /// Milliseconds; 600000 is ten minutes.
        /// </summary>
        private int _timeout = 600000;

        /// <summary>
        /// Creates SsrsHost instance.
        /// </summary>
        /// <param name="webServiceUrl">Microsoft SQL Server Reporting Services service url.</param>
        public SsrsHost(string webServiceUrl)
        {
            WebServiceUrl = webServiceUrl;
        }

        /// <summary>
        /// Gets the service url.
        /// </summary>
        public string WebServiceUrl { get; private set; }

        /// <summary>
        /// Gets or sets the authentication type.
        /// </summary>
        public AuthenticationType AuthenticationType
        {
            get
            {
                return _authenticationType;
            }
            set
            {
                _authenticationType = value;
            }
        }

        /// <summary>
        /// Gets or sets the credential.
        /// </summary>
        public NetworkCredential Credential { get; set; }

        /// <summary>
        /// Gets or sets the timeout in milliseconds.
        /// </summary>
        public int Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }
    }
}
