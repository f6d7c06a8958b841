/*
 * Declares a single method that receives a license key string.
 */
using System.Windows.Forms;

namespace C1.Win
{
	/// <exclude/>
	internal interface ILicenseKeySetter
	{
		void SetLicenseKey(string licenseKey);
	}
}
