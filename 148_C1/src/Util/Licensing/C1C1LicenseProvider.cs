using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.ComponentModel;
using Microsoft.Win32;

namespace C1.Util.Licensing
{
	/// <summary>
	/// This enum defines a licensing status.
	/// </summary>
	enum LicenseStatus
	{
		/// <summary>Valid.</summary>
		Valid,
		/// <summary>Expired.</summary>
		Expired,
		/// <summary>Unlicensed.</summary>
		Unlicensed
	}

	internal static class VersionConst
	{
		/// <summary>
		/// This concatenates "4.0" and ".20191.353" into "4.0.20191.353". Declaring the parts below
		/// is fine, because constants are resolved at compile time regardless of their order.
		/// </summary>
		internal const string VerString = _majorMinor + _build;
		private const string _majorMinor = "4.0";
		private const string _build = ".20191.353";
		/// <summary>
		/// Current version, returns <c>4.0.20191.353</c>.
		/// </summary>
		internal const string VersionStr = VerString;
		/// <summary>
		/// Assembly version, returns <c>4</c>.
		/// </summary>
		internal const string VerAsmName = "4";

	}

	/// <summary>
	/// Provides constants containing information about the title and Title property of the current product, used by licensed components.
	/// The Map control Title property returns <c>Map for .NET</c>.
	/// </summary>
	[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
	internal static class AssemblyNames
	{
		/// <summary>
		/// An assembly Title, returns <c>C1.Win.Map</c>.
		/// </summary>
		public const string Title = "C1.Win.Map";
		/// <summary>
		/// An assembly Description, returns <c>Map for .NET</c>.
		/// </summary>
		public const string Desc = "Map for .NET";
	}
}
