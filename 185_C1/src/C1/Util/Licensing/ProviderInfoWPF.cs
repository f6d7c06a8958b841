/*
 * Checks a control type's license and defers any nag to the instance's Loaded event; one static
 * flag, shared by all types, limits nagging to once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace C1.Util.Licensing
{
	internal static class ProviderInfoWPF
	{
		static private bool _isLicensed;

		internal static LicenseInfo Validate(Type type, FrameworkElement instance)
		{
			return Validate(type, instance, true);
		}

		internal static LicenseInfo Validate(Type type, FrameworkElement instance, bool testDomain)
		{
			var licInfo = ProviderInfo.Validate(type, instance, false, testDomain);
			_isLicensed |= licInfo.IsValid;

			instance.Loaded += (s, e) =>
			{
				if (!_isLicensed)
				{
					// Set before nagging so that later Loaded handlers skip the nag.
					_isLicensed = true;

					bool isDesignTime = DesignerProperties.GetIsInDesignMode(instance);
					ProviderInfo.Nag(type, licInfo, isDesignTime);
				}
			};

			return licInfo;
		}
	}
}
