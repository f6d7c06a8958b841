namespace C1.iOS.Core
{
	#region public API
	internal interface IC1Licensing
	{
		int VerifyLicense(string LicenseString);
		bool PreviousLicenseCheck();
		int GetDaysRemaining();
		string GetStatusMessage();
	}
	#endregion public API
}
