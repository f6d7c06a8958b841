/*
 * Declares what license data offers for a product type T: activation state, license text and
 * fields, days left, and a call to verify the license.
 */
using System;

namespace GrapeCity.Common
{
	#region ILicenseData

	internal interface ILicenseData<out T> where T : Product, new()
	{
		T Product { get; }

		ActivationState State { get; }
		String LicenseText { get; }
		Boolean Trial { get; }
		String Edition { get; }
		String Features { get; }
		String Domains { get; }
		String SerialKey { get; }
		String MachineName { get; }
		Boolean IsRuntime { get; }
		/// <summary>
		/// ShouldNag is the only settable member here.
		/// </summary>
		Boolean ShouldNag { get; set; }
        Boolean IsValid { get; }
        DateTime BaseDate { get; }

		Int32 GetLeftDays();
		void VerifyLicense(out ActivationState state, out String licenseText);
	}

	#endregion
}
