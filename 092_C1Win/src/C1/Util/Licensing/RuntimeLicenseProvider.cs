/*
 * Decides, each time a licensed component is created, whether it may run and whether the
 * evaluation dialog appears. CreateLicense first lets approved calling assemblies through, then
 * builds a RuntimeLicense from installed license details at design time or from keys found by
 * LicenseKeyLoader at run time. An invalid result may still be accepted through a local web
 * request, a machine-wide registry entry, or the evaluation dialog that ValidateLicense shows and
 * UsageDataTracker limits per type and day. An expired evaluation ends in a LicenseException. The
 * static keyprovided flag carries acceptance across later calls in the process.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace C1.Util.Licensing
{
    // a license provider for C1 components.
    internal class RuntimeLicenseProvider : LicenseProvider
    {
        // is a key actually provided?
        private static bool keyprovided;
        // the component is in 'internal' mode, or the design mode check failed
        private static bool isInternalMode;

        // GetLicense is the only method that needs implementation.        
        public override License GetLicense(LicenseContext context, Type type,
            object instance, bool allowExceptions)
        {
            // The context and allowExceptions arguments are not passed on; CreateLicense reads
            // LicenseManager.CurrentContext and allows exceptions.
            return CreateLicense(type, instance);
        }

        // get license, exceptions allowed
        internal static RuntimeLicense CreateLicense(Type type, object instance)
        {
            return CreateLicense(type, instance, true);
        }
        // get license and exception indicator
        internal static RuntimeLicense CreateLicense(Type type, object instance, bool allowExceptions)
        {
            return CreateLicense(type, instance, allowExceptions, true);
        }
        internal static RuntimeLicense CreateLicense(Type type, object instance, bool allowExceptions, bool mustPlaySplash)
        {
            // An approved caller gets a valid license with no details, skipping every check and
            // dialog.
            if (C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                return new RuntimeLicense(type, LicenseState.Valid);
            }
            // Reset on every call, so a call that need not show the dialog skips the designer-host
            // probe in IsInDesignMode.
            isInternalMode = !mustPlaySplash;
            LicenseContext licenseContext = LicenseManager.CurrentContext;
            bool inDesignMode = IsInDesignMode(licenseContext);
            RuntimeLicense licence = inDesignMode ?
                LicenseFromContext(type, licenseContext)
                :
                LicenseFromKeyStore(type, licenseContext);
            if (!licence.IsValid())
            {
                // Design mode was detected by the host probe while the context still reports run
                // time.
                if (inDesignMode && licenseContext.UsageMode == LicenseUsageMode.Runtime)
                {
                    keyprovided = true;
                }
                // a web application served from localhost counts as supplied with a key
                if (!inDesignMode && LicenseSuppliedForWebServer(instance))
                {
                    keyprovided = true;
                    // UsesSavedKey is set on this instance only, while keyprovided also spares
                    // later calls.
                    licence.SetUsesSavedKey(true);
                }
                if (!inDesignMode && !keyprovided)
                {
                    try
                    {
                        string subRegistryKey = "Software\\VelteNor\\RuntimeLicenseCheck";
                        using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(subRegistryKey, false))
                        {
                            // The machine-wide entry only counts together with a valid installed
                            // license, and that design-time lookup also records the license's key
                            // in the context.
                            if (registryKey != null && LicenseFromContext(type, licenseContext).IsValid())
                            {
                                keyprovided = true;
                            }
                        }
                    }
                    // no license anyway since OpenSubKey will fail when no entry exists (usual situation). suppress this
                    catch { }
                }
            }
            if (!licence.IsValid())
            {
                if (!keyprovided)
                {
                    // only show the nag dialog if the application is user interactive to avoid trouble in windows services
                    if (allowExceptions && Environment.UserInteractive)
                    {
                        try
                        {
                            // Set before the dialog, so any CreateLicense call made while it is
                            // open sees the flag and shows no second dialog.
                            keyprovided = true;
                            ValidateLicense(type, licence, inDesignMode);
                        }
                        catch (Exception e)
                        {
                            // Only a LicenseException for an expired trial propagates; any other
                            // failure leaves keyprovided false and falls into the allow-anyway
                            // path below.
                            if (licence.IsTrialExpired() && e is LicenseException)
                            {
                                keyprovided = false;
                                throw e;
                            }
                            else
                            {
                                keyprovided = false;
                            }
                        }
                    }

                    // Reached when the dialog was not attempted, for example in a non-interactive
                    // process or with exceptions disallowed, or when it failed without the
                    // expired-trial exception.
                    if (!keyprovided)
                    {
                        // key not provided, allow execution anyway
                        licence.SetHasNagged(true);
                        keyprovided = true;

                        if (inDesignMode)
                        {
                            // At design time an expired trial writes a time-stamped evaluation key
                            // into the current context, which LicenseFromKeyStore recognizes by
                            // its prefix.
                            if (licence.DaysLeft() < 0 || licence.IsTrialExpired())
                            {
                                if (licence.IsTrialExpired()) { licence.SaveLicenseKey(type); }
                            }
                        }
                        // At run time both conditions are needed. A build-date count past
                        // TrialDays sets the expiry flag itself, so an application built 35 days
                        // ago, with DaysLeft -5, throws when it reaches this check.
                        if (!inDesignMode && licence.DaysLeft() < 0 && licence.IsTrialExpired())
                        {
                            throw new LicenseException(licence.LicensedType());
                        }
                    }
                }
                else if (licence.DaysLeft() < 0 || licence.IsTrialExpired())
                {
                    if (inDesignMode && licence.IsTrialExpired())
                    {
                        licence.SaveLicenseKey(type);
                    }
                    if (licence.DaysLeft() < 0 && licence.IsTrialExpired())
                    {
                        throw new LicenseException(licence.LicensedType());
                    }
                }
            }

            return licence;
        }

        internal static void ClearState()
        {
        }

        // shows the nag dialog at most once a day and rejects an expired evaluation
        internal static void ValidateLicense(Type type, RuntimeLicense license, bool designTime)
        {
            int daysLeft = license.DaysLeft();
            // An expired trial raises the bar to five days, so from DaysLeft 5 downward the dialog
            // appears on every call rather than once a day. Otherwise it repeats only when
            // DaysLeft is 0 or less.
            int threshold = license.IsTrialExpired() ? 5 : 0;
            // HasRecordedUsage must run before RecordUsage for the latter to skip work already
            // done. With a low daysLeft the && short-circuit skips it, and RecordUsage checks the
            // registry itself.
            UsageDataTracker tracker = new UsageDataTracker(type, null);
            if (daysLeft > threshold && tracker.HasRecordedUsage())
            {
                return;
            }
            ShowAboutDialog(type, license, designTime);
            // After the dialog, an invalid, expired trial fails when no days remain. At design
            // time the evaluation key is saved first, and an Expired license state also fails.
            if (license != null && !license.IsValid() && license.IsTrialExpired())
            {
                if (designTime)
                {
                    license.SaveLicenseKey(type);
                    if (license.IsExpired() || license.DaysLeft() <= 0)
                    {
                        throw new LicenseException(license.LicensedType());
                    }
                }
                else if (license.DaysLeft() <= 0)
                {
                    throw new LicenseException(license.LicensedType());
                }
            }
            // Only design-time showings are recorded; a run-time dialog leaves no record of its
            // own for the once-a-day check.
            if (designTime)
            {
                tracker.RecordUsage();
            }
        }

        // creates a license from a key, valid when the key belongs to one of the type's products
        internal static RuntimeLicense LicenseFromAssembly(Type type, object instance, Assembly assembly, string key)
        {
            // The attribute is looked up on the given assembly, while product codes are compared
            // against the attributes of type.Assembly.
            if (!HasProductInfoAttribute(assembly))
            {
                return new RuntimeLicense(type, LicenseState.Invalid);
            }
            try
            {
                LicenseDetails details = new LicenseDetails();
                // A key that LicenseDetails cannot parse throws and ends as an invalid license.
                details.Parse(key);
                foreach (object attr in type.Assembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), true))
                {
                    if (((C1ProductInfoAttribute)attr).ProductCode == details.GetProductCode())
                    {
                        return new RuntimeLicense(type, LicenseState.Valid, details);
                    }
                }
            }
            catch { }
            return new RuntimeLicense(type, LicenseState.Invalid);
        }

        // design time: get the installed license and save it into the license context
        internal static RuntimeLicense LicenseFromContext(Type type, LicenseContext licenseContext)
        {
            // Details come from the installed license for the type, not from any key in the
            // context.
            LicenseDetails details = LicenseDetails.FromType(type);
            if (details == null)
            {
                return new RuntimeLicense(type, LicenseState.Invalid);
            }
            if (details.IsExpired())
            {
                return new RuntimeLicense(type, LicenseState.Expired, details);
            }
            if (licenseContext != null)
            {
                // Recording the key lets later GetSavedLicenseKey calls on this context find it.
                licenseContext.SetSavedLicenseKey(type, details.GetSavedKey());
            }
            return new RuntimeLicense(type, LicenseState.Valid, details);
        }

        // run time: get the license from the keys embedded in the loaded assemblies
        internal static RuntimeLicense LicenseFromKeyStore(Type type, LicenseContext licenseContext)
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // The entry assembly is tried first. LoadLicenseKey also accepts a null assembly, as
            // in hosts with no entry assembly, and then searches the app domain's license file or
            // the loaded assemblies.
            string key = LicenseKeyLoader.LoadLicenseKey(licenseContext, type, entryAssembly);
            RuntimeLicense license;
            if (key == null)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                // Reversed, as in the loader's own scan, before trying each non-dynamic assembly
                // in turn.
                Array.Reverse(assemblies);
                foreach (Assembly assembly in assemblies)
                {
                    if (!IsDynamicAssembly(assembly))
                    {
                        key = LicenseKeyLoader.LoadLicenseKey(licenseContext, type, assembly);
                        if (key != null)
                        {
                            break;
                        }
                    }
                }
            }
            if (key == null)
            {
                // no key: the evaluation period counts from the last build of the application
                RuntimeLicense unlicensed = new RuntimeLicense(type, LicenseState.Invalid);
                if (entryAssembly != null)
                {
                    try
                    {
                        if (entryAssembly.Location != null && File.Exists(entryAssembly.Location))
                        {
                            DateTime built = File.GetLastWriteTimeUtc(entryAssembly.Location);
                            DateTime now = DateTime.UtcNow;
                            TimeSpan age = now.Subtract(built).Duration();
                            // Days since the entry assembly's file was last written count as days
                            // used: a file written 35 days ago gives daysUsed 35 and DaysLeft -5,
                            // which marks the trial expired. Duration makes a future write time
                            // count forward as well.
                            unlicensed.daysUsed = age.Days;
                            if (unlicensed.DaysLeft() < 0)
                            {
                                unlicensed.SetTrialExpired(true);
                            }
                        }
                    }
                    catch { }
                }
                return unlicensed;
            }
            try
            {
                LicenseDetails details = new LicenseDetails();
                // A key that parses as license details is valid without any check of its product
                // code.
                details.Parse(key);
                return new RuntimeLicense(type, LicenseState.Valid, details);
            }
            catch { }
            // a saved evaluation key holds the time it was saved
            license = new RuntimeLicense(type, LicenseState.Invalid);
            // An unparsable key saved by SaveLicenseKey starts with this class name. Any other
            // unparsable key stays an invalid license with no expiry flag.
            if (key.StartsWith(license.ToString()))
            {
                license.SetTrialExpired(true);
                license.daysUsed = int.MaxValue;
                string stamp = key.Substring(license.ToString().Length);
                long value = 0L;
                // A key saved 40 days ago yields daysUsed 40 and DaysLeft -10. When the stamp does
                // not parse, daysUsed keeps its not-computed value, and DaysLeft falls back to the
                // stored records in CalculateDaysUsed.
                if (long.TryParse(stamp, out value))
                {
                    DateTime now = DateTime.UtcNow;
                    TimeSpan elapsed = now.Subtract(DateTime.FromBinary(value));
                    license.daysUsed = elapsed.Duration().Days;
                }
            }
            return license;
        }

        internal static void ShowAboutBox(object instance)
        {
            // Does nothing when no type in the instance's hierarchy comes from an assembly with
            // product info.
            Type type = FindLicensedType(instance);
            if (type != null)
            {
                ShowAbout(type, null);
            }
        }

        private static void ShowAbout(Type type, RuntimeLicense lic)
        {
            using (AboutForm aboutDlg = new AboutForm(type, lic))
            {
                aboutDlg.ShowDialog();
            }
        }

        internal static void ShowAboutDialog(Type type, RuntimeLicense lic, bool designTime)
        {
            using (AboutForm aboutDlg = new AboutForm(type, lic, designTime))
            {
                aboutDlg.ShowDialog();
            }
        }

        internal static Type FindLicensedType(object instance)
        {
            // Walks from the instance's own type up its base types and returns the most derived
            // one whose assembly has product info; a null instance throws.
            for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (HasProductInfoAttribute(type.Assembly))
                    return type;
            }

            return null;
        }

        // check whether the supplied assembly has a product info attribute
        // the linker may rename the attribute so don't do a straight comparison
        private static bool HasProductInfoAttribute(Assembly assembly)
        {
            object[] attr = assembly.GetCustomAttributes(false);
            foreach (Object o in attr)
            {
                if (o.GetType().Name == "C1ProductInfoAttribute")
                    return true;
            }
            return false;
        }

        private static bool LicenseSuppliedForWebServer(object instance)
        {
            try
            {
                BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // Follows Context, then Request, by reflection, public or not. A missing property
                // leaves the current object in place, so the next name is looked up on that object
                // instead.
                string[] requestListeners = "Context.Request".Split('.');
                object o = instance;
                foreach (string member in requestListeners)
                {
                    if (o != null)
                    {
                        PropertyInfo pi = o.GetType().GetProperty(member, fields);
                        if (pi != null)
                        {
                            o = pi.GetValue(o, null);
                        }
                    }
                }

                if (o != null)
                {
                    // the host name in the url comes from the client, so the request must also originate locally
                    PropertyInfo urlInfo = o.GetType().GetProperty("Url", fields);
                    PropertyInfo localInfo = o.GetType().GetProperty("IsLocal", fields);
                    if (urlInfo != null && localInfo != null)
                    {
                        object url = urlInfo.GetValue(o, null);
                        object isLocal = localInfo.GetValue(o, null);
                        return url != null
                            && url.ToString().StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase)
                            && isLocal is bool && (bool)isLocal;
                    }
                }
            }
            catch { }

            return false;
        }

        private static bool IsInDesignMode(LicenseContext licenseContext)
        {
            if (licenseContext.UsageMode == LicenseUsageMode.Designtime)
            {
                return true;
            }

            // the license context does not always report design time, so look at the app domain manager
            if (!isInternalMode)
            {
                try
                {
                    // A failure of the probe disables it until the next CreateLicense call resets
                    // isInternalMode.
                    return IsExpressionDesigning();
                }
                catch
                {
                    isInternalMode = true;
                    return false;
                }
            }

            return false;
        }

        // no license context, maybe hosted by a designer
        private static bool IsExpressionDesigning()
        {
            // Requires runtime major version 2 or later. It matches the domain manager's text,
            // which is its type name unless ToString is overridden, against the names of known
            // designer-host managers.
            if (Environment.Version.Major >= 2)
            {
                AppDomainManager dom = AppDomain.CurrentDomain.DomainManager;
                if (dom != null)
                {
                    string managerName = dom.ToString();
                    if (managerName.StartsWith("Microsoft.VisualStudio.") && managerName.EndsWith(".VsAppDomainManager"))
                        return true;
                    // also for blend.
                    if (managerName == "Microsoft.Expression.DesignHost.Isolation.Primitives.ProcessAppDomainManager")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal static bool IsDynamicAssembly(Assembly assembly)
        {
            // Callers skip assemblies reported here when searching for license resources.
            if (assembly is System.Reflection.Emit.AssemblyBuilder)
                return true;
            if (assembly.GetType().FullName == "System.Reflection.Emit.InternalAssemblyBuilder")
            {
                return true;
            }
            return false;
        }

        private static int ComputeHash(string text)
        {
            // Null or empty text hashes to 0 without encoding.
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            return ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
        }

        private static int ComputeHash(byte[] data)
        {
            uint hash = 0u;
            // The hash depends only on the UTF-8 bytes, so the same text gives the same value in
            // every process. Each byte is added and mixed in by shifts, and the final three steps
            // spread the bits. Arithmetic wraps in uint, and the int cast may give a negative
            // number.
            foreach (byte b in data)
            {
                hash += b;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash << 11;
            hash += hash << 15;
            return (int)hash;
        }

        // remembers per type and day whether the nag dialog was shown
        private class UsageDataTracker
        {
            /// <summary>
            /// This is the same current-user subkey that RuntimeLicense uses for first-use dates.
            /// </summary>
            private const string UsageRegistryKey = "Software\\VelteNor\\UsageData";
            private bool interned;
            private bool stored;
            private string valueName;
            private string today;
            private string internKey;

            internal UsageDataTracker(Type type, string suffix = null)
            {
                // The value name is a hash of the type's assembly-qualified name with a nag_
                // prefix and an optional suffix. The stored value is a hash of today's date, so a
                // record made on an earlier day no longer matches.
                valueName = ComputeHash(string.Format("nag_{0}", type.AssemblyQualifiedName) + (suffix != null ? suffix : "")).ToString();
                today = ComputeHash(DateTime.Today.ToBinary().ToString()).ToString();
                // Joining both hashes gives a per-type, per-day string that can be interned as an
                // in-process marker without touching the registry.
                internKey = valueName + today;
            }

            internal bool HasRecordedUsage()
            {
                bool result = false;
                try
                {
                    // string.IsInterned returns null until RecordUsage has interned this exact
                    // text, so a record made earlier in the same process is found here first.
                    interned = result = !string.IsNullOrEmpty(string.IsInterned(internKey));
                    if (!result)
                    {
                        using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(UsageRegistryKey, false))
                        {
                            if (registryKey != null)
                            {
                                string value = registryKey.GetValue(valueName) as string;
                                // stored remembers that the registry already holds today's value,
                                // letting RecordUsage skip the write.
                                stored = result = value == today;
                            }
                        }
                    }
                }
                catch { }
                return result;
            }

            internal void RecordUsage()
            {
                if (!interned)
                {
                    string.Intern(internKey);
                    if (!stored)
                    {
                        try
                        {
                            using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(UsageRegistryKey))
                            {
                                // The value is compared again because HasRecordedUsage may not
                                // have run, and it is rewritten only when it differs from today's
                                // hash. Registry failures are ignored, leaving only the in-process
                                // marker.
                                if (registryKey.GetValue(valueName) as string != today)
                                {
                                    registryKey.SetValue(valueName, today);
                                }
                                stored = true;
                            }
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
