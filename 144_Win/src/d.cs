/// <summary>
/// Picks the license session for this assembly's products and keeps it for later license-dialog,
/// product and level queries. GetLoaderMembers reflects over license product types once under a
/// lock and binds to a static member of LicenseLoader&lt;T&gt; for each type. FindLicense reads
/// those members in that order, validates each session against the assembly's product-info
/// attributes and the session's version string, and stores the winner in currentLicense.
/// TryClaimLicense adds a once-per-day, process-wide check on top of the base class's claim.
/// </summary>
internal sealed class ProductLicenseProvider : LicenseDialogHost<LicenseProduct> {
    private LicenseSession<LicenseProduct> currentLicense;

    private C1.Util.Licensing.C1ProductInfoAttribute[] productInfos;

    private AboutBoxHandler aboutBoxHandler;

    private System.Collections.Generic.List<System.Type> licenseTypes;

    /// <summary>
    /// Always appended after any discovered types, so these are searched last and in this order.
    /// </summary>
    private System.Type[] knownLicenseTypes = new System.Type[] {
            typeof(PerpetualLicense),
            typeof(StandardLicense),
            typeof(SubscriptionLicense),
            typeof(TrialLicense),
            typeof(EvaluationLicense),
            typeof(ExtendedLicense),
            typeof(BundleLicense),
            typeof(LocalLicense),
            typeof(NetworkLicense),
            typeof(LegacyLicense),
            typeof(BaseLicense)
    };

    private readonly object syncRoot = new object();

    public ProductLicenseProvider() {
        // Read once here and used by IsValidLicense to check that a license names one of this
        // assembly's product codes.
        productInfos = System.Reflection.CustomAttributeExtensions.GetCustomAttributes(System.Reflection.Assembly.GetExecutingAssembly(), typeof(C1.Util.Licensing.C1ProductInfoAttribute)) as C1.Util.Licensing.C1ProductInfoAttribute[];
    }

    internal void SetAboutBoxHandler(AboutBoxHandler handler) {
        aboutBoxHandler = handler;
    }

    protected override bool HasAboutBox() {
        return aboutBoxHandler != null;
    }

    protected override void ShowAboutBox() {
        if (aboutBoxHandler != null) {
            aboutBoxHandler();
        }
    }

    /// <summary>
    /// Does nothing until FindLicense has stored a session in currentLicense.
    /// </summary>
    internal void RecordLicenseUsage(object instance) {
        if (currentLicense != null) {
            ShowLicenseDialog(currentLicense.Product, currentLicense.e, currentLicense, instance);
        }
    }

    protected override bool TryClaimLicense(LicenseProduct product, LicenseKind kind, LicenseSession<LicenseProduct> session, object instance) {
        bool claimed = base.TryClaimLicense(product, kind, session, instance);
        if (claimed) {
            // The key joins today's ticks with the two hash codes. Because the intern pool lasts
            // for the whole process, it works as a process-wide set. The first claim for a product
            // and n pair on a given day succeeds, and a repeat on the same day returns false.
            string claimKey = System.DateTime.Today.Ticks.ToString() + product.GetHashCode().ToString() + session.n.GetHashCode().ToString();
            if (string.IsInterned(claimKey) == null) {
                string.Intern(claimKey);
            } else {
                claimed = false;
            }
        }

        return claimed;
    }

    internal LicenseProduct CurrentProduct() {
        return currentLicense?.Product;
    }

    internal int GetLicenseLevel() {
        // Any kind other than LicenseKind.e gives level 0. This reads currentLicense directly, so
        // FindLicense must have run first.
        if (currentLicense.e != LicenseKind.e) {
            return 0;
        }

        return currentLicense.x();
    }

    protected override bool IsLicenseCheckEnabled() {
        return LicenseSettings.n_;
    }

    protected override LicenseSession<LicenseProduct> CreateDefaultLicense() {
        return new FallbackLicense<LicenseProduct>(new StandardLicense());
    }

