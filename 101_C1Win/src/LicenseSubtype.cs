using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;

namespace C1.Win
{
	/// <summary>
	/// Specifies the license subtype.
	/// </summary>
	internal enum LicenseSubtype
	{
		/// <summary>
		/// Member order fixes the underlying values, so inserting a member shifts every later one.
		/// </summary>
		Beta,
		Evaluation,
		Product,
		Studio,
		StudioEnterprise,
		HostProduct,
		Internal,
		GCLicense
	}
}
