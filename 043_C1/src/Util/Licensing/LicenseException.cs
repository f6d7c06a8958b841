using System;

namespace C1.Util.Licensing
{
    /// <summary>
    /// The exception thrown when license validation fails.
    /// </summary>
    public class LicenseException : Exception
    {
        /// <summary>
        /// Creates a license exception with the specified message.
        /// </summary>
        public LicenseException(string message = null):base(message)
        {
        }
    }
}
