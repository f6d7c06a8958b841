// Stand-in for the maker's licence service (LicenseChecker) that the sparkline's and the gauges' own
// licence check (C1.Util.Licensing.ProviderInfo in 396_C1) asks for the licence, the trial days left,
// its stored licence string and the about box. The real service and its licence store cannot be had
// here; this one holds no licence and grants none: GetLicense gives none, so that check throws a
// LicenseException. Members are those the check calls.
using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	public class LicenseChecker : LicenseProvider
	{
		/// <summary>No licence is held: none is given.</summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}

		/// <summary>There is no trial: no days are left.</summary>
		public int GetRemainingDays()
		{
			return 0;
		}

		/// <summary>No licence string is stored.</summary>
		public string GetC1String()
		{
			return null;
		}

		/// <summary>The about box; this stand-in has no licence information to show.</summary>
		public void ShowAboutBox(object instance)
		{
		}
	}
}
