/// <summary>
/// License check outcomes: missing, invalid, or product or trial, each active or expired.
/// </summary>
internal enum LicenseStatus
{
	NotExist = 0,
	Invalid = 1,
	ProductActivated = 2,
	ProductExpired = 3,
	TrialNotExpired = 4,
	TrialExpired = 5
}
