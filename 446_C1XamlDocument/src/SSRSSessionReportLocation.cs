using C1.Xaml.Ssrs;
using System;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents the location of a report in an existing SSRS session.
    /// </summary>
    public class SSRSSessionReportLocation : SSRSReportLocationBase
    {
        private string _sessionID;

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRSSessionReportLocation"/> class.
        /// </summary>
        /// <param name="reportServer">The report server.</param>
        /// <param name="sessionID">The SSRS session identifier.</param>
        public SSRSSessionReportLocation(string reportServer, string sessionID)
            : base(reportServer)
        {
            _sessionID = sessionID;
        }

        internal override ReportAddressBase GetReportAddress()
        {
            // The address carries only the session; the server stays with the base location.
            return new SessionReportAddress(_sessionID);
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // A null field adds nothing, and because XOR does not depend on order, swapping the
            // session and server strings gives the same hash.
            int hashcode = 0;
            if (_sessionID != null)
            {
                hashcode ^= StringComparer.CurrentCultureIgnoreCase.GetHashCode(_sessionID);
            }
            if (ReportServer != null)
            {
                hashcode ^= StringComparer.CurrentCultureIgnoreCase.GetHashCode(ReportServer);
            }
            return hashcode;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with this object.</param>
        /// <returns>true if the specified object is equal to the current object</returns>
        public override bool Equals(object obj)
        {
            // A null argument or any object that is not an SSRSSessionReportLocation, or a
            // subclass of it, is never equal.
            SSRSSessionReportLocation other = obj as SSRSSessionReportLocation;
            if (other == null)
            {
                return false;
            }

            // Both fields compare under the current culture ignoring case, so "ABC" and "abc"
            // match; two null values also compare equal, while null never matches a non-null
            // value.
            if (String.Compare(_sessionID, other._sessionID, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return String.Compare(ReportServer, other.ReportServer, StringComparison.CurrentCultureIgnoreCase) == 0;
            }

            return false;
        }

        /// <summary>
        /// Gets the SSRS session identifier.
        /// </summary>
        public string SessionID
        {
            get { return _sessionID; }
        }
    }
}
