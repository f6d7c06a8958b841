using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents the class that uses when no License
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal sealed class ExNoLicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        /// <summary>
        /// Record used when no license is found; it keeps only the product, and every other value
        /// is fixed.
        /// </summary>
        private T product = null;
        private bool isRuntime = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="prod"></param>
        /// <param name="runtime"></param>
        public ExNoLicenseData(T prod, bool runtime = false)
        {
            product = prod;
            // The runtime flag is stored, but IsRuntime below always returns false.
            isRuntime = runtime;
        }

        /// <summary>
        /// Gets the object which identifies licensed product.
        /// </summary>
        public T Product
        {
            get { return product; }
        }

        /// <summary>
        /// Gets the value which indicates activation state.
        /// </summary>
        public ActivationState State
        {
            get { return ActivationState.NoLicense; }
        }

        /// <summary>
        /// Gets the license text.
        /// </summary>
        public string LicenseText
        {
            get { return "No License"; }
        }

        /// <summary>
        /// Gets trial state.
        /// </summary>
        public bool Trial
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the information about license edition.
        /// </summary>
        public string Edition
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the information about license features.
        /// </summary>
        public string Features
        {
            get { return null; }
        }

        /// <summary>
        /// Gets licensed domains.
        /// </summary>
        public string Domains
        {
            get { return null; }
        }

        /// <summary>
        /// Gets serial key.
        /// </summary>
        public string SerialKey
        {
            get { return null; }
        }

        /// <summary>
        /// Gets machine name.
        /// </summary>
        public string MachineName
        {
            get { return null; }
        }

        /// <summary>
        /// Gets whether the license is runtime or not.
        /// </summary>
        public bool IsRuntime
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the product pops up the evaluation dialog or not.
        /// </summary>
        public bool ShouldNag
        {
            get { return true; }
            // Writes are ignored, so ShouldNag stays true.
            set { }
        }

        /// <summary>
        /// Gets whether the license is valid or not.
        /// </summary>
        public bool IsValid
        {
            get { return false; }
        }

        /// <summary>
        /// Get the date when the product was built.
        /// </summary>
        public DateTime BaseDate
        {
            // MinValue stands for no build date, because there is no license to read one from.
            get { return DateTime.MinValue; }
        }

        /// <summary>
        /// Gets the number of days left to activate the product.
        /// </summary>
        public int GetLeftDays()
        {
            return 0;
        }

        /// <summary>
        /// Verifies that the license information.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="licenseText"></param>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            state = State;
            licenseText = LicenseText;
        }
    }
}
