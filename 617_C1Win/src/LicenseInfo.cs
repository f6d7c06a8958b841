/*
 * Plain record of parsed license details; flags start false and year and quarter zero until set.
 */
namespace C1.Win
{
	internal sealed class LicenseInfo
	{
		public LicenseSubtype Subtype;
		public bool Expired;
		public string Name;
		public string Company;
		public bool Full = false;
		public int Year = 0;
		public int Quarter = 0;
		public bool HostedInIE = false;
		public bool IsWebApplication = false;
	}
}
