/*
 * Connects product licenses to the .NET LicenseProvider model. GetLicense gets license data
 * through overridable hooks, choosing the design-time or run-time license; at run time it falls
 * back to the design-time license when running in a recognised designer host. It then verifies the
 * data and records the context at design time for active licenses. When exceptions are allowed, it
 * may also show a dialog and end a run-time application whose license is not active.
 * WinFormLicenseProvider supplies the dialog and an about-box hook.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
    /// <summary>
    /// Shows LicenseDialog&lt;T&gt; modally and leaves the about-box action to subclasses.
    /// </summary>
    internal abstract class WinFormLicenseProvider<T> : GcNetFxLicenseProvider<T>
        where T : Product, new()
    {
        protected abstract void ShowAboutBox();

        protected override void ShowLicenseDialogCore(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
            var dlg = new LicenseDialog<T>(product, licenseData, ShowAboutBox);
            dlg.ShowDialog();
        }
    }

    /// <summary>
    /// Carries the verification text as its LicenseKey; Dispose has nothing to release.
    /// </summary>
    internal class GcNetFxLicense : System.ComponentModel.License
    {
        private string m_licenseKey;

        public GcNetFxLicense(string licenseKey)
        {
            m_licenseKey = licenseKey;
        }

        public override string LicenseKey
        {
            get { return m_licenseKey; }
        }

        public override void Dispose()
        {
        }
    }

    internal class GcNetFxLicenseProvider<T> : LicenseProvider
        where T : Product, new()
    {
        /// <summary>
        /// Sealed, so subclasses can change only the steps it calls through virtual hooks, not
        /// their order.
        /// </summary>
        public sealed override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            ILicenseData<T> licenseData = null;
            T product;
            ActivationState state;
            string licenseText;

            try
            {
                licenseData = this.GetLicenseCore(context, type, instance);
            }
            catch (Exception ex)
            {
                // When allowExceptions is false, any failure is swallowed and handled as no
                // license.
                if (allowExceptions)
                {
                    // Cannot use C# 6 feature due to Visual Studio
                    if (ex is System.IO.IOException)
                        throw new System.IO.IOException();
                    if (ex is UnauthorizedAccessException)
                        throw new UnauthorizedAccessException();
                    throw;
                }
            }

            if (licenseData == null)
            {
                if (allowExceptions)
                {
                    throw new LicenseException(type);
                }
                else
                {
                    return null;
                }
            }

            product = licenseData.Product;
            licenseData.VerifyLicense(out state, out licenseText);

            // The context is written only in design mode, and only for an active product or trial
            // license.
            if (context.UsageMode == LicenseUsageMode.Designtime)
            {
                if (state == ActivationState.ProductActivated || state == ActivationState.TrialActivated)
                {
                    WriteLicenseContext(context);
                }
            }

            // The dialog and termination happen only when exceptions are allowed; otherwise a
            // license is returned whatever its state.
            if (allowExceptions)
            {
                if (this.ShouldShowLicenseDialog(product, state, licenseData, instance))
                    this.ShowLicenseDialog(product, state, licenseData, instance);
                // Only run-time licenses can end the process.
                if (licenseData.IsRuntime && this.ShouldEndApplication(product, state, licenseData, instance))
                    this.EndApplication(product, state, licenseData, instance);
            }

            // Returned for every state that did not end the process, with the state text as the
            // key.
            return new GcNetFxLicense(licenseText);
        }

        /// <summary>
        /// A static field is separate for each closed generic type, so each T shows at most one
        /// dialog per process, and the field is never reset.
        /// </summary>
        static ShowLicenseHelper _showLicenseHelper;

        class ShowLicenseHelper
        {
            /// <summary>
            /// Constructing the helper shows the dialog, and the field is assigned only after the
            /// constructor, and therefore the dialog, has returned.
            /// </summary>
            public ShowLicenseHelper(GcNetFxLicenseProvider<T> provider, T product, ActivationState state, ILicenseData<T> licenseData, object instance)
            {
                provider.ShowLicenseDialogCore(product, state, licenseData, instance);
            }
        }

        /// <summary>
        /// Design mode returns the design-time license directly; at run time a missing run-time
        /// license falls back to the design-time one only if full trust can be demanded and the
        /// host passes VerifyDesignTimeEnvironment.
        /// </summary>
        protected virtual ILicenseData<T> GetLicenseCore(LicenseContext context, Type type, object instance)
        {
            if (context.UsageMode == LicenseUsageMode.Designtime)
            {
                return this.GetDesignTimeLicenseCore();
            }
            else
            {
                ILicenseData<T> data = this.GetRuntimeLicenseCore();
                if (data == null || data.State == ActivationState.NoLicense)
                {
                    try
                    {
                        // The demand throws under partial trust, and the catch then keeps the null
                        // or no-license result.
                        new PermissionSet(PermissionState.Unrestricted).Demand();
                        if (this.VerifyDesignTimeEnvironment())
                        {
                            return this.GetDesignTimeLicenseCore();
                        }
                    }
                    catch
                    {
                        // Not in a safe environment.
                    }
                }
                return data;
            }
        }
        protected virtual ILicenseData<T> GetDesignTimeLicenseCore()
        {
            return GcLicenseManager<T>.DesignTimeLicense;
        }
        protected virtual ILicenseData<T> GetRuntimeLicenseCore()
        {
            return GcLicenseManager<T>.RunTimeLicense;
        }
        protected virtual void WriteLicenseContext(LicenseContext context)
        {
            GcLicenseManager<T>.WriteLicenseContext(context);
        }
        public virtual void ShowLicenseDialog(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
            // Currently, we can only show one dialog instance at a time.
            if (_showLicenseHelper == null)
            {
                _showLicenseHelper = new ShowLicenseHelper(this, product, state, licenseData, instance);
            }
        }

        /// <summary>
        /// Every state except an activated product shows the dialog, including an active trial.
        /// </summary>
        protected virtual bool ShouldShowLicenseDialog(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
            return state != ActivationState.ProductActivated;
        }

        protected virtual void ShowLicenseDialogCore(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
        }

        /// <summary>
        /// Builds the title, the kind and one text block holding the header, body, detail header, a
        /// dashed rule and the details, with blank lines between them.
        /// </summary>
        protected Tuple<string, LicenseDialogKind, string> BuildDialogContents(T product, ActivationState state, ILicenseData<T> licenseData)
        {
            var isRuntime = licenseData.IsRuntime;
            var leftDays = licenseData.GetLeftDays();
            var dlgTitle = LicenseResource.GetDialogTitle();
            var kind = LicenseResource.GetDialogKind(state);
            var headerText = LicenseResource.GetDialogHeaderText(product, isRuntime, state, leftDays);
            LicenseDialogWebLinkTarget target;
            var bodyText = LicenseResource.GetDialogBodyText(product, isRuntime, state, leftDays, out target);
            var detailHeader = LicenseResource.GetDialogDetailHeaderText();
            var detailInfo = LicenseResource.GetDialogDetailInfo(product, isRuntime, state, licenseData.BaseDate, licenseData.MachineName, licenseData.SerialKey);
            var allText = $"{headerText}{Environment.NewLine}{Environment.NewLine}{bodyText}{Environment.NewLine}{Environment.NewLine}{detailHeader}{Environment.NewLine}--------------------------------------------------------------{Environment.NewLine}{detailInfo}";
            return new Tuple<string, LicenseDialogKind, string>(dlgTitle, kind, allText);
        }

        /// <summary>
        /// Determines if the application needs to be cleanly terminated.
        /// </summary>
        /// <param name="product">The product information.</param>
        /// <param name="state">The state of the license.</param>
        /// <param name="licenseData">The license date</param>
        /// <param name="instance">Not being used now.</param>
        /// <returns>True if the application should be terminated; otherwise, false.</returns>
        protected virtual bool ShouldEndApplication(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
            // An active trial keeps running; an expired, invalid or missing license ends the
            // application.
            return state != ActivationState.ProductActivated && state != ActivationState.TrialActivated;
        }

        protected virtual void EndApplication(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
            // Exits at once with code 0, so no further application code runs.
            Environment.Exit(0);
        }

        /// <summary>
        /// True when the domain manager's type is named VsAppDomainManager or the entry assembly's
        /// name starts with UserControlTestContainer; with no entry assembly, the second check is
        /// skipped.
        /// </summary>
        protected virtual bool VerifyDesignTimeEnvironment()
        {
            // Determines whether it is in a protected environment and allows the return of design time license without checks.
            // This mechanism is mainly for the licensing of Visual Studio.

            AppDomainManager domainManager = AppDomain.CurrentDomain.DomainManager;
            if (domainManager != null)
            {
                if (string.CompareOrdinal(domainManager.GetType().Name, "VsAppDomainManager") == 0)
                {
                    // Running in the environment of Visual Studio
                    return true;
                }
            }

            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                if (entryAssembly.FullName.StartsWith("UserControlTestContainer", StringComparison.OrdinalIgnoreCase))
                {
                    // GrapeCity VSDesigner UserControlTest
                    return true;
                }
            }

            return false;
        }

        #region Activation tool
        /// <summary>
        /// Builds the tool path under the common application data folder and starts it through the
        /// shell; does nothing when the file is absent.
        /// </summary>
        internal static void RunActivateTool()
        {
            string toolFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GrapeCity", "gclm", "gclm.exe");
            if (File.Exists(toolFile))
            {
                Process.Start(new ProcessStartInfo() { FileName = toolFile, UseShellExecute = true });
            }
        }
        #endregion
    }
}
