using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace C1.Win
{
	#region CommentInfoStrings class
	/// <summary>
	/// Summary description for LicInfoStrings.
	/// </summary>
	internal class LicInfoStrings
	{
		// eval license key
		internal const string EvalLicenseKey							= "eval";
		internal const string InternalLicenseKey					= "int";
		internal const string InternalCompanyName					= "GridVendor Inc.";
		internal const string InternalCustomerName				= "(unknown)";
		/// <summary>
		/// Configuration file names of host development environments.
		/// </summary>
		internal const string DevEnvCfgFileName						= "devenv.exe.config";
		internal const string WebMatrixCfgFileName				= "webmatrix.exe.config";

		// Product enterprise license guid: Used for testing purposes only
		internal const string EnterpriseGUID							= "724E8A91-AF12-4a3b-9AEB-EF89612E692E";
		// Enterprise license registry value name(used also by Web.Control)
		internal const string EntLicRegValueName					= "1";
		// URL suffix for product support web pages
		internal const string ProductSupportSuffix				= "?subject=";
		// registry key for licensing
		internal const string LicenseRegKey						= "Licenses";

		// web URLs: main nodes
		internal const string urlHome									= "http://www.gridvendor.example/default.aspx";
		internal const string urlUpdates								= "http://www.gridvendor.example/Download.aspx?DownloadCode=1";
		internal const string urlNewsgroup							= "http://www.gridvendor.example/pages.aspx?pagesid=52";
		internal const string urlWebStore							= "http://store.gridvendor.example/";
		internal const string urlResellers							= "http://www.gridvendor.example/resellers.aspx?ResellerCode=1";
		internal const string urlContactUs							= "http://www.gridvendor.example/pages.aspx?pagesID=31";
		internal const string urlSupportOptions					= "http://www.gridvendor.example/Support.aspx?SupportCode=1";
		// web URLs: store pages
		internal const string urlRegister							= @"http://www.gridvendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=2&tabid=9";
		internal const string urlPurchase							= @"http://www.gridvendor.example/pages.aspx?pagesid=60";
		internal const string urlEULA									= @"http://www.gridvendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=3&tabid=9";

		// Studio Class Ids
		internal const string dotNET_StudioGUID					= "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
		internal const string ASPdotNET_StudioGUID				= "08F7D405-7096-4b5f-A288-F749B8C83E6A";
		internal const string StudioNameFindWhat					= ".NET";
		internal const string StudioNameReplaceWith				= "ASP.NET";
	}
	#endregion

	#region ZenleRenKeyAttribute class
	/// <summary>
	/// ZenleRenKeyAttribute specifies Studio product GUID.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, 
		Inherited=false, AllowMultiple=false)]
	internal class ZenleRenKeyAttribute : Attribute
	{
		private string _studioGUID;

		public ZenleRenKeyAttribute(string studioGUID)
		{
			// Only debug builds check this. The GUID must be empty or one of the two studio GUIDs,
			// and a null argument throws in debug builds.
			Debug.Assert(studioGUID.Length == 0 ||
				studioGUID.Equals(LicInfoStrings.dotNET_StudioGUID) ||
				studioGUID.Equals(LicInfoStrings.ASPdotNET_StudioGUID),
				"Invalid parameter for ZenleRenKey attribute!");
			_studioGUID = studioGUID;
		}

		internal string StudioGUID
		{
			get { return _studioGUID; }
		}

	}
	#endregion

	#region C1RuntimeUtilityAttribute class
	/// <summary>
	/// C1RuntimeUtilityAttribute specifies that the product is destinated for
	/// VS.NET 2003 WinForm Runtime utility.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, 
		Inherited=false, AllowMultiple=false)]
	internal class C1RuntimeUtilityAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; its presence on the assembly is the whole signal.
		/// </summary>
		public C1RuntimeUtilityAttribute()
		{
		}
	}
	#endregion

	#region C1ProductExtraCodeAttribute class
	/// <summary>
	/// C1ProductExtraCodeAttribute specifies extra product code for migration
	/// between related products.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, 
		Inherited=false, AllowMultiple=true)]
	internal class C1ProductExtraCodeAttribute : Attribute
	{
		private string _code;
		private string _guid;

		public C1ProductExtraCodeAttribute(string code, string guid)
		{
			// Only debug builds check this, and only lengths: a 2-character code and a
			// 36-character GUID in hyphenated form. A null argument throws in debug builds.
			Debug.Assert(code.Length == 2 && guid.Length == 36,
				"Invalid parameters for C1ExtraProductCode attribute!");
			_code = code;
			_guid = guid;
		}

		internal string Code
		{
			get { return _code; }
		}

		internal string GUID
		{
			get { return _guid; }
		}

	}
	#endregion

	#region C1ProductSupportAttribute class
	/// <summary>
	/// C1ProductSupportAttribute specifies support, newsgroup and info URLs for 
	/// a product
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, 
		Inherited=false, AllowMultiple=false)]
	internal class C1ProductSupportAttribute : Attribute
	{
		private string _supportURL;
		private string _newsgroupURL;
		private string _updatesURL;

		public C1ProductSupportAttribute(string supportURL,
			string newsgroupURL, string updatesURL)
		{
			// Null URLs are stored as empty strings, so the properties never return null.
			if (supportURL != null)
				_supportURL = supportURL;
			else
				_supportURL = "";
			if (newsgroupURL != null)
				_newsgroupURL = newsgroupURL;
			else
				_newsgroupURL = "";
			if (updatesURL != null)
				_updatesURL = updatesURL;
			else
				_updatesURL = "";
		}

		internal string SupportURL 
		{
			get { return _supportURL; }
		}

		internal string NewsgroupURL 
		{
			get { return _newsgroupURL; }
		}

		internal string UpdatesURL 
		{
			get { return _updatesURL; }
		}
	}
	#endregion

	#region CommenLicense class
	/// <summary>
	///C1License class is used to manage evaluation and enterprise licenses
	/// </summary>
	internal class C1License : License
	{
		private string	_licenseKey;
		private int			_year;
		private int			_quarter;
		private bool		_expired = false;

		/// <summary>
		/// Constructor used for evaluation license.
		/// </summary>
		/// <param name="licenseKey">Enterprize license key.</param>
		internal C1License(string licenseKey)
		{
			_licenseKey = licenseKey;
		}

		/// <summary>
		/// Constructor used for enterprise license.
		/// </summary>
		/// <param name="licenseKey">Enterprize license key.</param>
		/// <param name="year">2-digits store year.</param>
		/// <param name="quarter">store quarter</param>
		internal C1License(string licenseKey, int year, int quarter)
		{
			_licenseKey = licenseKey;
			_year = year;
			_quarter = quarter;
			_expired = true; // should be checked
		}

		/// <summary>
		/// Holds no resources, so there is nothing to release.
		/// </summary>
		public override void Dispose()
		{
		}

		public override string LicenseKey
		{
			get 
			{
				return _licenseKey;
			}
		}

		/// <summary>
		/// Set only by the constructors and never changed afterwards.
		/// </summary>
		public bool Expired
		{
			get
			{
				return _expired;
			}
		}
	
		public int Year
		{
			get 
			{
				return _year;
			}
		}
	
		public int Quarter
		{
			get
			{
				return _quarter;
			}
		}
	}
	#endregion

	#region CommonLicenseInfo class
	/// <summary>
	/// Plain data holder with public fields. Name and Company stay null until assigned.
	/// </summary>
	internal sealed class LicenseInfo
	{
		public LicenseSubtype Subtype;	// sinlge, bundle, etc.
		public bool Expired = false;		// boolean whether license is expired
		public bool Full = false;				// boolean whether license is full
		public string Name;							// licensee name
		public string Company;					// licensee company
		public int Year = 0;						// expiration year
		public int Quarter = 0;					// expiration quarter
		public bool HostedInIE = false;	// is application hosted in IE or Web app.
		public bool IsWebApplication = false;
	}
	#endregion

}
