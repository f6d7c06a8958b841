/*
 * License record for the case where no license exists. It keeps only the product and answers every
 * other query with a fixed value: NoLicense state, null license strings, zero days left and
 * DateTime.MinValue as base date. The one exception is IsRuntime.
 */
namespace GrapeCity.Common
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    internal sealed class ExNoLicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        T product;
        public ExNoLicenseData(T prod)
        {
            product = prod;
        }

        public T Product
        {
            get
            {
                return product;
            }
        }

        public ActivationState State
        {
            get
            {
                return ActivationState.NoLicense;
            }
        }

        public string LicenseText
        {
            get
            {
                return "No License";
            }
        }

        public bool Trial
        {
            get
            {
                return false;
            }
        }

        public string Edition
        {
            // Edition, features, domains, serial key and machine name are all null here, so
            // callers must handle null.
            get { return null; }
        }

        public string Features
        {
            get { return null; }
        }

        public string Domains
        {
            get { return null; }
        }

        public string SerialKey
        {
            get { return null; }
        }

        public string MachineName
        {
            get { return null; }
        }

        public bool IsRuntime
        {
            // The only member that is not fixed here: it asks the usage-mode detector, which
            // caches its answer after the first query.
            get { return C1LicenseUsageMode.IsRunTime; }
        }

        public bool ShouldNag
        {
            get
            {
                return true;
            }
            // Assignments are ignored, so ShouldNag stays true.
            set
            {
            }
        }

        public bool IsValid
        {
            get
            {
                return false;
            }
        }

        public DateTime BaseDate
        {
            get { return DateTime.MinValue; }
        }

        public int GetLeftDays()
        {
            return 0;
        }

        /// <summary>
        /// Returns the same values as State and LicenseText, with no further checks.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            state = State;
            licenseText = LicenseText;
        }
    }
}
