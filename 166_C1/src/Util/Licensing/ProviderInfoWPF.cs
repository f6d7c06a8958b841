/*
 * Checks the license for a WPF element and waits until the element has loaded before showing any
 * nag, doing so at most once for all elements.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace C1.Util.Licensing
{
    static class ProviderInfoWPF
    {
        static bool _isLicensed;

        internal static LicenseInfo Validate(Type type, FrameworkElement instance)
        {
            return Validate(type, instance, true);
        }

        internal static LicenseInfo Validate(Type type, FrameworkElement instance, bool testDomain)
        {
            LicenseInfo licInfo = ProviderInfo.Validate(type, instance, false, testDomain);
            // The shared flag only ever turns on, so one valid check covers every later instance.
            _isLicensed |= licInfo.IsValid;
            instance.Loaded += (s, e) =>
            {
                if (_isLicensed == false)
                {
                    // The flag is set before the nag so that Loaded handlers of other instances
                    // skip it.
                    _isLicensed = true;
                    bool inDesignMode = DesignerProperties.GetIsInDesignMode(instance);
                    ProviderInfo.Nag(type, licInfo, inDesignMode);
                }
            };
            return licInfo;
        }
    }
}
