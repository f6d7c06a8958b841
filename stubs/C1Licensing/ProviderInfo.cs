// Stand-in for the maker's licence provider (C1.Util.Licensing.ProviderInfo and the licence service
// behind it) that the super tooltip controls and the workbook ask for a licence in their constructors. The real
// provider and its licence store cannot be had here; this one holds no keys and always refuses:
// Validate throws the LicenseException a missing licence gives. Members are those the controls call.
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Licensing
{
	public static class ProviderInfo
	{
		/// <summary>Checks the licence of a component; with no licence to be had, always refuses.</summary>
		public static License Validate(Type type, object instance)
		{
			throw new LicenseException(type, instance, "No valid licence was found for " + type.FullName + ".");
		}

		/// <summary>Checks the licence of a component against a runtime key; with no licence to be had, always refuses.</summary>
		public static License Validate(Type type, object instance, Assembly assembly, string runtimeKey)
		{
			return Validate(type, instance);
		}

		/// <summary>Checks the licence installed for design time; with no licence to be had, the result is never valid.</summary>
		internal static LicenseInfo ValidateDesigntime(Type type, LicenseContext context)
		{
			return new LicenseInfo(type);
		}

		/// <summary>The about box of a component; this stand-in has no licence information to show.</summary>
		public static void ShowAboutBox(object instance)
		{
		}
	}
}
