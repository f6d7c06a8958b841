/*
 * Resolves a product's license in two ways and caches each result per thread. DesignTimeLicense
 * reads a key file and a date file from a per-product folder, and gets the last-use date by
 * combining the date file with the product id. RunTimeLicense first asks a run-time LicenseManager
 * context for a saved key. It then searches the .gclicx manifest resources of loaded assemblies,
 * matched by public key token or module name, and falls back to an empty license. SaveLicenseKey
 * writes the design-time key with a date into a LicenseContext, in the three-part form that
 * GetRuntimeLicenseContextLicense reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// Resolves the design-time and run-time licenses of a product.
/// </summary>
internal static class LicenseLoader<Product> where Product : LicensedComponent, new()
{
    /// <summary>
    /// ThreadStatic gives every thread, per closed Product type, its own cache, so each new thread
    /// resolves the licenses again; the null checks need no lock.
    /// </summary>
    [ThreadStatic]
    private static License<Product> s_designTimeLicense;
    [ThreadStatic]
    private static License<Product> s_runTimeLicense;

    #region Static Accessors

    /// <summary>
    /// The license read from the license files in the common license folder.
    /// </summary>
    public static License<Product> DesignTimeLicense
    {
        get
        {
            if (s_designTimeLicense == null)
            {
                // GetValidLicense always constructs a license, so this resolution runs at most
                // once per thread unless it throws.
                s_designTimeLicense = GetValidLicense(new Product());
            }
            return s_designTimeLicense;
        }
    }

    /// <summary>
    /// The license used at runtime. A key saved in the runtime license context is consulted
    /// first. Otherwise, the license resources of the loaded assemblies are consulted.
    /// </summary>
    public static License<Product> RunTimeLicense
    {
        get
        {
            if (s_runTimeLicense == null)
            {
                License<Product> designTimeLicense = null;
                try
                {
                    // Setting the context to null and reading it back makes LicenseManager supply
                    // its default run-time context, so the lookup ignores any design-time context;
                    // the caller's context is put back afterwards. Any exception leaves the
                    // license null, and the code falls through to the resource search.
                    var currentContext = LicenseManager.CurrentContext;
                    LicenseManager.CurrentContext = null;
                    designTimeLicense = GetRuntimeLicenseContextLicense(LicenseManager.CurrentContext);
                    LicenseManager.CurrentContext = currentContext;
                }
                catch (Exception)
                {
                }

                if ((designTimeLicense == null) || (designTimeLicense.LicenseState == LicenseKind.NotChecked))
                {
                    var productLicense = GetProductLicense(new Product());

                    // A context license that is NotChecked is replaced only when the resource
                    // license has p set. For example, a NotChecked context license and a resource
                    // license with p false keeps the context license; with no context license, the
                    // resource result is taken as is, even null.
                    if ((designTimeLicense == null) || ((productLicense != null) && (productLicense.p)))
                        designTimeLicense = productLicense;
                }

                if (designTimeLicense == null)
                {
                    // worst case: no license, but we need something to carry the state
                    designTimeLicense = new License<Product>(null, true, DateTime.MinValue);
                }
                // Sets up the refresher trigger with the license folder path if it has none.
                // Failures here are swallowed so they never change the license that is returned.
                try
                {
                    if (LicenseRefresher.TriggerType == null)
                        LicenseRefresher.TriggerType = GetLicenseFolder();
                    if (LicenseRefresher.HasTriggerLicense())
                        LicenseRefresher.CreateRepaintTriggerLicense(new Product());
                }
                catch (Exception)
                {
                    // ignore it 
                }

                // Only this assignment fills the cache, so later reads on this thread skip the
                // whole search.
                s_runTimeLicense = designTimeLicense;
            }
            return s_runTimeLicense;
        }
    }

    internal static string GetLicenseFolder()
    {
        // Windows uses the machine-wide CommonApplicationData folder. MacOSX, Unix and platform
        // value 128 use the per-user LocalApplicationData folder. Both get the same fixed
        // subfolder.
        bool isWindows = true;
        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.MacOSX:
            case PlatformID.Unix:
            case (PlatformID)128:
                isWindows = false;
                break;
        }
        return Path.Combine(Environment.GetFolderPath(isWindows ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData), "GrapeCity");
    }

    #endregion Static Accessors

    #region License Resolution

    private static License<Product> GetValidLicense(Product product)
    {
        // look for design time license in file system
        string rawKey = null;
        string nativeData = null;
        string basePath = GetLicenseFolder();
        // Path.Combine with ".license" as the last part yields a file literally named .license
        // inside a folder named after the product id, for example <folder>\<id>\.license.
        string filePath = Path.Combine(basePath, product.m_productId.ToString(), ".license");
        if (File.Exists(filePath))
        {
            // Contents are trimmed. A missing or empty file leaves the key null or empty, but a
            // license object is still returned.
            rawKey = File.ReadAllText(filePath);
            if (!string.IsNullOrEmpty(rawKey))
                rawKey = rawKey.Trim();
        }
        string dateFilePath = Path.Combine(basePath, product.m_productId.ToString(), ".data");
        if (File.Exists(dateFilePath))
        {
            nativeData = File.ReadAllText(dateFilePath);
            if (!string.IsNullOrEmpty(nativeData))
                nativeData = nativeData.Trim();
        }
        // The false flag marks this file-based license; licenses from resources and from the
        // license context pass true.
        return new License<Product>(rawKey, false, GetLastUseTime(product.m_productId, nativeData));
    }
    /// <summary>
    /// Treats both GUIDs as 16 bytes and XORs them position by position. For each k from 0 to 7,
    /// bytes 2k and 2k+1 form a pair. If both XOR results are equal, that value becomes byte k of a
    /// 64-bit number; otherwise byte k is 0xFF. For example, a pair giving 0x12 and 0x12 yields
    /// 0x12, and a pair giving 0x12 and 0x13 yields 0xFF. The number is read as DateTime binary; a
    /// bad GUID string or an invalid binary value gives MinValue.
    /// </summary>
    private static DateTime GetLastUseTime(Guid productId, string nativeDate)
    {
        if (string.IsNullOrEmpty(nativeDate))
        {
            return DateTime.MinValue;
        }            
        DateTime lastUseTime = DateTime.MinValue;
        try
        {
            Guid guid1 = productId;
            Guid guid2 = Guid.Parse(nativeDate);
            byte[] data1 = guid1.ToByteArray();
            byte[] data2 = guid2.ToByteArray();
            long lastUse = 0L;
            for (int time = 0; time < 8;  time++)
            {
                long lastUseTimePart = 255L;
                if ((data1[time * 2] ^ data2[time * 2]) == (data1[time * 2 + 1] ^ data2[time * 2 + 1]))
                {
                    lastUseTimePart = (byte)(data1[time * 2] ^ data2[time * 2]);
                }
                // Shifting by 8 * time puts byte k in bits 8k to 8k+7, so the first pair becomes
                // the lowest byte.
                lastUse |= (lastUseTimePart & 255L) << 8 * time;
            }
            lastUseTime = DateTime.FromBinary(lastUse);
        }
        catch
        {
            /* ignore it */
        }
        return lastUseTime;
    }
    /// <summary>
    /// The search order is fixed. First come the entry assembly's own resources, then resources in
    /// any loaded assembly that target the entry assembly, then any loaded assembly's resources
    /// with no target. The last step only counts for compatibility products or keys that carry the
    /// plugin marker. With no entry assembly, the untargeted search is accepted without that
    /// filter.
    /// </summary>
    private static License<Product> GetProductLicense(Product product)
    {
        var entryAssembly = Assembly.GetEntryAssembly();

        if (entryAssembly != null)
        {
            var productLicense = GetProductLicense(product, entryAssembly, null);
            if (productLicense != null)
                return productLicense;
            productLicense = GetProductLicense(product, entryAssembly);
            if (productLicense != null)
                return productLicense;
            productLicense = GetProductLicense(product, null);
            if (productLicense != null)
            {
                if (product.IsLicenseCompatibilityProduct)
                    return productLicense;
                else
                {
                    var licKey = productLicense.i;
                    if (!string.IsNullOrEmpty(licKey) && licKey.Contains("[plugin-lic]"))
                        return productLicense;
                }
            }
        }
        else
        {
            return GetProductLicense(product, null);
        }

        /* Nothing's found, or found stuff doesn't work for us */
        return null;
    }
    private static License<Product> GetProductLicense(Product product, Assembly targetAssembly)
    {
        // The first license found, in GetAssemblies order, wins.
        foreach (var loadedAsssembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            var productLicense = GetProductLicense(product, loadedAsssembly, targetAssembly);
            if (productLicense != null)
                return productLicense;
        }
        return null;
    }
    private static License<Product> GetProductLicense(Product product, Assembly candidate, Assembly targetAssembly)
    {
        License<Product> licenseInfo = null;
        // Dynamic assemblies are skipped because they do not support manifest resource
        // enumeration. Resource names are matched without regard to case, and read or parse errors
        // in one resource are swallowed so the search goes on.
        if (candidate.IsDynamic == false)
        {
            var mnames = candidate.GetManifestResourceNames();
            foreach (var mname in mnames)
            {
                if (mname.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        var stream = candidate.GetManifestResourceStream(mname);
                        licenseInfo = GetLicenseInfoFromGclicxStream(product, candidate, targetAssembly, stream);
                    }
                    catch
                    {
                        // ignore it 
                    }
                    if (licenseInfo != null)
                        break;
                }
            }
        }
        return licenseInfo;
    }

    private static License<Product> GetLicenseInfoFromGclicxStream(Product product, Assembly candidate, Assembly targetAssembly, Stream stream)
    {
        var lines = new List<string>();
        using (var reader = new StreamReader(stream))
        {
            while (!reader.EndOfStream)
                lines.Add(reader.ReadLine());
        }
        // Guid.ToString gives the hyphenated form, and the first line that starts with it,
        // ignoring case, is used.
        var productId = product.m_productId.ToString();
        string rnlLine = null;
        foreach (var line in lines)
        {
            if (!string.IsNullOrEmpty(line) && line.StartsWith(productId, StringComparison.OrdinalIgnoreCase))
            {
                rnlLine = line;
                break;
            }
        }
        if (!string.IsNullOrEmpty(rnlLine))
        {
            return GetLicenseInfoFromRnlLine(candidate, targetAssembly, rnlLine);
        }
        return null;
    }

    private static License<Product> GetLicenseInfoFromRnlLine(Assembly candidate, Assembly targetAssembly, string rnlLine)
    {
        // The line must have exactly five semicolon fields: product id, DateTime binary, Base64
        // UTF-8 assembly names, and two key parts. For example, "<id>;<binary>;<base64>;x;y"
        // yields the key "x;y". A parse error in fields 1 or 2 throws to the caller's catch.
        string[] parts = rnlLine.Split(';');
        if (parts.Length != 5)
            return null;
        var date = DateTime.FromBinary(long.Parse(parts[1], CultureInfo.InvariantCulture));
        var assemblyNames = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(parts[2]));
        var rawLicense = parts[3] + ";" + parts[4];
        // The second path accepts a resource whose names match the candidate when no target is
        // set, but only if the candidate has the same public key token as the target.
        if (IsExpectedSplitRnlKey(candidate, targetAssembly, assemblyNames))
        {
            return new License<Product>(rawLicense, true, date);
        }
        else if (targetAssembly != null
            && IsExpectedSplitRnlKey(candidate, null, assemblyNames)
            && IsSameStrongName(candidate, targetAssembly))
        {
            return new License<Product>(rawLicense, true, date);
        }            
        return null;
    }

    /// <summary>
    /// With a target set, the names must start with the target's token hex plus a dot, or else its
    /// simple name plus a dot, and that prefix is stripped. The rest must then equal the
    /// candidate's token or name the candidate's file or module. For example,
    /// "&lt;token&gt;.App.exe" is stripped to "App.exe", which then matches a module named App.
    /// </summary>
    private static bool IsExpectedSplitRnlKey(Assembly candidate, Assembly targetAssembly, string assemblyNames)
    {
        if (targetAssembly != null)
        {
            bool nameMatches = false;
            var version = GetVersionString(targetAssembly);
            if (!string.IsNullOrEmpty(version))
                nameMatches = ContainsName(ref assemblyNames, version);
            if (!nameMatches)
            {
                var name = targetAssembly.GetName().Name;
                if (!string.IsNullOrEmpty(name))
                    nameMatches = ContainsName(ref assemblyNames, name);
            }
            if (!nameMatches)
                return false;
        }
        var entryVersion = GetVersionString(candidate);
        if (!string.IsNullOrEmpty(entryVersion) && assemblyNames.Equals(entryVersion, StringComparison.OrdinalIgnoreCase))
            return true;
        return IsEntryAssembly(candidate, assemblyNames);
    }
    private static bool IsEntryAssembly(Assembly candidate, string assemblyNames)
    {
        assemblyNames = RemoveExtension(assemblyNames);
        // An entry assembly with no Location is checked against the process file name from the
        // first command-line argument.
        if (string.IsNullOrEmpty(candidate.Location) && candidate == Assembly.GetEntryAssembly())
        {
            // make sure that the candidate matches the producing process
            string[] args = Environment.GetCommandLineArgs();
            if (args != null && args.Length > 0 && string.Compare(RemoveExtension(new FileInfo(args[0]).Name), assemblyNames, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
        }
        foreach (var module in candidate.GetLoadedModules())
        {
            var moduleName = RemoveExtension(module.Name);
            // Modules loaded from memory report an angle-bracketed name, so their scope name is
            // compared instead.
            if (moduleName.StartsWith("<") && moduleName.EndsWith(">"))
            {
                moduleName = RemoveExtension(module.ScopeName);
            }
            if (string.Compare(moduleName, assemblyNames, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
        }
        return false;
    }
    private static string GetVersionString(Assembly assembly)
    {
        try
        {
            // Returns the public key token as uppercase hex without dashes; an unsigned assembly
            // or any error gives an empty string.
            var version = assembly.GetName().GetPublicKeyToken();
            if (version != null && version.Length > 0)
                return BitConverter.ToString(version).Replace("-", string.Empty);
        }
        catch
        {
        }
        return string.Empty;
    }
    private static bool IsSameStrongName(Assembly candidate, Assembly targetAssembly)
    {
        var candidateVersion = GetVersionString(candidate);
        // An unsigned candidate never matches, even when the target is unsigned too.
        if (!string.IsNullOrEmpty(candidateVersion))
        {
            var targetVersion = GetVersionString(targetAssembly);
            if (string.Compare(candidateVersion, targetVersion, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
        }
        return false;
    }
    private static bool ContainsName(ref string candidate, string productName)
    {
        if (string.IsNullOrEmpty(productName))
            return true;
        var lowerName = productName + '.';
        // The trailing dot stops partial matches: "Lib" matches "Lib.App" and leaves "App", but it
        // does not match "Library.App". The ref parameter hands the stripped rest back to the
        // caller.
        if (candidate.StartsWith(lowerName, StringComparison.OrdinalIgnoreCase))
        {
            candidate = candidate.Substring(lowerName.Length);
            return true;
        }
        return false;
    }
    private static string RemoveExtension(string name)
    {
        // Strips only one trailing .exe or .dll, ignoring case.
        if (name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) || name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            name = name.Substring(0, name.Length - 4);
        return name;
    }

    #endregion License Resolution

    public static LicenseContext WriteLicenseContextProp
    {
        set { SaveLicenseKey(value); }
    }

    public static void SaveLicenseKey(LicenseContext value)
    {
        var designTimeLicense = DesignTimeLicense;
        string key = designTimeLicense == null ? null : designTimeLicense.NativeData;
        if (string.IsNullOrEmpty(key))
            return;
        var segs = new List<string>();
        // A NotChecked license saves MinValue; any other state saves today's date, in DateTime
        // binary form.
        var lastUse = designTimeLicense.LicenseState == LicenseKind.NotChecked ? DateTime.MinValue : DateTime.Today;
        segs.Add(lastUse.ToBinary().ToString(CultureInfo.InvariantCulture));
        segs.Add(key);
        string segment = string.Join(";", segs);
        // The proxy reports the product id as its assembly-qualified name, so a context that files
        // keys by that name stores the key per product. The read side splits on ';' into exactly
        // three parts, so this round-trips only if the key holds exactly one ';'.
        value.SetSavedLicenseKey(new LicenseTypeProxy(), segment);
    }

    private static License<Product> GetRuntimeLicenseContextLicense(LicenseContext licensingContext)
    {
        bool licenseContext = false;
        LicenseTypeProxy derivedHelp = new LicenseTypeProxy();
        // Tries a key saved with no assembly first, then each loaded assembly. A key from an
        // assembly with the entry assembly's token counts as direct; any other assembly's key is
        // marked as a plugin key. With no entry assembly, GetVersionString returns empty, so a
        // signed candidate is marked too.
        string key = licensingContext.GetSavedLicenseKey(derivedHelp, null);
        if (string.IsNullOrEmpty(key))
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            foreach (var candidate in AppDomain.CurrentDomain.GetAssemblies())
            {
                key = licensingContext.GetSavedLicenseKey(derivedHelp, candidate);
                if (!string.IsNullOrEmpty(key))
                {
                    if (IsSameStrongName(candidate, entryAssembly))
                        break;
                    licenseContext = true;
                    break;
                }
            }
        }
        if (string.IsNullOrEmpty(key))
            return null;
        string[] parts = key.Split(';');
        // The stored form must have exactly three parts: the date, then two key parts joined back
        // with ';'. A bad date throws to the caller's catch.
        if (parts.Length != 3)
            return null;
        var lastUse = DateTime.FromBinary(long.Parse(parts[0], CultureInfo.InvariantCulture));
        var licenseInfo = new License<Product>(parts[1] + ";" + parts[2], true, lastUse);
        if (licenseContext)
        {
            // license context should be used for plugin library only
            var instance = new Product();
            // Plugin-sourced keys count only for compatibility products or keys with the plugin
            // marker; otherwise null sends RunTimeLicense on to the resource search.
            if (instance.IsLicenseCompatibilityProduct)
                return licenseInfo;
            else
            {
                var licKey = licenseInfo.i;
                if (!string.IsNullOrEmpty(licKey) && licKey.Contains("[plugin-lic]"))
                    return licenseInfo;
            }
            return null;
        }
        return licenseInfo;
    }

    /// <summary>
    /// Delegates to Product's type but reports a new Product's id as its assembly-qualified name,
    /// so saved keys are looked up by product id.
    /// </summary>
    private class LicenseTypeProxy : TypeDelegator
    {
        public LicenseTypeProxy() : base(typeof(Product))
        {
        }

        public override string AssemblyQualifiedName
        {
            get { return new Product().m_productId.ToString(); }
        }
    }
}
