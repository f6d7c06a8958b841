/*
 * Holds an object's license state. Validate asks LicenseManager for a license of the given type
 * and keeps it. It then sets two flags from the object ProviderInfo.a returns for the license key,
 * and ReleaseLicense disposes the kept license.
 */
using System;
using System.Resources;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	#region LicenseInfo
	internal class LicenseInfo
	{
		private	string		productTerms = "none";
		private License		m_license = null;

		internal			LicenseInfo()
		{}
		internal			LicenseInfo( bool isBase)
		{
			m_isBaseLicensed = isBase;
		}
		internal			LicenseInfo( string terms)
		{
			productTerms = terms;
		}
		#region IsLicensed & IsTrial Access
		internal bool			IsLicensed
		{
			get	{ return m_isBaseLicensed ;}
		}
		private bool		m_isBaseLicensed	= true;

		internal bool			IsTrial
		{
			// Returns the flag Validate copies from the provider object's i member; it is false
			// until a license is found.
			get	{ return m_isFullLicensed ;}
		}
		private bool		m_isFullLicensed	= false;
				
		#endregion
		#region Validate Methods
		internal void					 Validate( Type type, object instance )
		{
			ReflectionPermission r = new ReflectionPermission(PermissionState.Unrestricted);
			r.Assert();
			// LicenseManager.Validate throws LicenseException when no license is granted, so the
			// else branch runs only on a null return.
			m_license = LicenseManager.Validate(type, instance);
			if (m_license != null)
			{
				C1.Win.e prv = ProviderInfo.a(m_license.LicenseKey);
				// True only when that object's b member equals o.b or o.a.
				m_isBaseLicensed = prv.b == C1.Win.o.b || prv.b == C1.Win.o.a;
				m_isFullLicensed = prv.i;
			}
			else
			{
				// A null license counts as base-licensed.
				m_isBaseLicensed = true;
			}
		}
		#endregion

		/// <summary>
		/// Returns the constructor's terms string, "none" by default, not the license key.
		/// </summary>
		internal string GetLicenseKey()
		{
			return productTerms;
		}

		/// <summary>
		/// Nulling the field makes repeated calls do nothing.
		/// </summary>
		internal void ReleaseLicense()
		{
			if ( m_license != null )
			{
				m_license.Dispose();
				m_license = null;
			}
		}

	}
	#endregion
}
