/*
 * Exception raised when a license check fails; the message may be null.
 */
using System;

namespace C1.Util.Licensing
{
    public class LicenseException : Exception
    {
        public LicenseException(string message = null)
            : base(message)
        {
        }
    }
}
