// Stand-in for the maker's licence service (GrapeCity.Common.C1GCWFLicenseProvider) that the 3D chart's licence
// provider (C1.Util.Licensing.ProviderInfo in 582_C1) asks for the licence, the trial days left and the licensed
// product. The real service and its licence store cannot be had here; this one holds no licence and grants none:
// GetLicense gives none (with exceptions allowed it throws the LicenseException a missing licence gives), so the
// chart's check refuses. Members are those the provider calls.
using System;
using System.ComponentModel;

namespace GrapeCity.Common
{
	public class C1GCWFLicenseProvider : LicenseProvider
	{
		/// <summary>No licence is held: none is given.</summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
				throw new LicenseException(type, instance, "No licence is installed for " + type.FullName + ".");
			return null;
		}

		/// <summary>There is no trial: no days are left.</summary>
		public int GetTrialDaysRemaining()
		{
			return 0;
		}

		/// <summary>No product is licensed.</summary>
		public object GetLicensedProduct()
		{
			return null;
		}

		/// <summary>The service's licence dialog cannot be had here: nothing is shown.</summary>
		public void ShowLicenseDialog(object instance)
		{
		}
	}
}
