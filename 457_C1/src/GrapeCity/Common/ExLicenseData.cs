/*
 * Wraps another license record and reports it as expired. State, license text, trial flag and
 * validity are fixed values. Product, edition, features, domains, serial key, machine name,
 * runtime flag, nag flag, base date and days left are all forwarded to the wrapped record.
 */
namespace GrapeCity.Common
{
    using System;
    using System.ComponentModel;

    internal sealed class ExLicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        /// <summary>
        /// Every forwarded member reads this record, which is set once in the constructor.
        /// </summary>
        ILicenseData<T> licData;

        public ExLicenseData(ILicenseData<T> licenseData)
        {
            licData = licenseData;
        }

        public T Product
        {
            get
            {
                return licData.Product;
            }
        }

        public ActivationState State
        {
            get
            {
                return ActivationState.ProductExpired;
            }
        }

        public string LicenseText
        {
            get
            {
                return "Product License, Expired";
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
            get { return licData.Edition; }
        }

        public string Features
        {
            get { return licData.Features; }
        }

        public string Domains
        {
            get { return licData.Domains; }
        }

        public string SerialKey
        {
            get { return licData.SerialKey; }
        }

        public string MachineName
        {
            get { return licData.MachineName; }
        }

        public bool IsRuntime
        {
            get { return licData.IsRuntime; }
        }

        public bool ShouldNag
        {
            get
            {
                return licData.ShouldNag;
            }
            set
            {
                // Writes through, so the nag flag also changes on the wrapped record.
                licData.ShouldNag = value;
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
            get { return licData.BaseDate; }
        }

        /// <summary>
        /// Days left come from the wrapped record, even though State reports expired.
        /// </summary>
        public int GetLeftDays()
        {
            return licData.GetLeftDays();
        }

        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            // The wrapped verification runs first, so its own checks still happen. Both outputs
            // are then overwritten with the expired state and text.
            licData.VerifyLicense(out state, out licenseText);
            state = State;
            licenseText = LicenseText;
        }
    }
}
