/*
 * Validates a WPF control type's license and, when the result is not valid, defers a nag until the
 * control's Loaded event. ProviderInfoWPF and ProviderInfoWPFEnt each keep a static flag shared by
 * every instance they see. The flag turns true on the first valid result or the first Loaded
 * handler that passes the check, so later instances skip the nag. LicenseHelper.License is the
 * entry point that uses the lighter ValidateInternal path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

namespace C1.Util.Licensing
{
    #region WPF
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class ProviderInfoWPF
    {
        /// <summary>
        /// Process-wide and never reset; set by any valid result or by the first Loaded handler
        /// that gets past the check.
        /// </summary>
        static bool _isLicensed = false;

        /// <summary>
        /// Tests the domain and allows the nag.
        /// </summary>
        internal static LicenseResult Validate(Type type, FrameworkElement instance)
        {
            return Validate(type, instance, true, true);
        }

        internal static void ValidateInternal(Type type, FrameworkElement instance)
        {
            // The shortcut applies only at runtime; in design mode validation runs again for every
            // instance.
            if (_isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime)
                return;
            LicenseResult info = null;

            try
            {
                info = LicenseDisplay.Validate(type, instance, false, true);
            }
            catch
            {
                // Any exception during validation counts as Unlicensed instead of propagating to
                // the caller.
                info = new LicenseResult(type, LicenseStatus.Unlicensed);
            }

            // Consider control validated if it's licensed or was once validated.
            _isLicensed |= info.IsValid();

            // Unlike Validate, the Loaded handler is attached only while unlicensed.
            if (!_isLicensed)
            {
                instance.Loaded += (s, e) =>
                {
                    if (_isLicensed)
                        return;
                    // Set before Nag, so instances loaded later return at the check above and the
                    // nag appears once per process.
                    _isLicensed = true;

                    // Use the designer to determine nag response.
                    bool inDesigner = DesignerProperties.GetIsInDesignMode(instance);

                    LicenseDisplay.Nag(type, info, inDesigner);
                };
            }
        }

        /// <summary>
        /// showNag false still lets the Loaded handler set the flag but suppresses the nag;
        /// ProviderInfoWPFEnt relies on this to show its own nag instead.
        /// </summary>
        internal static LicenseResult Validate(Type type, FrameworkElement instance, bool testDomain, bool showNag = true)
        {
            LicenseResult info = null;

            try
            {
                info = LicenseDisplay.Validate(type, instance, false, testDomain);
            }
            catch
            {
                info = new LicenseResult(type, LicenseStatus.Unlicensed);
            }

            // Consider control validated if it's licensed or was once validated.
            _isLicensed |= info.IsValid();

            // Attached even when valid; the flag is read again at load time, so an instance
            // validated earlier can still be spared.
            instance.Loaded += (s, e) =>
            {
                if (_isLicensed)
                    return;
                _isLicensed = true;

                // Use the designer to determine nag response.
                bool inDesigner = DesignerProperties.GetIsInDesignMode(instance);

                if (showNag)
                {
                    LicenseDisplay.Nag(type, info, inDesigner);
                }
            };

            return info;
        }

    }

    #endregion

    #region WPFEnt
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class ProviderInfoWPFEnt
    {
        /// <summary>
        /// Independent of ProviderInfoWPF's flag, so this class decides its own nag.
        /// </summary>
        static bool _isLicensed = false;

        internal static LicenseResult Validate(Type type, FrameworkElement instance)
        {
            return Validate(type, instance, true);
        }

        internal static LicenseResult Validate(Type type, FrameworkElement instance, bool testDomain)
        {
            // Validating here also sets ProviderInfoWPF's flag on load, without a nag from that
            // class.
            LicenseResult info = ProviderInfoWPF.Validate(type, instance, testDomain, false);

            // consider control validated if it's licensed or was once validated
            _isLicensed |= info.IsValid();

            instance.Loaded += (s, e) =>
            {
                if (_isLicensed)
                    return;
                _isLicensed = true;

                // use the designer to determine nag response
                bool inDesigner = DesignerProperties.GetIsInDesignMode(instance);

                LicenseDisplay.Nag(type, info, inDesigner);
            };

            return info;
        }
    }
    #endregion

    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class LicenseHelper
    {
        /// <summary>
        /// Calls are left out of compiled callers unless they define the WPF symbol.
        /// </summary>
        [Conditional("WPF")]
        internal static void License(Type type, FrameworkElement instance)
        {
            ProviderInfoWPF.ValidateInternal(type, instance);
        }
    }

    internal enum LicenseStatus
    {
        Valid = 0,
        Expired = 1,
        Unlicensed = 2,
    }
}
