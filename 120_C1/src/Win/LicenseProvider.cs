using System;
using System.ComponentModel;
using System.Reflection;
using C1.Util.Licensing;

namespace C1.Win
{
	/// <summary>
	/// A component that names the assembly it was created from, for the licence check.
	/// </summary>
	internal interface ICallingAssemblySource
	{
		Assembly GetCallingAssembly();
	}

	/// <summary>
	/// The licence provider of LandeRo (its LicenseProviderAttribute): asks the maker's licence
	/// service (C1LicenseProvider) for the licence, and LicenseManager.Validate refuses the
	/// component when none is given; About shows the service's about box.
	/// </summary>
	internal class ProviderInfo : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return new C1LicenseProvider().GetLicense(context, type, instance, allowExceptions);
		}

		internal static void About(object instance)
		{
			new C1LicenseProvider().ShowAboutBox(instance);
		}
	}
}
