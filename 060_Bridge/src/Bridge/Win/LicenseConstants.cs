/*
 * Shared string constants for the licensing code: marker words, a display name, a placeholder for
 * unknown values, host configuration file names, a product identifier, a default code, a mail
 * query prefix, a folder name, page addresses, and three studio GUIDs with display labels.
 */
namespace Bridge.Win
{
	internal class LicenseConstants
	{
		internal const string EvalMarker = "eval";
		internal const string IntMarker = "int";
		internal const string VendorName = "VelteNor LLC";
		/// <summary>
		/// Literal text "(unknown)", with parentheses, for any value that could not be determined.
		/// </summary>
		internal const string UnknownValue = "(unknown)";
		/// <summary>
		/// Bare file names with no directory; any folder must be combined with them separately.
		/// </summary>
		internal const string VisualStudioConfigFile = "devenv.exe.config";
		internal const string WebMatrixConfigFile = "webmatrix.exe.config";
		internal const string DelphiConfigFile = "bds.exe.config";
		internal const string LicenseProductId = "724E8A91-AF12-4a3b-9AEB-EF89612E692E";
		internal const string DefaultCode = "1";
		/// <summary>
		/// Query fragment for a mail URI; the subject text is appended directly after the equals
		/// sign.
		/// </summary>
		internal const string MailSubjectPrefix = "?subject=";
		internal const string LicensesFolderName = "Licenses";
		internal const string HomePageUrl = "http://www.veltenor.example/default.aspx";
		internal const string DownloadPageUrl = "http://www.veltenor.example/Download.aspx?DownloadCode=1";
		internal const string InfoPageUrl = "http://www.veltenor.example/pages.aspx?pagesid=52";
		internal const string StoreUrl = "http://www.veltenor.example/store/";
		internal const string ResellersPageUrl = "http://www.veltenor.example/resellers.aspx?ResellerCode=1";
		internal const string CatalogPageUrl = "http://www.veltenor.example/pages.aspx?pagesID=31";
		internal const string SupportPageUrl = "http://www.veltenor.example/Support.aspx?SupportCode=1";
		internal const string UserAccountPageUrl = "http://www.veltenor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=2&tabid=9";
		internal const string ContactPageUrl = "http://www.veltenor.example/pages.aspx?pagesid=60";
		internal const string UserDownloadsPageUrl = "http://www.veltenor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=3&tabid=9";
		/// <summary>
		/// StudioSupportAttribute repeats these three GUID literals instead of referencing them, so
		/// a change here must be made there as well.
		/// </summary>
		internal const string DotNetStudioGuid = "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
		internal const string AspNetStudioGuid = "08F7D405-7096-4b5f-A288-F749B8C83E6A";
		internal const string MobileStudioGuid = "5C114645-719C-4545-891F-1DE9152952A4";
		internal const string DotNetLabel = ".NET";
		internal const string AspNetLabel = "ASP.NET";
		internal const string MobileDevicesLabel = "Mobile Devices";
	}
}
