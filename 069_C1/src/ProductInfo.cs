/// <summary>
/// Holds constant strings: license type names, a vendor name, the names of IDE configuration files,
/// several product identifiers, a product code, a mail subject query prefix, a licenses key, a set
/// of site links, and the names of the .NET platforms. The class has no behaviour, only these
/// compile-time values.
/// </summary>
internal class ProductInfo
{
	internal const string EvalLicenseType="eval";
	internal const string IntLicenseType="int";
	internal const string CompanyName="Example Vendor Inc.";
	internal const string UnknownValue="(unknown)";
	internal const string VisualStudioConfigFile="devenv.exe.config";
	internal const string WebMatrixConfigFile="webmatrix.exe.config";
	internal const string BorlandConfigFile="bds.exe.config";
	internal const string ProductGuid="724E8A91-AF12-4a3b-9AEB-EF89612E692E";
	internal const string ProductCode="1";
	internal const string MailSubjectQuery="?subject=";
	internal const string LicensesKey="Licenses";
	internal const string HomeUrl="http://www.vendor.example/default.aspx";
	internal const string DownloadUrl="http://www.vendor.example/Download.aspx?DownloadCode=1";
	internal const string ProductPageUrl="http://www.vendor.example/pages.aspx?pagesid=52";
	internal const string StoreUrl="http://www.vendor.example/store/";
	internal const string ResellersUrl="http://www.vendor.example/resellers.aspx?ResellerCode=1";
	internal const string AboutPageUrl="http://www.vendor.example/pages.aspx?pagesID=31";
	internal const string SupportUrl="http://www.vendor.example/Support.aspx?SupportCode=1";
	internal const string AccountUrl="http://www.vendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=2&tabid=9";
	internal const string TrainingUrl="http://www.vendor.example/pages.aspx?pagesid=60";
	internal const string OrdersUrl="http://www.vendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=3&tabid=9";

	internal const string SecondaryProductGuid ="21B11D57-9478-420e-A2B2-4C6AAEF98E46";
	internal const string ThirdProductGuid ="08F7D405-7096-4b5f-A288-F749B8C83E6A";
	internal const string FourthProductGuid ="5C114645-719C-4545-891F-1DE9152952A4";

	internal const string DotNetName =".NET";
	internal const string AspNetName ="ASP.NET";
	internal const string MobileDevicesName ="Mobile Devices";
}
