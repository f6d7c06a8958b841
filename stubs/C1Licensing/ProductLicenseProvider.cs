// Stand-in for the maker's licence service behind the taskbar pack's own licence check
// (C1.Util.Licensing.ProviderInfo in 267_C1 asks it for the licence, the trial days left, the
// design-time licence and the about box). The real service and its licence store cannot be had here;
// this one holds no licence and grants none: GetLicense gives none, so the pack's check refuses with
// a LicenseException. Members are those the pack calls.
using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	public class ProductLicenseProvider : LicenseProvider
	{
		/// <summary>No licence is held: none is given.</summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}

		/// <summary>There is no trial: no days are left.</summary>
		public int GetTrialDaysLeft()
		{
			return 0;
		}

		/// <summary>No design-time licence is held.</summary>
		public License GetDesignTimeLicense()
		{
			return null;
		}

		/// <summary>The about box; this stand-in has no licence information to show.</summary>
		public void ShowAbout(object instance)
		{
		}
	}
}
