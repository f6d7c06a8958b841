/*
 * Reads, checks and reports a signed product license for the product type T. LicenseData wraps one
 * raw string of the form "payload;signature". On each read it checks the RSA signature through
 * Crypto, decodes eleven base64 fields, and turns them plus a base date into an activation state,
 * a display text and a count of days left. GcLicenseManager finds that string in one of two
 * places. At design time it reads files in a per-product folder under application data. At run
 * time it reads the current license context, or ".gclicx" resources of loaded assemblies matched
 * by public key token or name. It caches one result per thread. RuntimeLog dumps loaded assemblies
 * and their license resources when a "gclm/log" folder exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using SmartAssembly.Attributes;

namespace GrapeCity.Common
{
    /// <summary>
    /// Keeps only the raw string, the run-time flag and the base date. Every derived property
    /// re-parses and re-verifies NativeData on each access, so nothing decoded is cached between
    /// calls.
    /// </summary>
    internal class LicenseData<T>: ILicenseData<T> where T: Product, new()
    {
        /// <summary>
        /// Field order matches the eleven comma-separated values read by ParseCore. ActivationDate,
        /// DesignTimeLeft and RunTimeLeft are day counts passed through ConvertDate or GetLeftDays.
        /// For the two "Left" fields, 0 means no limit, positive means an absolute end day and
        /// negative means a span of days after a base date.
        /// </summary>
        class LicenseDataInner
        {
            public Guid ProductCode;
            public string SerialKey;
            public string MachineName;
            public bool   Unlimited;
            public int    ActivationDate;
            public bool   Trial;
            public int    DesignTimeLeft;
            public int    RunTimeLeft;
            public string Edition;
            public string Features;
            public string Domains;
        }

        /// <summary>
        /// Runs the full VerifyLicense check on every read and drops the text; IsValid relies on
        /// this.
        /// </summary>
        public ActivationState State
        {
            get
            {
                VerifyLicense(out var state, out string _);
                return state;
            }
        }

        public string LicenseText
        {
            get
            {
                VerifyLicense(out _, out string licenseText);
                return licenseText;
            }
        }

        public bool Trial => InnerData.Trial;

        /// <summary>
        /// Edition, Features, Domains and SerialKey all return an empty string when the string is
        /// missing, fails its signature or belongs to another product, because InnerData is null in
        /// each of those cases.
        /// </summary>
        public string Edition
        {
            get
            {
                if ((InnerData != null))
                {
                    return InnerData.Edition;
                }
                return string.Empty;
            }
        }

        public string Features
        {
            get
            {
                if ((InnerData != null))
                {
                    return InnerData.Features;
                }
                return string.Empty;
            }
        }

        public string Domains
        {
            get
            {
                if ((InnerData != null))
                {
                    return InnerData.Domains;
                }
                return string.Empty;
            }
        }

        public string SerialKey
        {
            get
            {
                if ((InnerData != null))
                {
                    return InnerData.SerialKey;
                }
                return string.Empty;
            }
        }

        public bool ShouldNag { get; set; }

        /// <summary>
        /// An unlimited license is not bound to one machine (VerifyLicense skips the machine check
        /// for it), so the current machine name is reported instead of the stored one.
        /// </summary>
        public string MachineName
        {
            get
            {
                if ((InnerData == null))
                {
                    return string.Empty;
                }
                if ((InnerData.Unlimited))
                {
                    return Environment.MachineName;
                }
                return InnerData.MachineName;
            }
        }

        /// <summary>
        /// native may be null; RunTimeLicense builds such an instance so that callers still get an
        /// object whose state is NoLicense.
        /// </summary>
        public LicenseData(string native, bool isRuntime, DateTime baseDate)
        {
            NativeData = native;
            IsRuntime = isRuntime;
            BaseDate = baseDate;
        }

        public string NativeData { get; private set; }

        public bool IsRuntime { get; private set; }

        public bool IsValid => State == ActivationState.ProductActivated;

        public DateTime BaseDate { get; private set; }

        /// <summary>
        /// Re-parses on every access and returns null both for an unreadable string and for a valid
        /// license whose product code differs from the Guid of T.
        /// </summary>
        LicenseDataInner InnerData
        {
            get
            {
                var innerData = Parse(NativeData);
                if (innerData == null)
                    return null;
                if (innerData.ProductCode != this.Product.Guid)
                    return null;
                return innerData;
            }
        }

        public T Product => new T();

        /// <summary>
        /// Accepts exactly one ';', giving payload and signature. The signature is checked over the
        /// payload text before anything is decoded. Any exception from decoding a bad base64, Guid,
        /// bool or int field becomes null.
        /// </summary>
        static LicenseDataInner Parse(string licenseData)
        {
            if (string.IsNullOrEmpty(licenseData))
                return null;
            var values = licenseData.Split(';');
            if (values.Length != 2)
                return null;
            if (!Crypto.VerifySign(values[0], values[1]))
                return null;
            try
            {
                return ParseCore(values[0]);
            }
            catch
            {
                return null;
            }
        }

        static LicenseDataInner ParseCore(string licenseData)
        {
            if (string.IsNullOrEmpty(licenseData))
                return null;

            // The payload must hold exactly eleven fields; any other count is rejected without an
            // exception.
            var values = licenseData.Split(',');
            if (values.Length != 11)
                return null;

            return new LicenseDataInner
                   {
                       ProductCode = Guid.Parse(ConvertValue(values[0])),
                       SerialKey = ConvertValue(values[1]),
                       MachineName = ConvertValue(values[2]),
                       Unlimited = bool.Parse(ConvertValue(values[3])),
                       ActivationDate = int.Parse(ConvertValue(values[4]), CultureInfo.InvariantCulture),
                       Trial = bool.Parse(ConvertValue(values[5])),
                       DesignTimeLeft = int.Parse(ConvertValue(values[6]), CultureInfo.InvariantCulture),
                       RunTimeLeft = int.Parse(ConvertValue(values[7]), CultureInfo.InvariantCulture),
                       Edition = ConvertValue(values[8]),
                       Features = ConvertValue(values[9]),
                       Domains = ConvertValue(values[10])
                   };
        }

        /// <summary>
        /// Fields are unpadded base64 of UTF-8 text; an empty field decodes to an empty string
        /// rather than failing.
        /// </summary>
        static string ConvertValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return Encoding.UTF8.GetString(Crypto.FromBase64(value));
        }

        /// <summary>
        /// A zero offset returns int.MaxValue, which VerifyLicense treats as never expiring. A base
        /// date later than tomorrow returns -1, so it counts as expired. A positive offset is an
        /// absolute end day. A negative offset counts from the base date: offset -30 with a base
        /// date 10 days ago gives 30 - 10 = 20 days left.
        /// </summary>
        static int GetLeftDays(DateTime baseDate, int offsetDate)
        {
            if (offsetDate == 0)
                return int.MaxValue;
            if (baseDate > DateTime.Today.AddDays(1))
                return -1;
            if (offsetDate > 0)
                return (ConvertDate(offsetDate) - DateTime.Today).Days;
            return ((baseDate + TimeSpan.FromDays(-offsetDate)) - DateTime.Today).Days;
        }

        /// <summary>
        /// All day fields share this one fixed epoch, so day 0 is the epoch itself.
        /// </summary>
        static DateTime ConvertDate(int day)
        {
            return (new DateTime(2000, 1, 1) + TimeSpan.FromDays(day));
        }

        /// <summary>
        /// Returns -1, meaning expired, when there is no usable data. Otherwise it picks the
        /// run-time or design-time base date and offset according to IsRuntime.
        /// </summary>
        public int GetLeftDays() {
            var innerData = InnerData;
            if ((innerData == null))
                return -1;
            return GetLeftDays(IsRuntime ? GetRunTimeBaseDate(innerData) : GetDesignTimeBaseDate(innerData), IsRuntime ? innerData.RunTimeLeft : innerData.DesignTimeLeft);
        }

        /// <summary>
        /// Returns the earlier of two dates. One is BaseDate, when the license was written or
        /// embedded. The other is the end of the design-time period for a license that is not
        /// unlimited. For an unlimited license, or a design-time offset of 0, the second date stays
        /// MaxValue and BaseDate is used.
        /// </summary>
        DateTime GetRunTimeBaseDate(LicenseDataInner innerData) {
            var result = BaseDate;
            var today = DateTime.MaxValue;
            if ((!innerData.Unlimited))
            {
                if ((innerData.DesignTimeLeft > 0))
                {
                    today = ConvertDate(innerData.DesignTimeLeft);
                }
                else if ((innerData.DesignTimeLeft < 0))
                {
                    today = ConvertDate(innerData.ActivationDate) + TimeSpan.FromDays(-innerData.DesignTimeLeft);
                }
            }

            if ((today > result))
            {
                return result;
            }
            return today;
        }

        /// <summary>
        /// Counts from the activation day. The exception is an unlimited license whose BaseDate
        /// (from the ".data" file) is later than activation and before year 2050; then the count
        /// starts at BaseDate instead.
        /// </summary>
        DateTime GetDesignTimeBaseDate(LicenseDataInner innerData) {
            var startday = ConvertDate(innerData.ActivationDate);
            if ((innerData.Unlimited && BaseDate > startday && BaseDate.Year < 2050))
            {
                return BaseDate;
            }
            return startday;
        }

        /// <summary>
        /// Checks run in a fixed order. An empty string gives NoLicense. After that the result is
        /// preset to InvalidLicense, so each early return below reports Invalid. Then come the
        /// decode and product checks, the design-time machine binding, and finally expiry.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            var product = new T();
            if ((string.IsNullOrEmpty(NativeData)))
            {
                state = ActivationState.NoLicense;
                licenseText = "No License";
                return;
            }
            state = ActivationState.InvalidLicense;
            licenseText = "Invalid License";

            var innerData = InnerData;
            if ((innerData == null || innerData.ProductCode != product.Guid))
                return;
            // Machine binding applies only at design time and only to licenses that are not
            // unlimited. A "**" prefix binds to the hashed machine name. Any other value must
            // equal Environment.MachineName exactly, including case.
            if ((!IsRuntime && !innerData.Unlimited))
            {
                if ((innerData.MachineName.StartsWith("**")))
                {
                    // The hash lies in 0–15, so its hex form is one digit; a hash of 10 needs a
                    // prefix of "**A".
                    if ((!innerData.MachineName.StartsWith($"**{GetMachineNameHash():X}")))
                        return;
                    // A "-build" license is accepted only inside a process that IsLicenseCompiling
                    // recognises.
                    if ((innerData.MachineName.EndsWith("-build") && !IsLicenseCompiling()))
                        return;
                }
                else if ((innerData.MachineName != Environment.MachineName))
                {
                    return;
                }
            }
            var leftDays = GetLeftDays();
            var out_date = leftDays < 0;
            // Any negative count means expired. int.MaxValue adds no suffix, and 12 gives " (12
            // days left)".
            var left_info = leftDays == int.MaxValue ? "" : string.Format(CultureInfo.InvariantCulture, " ({0} days left)", leftDays);
            if ((innerData.Trial))
            {
                state = out_date ? ActivationState.TrialExpired : ActivationState.TrialActivated;
                licenseText = out_date ? "Trial License, Expired" : ("Trial License, Activated" + left_info);
            }
            else
            {
                state = out_date ? ActivationState.ProductExpired : ActivationState.ProductActivated;
                licenseText = out_date ? "Product License, Expired" : ("Product License, Activated" + left_info);
            }
        }

        /// <summary>
        /// XORs each character rotated left by its index within 16 bits. The result is then folded
        /// with itself shifted right by 4, and only the low four bits are kept, so the value is
        /// always 0–15.
        /// </summary>
        static int GetMachineNameHash() {
            string source = Environment.MachineName;
            short signValue = 0;

            for (int i = 0; i < source.Length; i++)
            {
                short charValue = (short)source[i];
                signValue ^= (short)((charValue << i) | (charValue >> (16 - i)));
            }
            signValue = (short)(((short)(signValue >> 4 ^ signValue)) & 0X0f);
            return signValue;
        }

        /// <summary>
        /// True only when the entry assembly's full name starts with "lc" and ends with the fixed
        /// public key token below, compared case-insensitively. A null entry assembly gives false.
        /// </summary>
        static bool IsLicenseCompiling() {
            var asm = Assembly.GetEntryAssembly();
            if (asm != null)
            {
                var name = asm.FullName;

                if (name != null && name.StartsWith("lc", StringComparison.OrdinalIgnoreCase) && name.EndsWith("PublicKeyToken=b03f5f7f11d50a3a", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// RSA signature checking against a public key built into the code, plus base64 helpers that
    /// work without '=' padding.
    /// </summary>
    internal static class Crypto
    {
        static System.Security.Cryptography.RSAParameters PublicKey
        {
            get
            {
                return new System.Security.Cryptography.RSAParameters()
                {
                    Modulus = FromBase64("+US+f7+816LsJEa/Gd0daNSWKehDM7uF72OpCHfSECbjX9WlrrOxIq8kOgIVxkDfJeWmP6OwZw9Xn+VJa8Sxze7jKUopRH1awfK1p+RiQnOcmqUpi4GTUHK+6F9nSc/Y0T5H7pgDNSk8CkB/LwfaaCj0FmrEXns8fguG2l3VrCU="),
                    Exponent = FromBase64("AQAB")
                };
            }
        }

        /// <summary>
        /// Checks a SHA-256, PKCS#1 v1.5 signature over the UTF-8 bytes of the payload text. The
        /// signature is passed as unpadded base64.
        /// </summary>
        public static bool VerifySign(string data, string sign)
        {
            using(var rsa = RSA.Create())
            {
                rsa.ImportParameters(PublicKey);
                return rsa.VerifyData(Encoding.UTF8.GetBytes(data), FromBase64(sign), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
        }

        public static string ToBase64(byte[] bytes)
        {
            // Strips the padding that FromBase64 adds back, so the two functions round-trip.
            return Convert.ToBase64String(bytes).TrimEnd('=');
        }

        /// <summary>
        /// Pads the input to a multiple of 4: a length of 6 leaves 2, so "==" is appended. Empty
        /// input gives an empty array. A length of 4n+1 cannot be valid, and
        /// Convert.FromBase64String throws for it.
        /// </summary>
        public static byte[] FromBase64(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return Array.Empty<byte>();
            }
            var left = data.Length % 4;
            if (left != 0)
            {
                var count = 4 - left;
                data += new string('=', count);
            }
            return Convert.FromBase64String(data);
        }
    }

    /// <summary>
    /// GCFolder must be set before IsEnabled or Write is called, because Path.Combine throws on
    /// null; RunTimeLicense sets it first.
    /// </summary>
    internal static class RuntimeLog
    {
        public static string GCFolder;

        /// <summary>
        /// Shared by all threads and filled in once. A log folder created after the first check is
        /// not noticed while the process runs.
        /// </summary>
        private static bool? isEnabled;

        public static bool IsEnabled()
        {
            if (isEnabled == null)
            {
                var folder = Path.Combine(GCFolder, "gclm", "log");
                isEnabled = Directory.Exists(folder);
            }
            return isEnabled.Value;
        }

        public static void Write(Product product)
        {
            // One file per call, named by local time to the second; CreateText overwrites a file
            // written earlier in the same second.
            var sw = File.CreateText(Path.Combine(GCFolder, "gclm", "log", $"{DateTime.Now:yyMMddHHmmss}.log"));
            sw.WriteLine($"Product: {product.Name}, {product.Version}, {product.Guid}");
            sw.WriteLine($"Entry Assembly: {GetAssemblyName(Assembly.GetEntryAssembly())}");
            sw.WriteLine($"Calling Assembly: {GetAssemblyName(Assembly.GetCallingAssembly())}");
            sw.WriteLine($"Executing Assembly: {GetAssemblyName(Assembly.GetExecutingAssembly())}");
            sw.WriteLine(new string('-', 80));
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                WriteAssembly(sw, asm);
            }
            sw.Close();
        }

        /// <summary>
        /// Exceptions are written into the log instead of thrown, so one bad assembly does not stop
        /// the dump. Dynamic assemblies are listed without modules or resources.
        /// </summary>
        private static void WriteAssembly(StreamWriter sw, Assembly asm)
        {
            try
            {
                sw.WriteLine("- " + asm.GetName());
                if (asm.IsDynamic)
                {
                    sw.WriteLine("  - [Dynamic]");
                    return;
                }
                sw.WriteLine("  - Modules");
                foreach (var module in asm.Modules)
                {
                    sw.WriteLine($"    - {module.Name}({module.ScopeName})");
                }
                sw.WriteLine("  - Resources");
                foreach (var res in asm.GetManifestResourceNames())
                {
                    // Only license resources are dumped, with their full bytes as padded base64.
                    if (res.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase) || res.EndsWith(".licenses", StringComparison.OrdinalIgnoreCase))
                    {
                        sw.WriteLine($"    - {res}= {GetResource(asm, res)}");
                    }
                }
            }
            catch (Exception ex)
            {
                sw.WriteLine("- Exception:" + ex.GetType());
                sw.WriteLine(ex.Message);
                sw.WriteLine(ex.StackTrace);
            }
        }

        private static string GetAssemblyName(Assembly asm)
        {
            if (asm == null)
                return "[null]";
            return asm.GetName().ToString();
        }

        private static string GetResource(Assembly asm, string resName)
        {
            var stm = asm.GetManifestResourceStream(resName);
            using (BinaryReader read = new BinaryReader(stm))
            {
                // Reads the whole resource in one call, using the stream length cast to int.
                return Convert.ToBase64String(read.ReadBytes((int)stm.Length));
            }
        }
    }

    /// <summary>
    /// Builds at most one design-time and one run-time license per thread, on first access, and
    /// reuses them on that thread.
    /// </summary>
    internal static class GcLicenseManager<T> where T : Product, new()
    {
        /// <summary>
        /// Wraps T but reports the product Guid as its assembly-qualified name. Saving and reading
        /// through the license context then use the same Guid-based key.
        /// </summary>
        class ProductType : TypeDelegator
        {
            public ProductType() : base(typeof(T))
            {
            }

            public override string AssemblyQualifiedName => (new T()).Guid.ToString();
        }

        /// <summary>
        /// ThreadStatic fields start as null on every thread, so each thread does its own lookup
        /// the first time.
        /// </summary>
        [ThreadStatic] static LicenseData<T> _designTimeLicense;

        [ThreadStatic] static LicenseData<T> _runTimeLicense;

        [ObfuscationAttribute(Exclude=true)]
        public static LicenseData<T> DesignTimeLicense
        {
            // Reads the license files once per thread and never returns null; missing files give a
            // NoLicense instance.
            get
            {
                if ((_designTimeLicense == null))
                {
                    _designTimeLicense = GetDesignTimeLicenseNative(new T());
                }
                return _designTimeLicense;
            }
        }

        [ObfuscationAttribute(Exclude=true)]
        public static LicenseData<T> RunTimeLicense
        {
            // The license context is checked first. Embedded resources are scanned only when it
            // yields nothing or an expired trial. A resource result replaces an expired trial only
            // if it is valid. If both fail, an empty instance stands in.
            get
            {
                if ((_runTimeLicense == null))
                {
                    LicenseData<T> licenseData1 = null;
                    try
                    {
                        // Reads the context after clearing CurrentContext, then restores the
                        // previous value. Any exception leaves licenseData1 null, so the resource
                        // scan runs.
                        var current = LicenseManager.CurrentContext;
                        LicenseManager.CurrentContext = null;
                        licenseData1 = ReadLicenseContext(LicenseManager.CurrentContext);
                        LicenseManager.CurrentContext = current;
                    }
                    catch
                    {
                    }
                    if (licenseData1 == null || licenseData1.State == ActivationState.TrialExpired)
                    {
                        var data = GetRunTimeLicenseNative(new T());
                        if (licenseData1 == null || (data != null && data.IsValid))
                        {
                            licenseData1 = data;
                        }
                    }

                    if ((licenseData1 == null))
                    {
                        licenseData1 = new LicenseData<T>(null, true, DateTime.MinValue);
                    }
                    // Logging runs once per thread on first run-time access. Its errors are
                    // swallowed so that they never change the license result.
                    try
                    {
                        if ((RuntimeLog.GCFolder == null))
                        {
                            RuntimeLog.GCFolder = GetGrapeCityFolder();
                        }
                        if (RuntimeLog.IsEnabled())
                        {
                            RuntimeLog.Write(new T());
                        }
                    }
                    catch
                    {
                    }
                    _runTimeLicense = licenseData1;
                }
                return _runTimeLicense;
            }
        }

        internal static string GetGrapeCityFolder()
        {
            // Unix, macOS and platform value 128 use per-user local application data. All other
            // platforms use the machine-wide common folder.
            const PlatformID LegacyMonoUnix = (PlatformID)128;
            var useCommonFolder = true;
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                case LegacyMonoUnix:
                    useCommonFolder = false;
                    break;
            }
            return Path.Combine(Environment.GetFolderPath(useCommonFolder ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData), "GrapeCity");
        }

        /// <summary>
        /// Reads "&lt;folder&gt;/&lt;product guid&gt;/.license" and ".data", each trimmed. A
        /// missing license file leaves null, which VerifyLicense reports as NoLicense. The ".data"
        /// file only supplies the base date.
        /// </summary>
        static LicenseData<T> GetDesignTimeLicenseNative(T product)
        {
            string licenseText = null;
            string dataText = null;
            var gcFolder = GetGrapeCityFolder();
            var licenseFile = Path.Combine(Path.Combine(gcFolder, product.Guid.ToString()), ".license");
            if ((System.IO.File.Exists(licenseFile)))
            {
                licenseText = File.ReadAllText(licenseFile);
                if (!(string.IsNullOrEmpty(licenseText)))
                {
                    licenseText = licenseText.Trim();
                }
            }
            var dataFile = Path.Combine(Path.Combine(gcFolder, product.Guid.ToString()), ".data");
            if (File.Exists(dataFile))
            {
                dataText = File.ReadAllText(dataFile);
                if (!(string.IsNullOrEmpty(dataText)))
                {
                    dataText = dataText.Trim();
                }
            }
            var dataDate = ParseProductData(product.Guid, dataText);
            return new LicenseData<T>(licenseText, false, dataDate);
        }

        /// <summary>
        /// data is a Guid string XORed byte by byte with the product Guid. In each of eight byte
        /// pairs, both XOR results must match, and that value becomes byte i, low byte first, of a
        /// DateTime binary value. Pairs 0x12 and 0x12 give byte 0x12; a mismatched pair gives 0xff.
        /// Parse failures leave MinValue.
        /// </summary>
        static DateTime ParseProductData(Guid guid, string data)
        {
            if (string.IsNullOrEmpty(data))
                return DateTime.MinValue;
            var dataDate = DateTime.MinValue;
            try
            {
                var pcode1 = guid;
                var pcode2 = Guid.Parse(data);
                var bytes1 = pcode1.ToByteArray();
                var bytes2 = pcode2.ToByteArray();
                long decodedDate = 0;
                for (var i = 0; i < 8; i++)
                {
                    long temp_value = 0xff;
                    if ((bytes1[i * 2] ^ bytes2[i * 2]) == (bytes1[i * 2 + 1] ^ bytes2[i * 2 + 1]))
                    {
                        temp_value = (byte)(bytes1[i * 2] ^ bytes2[i * 2]);
                    }
                    decodedDate |= ((temp_value & 0xff) << (8 * i));
                }

                dataDate = DateTime.FromBinary(decodedDate);
            }
            catch
            {
            }

            return dataDate;
        }

        /// <summary>
        /// Setter-only wrapper that passes the context to WriteLicenseContext.
        /// </summary>
        [System.Reflection.ObfuscationAttribute(Exclude=true)]
        public static LicenseContext WriteLicenseContextProp
        {
            set
            {
                WriteLicenseContext(value);
            }
        }

        /// <summary>
        /// Saves "writeDate;payload;signature" under ProductType, which is the three-part form
        /// ReadLicenseContext expects. writeDate is today, or MinValue for an expired trial, and it
        /// becomes BaseDate for run-time expiry. Nothing is saved when there is no design-time
        /// license text.
        /// </summary>
        public static void WriteLicenseContext(LicenseContext context)
        {
            var data = DesignTimeLicense;
            var nativeData = data?.NativeData;
            if (string.IsNullOrEmpty(nativeData))
            {
                return;
            }
            List<string> values = new List<string>();
            var writeDate = data.State == ActivationState.TrialExpired ? DateTime.MinValue : DateTime.Today;
            values.Add(writeDate.ToBinary().ToString(CultureInfo.InvariantCulture));
            values.Add(nativeData);
            var value = string.Join(";", values);
            context.SetSavedLicenseKey(new ProductType(), value);
        }

        /// <summary>
        /// Tries an assembly-less lookup first, then each loaded assembly, and stops at the first
        /// hit. A hit from an assembly whose public key token differs from the entry assembly's
        /// counts as foreign. A foreign hit is returned only if the product allows licenses in
        /// libraries or Features contains "[plugin-lic]".
        /// </summary>
        static LicenseData<T> ReadLicenseContext(LicenseContext context)
        {
            bool isForeign = false;
            var productType = new ProductType();
            var value = context.GetSavedLicenseKey(productType, null);
            if ((string.IsNullOrEmpty(value)))
            {
                var entry = Assembly.GetEntryAssembly();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    value = context.GetSavedLicenseKey(productType, asm);
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (HasSamePublicKeyToken(asm, entry))
                        {
                            break;
                        }
                        isForeign = true;
                        break;
                    }
                }
            }
            if ((string.IsNullOrEmpty(value)))
                return null;
            var values = value.Split(';');
            // Anything other than date, payload and signature is ignored; the last two are
            // rejoined into the form Parse expects.
            if ((values.Length != 3))
                return null;
            var writeDate = DateTime.FromBinary(long.Parse(values[0], CultureInfo.InvariantCulture));
            var result = new LicenseData<T>(values[1] + ";" + values[2], true, writeDate);
            if (isForeign)
            {
                if (new T().AllowLicenseInLibrary)
                {
                    return result;
                }
                var features = result.Features;
                if (!string.IsNullOrEmpty(features) && features.Contains("[plugin-lic]"))
                {
                    return result;
                }
                return null;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Search order when an entry assembly exists. First, the entry assembly's own resources.
        /// Next, every loaded assembly whose line names the entry assembly as a prefix. Last, any
        /// loaded assembly, accepted only under the same library rules as ReadLicenseContext.
        /// Without an entry assembly, the first match in any loaded assembly is taken directly.
        /// </summary>
        static LicenseData<T> GetRunTimeLicenseNative(T product)
        {
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                var data = GetRunTimeLicenseNativeCore(product, entry, null);
                if (data != null)
                {
                    return data;
                }
                data = GetRunTimeLicenseNativeFromDomain(product, entry);
                if (data != null)
                {
                    return data;
                }
                data = GetRunTimeLicenseNativeFromDomain(product, null);
                if (data != null)
                {
                    if (product.AllowLicenseInLibrary)
                    {
                        return data;
                    }
                    var features = data.Features;
                    if (!string.IsNullOrEmpty(features) && features.Contains("[plugin-lic]"))
                    {
                        return data;
                    }
                }
                return null;
            }
            return GetRunTimeLicenseNativeFromDomain(product, null);
        }

        static LicenseData<T> GetRunTimeLicenseNativeFromDomain(T product, Assembly entry)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var data = GetRunTimeLicenseNativeCore(product, asm, entry);
                if (data != null)
                    return data;
            }

            return null;
        }

        /// <summary>
        /// Scans ".gclicx" resources, and the first one that yields a license wins. Read or parse
        /// exceptions are ignored, so a malformed resource just moves the search on.
        /// </summary>
        static LicenseData<T> GetRunTimeLicenseNativeCore(T product, Assembly target, Assembly entry)
        {
            LicenseData<T> result = null;

            if ((target.IsDynamic))
                return result;
            foreach (var name in target.GetManifestResourceNames())
            {
                if ((name.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase)))
                {
                    try
                    {
                        var stream = target.GetManifestResourceStream(name);
                        result = GetRunTimeLicenseNativeFromStream(product, target, entry, stream);
                    }
                    catch
                    {
                        /* ignored */
                    }

                    if ((result != null))
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads every line, then takes the first one that starts with the product Guid, ignoring
        /// case.
        /// </summary>
        static LicenseData<T> GetRunTimeLicenseNativeFromStream(T product, Assembly target, Assembly entry, Stream stream)
        {
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    lines.Add(reader.ReadLine());
                }
            }                               
            var guid = product.Guid.ToString();
            string line = null;
            foreach (var item in lines)
            {
                if (!string.IsNullOrEmpty(item) && item.StartsWith(guid, StringComparison.OrdinalIgnoreCase))
                {
                    line = item;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(line))
            {
                return ParseNativeLicenseData(target, entry, line);
            }
            return null;
        }

        /// <summary>
        /// A line has five ';' parts: Guid, creation date as a DateTime binary, base64 UTF-8 target
        /// name, payload and signature. The target is tried with the entry prefix first. Without
        /// the prefix it is accepted only if the target shares the entry's public key token.
        /// </summary>
        static LicenseData<T> ParseNativeLicenseData(Assembly target, Assembly entry, string licenseLine)
        {
            var values = licenseLine.Split(';');
            if (values.Length != 5)
                return null;
            var createDate = DateTime.FromBinary(long.Parse(values[1], CultureInfo.InvariantCulture));
            var lineTarget = Encoding.UTF8.GetString(Convert.FromBase64String(values[2]));
            var licenseText = values[3] + ";" + values[4];
            if (VerifyTargetName(target, entry, lineTarget))
            {
                return new LicenseData<T>(licenseText, true, createDate);
            }
            else if (entry != null && VerifyTargetName(target, null, lineTarget) && HasSamePublicKeyToken(target, entry))
            {
                return new LicenseData<T>(licenseText, true, createDate);
            }

            return null;
        }

        /// <summary>
        /// With an entry assembly, targetName must start with the entry's token plus "." or its
        /// simple name plus "."; that prefix is stripped. The rest must then equal the target's
        /// token or its file or module name. Entry "App" with "App.Lib.dll" leaves "Lib", which
        /// matches module "Lib.dll".
        /// </summary>
        static bool VerifyTargetName(Assembly target, Assembly entry, string targetName)
        {
            if (entry != null)
            {
                var result = false;
                var publicKeytoken = GetAssemblyPublicKeyToken(entry);
                if (!string.IsNullOrEmpty(publicKeytoken))
                {
                    result = RemoveTargetPrefix(ref targetName, publicKeytoken);
                }

                if (!result)
                {
                    var asmName = entry.GetName().Name;
                    if (!string.IsNullOrEmpty(asmName))
                    {
                        result = RemoveTargetPrefix(ref targetName, asmName);
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            var tkn = GetAssemblyPublicKeyToken(target);
            if (!string.IsNullOrEmpty(tkn) && targetName.Equals(tkn, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return VerifyTargetNameByFileName(target, targetName);
        }

        static bool VerifyTargetNameByFileName(Assembly target, string targetName)
        {
            targetName = RemoveFileSuffix(targetName);
            // An entry assembly with an empty CodeBase is matched against the process file name
            // taken from the first command-line argument.
            if (string.IsNullOrEmpty(target.GetName().CodeBase) && (target == Assembly.GetEntryAssembly()))
            {
                var args = Environment.GetCommandLineArgs();
                if (args != null && args.Length > 0)
                {
                    if (string.Compare(RemoveFileSuffix((new FileInfo(args[0])).Name), targetName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }
            foreach (var module in target.GetLoadedModules())
            {
                var name = RemoveFileSuffix(module.Name);
                // Module names in angle brackets are replaced by the module's ScopeName before
                // comparing.
                if (name.StartsWith("<") && name.EndsWith(">"))
                {
                    name = RemoveFileSuffix(module.ScopeName);
                }
                if (string.Compare(name, targetName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the token as uppercase hex without dashes, or an empty string when there is no
        /// token or reading it throws.
        /// </summary>
        static string GetAssemblyPublicKeyToken(Assembly asm)
        {
            try
            {
                var token = asm.GetName().GetPublicKeyToken();
                if (token != null && token.Length > 0)
                {
                    return BitConverter.ToString(token).Replace("-", string.Empty);
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when asm1 has a token and it equals asm2's; an empty token never matches.
        /// </summary>
        static bool HasSamePublicKeyToken(Assembly asm1, Assembly asm2)
        {
            var token1 = GetAssemblyPublicKeyToken(asm1);
            if (!string.IsNullOrEmpty(token1))
            {
                var token2 = GetAssemblyPublicKeyToken(asm2);
                if (string.Compare(token1, token2, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty prefix counts as a match and leaves targetName unchanged.
        /// </summary>
        static bool RemoveTargetPrefix(ref string targetName, string prefix)
        {
            if (string.IsNullOrEmpty(prefix))
                return true;
            var prefix_key = prefix + ".";
            if (targetName.StartsWith(prefix_key, StringComparison.OrdinalIgnoreCase))
            {
                targetName = targetName.Substring(prefix_key.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Strips only a trailing ".exe" or ".dll", ignoring case; other extensions are left in
        /// place.
        /// </summary>
        static string RemoveFileSuffix(string filename)
        {
            if ((filename.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) || filename.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)))
            {
                filename = filename.Substring(0, filename.Length - 4);
            }
            return filename;
        }
    }
}
