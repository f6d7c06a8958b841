using System;

namespace GrapeCity.Common
{
	internal enum ActivationState
	{
		/// <summary>
		/// Unlicensed because there's no license file.
		/// </summary>
		NoLicense,
		/// <summary>
		/// Licensed but the license file is invalid
		/// </summary>
		InvalidLicense,
		/// <summary>
		/// Product activated for the domain, or for build target paltform (i.e. "Debug")
		/// </summary>
		ProductActivated,
		/// <summary>
		/// Activated product but has expired
		/// </summary>
		ProductExpired,
		/// <summary>
		/// Trail activated, such as "localhost", or for build target platform (i.e. "Debug_ASPX")
		/// </summary>
		TrialActivated,
		/// <summary>
		/// Activated trial has expired
		/// </summary>
		TrialExpired,
	}
	/// <summary>
	/// T is covariant (out), so data for a derived product type can be used as data for the base
	/// Product type.
	/// </summary>
	internal interface ILicenseData<out T> where T:Product,new()
	{
		T Product
		{
			get;
		}

		ActivationState State
		{
			get;
		}

		string LicenseText
		{
			get;
		}

		bool Trial
		{
			get;
		}

		string Edition
		{
			get;
		}

		string Features
		{
			get;
		}

		string Domains
		{
			get;
		}

		string SerialKey
		{
			get;
		}

		string MachineName
		{
			get;
		}

		bool IsRuntime
		{
			get;
		}

		/// <summary>
		/// ShouldNag is the only member that can be set from outside.
		/// </summary>
		bool ShouldNag
		{
			get;
			set;
		}

		bool IsValid
		{
			get;
		}

		int GetLeftDays();
		/// <summary>
		/// This returns the state and the license text together through out parameters, not through
		/// the State and LicenseText properties.
		/// </summary>
		void VerifyLicense(out ActivationState state, out string licenseText);
		DateTime BaseDate
		{
			get;
		}
	}
}
