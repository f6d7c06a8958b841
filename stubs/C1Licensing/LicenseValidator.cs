// Stand-in for the maker's licence service behind the spell checker's licence check (LandeRoChecker's
// constructors call C1.Util.Licensing.LicenseValidator). The real service and its licence store cannot
// be had here; this one holds no licence and always refuses: ValidateRuntimeRestrictions throws the
// LicenseException a missing licence gives. Members are those the checker calls.
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Licensing
{
	public static class LicenseValidator
	{
		/// <summary>Checks the licence of a component at run time; with no licence to be had, always refuses.</summary>
		public static void ValidateRuntimeRestrictions(Type type, object instance)
		{
			throw new LicenseException(type, instance, "No valid licence was found for " + type.FullName + ".");
		}

		/// <summary>Checks the licence of a component against a runtime key; with no licence to be had, always refuses.</summary>
		public static void ValidateRuntimeRestrictions(Type type, object instance, Assembly callingAssembly, string runtimeKey)
		{
			ValidateRuntimeRestrictions(type, instance);
		}

		/// <summary>The about box of a component; this stand-in has no licence information to show.</summary>
		public static void ShowAboutBox(object instance)
		{
		}
	}
}
