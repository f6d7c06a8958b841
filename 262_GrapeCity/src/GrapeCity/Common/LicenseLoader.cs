/*
 * Finds and caches the license for product type T0 in two forms, each cached per thread on first
 * access. The design-time license is read from a per-product folder under the machine or user
 * application-data directory, with its activation date recovered from a companion GUID file. The
 * run-time license is tried first from the current LicenseContext's saved key, then from embedded
 * ".gclicx" resources in the entry and loaded assemblies, and otherwise falls back to an empty
 * license. SaveDesignTimeLicense writes the design-time key into a LicenseContext in the
 * "date;key" layout that LoadFromLicenseContext reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace GrapeCity.Common
{
    internal static class LicenseLoader<T0> where T0 : LicenseTarget, new()
    {
        /// <summary>
        /// Per-thread cache: each thread loads its own copy on first access, and
        /// LoadFromUserProfile never returns null, so the load happens once per thread.
        /// </summary>
        [ThreadStatic]
        private static ProductLicense<T0> designTimeLicense;

        /// <summary>
        /// Per-thread cache, filled once per thread; the getter's final fallback keeps it non-null
        /// after the first read.
        /// </summary>
        [ThreadStatic]
        private static ProductLicense<T0> runTimeLicense;

        /// <summary>
        /// Gets the design time license info.
        /// </summary>
        /// <value>The design time license info.</value>
        public static ProductLicense<T0> DesignTimeLicense
        {
            get
            {
                // The file read happens lazily here, on the first access from each thread.
                if (LicenseLoader<T0>.designTimeLicense == null)
                {
                    LicenseLoader<T0>.designTimeLicense = LicenseLoader<T0>.LoadFromUserProfile(Activator.CreateInstance<T0>());
                }
                return LicenseLoader<T0>.designTimeLicense;
            }
        }

        /// <summary>
        /// Gets the run time license info.
        /// </summary>
        /// <value>The run time license info.</value>
        public static ProductLicense<T0> RunTimeLicense
        {
            get
            {
                if (LicenseLoader<T0>.runTimeLicense == null)
                {
                    ProductLicense<T0> fromContent = null;
                    // Any failure while reading or parsing the context's saved key is ignored so
                    // the assembly search still runs.
                    try
                    {
                        fromContent = LicenseLoader<T0>.LoadFromLicenseContext(LicenseManager.CurrentContext);
                    }
                    catch
                    {
                    }
                    if (fromContent == null)
                    {
                        fromContent = LicenseLoader<T0>.LoadFromAssemblies(Activator.CreateInstance<T0>());
                    }
                    if (fromContent == null)
                    {
                        // Fallback with no key and DateTime.MinValue, so callers get a license
                        // object even when nothing was found.
                        fromContent = new ProductLicense<T0>(null, true, DateTime.MinValue);
                    }
                    LicenseLoader<T0>.runTimeLicense = fromContent;
                }
                return LicenseLoader<T0>.runTimeLicense;
            }
        }

        private static ProductLicense<T0> LoadFromUserProfile(T0 product)
        {
            string license = null;
            string data = null;
            bool isWindows = true;
            // Unix, MacOSX and the value 128 count as non-Windows; every other platform id is
            // treated as Windows.
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                case (PlatformID)128:
                    isWindows = false;
                    break;
            }
            // Windows reads the machine-wide common application data folder, other platforms the
            // per-user local one.
            Environment.SpecialFolder editionDataFolder = isWindows ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData;
            string appDataDir = Environment.GetFolderPath(editionDataFolder);
            // The key file is named ".license" inside a folder named after the product id; a
            // missing file leaves the key null.
            string targetDir = Path.Combine(appDataDir, "GrapeCity", product.ProductId().ToString(), ".license");
            if (File.Exists(targetDir))
            {
                license = File.ReadAllText(targetDir);
                if (!string.IsNullOrEmpty(license))
                {
                    license = license.Trim();
                }
            }
            // The ".data" file beside it holds a GUID string that DecodeDate turns into the
            // activation date; if it is missing, the date is DateTime.MinValue.
            string targetDir2 = Path.Combine(appDataDir, "GrapeCity", product.ProductId().ToString(), ".data");
            if (File.Exists(targetDir2))
            {
                data = File.ReadAllText(targetDir2);
                if (!string.IsNullOrEmpty(data))
                {
                    data = data.Trim();
                }
            }
            DateTime activationDate = LicenseLoader<T0>.DecodeDate(product.ProductId(), data);
            return new ProductLicense<T0>(license, false, activationDate);
        }

        /// <summary>
        /// Returns DateTime.MinValue for empty data or any parse failure, such as a string that is
        /// not a GUID.
        /// </summary>
        private static DateTime DecodeDate(Guid productId, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return DateTime.MinValue;
            }
            DateTime result = DateTime.MinValue;
            try
            {
                Guid guid = productId;
                Guid value = Guid.Parse(data);
                byte[] dataBytes0 = guid.ToByteArray();
                byte[] dataBytes = value.ToByteArray();
                long num = 0L;
                // Each of the eight date bytes comes from one pair of GUID bytes: if both bytes of
                // the pair XOR to the same value, that value is used, otherwise the byte becomes
                // 255. For example, pair XORs 0x12 and 0x12 give 0x12, but 0x12 and 0x13 give
                // 0xFF.
                for (int i = 0; i < 8; i++)
                {
                    long num2 = 255L;
                    if ((dataBytes0[i * 2] ^ dataBytes[i * 2]) == (dataBytes0[i * 2 + 1] ^ dataBytes[i * 2 + 1]))
                    {
                        num2 = (byte)(dataBytes0[i * 2] ^ dataBytes[i * 2]);
                    }
                    // Byte i is shifted into bits 8*i, so pair 0 fills the lowest byte of the long
                    // passed to DateTime.FromBinary.
                    num |= (num2 & 255L) << 8 * i;
                }
                result = DateTime.FromBinary(num);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Writes the license context property.
        /// </summary>
        /// <value>The license context.</value>
        public static LicenseContext WriteLicenseContextProp
        {
            // Setting this property only forwards the context to SaveDesignTimeLicense; there is
            // no getter.
            set
            {
                LicenseLoader<T0>.SaveDesignTimeLicense(value);
            }
        }

        /// <summary>
        /// Writes the license info to the license context.
        /// </summary>
        public static void SaveDesignTimeLicense(LicenseContext licenseContext)
        {
            string licenseKey = LicenseLoader<T0>.DesignTimeLicense.LicenseKey();
            // Nothing is written when the design-time license has no key.
            if (string.IsNullOrEmpty(licenseKey))
            {
                return;
            }
            List<string> list = new List<string>();
            // Stores today's date as its binary long in invariant culture, followed by the key,
            // joined with ';'.
            list.Add(DateTime.Today.ToBinary().ToString(CultureInfo.InvariantCulture));
            list.Add(licenseKey);
            string l = string.Join(";", list);
            licenseContext.SetSavedLicenseKey(new LicenseKeyType(), l);
        }

        private static ProductLicense<T0> LoadFromLicenseContext(LicenseContext licenseContext)
        {
            // Looks the key up under LicenseKeyType, the same type SaveDesignTimeLicense uses, so
            // both sides agree on the lookup name.
            string savedKey = licenseContext.GetSavedLicenseKey(new LicenseKeyType(), null);
            if (string.IsNullOrEmpty(savedKey))
            {
                return null;
            }
            string[] array = savedKey.Split(new char[]
            {
                ';'
            });
            // Exactly three parts are required: the date plus a key that itself holds one ';', as
            // rejoined below; any other count yields no license.
            if (array.Length != 3)
            {
                return null;
            }
            // long.Parse throws on a malformed date part, and the RunTimeLicense getter catches
            // that.
            DateTime now = DateTime.FromBinary(long.Parse(array[0]));
            string key = array[1] + ";" + array[2];
            return new ProductLicense<T0>(key, true, now);
        }

        private static ProductLicense<T0> LoadFromAssemblies(T0 product)
        {
            // With an entry assembly, the search runs in order: the entry assembly itself, then
            // loaded assemblies whose lines carry the entry name plus "." as a prefix, then any
            // loaded assembly under stricter acceptance.
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly != null)
            {
                ProductLicense<T0> fromAssembly = LicenseLoader<T0>.FindInAssembly(product, assembly, null);
                if (fromAssembly != null)
                {
                    return fromAssembly;
                }
                fromAssembly = LicenseLoader<T0>.FindInLoadedAssemblies(product, assembly.GetName().Name + ".");
                if (fromAssembly != null)
                {
                    return fromAssembly;
                }
                fromAssembly = LicenseLoader<T0>.FindInLoadedAssemblies(product, null);
                if (fromAssembly != null)
                {
                    // A match from an unrelated assembly is accepted only if the product allows
                    // any assembly, or if its product version contains the "[plugin-lic]" marker.
                    if (product.AllowsAnyAssemblyLicense())
                    {
                        return fromAssembly;
                    }
                    string productVersion = fromAssembly.ProductVersion();
                    if (!string.IsNullOrEmpty(productVersion) && productVersion.Contains("[plugin-lic]"))
                    {
                        return fromAssembly;
                    }
                }
                return null;
            }
            // Without an entry assembly, the first license found in any loaded assembly is
            // accepted with no further checks.
            return LicenseLoader<T0>.FindInLoadedAssemblies(product, null);
        }

        private static ProductLicense<T0> FindInLoadedAssemblies(T0 product, string prefix)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // Assemblies are scanned in AppDomain order, and the first one that yields a license
            // wins.
            for (int i = 0; i < assemblies.Length; i++)
            {
                Assembly assembly = assemblies[i];
                ProductLicense<T0> found = LicenseLoader<T0>.FindInAssembly(product, assembly, prefix);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static ProductLicense<T0> FindInAssembly(T0 product, Assembly assembly, string prefix)
        {
            ProductLicense<T0> result = null;
            // Dynamic assemblies are skipped, since they cannot list manifest resources.
            if (assembly.IsDynamic)
            {
                return result;
            }
            string[] manifestResourceNames = assembly.GetManifestResourceNames();
            for (int i = 0; i < manifestResourceNames.Length; i++)
            {
                string name = manifestResourceNames[i];
                // Only resources ending in ".gclicx" in any case are read; a failing or
                // non-matching resource falls through to the next.
                if (name.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        Stream licxStream = assembly.GetManifestResourceStream(name);
                        result = LicenseLoader<T0>.ReadLicenseStream(product, assembly, prefix, licxStream);
                    }
                    catch
                    {
                    }
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private static ProductLicense<T0> ReadLicenseStream(T0 product, Assembly assembly, string prefix, Stream stream)
        {
            List<string> list = new List<string>();
            using (StreamReader streamReader = new StreamReader(stream))
            {
                while (!streamReader.EndOfStream)
                {
                    list.Add(streamReader.ReadLine());
                }
            }
            string productId = product.ProductId().ToString();
            string licenseLine = null;
            // Takes the first non-empty line that starts with the product id's string form,
            // compared without regard to case; later matching lines are ignored.
            foreach (string current in list)
            {
                if (!string.IsNullOrEmpty(current))
                {
                    if (current.StartsWith(productId, StringComparison.OrdinalIgnoreCase))
                    {
                        licenseLine = current;
                        break;
                    }
                }
            }
            if (!string.IsNullOrEmpty(licenseLine))
            {
                return LicenseLoader<T0>.ParseLicenseLine(assembly, prefix, licenseLine);
            }
            return null;
        }

        /// <summary>
        /// Expects five ';'-separated fields: an id, a binary date, a Base64 UTF-8 module name and
        /// a key split over two fields. Any other count returns null.
        /// </summary>
        private static ProductLicense<T0> ParseLicenseLine(Assembly assembly, string prefix, string line)
        {
            string[] array = line.Split(new char[]
            {
                ';'
            });
            if (array.Length != 5)
            {
                return null;
            }
            DateTime activationDate = DateTime.FromBinary(long.Parse(array[1]));
            byte[] bytes = Convert.FromBase64String(array[2]);
            string moduleName = Encoding.UTF8.GetString(bytes);
            string key = array[3] + ";" + array[4];
            // With a prefix, the module name must start with it and is then stripped. For example,
            // with entry assembly "App" the prefix is "App.", so "App.Tool.dll" becomes
            // "Tool.dll"; names without the prefix are rejected.
            if (!string.IsNullOrEmpty(prefix))
            {
                if (moduleName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    moduleName = moduleName.Substring(prefix.Length);
                }
                else
                {
                    return null;
                }
            }
            bool flag = false;
            // The license counts only if the assembly that carries it has a loaded module with
            // exactly this name, compared case-sensitively.
            foreach (Module module in assembly.GetLoadedModules())
            {
                if (module.Name == moduleName)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                return null;
            }
            return new ProductLicense<T0>(key, true, activationDate);
        }

        /// <summary>
        /// Wraps T0 but reports the product id string as its assembly-qualified name, so license
        /// contexts that key saved licenses by that name store and find them under the product id.
        /// </summary>
        private class LicenseKeyType : TypeDelegator
        {
            public LicenseKeyType() : base(typeof(T0))
            {
            }

            public override string AssemblyQualifiedName
            {
                get
                {
                    return Activator.CreateInstance<T0>().ProductId().ToString();
                }
            }
        }
    }
}
