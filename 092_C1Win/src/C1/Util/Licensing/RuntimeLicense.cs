/*
 * Holds one component type's licensing outcome: its LicenseState, the parsed LicenseDetails when a
 * key was valid, and the evaluation bookkeeping the provider consults. CalculateDaysUsed derives
 * the days of use from usage records kept through UsageState or from a first-use date stored under
 * the current user's registry, and caches the result in daysUsed. DaysLeft subtracts that from
 * TrialDays. SaveLicenseKey writes an evaluation key into the current LicenseContext, and
 * RuntimeLicenseProvider reads its time stamp back.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace C1.Util.Licensing
{
    // a licenseobject containing properties which determine what license actions to take

    /// <summary>
    /// Stores information and methods for c1 component licensing
    /// </summary>
    internal class RuntimeLicense
        : License
    {
        // number of days of the evaluation period
        internal const int TrialDays = 30;

        // the state of this license
        private LicenseState legalStatus;
        /// <summary>
        /// Null unless the license was built from parsed key details; LicenseKey then returns null.
        /// </summary>
        private LicenseDetails compLicense;

        // type of the component we're licensing
        private Type licensedType;

        private bool showAbout;
        private bool allowAnyway;

        /// <summary>
        /// Int32.MaxValue means not yet computed. RuntimeLicenseProvider may set it directly before
        /// the first DaysLeft call, and CalculateDaysUsed then returns that value.
        /// </summary>
        internal int daysUsed = Int32.MaxValue;

        /// <summary>
        /// Three states: -1 not yet decided, 0 trial not expired, 1 trial expired. Only -1 and 1
        /// let CalculateDaysUsed return the cached value or search the stored records; 0 goes
        /// straight to the registry date.
        /// </summary>
        private int allowExtend = -1;

        internal bool IsTrialExpired()
        {
            return allowExtend > 0;
        }

        internal void SetTrialExpired(bool value)
        {
            allowExtend = value ? 1 : 0;
        }

        #region License
        public override void Dispose()
        {
        }

        // public accessor to the LicenseKey
        public override string LicenseKey
        {
            get
            {
                if (LicenseInfo() == null)
                {
                    return null;
                }
                return LicenseInfo().GetKey();
            }
        }

        #endregion License

        // create a new RuntimeLicense
        internal RuntimeLicense(Type licType, LicenseState legalStatus, LicenseDetails compLicense)
        {
            SetLicensedType(licType);
            SetState(legalStatus);
            SetLicenseInfo(compLicense);
        }

        internal RuntimeLicense(Type licType, LicenseState legalStatus): this(licType, legalStatus, (LicenseDetails)null)
        {
        }

        #region Private variables and accessors

        internal LicenseState State()
        {
            return legalStatus;
        }

        internal void SetState(LicenseState value)
        {
            legalStatus = value;
        }

        internal LicenseDetails LicenseInfo()
        {
            return compLicense;
        }

        internal void SetLicenseInfo(LicenseDetails value)
        {
            compLicense = value;
        }

        internal Type LicensedType()
        {
            return licensedType;
        }

        internal void SetLicensedType(Type value)
        {
            licensedType = value;
        }

        internal int CalculateDaysUsed() {
            // An Unknown state yields -1, so DaysLeft reports TrialDays + 1, that is 31.
            if (State() == LicenseState.Unknown) {
                return -1;
            }
            bool trialExpired = IsTrialExpired();
            DateTime date = DateTime.Today;
            DateTime result = DateTime.MinValue;
            if (trialExpired || allowExtend < 0) {
                // A value already set, for example by the provider from a build date, is returned
                // without touching any store.
                if (daysUsed != Int32.MaxValue) {
                    return daysUsed;
                }
                // Cleared before the search so the outcome reflects only the records found below.
                SetTrialExpired(false);
                result = DateTime.MinValue;
                bool oldFound = false;
                string oldKey = null;
                C1ProductInfoAttribute[] info = C1ProductInfoAttribute.GetProductInfoAttributes(LicensedType());
                if (info != null && info.Length > 0) {
                    DateTime latest = DateTime.MinValue;
                    string latestKey = null;
                    // go through old keys
                    foreach (C1ProductInfoAttribute key in info) {
                        // Non-primary product entries are searched first. The one with the latest
                        // loaded first-use date supplies both the start date and the key whose
                        // today record sets the end date.
                        if (!key.Primary) {
                            string k = key.ProductGUID.ToUpper();
                            DateTime firstUsed;
                            if (UsageState.Load(k, out firstUsed)) {
                                if (firstUsed > latest) {
                                    latest = firstUsed;
                                    latestKey = k;
                                }
                            }
                            else if (!oldFound && UsageState.Load("today" + k, out firstUsed))
                                oldFound = true;
                        }
                    }
                    if (latestKey != null) {
                        oldKey = latestKey;
                        result = latest;
                        SetTrialExpired(true);
                    }
                    else {
                        // With no non-primary record, the primary product's own record, if it
                        // loads, marks the trial expired and supplies the start date.
                        C1ProductInfoAttribute primary = C1ProductInfoAttribute.GetPrimary(info);
                        if (primary != null) {
                            latestKey = primary.ProductGUID.ToUpper();
                            SetTrialExpired(UsageState.Load(latestKey, out result));
                            if (IsTrialExpired())
                                oldKey = latestKey;
                            if (!IsTrialExpired() && !oldFound) {
                                DateTime todayUsed;
                                oldFound = UsageState.Load("today" + latestKey, out todayUsed);
                            }
                        }
                    }
                    // an old key marks the trial as used as well
                    if (!IsTrialExpired() & oldFound)
                        SetTrialExpired(true);
                }
                if (IsTrialExpired()) {
                    // DateTime.MaxValue is passed as the fallback for the key's today record, and
                    // is used outright when no key was found.
                    date = oldKey == null ? DateTime.MaxValue : UsageState.Load("today" + oldKey, DateTime.MaxValue);
                }
            }
            if (!IsTrialExpired()) {
                result = DateTime.Today;
                try {
                    // get keys stored under HKEY_CURRENT_USER
                    RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VelteNor\\UsageData");
                    if (registryKey != null) {
                        // generate a unique key according to the type
                        int key = LicensedType().ToString().GetHashCode();
                        // use it as the value name
                        string keystring = key.ToString();
                        // get the datestring.
                        object o = registryKey.GetValue(keystring);
                        // if there is no datestring registered start counting
                        // from now.
                        if (o == null) {
                            // The first call for a type stores today's date as decimal text of its
                            // binary form; result stays today, giving zero days used.
                            registryKey.SetValue(keystring, DateTime.Today.ToBinary().ToString());
                        }
                        // if there is a datestring count the days from that date
                        else if (o is string) {
                            // A stored date counts from then: a date stored ten days ago gives
                            // daysUsed 10 and DaysLeft 20. A value of any other registry type is
                            // ignored and counts as today.
                            result = DateTime.FromBinary(long.Parse((string)o));
                        }
                    }
                }
                catch { }

                date = DateTime.Today;
            }
            // The int cast truncates the day count toward zero.
            daysUsed = (int)date.Subtract(result).TotalDays;
            return daysUsed;
        }

        // saves an evaluation key stamped with the current time; an expired trial is stamped 60 days back
        internal void SaveLicenseKey(Type type) {
            DateTime setTo = DateTime.UtcNow;
            // DaysLeft may run CalculateDaysUsed and cache daysUsed. Stamping an expired trial 60
            // days back makes the saved key, once read back, report at least 60 days used, well
            // past TrialDays.
            if (DaysLeft() < 0)
                setTo = setTo.AddDays( - TrialDays*2);
            // ToString gives the class's full type name. The provider recognizes evaluation keys
            // by this prefix and parses the ticks that follow as the stamp.
            string skey = ToString() + setTo.Ticks.ToString();
            LicenseManager.CurrentContext.SetSavedLicenseKey(type, skey);
        }

        internal int DaysLeft()
        {
            return TrialDays - CalculateDaysUsed();
        }

        internal bool HasNagged()
        {
            return showAbout;
        }

        internal void SetHasNagged(bool value)
        {
            showAbout = value;
        }

        internal bool IsValid()
        {
            return legalStatus == LicenseState.Valid;
        }

        internal bool IsExpired()
        {
            return legalStatus == LicenseState.Expired;
        }

        internal bool UsesSavedKey()
        {
            return allowAnyway;
        }

        internal void SetUsesSavedKey(bool value)
        {
            allowAnyway = value;
        }

        #endregion Private variables and accessors
    }
}
