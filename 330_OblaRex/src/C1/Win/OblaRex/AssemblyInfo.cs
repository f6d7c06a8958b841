using System;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security;

#region Product Info

[assembly: AssemblyTitle(ProductInfo.Description)]
[assembly: AssemblyDescription(ProductInfo.Description)]
[assembly: AssemblyProduct(VendorInfo.ProductTitle)]
[assembly: AssemblyCompany(VendorInfo.Company)]
[assembly: AssemblyCopyright(VendorInfo.Copyright)]
[assembly: AssemblyCulture("")]

/// <summary>
/// A static class containing strings used by the assemblies in this product.
/// </summary>
/// <remarks>Must not be public, because it will show up in Object Browser.</remarks>
static class VendorInfo
{
	public const string Company = "SOLDENIX inc.";
	public const string ProductTitle = "VelteNor Studio for WinForms";
	public const string Copyright = "©\uFE0F SOLDENIX inc. All rights reserved.";
}

#endregion

#region Component Info

[System.ComponentModel.Browsable( false ), System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
static class ProductInfo
{
	public const string ProductName = "C1.Win.OblaRex";
	public const string Description = "Crystal Report Importer";
}

namespace C1.Win.OblaRex
{
	public enum ImportMessageType
	{
		Information = 0,
		Warning,
		Error,
	}

	public enum ImportErrorCode
	{
		NoSuchError = -1,
		Success = 0,
		// Invalid arguments passed
		BadArguments,
		// General error occurred
		GeneralError,
		// Error occurred when saving the errors and warnings to the file
		ErrorSavingMessages,
		// Crystal Reports is not installed. The perpetual license is missing
		CrystalNotInstalled,
		// RAS Server could not be initialized
		RASNotAvailable = 101
	}
}

#endregion

#region Version Info

static class VersionInfo
{
	private const string VERSION = ".20251.708";
	private const string BUILD_TYPE = "4.8";

	internal const string FullVersion = BUILD_TYPE + VERSION;

	internal const string AssemblyVersion = BUILD_TYPE + VERSION;
}

#endregion
