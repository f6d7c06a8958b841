/*
 * Holds compile-time constant strings for building license information: special key values, host
 * configuration file names, enterprise and studio identifiers, registry names and vendor web
 * pages. The class has no fields or methods, so it keeps no state and needs no call order.
 */
namespace C1.Win
{
	// Constant strings used to build License Information
	internal class LicInfoStrings
	{
		// special license keys
		internal const string EvalLicenseKey = "eval";
		internal const string InternalLicenseKey = "int";	// for internal use
		// internal strings
		internal const string InternalCompanyName = "Example Software Ltd.";
		internal const string InternalCustomerName = "(unknown)";
		/// <summary>
		/// C# copies const values into every assembly that reads them, so changing a value here
		/// means rebuilding those assemblies too.
		/// </summary>
		internal const string DevEnvCfgFileName = "devenv.exe.config";
        internal const string WebMatrixCfgFileName = "webmatrix.exe.config";
        internal const string BdsCfgFileName = "bds.exe.config";
		// enterprise license info
		internal const string EnterpriseGUID = "724E8A91-AF12-4a3b-9AEB-EF89612E692E";
		internal const string EntLicRegValueName = "1";
		/// <summary>
		/// The value starts with '?', so it only fits after text that has no query part yet.
		/// </summary>
		internal const string ProductSupportSuffix	 = "?subject=";
		internal const string LicenseRegKey = @"Licenses";
		// Vendor Information
		internal const string	urlHome					= @"http://www.vendor.example/default.aspx";
		internal const string	urlUpdates				= @"http://www.vendor.example/Download.aspx?DownloadCode=1";
		internal const string	urlNewsgroup			= "http://www.vendor.example/pages.aspx?pagesid=52";
		internal const string	urlWebStore				= "http://store.vendor.example/";
		internal const string	urlResellers			= @"http://www.vendor.example/resellers.aspx?ResellerCode=1";
		internal const string   urlContactUs		    = "http://www.vendor.example/pages.aspx?pagesID=31";
		internal const string   urlSupportOptions		= @"http://www.vendor.example/Support.aspx?SupportCode=1";
		internal const string   urlRegister				= @"http://www.vendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=2&tabid=9";
		internal const string	urlPurchase				= "http://www.vendor.example/pages.aspx?pagesid=60";
		internal const string	urlEULA					= @"http://www.vendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=3&tabid=9";
		// Studio product guids (used to identify Licenses.licx)
		internal const string dotNET_StudioGUID		= "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
		internal const string ASPdotNET_StudioGUID	= "08F7D405-7096-4b5f-A288-F749B8C83E6A";
		internal const string Mobile_StudioGUID	    = "5C114645-719C-4545-891F-1DE9152952A4";
		// Studio keys in web.config/app.config
		internal const string StudioNameFindWhat	= ".NET";
		/// <summary>
		/// The search text '.NET' is also contained in 'ASP.NET', so a plain substring search for
		/// it matches the ASP studio name as well as any other name containing '.NET'.
		/// </summary>
		internal const string ASPStudioName			= "ASP.NET";
		internal const string MobileStudioName		= "Mobile Devices"; 	
    }
}
