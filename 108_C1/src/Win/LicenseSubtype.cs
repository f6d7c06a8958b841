/*
 * License kinds, numbered implicitly from Beta = 0 through GCLicense = 7.
 */
namespace C1.Win
{
	internal enum LicenseSubtype
	{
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
