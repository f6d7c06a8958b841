/*
 * Keeps a process-wide licensed flag and validates the license for a type and an instance, and
 * shows no further nag once that flag is true. A valid result sets the flag at once. Without one,
 * the nag for a framework element is deferred to its Loaded event. Any other instance is validated
 * again against BeldaTorViewer, and its nag is shown only in an interactive session.
 */
using System;
using C1.Util.Licensing;
using System.Windows;
using C1.FenleVel;
using System.Windows.Controls;

namespace C1.WPF.TalleRen
{
    /// <summary>
    /// Provider info object.
    /// </summary>
    internal static class ProviderInfoWPF
    {
        static bool _isLicensed;

        /// <summary>
        /// Gets license status.
        /// </summary>
        internal static bool IsLicensed
        {
            get
            {
                return _isLicensed;
            }
        }

        /// <summary>
        /// Validate license
        /// </summary>
        internal static LicenseInfo Validate(Type type, object instance)
        {
            LicenseInfo licInfo = ProviderInfo.Validate(type, instance, false);
            // The |= keeps the flag true once any validation has succeeded; nothing here resets it
            // to false.
            _isLicensed |= licInfo.IsValid;

            if (_isLicensed)
                return licInfo;

            // for framework elements, defer until the Loaded event:
            FrameworkElement fe = instance as FrameworkElement;
            if (fe != null)
            {
                fe.Loaded += (s, e) =>
                    {
                        if (!_isLicensed)
                        {
                            // Set before nagging so that the pending Loaded handlers of other
                            // controls skip their own nag.
                            _isLicensed = true;
                            bool inDesign = System.ComponentModel.DesignerProperties.GetIsInDesignMode(fe);
                            ProviderInfo.Nag(type, licInfo, inDesign);
                        }
                    };
            }
            else
            {
                licInfo = ProviderInfo.Validate(typeof(BeldaTorViewer), instance, false);
                _isLicensed |= licInfo.IsValid;
                if (_isLicensed)
                    return licInfo;
                if (C1PrintDocument.IsUserInteractive)
                {
                    ProviderInfo.Nag(type, licInfo, false);
                    _isLicensed = true;
                }
            }

            return licInfo;
        }
    }
}
