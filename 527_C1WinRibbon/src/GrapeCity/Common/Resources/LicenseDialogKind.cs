/*
 * Lists the three severity kinds a license dialog can have.
 */
namespace GrapeCity.Common.Resources
{
	internal enum LicenseDialogKind
	{
		Info,
		Warning,
		Error,
	}
}
