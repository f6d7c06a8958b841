/*
 * Validates a control's license and, unless some validation has already succeeded, shows a single
 * nag when a control loads.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace C1.Util.Licensing
{
	internal static class ProviderInfoWPF
	{
		internal static LicenseInfo Validate(Type type, FrameworkElement instance)
		{
			return Validate(type, instance, true);
		}

		/// <summary>
		/// Shared across all controls and types; once true, no later Loaded handler nags.
		/// </summary>
		private static bool _isLicensed;

		internal static LicenseInfo Validate(Type type, FrameworkElement instance, bool testDomain)
		{
			LicenseInfo licInfo = ProviderInfo.Validate(type, instance, false, testDomain);

			_isLicensed |= licInfo.IsValid;

			instance.Loaded += (s, e) =>
			{
				// we have to nag only once
				if (!_isLicensed)
				{
					bool designMode = DesignerProperties.GetIsInDesignMode(instance);

					// Set before nagging so the remaining pending Loaded handlers skip the nag.
					_isLicensed = true;

					ProviderInfo.Nag(type, licInfo, designMode);
				}
			};

			return licInfo;

		}

	}
}
