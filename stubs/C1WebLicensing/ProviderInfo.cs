// Stand-in for the maker's licence provider (C1.Util.Licensing.ProviderInfo and the licence service behind it)
// that the Web Forms controls (318_C1WebUIControls) ask for a licence in their constructors. The real provider
// and its licence store cannot be had here; this one holds no keys and grants none: every answer is "not
// licensed", and it never reports a local host. Members are those the controls call.
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
	public static class ProviderInfo
	{
		/// <summary>Checks the licence of a component; with no licence to be had, never valid.</summary>
		public static LicenseInfo Validate(Type type, object instance)
		{
			return new LicenseInfo(type);
		}

		/// <summary>Checks the licence of a component (the Wijmo extenders' form, 306_C1); never valid.</summary>
		public static LicenseInfo Validate(Type type, object instance, bool showNag)
		{
			return Validate(type, instance);
		}

		/// <summary>Checks the licence of a component against a runtime key; with no licence to be had, never valid.</summary>
		public static LicenseInfo Validate(Type type, object instance, Assembly assembly, string runtimeKey)
		{
			return Validate(type, instance);
		}
	}

	/// <summary>The answer of a licence check.</summary>
	public class LicenseInfo
	{
		public LicenseInfo(Type type)
		{
			Type = type;
		}

		/// <summary>The licensed component's type.</summary>
		public Type Type { get; private set; }

		/// <summary>Whether a licence was found; this stand-in finds none.</summary>
		public bool IsValid { get { return false; } }

		/// <summary>Whether the check was put off for a page served from the local host; this stand-in never does.</summary>
		public bool IsLocalHost { get { return false; } }
	}
}