    private bool IsValidLicense(LicenseSession<LicenseProduct> license) {
        LicenseSession<LicenseProduct> licenseData = license;
        bool isValid = false;
        // A session with an empty h is rejected straight away. Only kinds c and e go on to the
        // product and version checks.
        if (!string.IsNullOrEmpty(licenseData.h)) {
            LicenseKind kind = licenseData.e;
            if (kind == LicenseKind.c || kind == LicenseKind.e) {
                // The product's d is split on commas. At least one of those codes must match a
                // ProductCode from this assembly's attributes.
                if (!System.Linq.Enumerable.Any(productInfos, delegate (C1.Util.Licensing.C1ProductInfoAttribute p) {
                        return System.Linq.Enumerable.Contains(licenseData.Product.d.Split(new char[] {
                                        ','
                            }), p.ProductCode);
                    })) {
                    return false;
                }

                string version = licenseData.h;
                // A session whose g is set, or whose h contains "Trial" in any case, passes
                // without a build check.
                if (licenseData.g || version.IndexOf("Trial", System.StringComparison.OrdinalIgnoreCase) > -1) {
                    isValid = true;
                } else if (version.StartsWith("v", System.StringComparison.OrdinalIgnoreCase)) {
                    int year = 0;
                    int release = 0;
                    // The year comes from characters 1 to 4 and the release from character 6. For
                    // example, "v2023.1" gives year 2023 and release 1, so the limit is (2023 + 1)
                    // * 10 + 1 = 20241, and the license is valid only if the product's c.Build is
                    // at most 20241.
                    if (int.TryParse(version.Substring(1, 4), out year) && int.TryParse(version.Substring(6, 1), out release)) {
                        isValid = licenseData.Product.c.Build <= ((year + 1) * 10 + release);
                    }
                }
            }
        }

        return isValid;
    }

    private System.Reflection.MemberInfo[] GetLoaderMembers(string memberName) {
        System.Type loaderType;
        System.Reflection.MemberInfo[] members;
        // The type list is built once under syncRoot. After that it is only read, so the code
        // below runs outside the lock.
        lock (syncRoot) {
            if (licenseTypes == null) {
                System.Type[] types = null;
                try {
                    types = System.Reflection.Assembly.GetExecutingAssembly().GetTypes();
                } catch (System.Reflection.ReflectionTypeLoadException ex) {
                    types = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(ex.Types, delegate (System.Type t) {
                        return t != null;
                    }));
                } catch {
                    types = new System.Type[0];
                }

                licenseTypes = new System.Collections.Generic.List<System.Type>(System.Linq.Enumerable.Where(types, delegate (System.Type p) {
                    // Subclasses found in the assembly come first. Known types are skipped here so
                    // that AddRange can add them at the end without duplicates.
                    return p.IsSubclassOf(typeof(LicenseProduct)) && !System.Linq.Enumerable.Contains(knownLicenseTypes, p);
                }));
                licenseTypes.AddRange(knownLicenseTypes);
            }
        }

        loaderType = typeof(LicenseLoader<>);
        members = new System.Reflection.MemberInfo[licenseTypes.Count];
        for (int index = 0; index < licenseTypes.Count; index++) {
            // Each type closes LicenseLoader<T>, and the first public static member named
            // memberName is taken. The result stays in the same order as licenseTypes.
            System.Reflection.MemberInfo[] found = loaderType.MakeGenericType(new System.Type[] { licenseTypes[index] }).GetMember(memberName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            members[index] = found[0];
        }

        return members;
    }

    private LicenseSession<LicenseProduct> FindLicense(string memberName) {
        LicenseSession<LicenseProduct> result = null;
        System.Reflection.MemberInfo[] array = GetLoaderMembers(memberName);
        // The order matters because the first valid candidate, or the first of kind f, ends the
        // search.
        for (int i = 0; i < array.Length; i++) {
            LicenseSession<LicenseProduct> candidate = ((System.Reflection.PropertyInfo)array[i]).GetValue(null) as LicenseSession<LicenseProduct>;
            if (IsValidLicense(candidate)) {
                result = candidate;
                break;
            }

            // For kinds c and d, the candidate with the greatest f by ordinal comparison is kept.
            // Kind c is wrapped in a ProxyLicense. For example, d with f "2022" followed by c with
            // f "2023" leaves a proxy of the second.
            if (candidate.e == LicenseKind.c || candidate.e == LicenseKind.d) {
                if (result == null || string.CompareOrdinal(result.f, candidate.f) < 0) {
                    LicenseSession<LicenseProduct> chosen;
                    if (candidate.e != LicenseKind.c) {
                        chosen = candidate;
                    } else {
                        LicenseSession<LicenseProduct> proxy = new ProxyLicense<LicenseProduct>(candidate);
                        chosen = proxy;
                    }

                    result = chosen;
                }
            }

            if (candidate.e == LicenseKind.f) {
                result = candidate;
                break;
            }
        }

        // Stored even when it is null, so a search that finds nothing clears the previous session.
        currentLicense = result;
        return result;
    }

    protected override LicenseSession<LicenseProduct> GetDesignTimeLicense() {
        return FindLicense("DesignTimeLicense");
    }

    protected override LicenseSession<LicenseProduct> GetRunTimeLicense() {
        return FindLicense("RunTimeLicense");
    }

