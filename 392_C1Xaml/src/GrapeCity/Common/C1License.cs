using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Windows.UI.Xaml;

#if !NONET
using C1.Xaml;
#endif


namespace GrapeCity.Common
{
    #region license data

    /// <summary>
    /// Extension license data
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    internal sealed class ExLicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        private ILicenseData<T> licData;

        public ExLicenseData(ILicenseData<T> licenseData)
        {
            licData = licenseData;
        }

        #region ILicenseData Members
        public T Product
        {
            get { return licData.Product; }
        }

        public ActivationState State
        {
            get { return ActivationState.ProductExpired; }
        }

        public string LicenseText
        {
            get { return "Product License, Expired"; }
        }

        public bool Trial
        {
            get { return false; }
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
            get { return licData.ShouldNag; }
            set { licData.ShouldNag = value; }
        }

        public bool IsValid
        {
            get { return false; }
        }

        public DateTime BaseDate
        {
            get { return licData.BaseDate; }
        }

        public int GetLeftDays()
        {
            return licData.GetLeftDays();
        }

        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            licData.VerifyLicense(out state, out licenseText);
            state = State;
            licenseText = LicenseText;
        }
        #endregion

    }

    /// <summary>
    /// No license data
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    internal sealed class ExNoLicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        private T product;
        private bool isRuntime;

        public ExNoLicenseData(T prod, bool runtime = false)
        {
            product = prod;
            isRuntime = runtime;
        }

        #region ILicenseData Members
        public T Product
        {
            get { return product; }
        }

        public ActivationState State
        {
            get { return ActivationState.NoLicense; }
        }

        public string LicenseText
        {
            get { return "No License"; }
        }

        public bool Trial
        {
            get { return false; }
        }

        public string Edition
        {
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
            get { return false; }
        }

        public bool ShouldNag
        {
            get { return true; }
            set { }
        }

        public bool IsValid
        {
            get { return false; }
        }

        public DateTime BaseDate
        {
            get { return DateTime.MinValue; }
        }

        public int GetLeftDays()
        {
            return 0;
        }

        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            state = State;
            licenseText = this.LicenseText;
        }
        #endregion

    }

    #endregion

    #region product definition

    /// <summary>
    /// Base product definition
    /// </summary>
    internal abstract class Product
    {
        public abstract System.Guid Guid
        {
            get;
        }

        public abstract string Name
        {
            get;
        }

        public abstract System.Version Version
        {
            get;
        }

        /// <summary>
        /// if allow license in library (common assembly)
        /// </summary>
        public virtual bool AllowLicenseInLibrary
        {
            get
            {
                return false;
            }
        }

        public override bool Equals(object obj)
        {
            Product product = obj as Product;
            return (product != null) && (this.Guid == product.Guid);
        }

        public override int GetHashCode()
        {
            return this.Guid.GetHashCode();
        }
    }

    #endregion

    #region product license data

    /// <summary>
    /// Data object of license
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    internal class LicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        #region ILicenseData

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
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

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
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
            get { return InnerData != null && InnerData.Trial; }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public string Edition
        {
            get
            {
                return (InnerData != null) ? InnerData.Edition : string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public string Features
        {
            get
            {
                return (InnerData != null) ? InnerData.Features : string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public string Domains
        {
            get
            {
                return (InnerData != null) ? InnerData.Domains : string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public string SerialKey
        {
            get
            {
                return (InnerData != null) ? InnerData.SerialKey : string.Empty;
            }
        }

        public bool ShouldNag { get; set; }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public string MachineName
        {
            get
            {
                if (InnerData == null)
                {
                    return string.Empty;
                }

                return InnerData.Unlimited ? null : InnerData.MachineName;
            }
        }


        public LicenseData(string native, bool isRuntime, DateTime baseDate)
        {
            this.NativeData = native;
            this.IsRuntime = isRuntime;
            this.BaseDate = baseDate;
        }
        #endregion

        public string NativeData { get; private set; }
        public bool IsRuntime { get; private set; }
        public bool IsValid
        {
            get
            {
                return State == ActivationState.ProductActivated;
            }
        }

        public DateTime BaseDate { get; private set; }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private LicenseDataInner InnerData
        {
            get
            {

                LicenseDataInner licenseData = Parse(this.NativeData);
                if (licenseData == null)
                {
                    return null;
                }
                if (licenseData.ProductCode != Product.Guid)
                {
                    return null;
                }
                return licenseData;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public T Product
        {
            get
            {
                return new T();
            }
        }

        private static LicenseDataInner Parse(string licenseData)
        {
                if (string.IsNullOrEmpty(licenseData))
                {
                    return null;
                }

                var dataWithSign = licenseData.Split(new char[] { ';' });
                if (dataWithSign.Length != 2)
                {
                    return null;
                }
                if (!Crypto.VerifySign(dataWithSign[0], dataWithSign[1]))
                {
                    return null;
                }

            try
            {
                return ParseCore(dataWithSign[0]);
            }
            catch
            {
                return null;
            }
        }


        private class LicenseDataInner
        {
            public Guid ProductCode;
            public string SerialKey;
            public string MachineName;
            public bool Unlimited;
            public int ActivationDate;
            public bool Trial;
            public int DesignTimeLeft;
            public int RunTimeLeft;
            public string Edition;
            public string Features;
            public string Domains;
        }

        private static LicenseDataInner ParseCore(string licenseData)
        {
            if (string.IsNullOrEmpty(licenseData))
            {
                return null;
            }

            string[] licenseInfo = licenseData.Split(new char[] { ',' });

            if (licenseInfo.Length != 11)
            {
                return null;
            }

            return new LicenseDataInner()
            {
                ProductCode = Guid.Parse(ConvertValue(licenseInfo[0])),
                SerialKey = ConvertValue(licenseInfo[1]),
                MachineName = ConvertValue(licenseInfo[2]),
                Unlimited = bool.Parse(ConvertValue(licenseInfo[3])),
                ActivationDate = int.Parse(ConvertValue(licenseInfo[4]), CultureInfo.InvariantCulture),
                Trial = bool.Parse(ConvertValue(licenseInfo[5])),
                DesignTimeLeft = int.Parse(ConvertValue(licenseInfo[6]), CultureInfo.InvariantCulture),
                RunTimeLeft = int.Parse(ConvertValue(licenseInfo[7]), CultureInfo.InvariantCulture),
                Edition = ConvertValue(licenseInfo[8]),
                Features = ConvertValue(licenseInfo[9]),
                Domains = ConvertValue(licenseInfo[10]),
            };
        }

        private static string ConvertValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            else
            {
                return Encoding.UTF8.GetString(Crypto.FromBase64(value));
            }
        }

        private static int GetLeftDays(DateTime baseDate, int offsetDate)
        {
            if (offsetDate == 0)
            {
                return int.MaxValue;
            }

            if (baseDate > DateTime.Today.AddDays(1))
            {
                return -1;
            }

            if (offsetDate > 0)
            {
                return (ConvertDate(offsetDate) - DateTime.Today).Days;
            }
            else
            {
                return (baseDate + TimeSpan.FromDays(-offsetDate) - DateTime.Today).Days;
            }
        }

        private static DateTime ConvertDate(int day)
        {
            return new DateTime(2000, 1, 1) + TimeSpan.FromDays(day);
        }

        public int GetLeftDays()
        {
            LicenseDataInner innerData = this.InnerData;
            if (innerData == null)
            {
                return -1;
            }

            return (int)GetLeftDays(this.IsRuntime ? this.GetRunTimeBaseDate(innerData) : this.GetDesignTimeBaseDate(innerData), this.IsRuntime ? innerData.RunTimeLeft : innerData.DesignTimeLeft);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private DateTime GetRunTimeBaseDate(LicenseDataInner innerData)
        {
            DateTime baseDt = this.BaseDate;
            DateTime licenseBaseDt = DateTime.MaxValue;

            if (innerData.Unlimited == false)
            {
                if (innerData.DesignTimeLeft > 0)
                {
                    licenseBaseDt = ConvertDate(innerData.DesignTimeLeft);
                }
                else if (innerData.DesignTimeLeft < 0)
                {
                    licenseBaseDt = ConvertDate(innerData.ActivationDate) + TimeSpan.FromDays(-innerData.DesignTimeLeft);
                }
            }

            return (licenseBaseDt > baseDt) ? baseDt : licenseBaseDt;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private DateTime GetDesignTimeBaseDate(LicenseDataInner innerData)
        {
            DateTime licenseBaseDt = ConvertDate(innerData.ActivationDate);

            if (innerData.Unlimited)
            {
                if (this.BaseDate > licenseBaseDt)
                {
                    var max = new DateTime(2050, 1, 1);
                    if (this.BaseDate.Year < max.Year)
                    {
                        return this.BaseDate;
                    }
                }
            }

            return licenseBaseDt;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            Product product = new T();
            if (string.IsNullOrEmpty(this.NativeData))
            {
                state = ActivationState.NoLicense;
                licenseText = "No License";
                return;
            }

            state = ActivationState.InvalidLicense;
            licenseText = "Invalid License";

            LicenseDataInner innerData = this.InnerData;
            if (innerData == null || innerData.ProductCode != product.Guid)
            {
                return;
            }

            int leftDays = this.GetLeftDays();
            bool isPast = leftDays < 0;
            var msg = leftDays != int.MaxValue ?
                string.Format(CultureInfo.InvariantCulture, " ({0} days left)", leftDays) : "";
            if (innerData.Trial)
            {
                state = isPast ? ActivationState.TrialExpired : ActivationState.TrialActivated;
                licenseText = isPast ? "Trial License, Expired" :
                    "Trial License, Activated" + msg;
            }
            else
            {
                state = isPast ? ActivationState.ProductExpired : ActivationState.ProductActivated;
                licenseText = isPast ? "Product License, Expired" :
                    "Product License, Activated" + msg;
            }
        }
    }

    #endregion

    #region crypt

    /// <summary>
    /// Crypto helper
    /// </summary>
    internal static class Crypto
    {
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        internal static bool VerifySign(string data, string sign)
        {
            var pubkey = GetBCryptBlobBytes(PublicKey);
            var asymmetricProvider = Windows.Security.Cryptography.Core.AsymmetricKeyAlgorithmProvider.OpenAlgorithm(Windows.Security.Cryptography.Core.AsymmetricAlgorithmNames.RsaSignPkcs1Sha256);
            var cryptoKey = asymmetricProvider.ImportPublicKey(Windows.Security.Cryptography.CryptographicBuffer.CreateFromByteArray(pubkey), Windows.Security.Cryptography.Core.CryptographicPublicKeyBlobType.BCryptPublicKey);
            var originalBuffer = Windows.Security.Cryptography.CryptographicBuffer.CreateFromByteArray(System.Text.Encoding.UTF8.GetBytes(data));
            var signatureBuffer = Windows.Security.Cryptography.CryptographicBuffer.CreateFromByteArray(Crypto.FromBase64(sign));
            var originalHash = Windows.Security.Cryptography.Core.HashAlgorithmProvider.OpenAlgorithm(Windows.Security.Cryptography.Core.HashAlgorithmNames.Sha256).HashData(originalBuffer);
            return Windows.Security.Cryptography.Core.CryptographicEngine.VerifySignatureWithHashInput(cryptoKey, originalHash, signatureBuffer);
        }

        class RSAParameters
        {
            public byte[] Modulus;
            public byte[] Exponent;
        }

        private static RSAParameters PublicKey
        {
            get
            {
                return new RSAParameters()
                {
                    Modulus = FromBase64("+US+f7+816LsJEa/Gd0daNSWKehDM7uF72OpCHfSECbjX9WlrrOxIq8kOgIVxkDfJeWmP6OwZw9Xn+VJa8Sxze7jKUopRH1awfK1p+RiQnOcmqUpi4GTUHK+6F9nSc/Y0T5H7pgDNSk8CkB/LwfaaCj0FmrEXns8fguG2l3VrCU="),
                    Exponent = FromBase64("AQAB")
                };
            }
        }


        private static byte[] GetBCryptBlobBytes(RSAParameters rsaparams)
        {
            const uint BCRYPT_RSAPUBLIC_MAGIC = 0x31415352; // "RSA1"
            var result = new System.Collections.Generic.List<byte>(System.BitConverter.GetBytes(BCRYPT_RSAPUBLIC_MAGIC));
            result.AddRange(System.BitConverter.GetBytes(rsaparams.Modulus.Length*8)); //bitLength
            result.AddRange(System.BitConverter.GetBytes(rsaparams.Exponent.Length)); //cbPublicExp
            result.AddRange(System.BitConverter.GetBytes(rsaparams.Modulus.Length)); //cbModulus
            result.AddRange(System.BitConverter.GetBytes((ulong)0)); //cbPrime1 & cbPrime2

            result.AddRange(rsaparams.Exponent);
            result.AddRange(rsaparams.Modulus);
            return result.ToArray();
        }

        public static string ToBase64(byte[] bytes)
        {
            return System.Convert.ToBase64String(bytes).TrimEnd('=');
        }

        public static byte[] FromBase64(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return new byte[0];
            }

            if (data.Length % 4 != 0)
            {
                var equalCount = 4 - data.Length % 4;
                data += new string('=', equalCount);
            }
            return System.Convert.FromBase64String(data);
        }
    }
    #endregion

    #region License Manager

    /// <summary>
    /// License Manager
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal static class GcLicenseManager<T> where T : Product, new()
    {
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        [ThreadStatic]
        static LicenseData<T> _runTimeLicense;

        /// <summary>
        /// run time license
        /// </summary>
        public static LicenseData<T> RunTimeLicense
        {
            get
            {
                if (_runTimeLicense == null)
                {
                    LicenseData<T> runLic = null;
                    if (runLic == null || runLic.State == ActivationState.TrialExpired)
                    {
                        LicenseData<T> license = GetRunTimeLicenseNative(new T());
                        if (runLic == null || (license != null && license.IsValid))
                        {
                            runLic = license;
                        }
                    }
                    if (runLic == null)
                    {
                        runLic = new LicenseData<T>(null, true, DateTime.MinValue);
                    }
                    _runTimeLicense = runLic;
                }

                return _runTimeLicense;
            }
        }

        private static DateTime ParseProductData(Guid guid, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return DateTime.MinValue;
            }

            DateTime result = DateTime.MinValue;

            try
            {
                // decode base date from guid string
                Guid baseGuid = guid;
                Guid codeGuid = Guid.Parse(data);

                var baseBytes = baseGuid.ToByteArray();
                var codeBytes = codeGuid.ToByteArray();

                long binData = 0;
                for (int i = 0; i < 8; i++)
                {
                    long data1 = 0xff;
                    if ((baseBytes[i * 2] ^ codeBytes[i * 2]) == (baseBytes[i * 2 + 1] ^ codeBytes[i * 2 + 1]))
                    {
                        // high-byte and low-byte xor is equal
                        data1 = (byte)(baseBytes[i * 2] ^ codeBytes[i * 2]);
                    }
                    binData |= (data1 & 0xff) << (8 * i);
                }
                result = DateTime.FromBinary(binData);
            }
            catch
            {
            }

            return result;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static LicenseData<T> GetRunTimeLicenseNative(T product)
        {
            Assembly asm = Application.Current.GetType().GetTypeInfo().Assembly;
            if (asm != null)
            {
                LicenseData<T> licData = GetRunTimeLicenseNativeCore(product, asm, null);
                if (licData != null)
                {
                    return licData;
                }
            }

            return null;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static LicenseData<T> GetRunTimeLicenseNativeCore(T product, Assembly target, Assembly entry)
        {
            LicenseData<T> data = null;
            if (target.IsDynamic)
            {
                return data;
            }

            var resourcenames = target.GetManifestResourceNames();
            foreach (var name in resourcenames)
            {
                if (!name.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                try
                {
                    System.IO.Stream manifestResourceStream = target.GetManifestResourceStream(name);
                    data = GetRunTimeLicenseNativeFromStream(product, target, entry, manifestResourceStream);
                }
                catch
                {
                }
                if (data != null)
                {
                    break;
                }
            }
            return data;
        }

        private static LicenseData<T> GetRunTimeLicenseNativeFromStream(T product, Assembly target, Assembly entry, Stream stream)
        {
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    lines.Add(reader.ReadLine());
                }
            }

            string productGuid = product.Guid.ToString();
            string fileLine = null;
            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line) && line.StartsWith(productGuid, StringComparison.OrdinalIgnoreCase))
                {
                    fileLine = line;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(fileLine))
            {
                return ParseNativeLicenseData(target, entry, fileLine);
            }

            return null;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static LicenseData<T> ParseNativeLicenseData(Assembly target, Assembly entry, string licenseLine)
        {
            string[] parts = licenseLine.Split(';');

            if (parts.Length != 5)
            {
                return null;
            }

            // ProductGuid + ProductDateTime + ProductName + PublicKey
            var productDateTime = DateTime.FromBinary(
                long.Parse(parts[1], CultureInfo.InvariantCulture));

            var productName = Encoding.UTF8.GetString(Convert.FromBase64String(parts[2]));

            var keyPart = parts[3] + ";" + parts[4];

            var entryName = entry != null ? entry.GetName().Name : null;
            if (!string.IsNullOrEmpty(entryName))
            {
                if (!productName.StartsWith(entryName, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
            }
            else
            {
                entryName = target.GetName().Name;
                if (!productName.StartsWith(entryName, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
            }

            return new LicenseData<T>(keyPart, true, productDateTime);
        }
    }
    #endregion
}
