// Stand-in for the maker's licence provider C1.Win.ProviderInfo and the licence service behind it, which the web
// grid (055_C1Web's C1WebGrid) names in its LicenseProvider attribute and asks in its constructor. The real provider
// and its licence store cannot be had here; this one holds no keys and grants none: the licence it hands out carries
// no key, and a key parsed by it is never licensed, so the grid runs as its evaluation version. Members are those
// the grid calls, and the About verbs of the designers ComponentInfo/ControlInfo (016_C1, 107_C1) and the document's
// and preview's designers.
using System;
using System.ComponentModel;

namespace C1.Win
{
	public class ProviderInfo : LicenseProvider
	{
		/// <summary>The licence of a component: one without a key, for no licence can be had.</summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return new UnlicensedLicense();
		}

		/// <summary>Reads a licence key; with no licence to be had, the answer is never licensed.</summary>
		public static LicenseState ParseLicenseKey(string licenseKey)
		{
			return new LicenseState();
		}

		/// <summary>The about box of a component; this stand-in has no licence information to show.</summary>
		public static void ShowAboutBox(object instance)
		{
		}

		/// <summary>The product's about box, asked for by a designer's About verb; this stand-in has no licence
		/// information to show.</summary>
		public static void OnAbout()
		{
		}

		/// <summary>The product's help, opened by a designer's About verb; this stand-in has no help to open.</summary>
		public static void OpenHelp()
		{
		}

		/// <summary>The answer of ParseLicenseKey.</summary>
		public class LicenseState
		{
			/// <summary>Whether the key licenses the component; this stand-in knows no key.</summary>
			public bool IsLicensed { get { return false; } }
		}

		class UnlicensedLicense : License
		{
			public override string LicenseKey { get { return string.Empty; } }

			public override void Dispose()
			{
			}
		}
	}
}