    protected override void SetLicenseContext(System.ComponentModel.LicenseContext context) {
        // The context is written to every loader's static property so that all product types see
        // the same context.
        System.Reflection.MemberInfo[] array = GetLoaderMembers("WriteLicenseContextProp");
        foreach (System.Reflection.MemberInfo member in array) {
            ((System.Reflection.PropertyInfo)member).SetValue(null, context);
        }
    }

    internal delegate void AboutBoxHandler();
}
/// <summary>
/// Writes diagnostic logs under BaseDirectory/gclm/log. Each log lists the licensed component, the
/// entry, calling and executing assemblies, and every loaded assembly with its modules and license
/// resources.
/// </summary>
internal static class LicenseRefresher {
    public static string BaseDirectory;

    private static bool? logExists;

    public static bool LogExists() {
        // The folder's existence is checked only on the first call and then cached, so a log
        // folder created later is not noticed. BaseDirectory must be set before the first call.
        if (!logExists.HasValue) {
            string logFolder = System.IO.Path.Combine(BaseDirectory, "gclm", "log");
            logExists = System.IO.Directory.Exists(logFolder);
        }

        return (bool)logExists;
    }

    public static void WriteLog(LicensedComponent component) {
        // The file name has one-second resolution, and CreateText replaces an existing file. Two
        // logs written in the same second therefore keep only the last one.
        System.IO.StreamWriter writer = System.IO.File.CreateText(System.IO.Path.Combine(BaseDirectory, "gclm", "log", string.Format("{0:yyMMddHHmmss}.log", System.DateTime.Now)));
        writer.WriteLine(string.Format("Product: {0}, {1}, {2}", component.b, component.c, component.a));
        // The entry assembly can be null, and GetAssemblyName writes "[null]" in that case.
        writer.WriteLine(string.Format("Entry Assembly: {0}", GetAssemblyName(System.Reflection.Assembly.GetEntryAssembly())));
        writer.WriteLine(string.Format("Calling Assembly: {0}", GetAssemblyName(System.Reflection.Assembly.GetCallingAssembly())));
        writer.WriteLine(string.Format("Executing Assembly: {0}", GetAssemblyName(System.Reflection.Assembly.GetExecutingAssembly())));
        writer.WriteLine(new string('-', 80));
        System.Reflection.Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
        foreach (System.Reflection.Assembly assembly in assemblies) {
            WriteAssemblyInfo(writer, assembly);
        }

        writer.Close();
    }

    private static void WriteAssemblyInfo(System.IO.StreamWriter writer, System.Reflection.Assembly assembly) {
        // Errors are caught per assembly, so one failing assembly adds an exception entry and the
        // remaining assemblies are still logged.
        try {
            writer.WriteLine("- " + assembly.GetName()?.ToString());
            // Dynamic assemblies are marked and skipped, because modules and manifest resources
            // are not listed for them.
            if (assembly.IsDynamic) {
                writer.WriteLine("  - [Dynamic]");
                return;
            }

            writer.WriteLine("  - Modules");
            System.Reflection.Module[] modules = assembly.GetModules();
            foreach (System.Reflection.Module module in modules) {
                writer.WriteLine(string.Format("    - {0}({1})", module.Name, module.ScopeName));
            }

            writer.WriteLine("  - Resources");
            string[] manifestResourceNames = assembly.GetManifestResourceNames();
            foreach (string resourceName in manifestResourceNames) {
                // Only resources ending in .gclicx or .licenses, in any case, are dumped.
                if (resourceName.EndsWith(".gclicx", System.StringComparison.OrdinalIgnoreCase) || resourceName.EndsWith(".licenses", System.StringComparison.OrdinalIgnoreCase)) {
                    writer.WriteLine(string.Format("    - {0}= {1}", resourceName, ReadResourceAsBase64(assembly, resourceName)));
                }
            }
        } catch (System.Exception ex) {
            writer.WriteLine("- Exception:" + ex.GetType()?.ToString());
            writer.WriteLine(ex.Message);
            writer.WriteLine(ex.StackTrace);
        }
    }

    private static string GetAssemblyName(System.Reflection.Assembly assembly) {
        if (assembly == (System.Reflection.Assembly)null) {
            return "[null]";
        }

        return assembly.GetName().ToString();
    }

    private static string ReadResourceAsBase64(System.Reflection.Assembly assembly, string resourceName) {
        System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName);
        using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream)) {
            // The whole resource is read in one call using its stream length and returned as
            // Base64 text, which fits on the single log line.
            return System.Convert.ToBase64String(reader.ReadBytes((int)stream.Length));
        }
    }
}
