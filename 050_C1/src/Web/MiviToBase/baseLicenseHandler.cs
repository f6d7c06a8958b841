using System;
using C1.Util.Licensing;

namespace C1.Web.MiviToBase
{
	/// <summary>
	/// This is the licensing base class for licensing graph components that are included in
	/// MiviTo and any control that derives from it.
	/// </summary>
	class baseLicenseHandler
	{
		/// <summary>
		/// Stays null until CheckLicense runs, so nag must be called after it.
		/// </summary>
		private LicenseInfo m_licinfo;

		private string m_runtimeInfo = "none";
		private bool m_iseval = true;

		internal baseLicenseHandler()
		{
		}

		internal baseLicenseHandler(string RunTimeInfo)
		{
			m_runtimeInfo = RunTimeInfo;
		}

		internal bool IsEval
		{
			get
			{
				return this.m_iseval;
			}
		}

		internal void nag(bool designTime)
		{
			if (this.m_licinfo.ShouldNag)
			{
				ProviderInfo.Nag(this.m_licinfo.Type, this.m_licinfo, designTime);
			}
		}

		internal void CheckLicense(Type LicensedClassType, object InstanceOfLicensedClass)
		{
			LicenseInfo l = ProviderInfo.Validate(LicensedClassType, InstanceOfLicensedClass, false);
			if (l!=null)
			{
				this.m_licinfo = l;
				// Expired or invalid licenses are treated as evaluation.
				this.m_iseval = (!l.IsValid || l.IsExpired);
			}
			else
			{
				// When no license info comes back, an Unlicensed record is stored so nag still has
				// something to work with.
				this.m_licinfo = new LicenseInfo(LicensedClassType, LicenseStatus.Unlicensed);
				this.m_iseval = true;
			}
		}

		internal string GetRunTimeSupportInfo()
		{
			return this.m_runtimeInfo;
		}
        
        internal void Dispose()
        {
            
        }
	}
}
