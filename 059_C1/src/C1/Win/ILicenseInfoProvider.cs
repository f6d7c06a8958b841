/*
 * C1WebDataSet returns the string given to its protected constructors, or "none".
 */
using System.Drawing.Design;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.C1Zip;

namespace C1.Win
{
	/// <exclude/>
	internal interface ILicenseInfoProvider
	{
		string GetLicenseInfo();
	}
}
