using System;
using System.ComponentModel;
using System.Reflection;
using C1.Util.Licensing;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Handles license validation for a licensed class
	/// </summary>
	internal class baseLicenseHandler
	{
        private License m_license;


		// the (runtime) eval state for the parent of this license
		private bool m_isweb;
		/// <summary>
		/// "none" means no runtime info was given, so validation goes through the plain provider
		/// path.
		/// </summary>
		private string	m_runtimeInfo = "none";
		private bool	m_iseval	= true;

		internal baseLicenseHandler()
		{
		}

		internal baseLicenseHandler(bool iseval)
		{
			m_iseval = iseval;
		}

		/// <summary>
		/// Constructor for for web usage via asp.net compiler
		/// </summary>
		/// <param name="RunTimeInfo">From WebLic generated class</param>
		internal baseLicenseHandler(string RunTimeInfo)
		{
			m_runtimeInfo = RunTimeInfo;
		}

		internal bool IsEval
		{
			get
			{
				return m_iseval;
			}
		}

		/// <summary>
		/// Determine if we're in an asp.net website
		/// </summary>
		internal bool IsWeb
		{
			get
			{
				return m_isweb;
			}
		}

		/// <summary>
		/// check the license for a class
		/// </summary>
		/// <param name="LicensedClassType">The class to validate</param>
		/// <param name="InstanceOfLicensedClass">The class instance to check</param>
		internal void CheckLicense
			(System.Type LicensedClassType, object InstanceOfLicensedClass)
		{
			CheckLicense(LicensedClassType, InstanceOfLicensedClass, null);
		}

		/// <summary>
		/// check the license for a class
		/// </summary>
		/// <param name="LicensedClassType">The class to validate</param>
		/// <param name="InstanceOfLicensedClass">The class instance to check</param>
		internal void CheckLicense
			(System.Type LicensedClassType, object InstanceOfLicensedClass, Assembly CallingAssembly)
		{
			LicenseInfo i = null;

			// Without runtime info or a calling assembly, only the licensed type and instance are
			// validated.
			if (m_runtimeInfo == "none" || CallingAssembly == null)
			{
				i = ProviderInfo.Validate(LicensedClassType, InstanceOfLicensedClass);
			}
			else 
			{
				if (CallingAssembly != null)
				{
					Assembly ExecutingAssembly = Assembly.GetExecutingAssembly();
					// A call from this assembly itself counts as licensed web use, with no
					// validation.
					if (CallingAssembly.Equals(ExecutingAssembly))
					{
						m_iseval = false;
						m_isweb=true;
						return;
					}
				}
				i = ProviderInfo.Validate(LicensedClassType, InstanceOfLicensedClass, 
					CallingAssembly, m_runtimeInfo);
			}

			if (i != null)
			{
				// A license that is invalid or expired keeps the class in evaluation mode.
				m_iseval = (!i.IsValid || i.IsExpired);
				// No entry assembly outside design time is taken to mean the code runs inside
				// ASP.NET.
				m_isweb = 
					(Assembly.GetEntryAssembly() == null && 
					 LicenseManager.UsageMode != LicenseUsageMode.Designtime);
			}
			else 
			{
				// A missing validation result always means evaluation mode.
				m_iseval = true;
			}
		}

		/// <summary>
		/// Gets the run time support info.
		/// </summary>
		internal string GetRunTimeSupportInfo()
		{
			return m_runtimeInfo;
		}

		internal void Dispose()
		{
			if (m_license != null)
			{
				m_license.Dispose();
				m_license = null;
			}

		}
	}
}
