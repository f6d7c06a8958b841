// Stand-in for the Blazor controls' runtime licence check (C1.Blazor.Core.RuntimeLicenseManager, in no part), which
// C1TextBox and C1MaskedTextBox call in their constructors. The real one reads a licence key; no key reader is rebuilt
// here, so the check always refuses: without a key it says so, and a key it is handed stays unread.
namespace C1.Blazor.Core
{
    using System;

    public static class RuntimeLicenseManager
    {
        /// <summary>
        /// The application's licence key.
        /// </summary>
        public static string Key { get; set; }

        /// <summary>
        /// Throws <see cref="LicenseException"/>: no licence can be validated here.
        /// </summary>
        public static void Validate()
        {
            throw new LicenseException(string.IsNullOrEmpty(Key) ? "No license key is set." : "The license key cannot be validated.");
        }
    }

    public class LicenseException : Exception
    {
        public LicenseException(string message) : base(message)
        {
        }
    }
}
