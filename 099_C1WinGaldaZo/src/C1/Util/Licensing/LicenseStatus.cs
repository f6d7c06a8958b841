using System.Windows.Forms;
using System.Security.Cryptography;

namespace C1.Util.Licensing
{
	/// <summary>
	/// These are the states reported by the licensing check.
	/// </summary>
	internal enum LicenseStatus
	{
		Valid,	// It's licensed
		/// <summary>
		/// This covers an evaluation copy whose trial period has ended.
		/// </summary>
		Expired,	// It's evaluted but the trial is expired
		Unlicensed,	// It's unlicensed
	}
}
