/*
 * Parses and verifies signed license strings and works out their state and remaining days.
 * LicenseData<T> holds raw text of the form payload;signature and re-parses it on each access.
 * Crypto checks the signature over the payload with an RSA public key. The payload is then split
 * into eleven comma-separated base64 fields, and the result is discarded unless its product Guid
 * matches T. VerifyLicense combines the parsed fields, the machine name and the remaining days
 * into an ActivationState and a text. Day limits count from the FromClrDay base date: zero means
 * no limit, a positive value is an absolute day and a negative value is a length counted from a
 * begin date.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace GrapeCity.Common
{
    /// <summary>
    /// Nothing is cached, so every State, LicenseText, Edition or day query repeats the parsing and
    /// the signature check.
    /// </summary>
    internal class LicenseData<T> : ILicenseData<T>
        where T : Product, new()
    {
        private string _nativeData;
        private bool _isRuntime;
        private DateTime _baseDate;

        /// <summary>
        /// Runs the full VerifyLicense on every read, and LicenseText repeats the same work.
        /// </summary>
        public ActivationState State
        {
            get
            {
                ActivationState state;
                string licenseText;
                VerifyLicense(out state, out licenseText);
                return state;
            }
        }

        public string LicenseText
        {
            get
            {
                ActivationState state;
                string licenseText;
                VerifyLicense(out state, out licenseText);
                return licenseText;
            }
        }

        public bool Trial
        {
            get { return InnerData.Trial; }
        }

        public string Edition
        {
            get
            {
                if (this.InnerData != null)
                {
                    return this.InnerData.Edition;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Features
        {
            get
            {
                if (this.InnerData != null)
                {
                    return this.InnerData.Features;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Domains
        {
            get
            {
                if (this.InnerData != null)
                {
                    return this.InnerData.Domains;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string SerialKey
        {
            get
            {
                if (this.InnerData != null)
                {
                    return this.InnerData.SerialKey;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string MachineName
        {
            get
            {
                // Empty for invalid data; an unlimited license reports the current machine's name
                // instead of the stored one.
                if (InnerData == null)
                    return string.Empty;
                if (InnerData.Unlimited)
                    return Environment.MachineName;
                return InnerData.MachineName;
            }
        }

        /// <summary>
        /// isRuntime selects the run-time or design-time day limits and skips the machine check;
        /// baseDate feeds the begin-date calculations.
        /// </summary>
        public LicenseData(string native, bool isRuntime, DateTime baseDate)
        {
            this.NativeData = native;
            this.IsRuntime = isRuntime;
            this.BaseDate = baseDate;
        }

        public string NativeData
        {
            get { return _nativeData; }
            private set { _nativeData = value; }
        }
        public bool IsRuntime
        {
            get { return _isRuntime; }
            private set { _isRuntime = value; }
        }
        public DateTime BaseDate
        {
            get { return _baseDate; }
            private set { _baseDate = value; }
        }

        /// <summary>
        /// Parses NativeData afresh on each read and returns null for a payload made for another
        /// product, so a valid license for a different T counts as invalid.
        /// </summary>
        private LicenseDataInner InnerData
        {
            get
            {
                var inner = ParseNativeData(this.NativeData);
                if (inner == null)
                    return null;
                if (inner.ProductCode != this.Product.Guid)
                    return null;
                return inner;
            }
        }

        public T Product
        {
            // Returns a new T on each read; products compare by Guid, not by reference.
            get { return new T(); }
        }

        /// <summary>
        /// Needs exactly one semicolon, and the signature in the second part must verify against
        /// the text of the first part before any field is parsed.
        /// </summary>
        private static LicenseDataInner ParseNativeData(string nativeData)
        {
            if (string.IsNullOrEmpty(nativeData))
                return null;

            var splitted = nativeData.Split(';');
            if (splitted.Length != 2)
                return null;

            if (!Crypto.VerifySign(splitted[0], splitted[1]))
                return null;
            // Malformed base64, Guid, bool or integer text in any field yields null instead of an
            // exception.
            try
            {
                return ParseInnerData(splitted[0]);
            }
            catch
            {
                // 不是正确的授权信息
                return null;
            }
        }

        /// <summary>
        /// Field order is product Guid, serial key, machine name, unlimited flag, activation day,
        /// trial flag, design-time limit, run-time limit, edition, features and domains, each
        /// stored as UTF-8 text in base64 that may lack padding.
        /// </summary>
        private static LicenseDataInner ParseInnerData(string data)
        {
            if (string.IsNullOrEmpty(data))
                return null;

            var splitted = data.Split(',');
            if (splitted.Length != 11)
                return null;

            return new LicenseDataInner
            {
                ProductCode = Guid.Parse(DoesNotThrowFromBase64(splitted[0])),
                SerialKey = DoesNotThrowFromBase64(splitted[1]),
                MachineName = DoesNotThrowFromBase64(splitted[2]),
                Unlimited = bool.Parse(DoesNotThrowFromBase64(splitted[3])),
                ActivationDate = int.Parse(DoesNotThrowFromBase64(splitted[4]), CultureInfo.InvariantCulture),
                Trial = bool.Parse(DoesNotThrowFromBase64(splitted[5])),
                DesignTimeLeft = int.Parse(DoesNotThrowFromBase64(splitted[6]), CultureInfo.InvariantCulture),
                RunTimeLeft = int.Parse(DoesNotThrowFromBase64(splitted[7]), CultureInfo.InvariantCulture),
                Edition = DoesNotThrowFromBase64(splitted[8]),
                Features = DoesNotThrowFromBase64(splitted[9]),
                Domains = DoesNotThrowFromBase64(splitted[10])
            };
        }

        /// <summary>
        /// An empty field gives an empty string; malformed base64 still throws from Convert, and
        /// ParseNativeData catches it.
        /// </summary>
        private static string DoesNotThrowFromBase64(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            return Encoding.UTF8.GetString(Crypto.FromBase64(text));
        }

        class LicenseDataInner
        {
            public Guid ProductCode;
            public string SerialKey;
            public string MachineName;
            public bool Unlimited;
            /// <summary>
            /// Day count read through FromClrDay.
            /// </summary>
            public int ActivationDate;
            public bool Trial;
            /// <summary>
            /// Zero means no limit, a positive value an absolute expiry day, and a negative value a
            /// number of days from the begin date.
            /// </summary>
            public int DesignTimeLeft;
            public int RunTimeLeft;
            public string Edition;
            public string Features;
            public string Domains;
        }

        /// <summary>
        /// Returns -1 for invalid data; otherwise it uses the run-time begin date and limit when
        /// IsRuntime, and the design-time ones when not.
        /// </summary>
        public int GetLeftDays()
        {
            var inner = this.InnerData;
            if (inner == null)
                return -1;
            return GetLeftDays(
                this.IsRuntime ? GetRunTimeBeginDate(inner) : GetDesignTimeBeginDate(inner),
                this.IsRuntime ? inner.RunTimeLeft : inner.DesignTimeLeft);
        }

        #region Helper methods
        /// <summary>
        /// Run-time counting starts at BaseDate, moved back to the design-time expiry when that
        /// comes earlier; an unlimited license or a zero design limit leaves BaseDate unchanged.
        /// </summary>
        private DateTime GetRunTimeBeginDate(LicenseDataInner inner)
        {
            var baseDate = this.BaseDate;
            var expireDate = DateTime.MaxValue;
            if (!inner.Unlimited)
            {
                if (inner.DesignTimeLeft > 0)
                {
                    expireDate = FromClrDay(inner.DesignTimeLeft);
                }
                else if (inner.DesignTimeLeft < 0)
                {
                    // With a negative limit the expiry is the activation day plus the limit's
                    // magnitude, e.g. activation day 100 and limit -30 give day 130.
                    expireDate = FromClrDay(inner.ActivationDate) + TimeSpan.FromDays(-inner.DesignTimeLeft);
                }
            }
            return ((expireDate > baseDate) ? baseDate : expireDate);
        }

        /// <summary>
        /// Design-time counting starts at activation, except for an unlimited license whose
        /// BaseDate is later and falls before year 2050, which starts at BaseDate.
        /// </summary>
        private DateTime GetDesignTimeBeginDate(LicenseDataInner inner)
        {
            var activationDate = FromClrDay(inner.ActivationDate);
            if (inner.Unlimited && this.BaseDate > activationDate)
            {
                if (this.BaseDate.Year < 2050)
                    return this.BaseDate;
            }
            return activationDate;
        }

        /// <summary>
        /// A limit of 0 returns int.MaxValue, a positive limit gives the days until that absolute
        /// day, and a negative one gives the days until begin plus its magnitude; a begin today
        /// with limit -30 gives 30, and the result turns negative once the end has passed.
        /// </summary>
        private static int GetLeftDays(DateTime beginDate, int expireDays)
        {
            // A begin date after tomorrow counts as expired straight away; tomorrow itself still
            // passes.
            if (beginDate > DateTime.Today.AddDays(1))
                return -1;
            if (expireDays == 0)
                return int.MaxValue;
            if (expireDays > 0)
            {
                return (FromClrDay(expireDays) - DateTime.Today).Days;
            }
            else
            {
                return (beginDate + TimeSpan.FromDays(-expireDays) - DateTime.Today).Days;
            }
        }

        /// <summary>
        /// Adds the day count to the fixed base date; a negative count gives an earlier date.
        /// </summary>
        private static DateTime FromClrDay(int day)
        {
            return new DateTime(2000, 1, 1) + TimeSpan.FromDays(day);
        }
        #endregion

        /// <summary>
        /// Checks in order: empty data, unreadable or foreign data, a machine mismatch for limited
        /// design-time licenses, then expiry; the first step that fails decides the state.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            var product = new T();
            if (string.IsNullOrEmpty(this.NativeData))
            {
                state = ActivationState.NoLicense;
                licenseText = "No License";
                return;
            }

            var data = this.InnerData;
            if (data == null || data.ProductCode != product.Guid)
            {
                state = ActivationState.InvalidLicense;
                licenseText = "Invalid License";
                return;
            }

            // Run-time and unlimited licenses skip the machine check, and the name comparison is
            // ordinal and case-sensitive.
            if (!IsRuntime && !data.Unlimited)
            {
                if (data.MachineName != Environment.MachineName)
                {
                    state = ActivationState.InvalidLicense;
                    licenseText = "Invalid License";
                    return;
                }
            }

            var leftDays = GetLeftDays();
            // Any negative count, including the -1 for a future begin date, counts as expired.
            var isExpired = (leftDays < 0);
            // An unlimited license (int.MaxValue) gets no suffix; 12 days left gives " (12 days
            // left)".
            var leftDaysText = (leftDays == int.MaxValue) ? "" : string.Format(CultureInfo.InvariantCulture, " ({0} days left)", leftDays);

            if (data.Trial)
            {
                state = isExpired ? ActivationState.TrialExpired : ActivationState.TrialActivated;
                // + binds tighter than ?:, so the days suffix is added only to the activated text.
                licenseText = isExpired ? "Trial License, Expired" : "Trial License, Activated" + leftDaysText;
                return;
            }
            state = isExpired ? ActivationState.ProductExpired : ActivationState.ProductActivated;
            licenseText = isExpired ? "Product License, Expired" : "Product License, Activated" + leftDaysText;
            return;
        }

    }

    /// <summary>
    /// Verifies license signatures with an embedded RSA public key and reads base64 whose trailing
    /// padding has been dropped.
    /// </summary>
    internal static class Crypto
    {
        // Public key
        private static RSAParameters PublicKey
        {
            get
            {
                return new RSAParameters()
                {
                    Modulus = FromBase64(@"+US+f7+816LsJEa/Gd0daNSWKehDM7uF72OpCHfSECbjX9WlrrOxIq8kOgIVxkDfJeWmP6OwZw9Xn+VJa8Sxze7jKUopRH1awfK1p+RiQnOcmqUpi4GTUHK+6F9nSc/Y0T5H7pgDNSk8CkB/LwfaaCj0FmrEXns8fguG2l3VrCU="),
                    Exponent = FromBase64("AQAB")
                };
            }
        }

        /// <summary>
        /// Checks a PKCS#1 v1.5 RSA signature with SHA-256 over the UTF-8 bytes of data, using a
        /// new provider for each call.
        /// </summary>
        public static bool VerifySign(string data, string sign)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(PublicKey);
                return rsa.VerifyData(Encoding.UTF8.GetBytes(data), "SHA256", FromBase64(sign));
            }
        }

        public static string ToBase64(byte[] bytes)
        {
            // Drops the = padding, which FromBase64 adds back.
            return Convert.ToBase64String(bytes).TrimEnd('=');
        }

        public static byte[] FromBase64(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return new byte[0];
            }
            // Pads the text to a multiple of four, so a six-character string gets two = signs; a
            // length of 1 mod 4 gets three, and Convert still rejects it.
            if (data.Length % 4 != 0)
            {
                var padCount = 4 - data.Length % 4;
                data += new string('=', padCount);
            }
            return Convert.FromBase64String(data);
        }
    }
}
