/*
 * Implements a runtime license that tracks a trial period of TrialPeriodDays days. RemainingDays
 * derives its value lazily from ComputeUsedDays, which counts the days from a start date to a
 * last-logged date. Dates come from LicenseDateStore lookups keyed by the product info attributes
 * on the licensed type. When the type has no such attributes, the start date comes from a per-user
 * registry value written on first use. SaveLicenseKey stores a key, built from this instance and a
 * UTC timestamp, into the current LicenseManager context.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
    internal class RuntimeLicense : License
    {
        internal const int TrialPeriodDays = 30;

        /// <summary>
        /// int.MaxValue marks "not yet computed". ComputeUsedDays returns this cached value only
        /// when Activated is true or activatedState is still unset.
        /// </summary>
        internal int CachedUsedDays = 2147483647;
        private LicenseStatus status;
        private LicenseKeyInfo keyProvider;
        private Type licensedType;
        /// <summary>
        /// Three states: -1 is unset, 0 is false and 1 is true. Activated exposes only whether the
        /// value is positive, so an unset state reads as false but still lets ComputeUsedDays take
        /// the attribute path.
        /// </summary>
        private int activatedState = -1;
        private bool keyVerified;
        /// <summary>
        /// int.MinValue is the not-yet-computed sentinel that RemainingDays checks.
        /// </summary>
        private int remainingDays = -2147483648;
        private bool evaluated;

        internal RuntimeLicense(Type A_0, LicenseStatus A_1, LicenseKeyInfo A_2)
        {
            LicensedType = A_0;
            LicenseStatus = A_1;
            KeyProvider = A_2;
        }

        internal RuntimeLicense(Type A_0, LicenseStatus A_1)
            : this(A_0, A_1, null)
        {
        }

        internal LicenseStatus LicenseStatus
        {
            get { return status; }
            set { status = value; }
        }

        internal LicenseKeyInfo KeyProvider
        {
            get { return keyProvider; }
            set { keyProvider = value; }
        }

        internal Type LicensedType
        {
            get { return licensedType; }
            set { licensedType = value; }
        }

        internal bool Activated
        {
            get { return activatedState > 0; }
            set { activatedState = value ? 1 : 0; }
        }

        internal int ComputeUsedDays
        {
            get
            {
                // A default status gives -1 used days, so RemainingDays would become 31.
                if (LicenseStatus == default(LicenseStatus))
                {
                    return -1;
                }
                DateTime lastLogged = DateTime.Today;
                DateTime time = DateTime.MinValue;
                if (Activated || activatedState < 0)
                {
                    if (CachedUsedDays != int.MaxValue)
                    {
                        return CachedUsedDays;
                    }
                    // Reset before the search, so Activated ends true only through the branches
                    // below.
                    Activated = false;
                    time = DateTime.MinValue;
                    bool installFlag = false;
                    string productGUIDstr = null;
                    var infos = C1ProductInfoAttribute.GetProductInfoAttributes(LicensedType);
                    if (infos != null && infos.Length > 0)
                    {
                        DateTime latestEvalTime = DateTime.MinValue;
                        string latestEvalGUID = null;
                        // Among non-primary attributes, keeps the GUID with the latest date for
                        // which cv returns true. The "today"-prefixed lookup only records
                        // installFlag.
                        foreach (C1ProductInfoAttribute attribute in infos)
                        {
                            if (!attribute.Primary)
                            {
                                string guid = attribute.ProductGUID.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                                DateTime guidTime;
                                if (LicenseDateStore.cv(guid, out guidTime))
                                {
                                    //find the lastet one
                                    if (guidTime > latestEvalTime)
                                    {
                                        latestEvalTime = guidTime;
                                        latestEvalGUID = guid;
                                    }
                                }
                                else if (!installFlag && LicenseDateStore.cv("today" + guid, out guidTime))
                                {
                                    installFlag = true;
                                }
                            }
                        }
                        if (latestEvalGUID != null)
                        {
                            //found the latest info
                            productGUIDstr = latestEvalGUID;
                            time = latestEvalTime;
                            Activated = true;
                        }
                        else
                        {
                            // When no non-primary GUID yielded a date, falls back to the primary
                            // attribute's GUID.
                            C1ProductInfoAttribute mainAttribute = C1ProductInfoAttribute.GetPrimary(infos);
                            if (mainAttribute != null)
                            {
                                latestEvalGUID = mainAttribute.ProductGUID.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                                Activated = LicenseDateStore.cv(latestEvalGUID, out time);
                                if (Activated)
                                {
                                    productGUIDstr = latestEvalGUID;
                                }

                                if (!Activated && !installFlag)
                                {
                                    DateTime temp;
                                    installFlag = LicenseDateStore.cv("today" + latestEvalGUID, out temp);
                                }
                            }
                        }
                        // Any non-empty attribute list leaves Activated true. The registry path
                        // below therefore runs only when the type has no product info attributes
                        // or activatedState was already 0.
                        Activated = true;
                    }
                    if (Activated)
                    {
                        // Without a chosen GUID, lastLogged becomes DateTime.MaxValue.
                        lastLogged = productGUIDstr == null ? DateTime.MaxValue : LicenseDateStore.cv("today" + productGUIDstr, DateTime.MaxValue);
                    }
                }
                if (!Activated)
                {
                    // Starts at today, so a first run, a non-string value or a registry exception
                    // gives 0 used days.
                    time = DateTime.Today;
                    try
                    {
                        RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VelteNor\\UsageData");
                        if (key != null)
                        {
                            // The value name is the invariant text of the type name's hash code.
                            // The stored value is DateTime.ToBinary written as invariant text, and
                            // it is read back with FromBinary.
                            int hash = LicensedType.ToString().GetHashCode();
                            string num = hash.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            object obj5 = key.GetValue(num);
                            if (obj5 == null)
                            {
                                key.SetValue(num, DateTime.Today.ToBinary().ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else if (obj5 is string)
                            {
                                string str = (string)obj5;
                                time = DateTime.FromBinary(long.Parse(str, System.Globalization.CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The registry path always measures up to today.
                    lastLogged = DateTime.Today;
                }
                // Counts whole days, truncated toward zero. For a start date 10 days ago this
                // gives 10, and RemainingDays then gives 30 - 10 = 20.
                CachedUsedDays = (int)lastLogged.Subtract(time).TotalDays;
                return CachedUsedDays;
            }
        }

        internal void SaveLicenseKey(Type A_0)
        {
            DateTime dateTimeNow = DateTime.UtcNow;
            // A negative RemainingDays, which includes any value passed through the setter as
            // zero, backdates the timestamp by 60 days.
            if (RemainingDays < 0)
            {
                dateTimeNow = dateTimeNow.AddDays(-60);
            }
            // The key text is ToString() of this instance followed directly by the tick count,
            // with no separator.
            string str = ToString() + dateTimeNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
            LicenseManager.CurrentContext.SetSavedLicenseKey(A_0, str);
        }

        internal int RemainingDays
        {
            get
            {
                if (remainingDays == -2147483648)
                {
                    // Computed once, and this path bypasses the setter, so LicenseStatus is not
                    // changed here even when the result is zero or negative.
                    remainingDays = TrialPeriodDays - ComputeUsedDays;
                }
                return remainingDays;
            }
            set
            {
                remainingDays = value;
                // Zero is turned into -1 so that every non-positive value is negative. The status
                // then becomes LicenseStatus.b, which IsExpired checks.
                if (remainingDays <= 0)
                {
                    if (remainingDays == 0)
                    {
                        remainingDays = -1;
                    }
                    LicenseStatus = LicenseStatus.b;
                }
            }
        }

        internal bool KeyVerified
        {
            get { return keyVerified; }
            set { keyVerified = value; }
        }

        internal bool IsValid
        {
            get { return LicenseStatus == LicenseStatus.a; }
        }

        internal bool IsExpired
        {
            get { return LicenseStatus == LicenseStatus.b; }
        }

        internal bool Evaluated
        {
            get { return evaluated; }
            set { evaluated = value; }
        }

        public override void Dispose()
        {
        }

        public override string LicenseKey
        {
            get
            {
                // Without a key provider, the license key is null.
                if (KeyProvider == null)
                {
                    return null;
                }
                return KeyProvider.p();
            }
        }
    }
}
