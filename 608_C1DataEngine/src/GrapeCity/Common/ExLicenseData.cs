using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents the class that uses for general activate and validation product Component Product capabilities .
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal sealed class ExLicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        /// <summary>
        /// Wraps an activated license so that it reports itself as expired, while passing through
        /// its edition, serial and dates.
        /// </summary>
        private ILicenseData<T> licData = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="licenseData"></param>
        public ExLicenseData(ILicenseData<T> licenseData)
        {
            licData = licenseData;
        }

        /// <summary>
        /// Gets the object which identifies licensed product.
        /// </summary>
        public T Product
        {
            get { return licData.Product; }
        }

        /// <summary>
        /// Gets the value which indicates activation state.
        /// </summary>
        public ActivationState State
        {
            // This value is fixed whatever state the wrapped data holds.
            get { return ActivationState.ProductExpired; }
        }

        /// <summary>
        /// Gets the license text.
        /// </summary>
        public string LicenseText
        {
            get { return "Product License, Expired"; }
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
            get { return licData.Edition; }
        }

        /// <summary>
        /// Gets the information about license features.
        /// </summary>
        public string Features
        {
            get { return licData.Features; }
        }

        /// <summary>
        /// Gets licensed domains.
        /// </summary>
        public string Domains
        {
            get { return licData.Domains; }
        }

        /// <summary>
        /// Gets serial key.
        /// </summary>
        public string SerialKey
        {
            get { return licData.SerialKey; }
        }

        /// <summary>
        /// Gets machine name.
        /// </summary>
        public string MachineName
        {
            get { return licData.MachineName; }
        }

        /// <summary>
        /// Gets whether the license is runtime or not.
        /// </summary>
        public bool IsRuntime
        {
            get { return licData.IsRuntime; }
        }

        /// <summary>
        /// Gets whether the product pops up the evaluation dialog or not.
        /// </summary>
        public bool ShouldNag
        {
            get { return licData.ShouldNag; }
            // Setting this writes through to the wrapped data, so the nag flag stays shared with
            // it.
            set { licData.ShouldNag = value; }
        }

        /// <summary>
        /// Gets whether the license is valid or not.
        /// </summary>
        public bool IsValid
        {
            // This is always false, so a wrapped license never counts as valid.
            get { return false; }
        }

        /// <summary>
        /// Get the date when the product was built.
        /// </summary>
        public DateTime BaseDate
        {
            get { return licData.BaseDate; }
        }

        /// <summary>
        /// Gets the number of days left to activate the product.
        /// </summary>
        public int GetLeftDays()
        {
            return licData.GetLeftDays();
        }

        /// <summary>
        /// Verifies that the license information.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="licenseText"></param>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            // The wrapped data is still verified first; its outputs are then overwritten with the
            // fixed expired state and text.
            licData.VerifyLicense(out state, out licenseText);
            state = State;
            licenseText = LicenseText;
        }
    }
}
