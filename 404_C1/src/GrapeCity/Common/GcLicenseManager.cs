/*
 * Finds and caches license data for product type T. DesignTimeLicense reads a license string and
 * an encoded base date from files under a platform-dependent application-data folder.
 * RunTimeLicense searches embedded resources ending in .gclicx, first in the entry assembly and
 * then in every loaded assembly, and takes the first line that starts with the product GUID. It
 * parses that line's five semicolon-separated fields and accepts the license only if the assembly
 * name stored in it matches the assembly carrying it, by public key token or by file or module
 * name, optionally prefixed with the entry assembly's token or name. Both results are kept in
 * [ThreadStatic] fields, so each thread does its own lookup once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace GrapeCity.Common
{
    /// <summary>
    /// T must have a parameterless constructor because each lookup builds a fresh product instance
    /// to read its Guid and settings.
    /// </summary>
    internal static class GcLicenseManager<T>
        where T : Product, new()
    {
        //--------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// デザイン時のライセンスの有無をご返します。
        /// </summary>
        /// <returns></returns>
        [System.Reflection.Obfuscation(Exclude = true)] // #144485: Don't obfuscate now...
        public static LicenseData<T> DesignTimeLicense
        {
            get
            {
                // get the license for this thread
                if (_designTimeLicense == null)
                {
                    // Because the field is [ThreadStatic], a new thread starts with null and reads
                    // the files again.
                    _designTimeLicense = GetDesignTimeLicenseNative(new T());
                }

                return _designTimeLicense;
            }
        }

        /// <summary>
        /// 実行時のライセンスの有無をご返します。
        /// </summary>
        /// <returns></returns>
        [System.Reflection.Obfuscation(Exclude = true)] // #144485: Don't obfuscate now...
        public static LicenseData<T> RunTimeLicense
        {
            get
            {
                // get the license for this thread
                if (_runTimeLicense == null)
                {
                    // With license still null, the native resource search below always runs and
                    // its result is taken as is.
                    LicenseData<T> license = null;

                    // try to search legacy license
                    if(license == null || license.State == ActivationState.TrialExpired)
                    {
                        LicenseData<T> native = GetRunTimeLicenseNative(new T());
                        if (license == null || (native != null && native.IsValid)) license = native;
                    }

                    // no license, return license instance indicating no license
                    if (license == null)
                    {
                        // When nothing is found, a license with a null key, the runtime flag set
                        // and DateTime.MinValue as base date is cached, so later calls on this
                        // thread do not search again.
                        license = new LicenseData<T>(null, true /* don't let design */, DateTime.MinValue);
                    }

                    // Logging is best effort: any exception from folder lookup or writing is
                    // swallowed, so it can never stop the license from being returned and cached.
                    try
                    {
                        if (RuntimeLog.GCFolder == null)
                        {
                            RuntimeLog.GCFolder = GetGrapeCityFolder();
                        }
                        if (RuntimeLog.IsEnabled())
                        {
                            RuntimeLog.Write(new T());
                        }
                    }
                    catch { }

                    // The cache is only filled after logging, so a failure in the search itself
                    // leaves the field null and the next call retries.
                    _runTimeLicense = license;
                }
                return _runTimeLicense;
            }
        }

        #endregion
        //--------------------------------------------------------------------------

        //--------------------------------------------------------------------------
        #region ** infrastructure functionality

        internal static string GetGrapeCityFolder()
        {
            // Everything except Unix, MacOSX and the extra platform value counts as Windows.
            bool isWindows = true;
            switch (Environment.OSVersion.Platform)
            {
                // Pure Linux in .NET Core 3.0.
                // https://github.com/dotnet/core/blob/master/release-notes/3.0/3.0-supported-os.md#linux
                case PlatformID.Unix:
                // For .NET Core before 3.0.
                case PlatformID.MacOSX:
                case (PlatformID)128: // For macOS in .NET Core before 3.0.
                    isWindows = false; 
                    break;
            }

            // Windows uses the machine-wide CommonApplicationData folder; other platforms use the
            // per-user LocalApplicationData folder.
            Environment.SpecialFolder envFolder
                = isWindows ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData;
            string specialFolder = Environment.GetFolderPath(envFolder);
            return Path.Combine(specialFolder, "GrapeCity");
        }

        /// <summary>
        /// .netのライセンス処理用のdesigntimeライセンスを取得します。
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        private static LicenseData<T> GetDesignTimeLicenseNative(T product)
        {
            string licenseString = null;
            string productData = null;

            string commonDataFolder = GetGrapeCityFolder();

            // check if .license exists first
            // CommonAppDataFolder/GrapeCity/guid.license
            string licensePath = Path.Combine(commonDataFolder , product.Guid.ToString() , ".license");
            if (File.Exists(licensePath))
            {
                licenseString = File.ReadAllText(licensePath);
                // Trimming drops surrounding whitespace and line breaks so the key can be compared
                // exactly.
                if (!string.IsNullOrEmpty(licenseString)) licenseString = licenseString.Trim();
            }

            // read .data. we ignore read error
            string dataPath = Path.Combine(commonDataFolder, product.Guid.ToString(), ".data");
            if(File.Exists(dataPath))
            {
                productData = File.ReadAllText(dataPath);
                if (!string.IsNullOrEmpty(productData)) productData = productData.Trim();
            }

            // A missing or unreadable .data file yields DateTime.MinValue as the base date.
            DateTime baseDate = ParseProductData(product.Guid, productData);
            return new LicenseData<T>(licenseString, false /* never runtime */, baseDate);
        }

        /// <summary>
        /// Derives a date from the product GUID and a GUID stored as text. For each of the 8 byte
        /// pairs (0-1, 2-3, ...) it XORs the two GUIDs' bytes; when both bytes of a pair give the
        /// same XOR value, that value becomes one byte of a long, otherwise 0xFF does. Pair k fills
        /// bits 8k to 8k+7, so the first pair is the lowest byte. The long is then read with
        /// DateTime.FromBinary. For example, if pair 0 XORs to 0x12 and 0x12, the low byte is 0x12.
        /// A data string that does not parse as a GUID, or a long that FromBinary rejects, leaves
        /// DateTime.MinValue.
        /// </summary>
        static DateTime ParseProductData(Guid guid, string data)
        {
            if (string.IsNullOrEmpty(data)) return DateTime.MinValue;

            DateTime time = DateTime.MinValue;
            try
            {
                Guid guid1 = guid;
                Guid guid2 = Guid.Parse(data);

                byte[] bytes1 = guid1.ToByteArray();
                byte[] bytes2 = guid2.ToByteArray();

                long l = 0;
                for (int cnt = 0; cnt < 8; cnt++)
                {
                    long c = 0xff;
                    if ((bytes1[cnt * 2] ^ bytes2[cnt * 2]) == (bytes1[cnt * 2 + 1] ^ bytes2[cnt * 2 + 1]))
                    {
                        c = (byte)(bytes1[cnt * 2] ^ bytes2[cnt * 2]);
                    }
                    // Masking with 0xFF before shifting keeps each byte in its own 8-bit slot.
                    l |= (c & 0xff) << (8 * cnt);
                }

                time = DateTime.FromBinary(l);
            }
            catch { }
            return time;
        }

        /// <summary>
        /// .netのライセンス処理用のランタイムライセンスを取得します。
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        private static LicenseData<T> GetRunTimeLicenseNative(T product)
        {
            // license can be embedded to installed main target app
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                // Passing null as entry means the stored name is checked directly against the
                // entry assembly, with no prefix required.
                LicenseData<T> found = GetRunTimeLicenseNativeCore(product, entry, null);
                if (found != null)
                {
                    return found;
                }
                else
                {
                    // reference resolution failure in the ASP.NET Core
                    found = GetRunTimeLicenseNativeFromDomain(product, entry);
                    if (found != null)
                    {
                        return found;
                    }

                    // Third pass, with no prefix required: any library's own license is accepted
                    // only if the product allows licenses in libraries or the license features
                    // contain "[plugin-lic]".
                    found = GetRunTimeLicenseNativeFromDomain(product, null);
                    if (found != null)
                    {
                        // found client library license
                        if (product.AllowLicenseInLibrary)
                        {
                            return found;
                        }

                        string features = found.Features;
                        if (!string.IsNullOrEmpty(features) && features.Contains("[plugin-lic]"))
                        {
                            return found;
                        }
                    }

                    // else no license found except entry
                    return null; 
                }
            }
            else
            {
                // reference resolution failure in the ASP.NET Core
                return GetRunTimeLicenseNativeFromDomain(product, null);
            }
        }

        /// <summary>
        /// Returns the first license found in the order GetAssemblies lists the loaded assemblies;
        /// entry is passed through to name verification as the required prefix source.
        /// </summary>
        private static LicenseData<T> GetRunTimeLicenseNativeFromDomain(T product, Assembly entry)
        {
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in asms) // asms is ordered by execution time
            {
                LicenseData<T> found = GetRunTimeLicenseNativeCore(product, asm, entry);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// .netのライセンス処理用のランタイムライセンスを取得します。
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        private static LicenseData<T> GetRunTimeLicenseNativeCore(T product, Assembly target, Assembly entry)
        {
            LicenseData<T> licenseData = null;

            // Dynamic assemblies are skipped before any resource access.
            if (target.IsDynamic)
            {
                return licenseData;
            }

            string [] names  = target.GetManifestResourceNames();
            foreach(string name in names)
            {
                // Only resources whose names end in .gclicx, in any case, are read.
                if(!name.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Any exception while reading or parsing one resource, such as a bad number or bad
                // Base64 in ParseNativeLicenseData, is swallowed and the next resource is tried.
                try
                {
                    using (Stream stream = target.GetManifestResourceStream(name))
                    {
                        licenseData = GetRunTimeLicenseNativeFromStream(product, target, entry, stream);
                    }
                }
                catch { }
                
                // stop iteration if license found
                if (licenseData != null) break;
            }

            return licenseData;
        }

        /// <summary>
        /// Reads every line of the resource, then uses the first non-empty line that starts with
        /// the product GUID string (case-insensitive); later matching lines are ignored.
        /// </summary>
        private static LicenseData<T> GetRunTimeLicenseNativeFromStream(T product, Assembly target, Assembly entry, Stream stream)
        {
            List<string> legacies = new List<string>();
            using(StreamReader reader = new StreamReader(stream))
            {
                while(!reader.EndOfStream)
                {
                    legacies.Add(reader.ReadLine());
                }
            }

            // find appropriate license line
            string productGuid = product.Guid.ToString();
            string foundLicenseLine = null;
            foreach(string license in legacies)
            {
                if (string.IsNullOrEmpty(license))
                {
                    continue;
                }

                if (!license.StartsWith(productGuid, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                foundLicenseLine = license;
                break;
            }

            if (!string.IsNullOrEmpty(foundLicenseLine))
            {
                return ParseNativeLicenseData(target, entry, foundLicenseLine);
            }
            
            return null;
        }

        /// <summary>
        /// Expects exactly five fields; any other count returns null. Field 1 is a binary DateTime
        /// as a long, field 2 is the licensed assembly name as Base64 of UTF-8 bytes, and fields 3
        /// and 4 are joined with ";" as the serial key.
        /// </summary>
        private static LicenseData<T> ParseNativeLicenseData(Assembly target, Assembly entry, string licenseLine)
        {
            string[] props = licenseLine.Split(';');
            if (props.Length != 5)
            {
                return null;
            }

            // 産品ガイドおよびライセンスキー生成処理に従ってパース
            // - [1] datetime.tobinary()		long ToBinary(datetime.ToUniversalTime())
            // - [2] target assembly's fullname	UTF-8 -> Base64
            // - [3] license key prefix			KD
            // - [4] placeholder				新産品では␣(空白)固定
            DateTime baseDate = DateTime.FromBinary(long.Parse(props[1], CultureInfo.InvariantCulture));
            string assemblyName = Encoding.UTF8.GetString(Convert.FromBase64String(props[2]));
            string serialKey = props[3] + ";" + props[4];

            // First try the name as stored, with the entry prefix rule when entry is given.
            if (VerifyTargetName(target, entry, assemblyName))
            {
                return new LicenseData<T>(serialKey, true /* runtime */, baseDate);
            }

            // Fallback when the prefix rule fails: the name may match the target without a prefix,
            // but then the target and entry assemblies must share a public key token.
            if (entry != null && VerifyTargetName(target, null, assemblyName))
            {
                // PublicKeyToken is used instead of AssemblyName (VerifyTargetNameByFileName does not work well but VerifyTargetName does).
                if (HasSamePublicKeyToken(target, entry))
                {
                    return new LicenseData<T>(serialKey, true /* runtime */, baseDate);
                }
            }

            return null;
        }

        /// <summary>
        /// With an entry assembly, targetName must start with "&lt;entry token&gt;." or "&lt;entry
        /// name&gt;." (case-insensitive); that prefix is removed and the rest is checked against
        /// the target. For example, "MyApp.MyLib" with entry name MyApp leaves "MyLib", which then
        /// matches the target token or a module named MyLib.dll.
        /// </summary>
        static bool VerifyTargetName(Assembly target, Assembly entry, string targetName)
        {
            if (entry != null)
            {
                bool found = false;

                // check with PublicKeyToken
                string ptoken1 = GetAssemblyPublicKeyToken(entry);
                if (!string.IsNullOrEmpty(ptoken1))
                {
                    found = RemoveTargetPrefix(ref targetName, ptoken1);
                }

                // check with AssemblyName
                if (!found)
                {
                    string name1 = entry.GetName().Name;
                    if (!string.IsNullOrEmpty(name1))
                    {
                        found = RemoveTargetPrefix(ref targetName, name1);
                    }
                }

                // blocked. we'll retry with VerifyTargetNameByFileName
                if (!found) 
                {
                    return false;
                }
            }

            // check with PublicKeyToken
            string ptoken2 = GetAssemblyPublicKeyToken(target);
            if (!string.IsNullOrEmpty(ptoken2) && targetName.Equals(ptoken2, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // check with AssemblyName
            return VerifyTargetNameByFileName(target, targetName);
        }

        /// <summary>
        /// Compares the name without a .exe or .dll suffix against the entry's command-line file
        /// name and then against the names of the target's loaded modules, case-insensitively.
        /// </summary>
        static bool VerifyTargetNameByFileName(Assembly target, string targetName)
        {
            targetName = RemoveFileSuffix(targetName);

            // potential failure in the startup process, so try checking command-line twice.
            if (string.IsNullOrEmpty(target.GetName().CodeBase) && target == Assembly.GetEntryAssembly())
            {
                string[] args = Environment.GetCommandLineArgs();
                if (args != null && args.Length != 0)
                {
                    string fullpath = args[0];
                    if (new FileInfo(fullpath).Name is string filename)
                    {
                        if (string.Compare(RemoveFileSuffix(filename), targetName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return true;
                        }
                    }
                }
            }

            // ILMerge/OutputAssembly.GetLoadedModules
            Module[] modules = target.GetLoadedModules();
            foreach (Module module in modules)
            {
                string moduleName = RemoveFileSuffix(module.Name);
                // A module name in angle brackets is not a real file name, so the module's
                // ScopeName is used instead.
                if (moduleName.StartsWith("<") && moduleName.EndsWith(">"))
                {
                    moduleName = RemoveFileSuffix(module.ScopeName);
                }

                if (string.Compare(moduleName, targetName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        private static string GetAssemblyPublicKeyToken(Assembly asm)
        {
            try
            {
                var tokenBytes = asm.GetName().GetPublicKeyToken();
                // BitConverter gives "AB-CD-..."; removing the hyphens leaves a run of uppercase
                // hex digits. Unsigned assemblies or any exception give an empty string.
                if (tokenBytes != null && tokenBytes.Length != 0 && BitConverter.ToString(tokenBytes) is string token)
                {
                    return token.Replace("-", string.Empty);
                }
            }
            catch { }
            return string.Empty;
        }

        private static bool HasSamePublicKeyToken(Assembly asm1, Assembly asm2)
        {
            string ptoken1 = GetAssemblyPublicKeyToken(asm1);
            // An unsigned first assembly never matches, even when the second one is also unsigned.
            if (!string.IsNullOrEmpty(ptoken1))
            {
                string ptoken2 = GetAssemblyPublicKeyToken(asm2);
                if (string.Compare(ptoken1, ptoken2, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes "&lt;prefix&gt;." from the start of targetName and returns true if it was there;
        /// an empty prefix counts as a match and leaves the name unchanged.
        /// </summary>
        private static bool RemoveTargetPrefix(ref string targetName, string prefix)
        {
            if (string.IsNullOrEmpty(prefix))
            {
                return true;
            }
            else
            {
                string test = prefix + ".";
                if (targetName.StartsWith(test, StringComparison.OrdinalIgnoreCase))
                {
                    targetName = targetName.Substring(test.Length);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Strips only one trailing .exe or .dll in any case, so "App.EXE" becomes "App" and
        /// "App.config" is unchanged.
        /// </summary>
        private static string RemoveFileSuffix(string filename)
        {
            if (filename.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ||
                filename.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                filename = filename.Substring(0, filename.Length - 4);
            }
            return filename;
        }

        // スレッドストレージ上のデザイン時ライセンスデータ
        [ThreadStatic]
        static LicenseData<T> _designTimeLicense;
        // スレッドストレージ上のランタイムライセンスデータ
        [ThreadStatic]
        static LicenseData<T> _runTimeLicense;

        #endregion
        //--------------------------------------------------------------------------
    }
}
