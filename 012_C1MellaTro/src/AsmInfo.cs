/*
 * Gathers the assembly's version and naming strings as compile-time constants in one static class.
 */
using System;

namespace C1.MellaTro
{
	#region AsmInfo

	/// <summary>
	/// Contain information of assembly.
	/// </summary>
	static class AsmInfo
	{
		/// <summary>
		/// Built at compile time by joining the two private parts in VersionConst, so a version
		/// change is made there.
		/// </summary>
		public const string Version = C1.Util.Licensing.VersionConst.VerString;
		public const string CompanyPLK = "VelteNor, LLC";
		public const string Product = "VelteNor IntelliSpell";
		public const string Company = "GrapeCity, Inc";
		public const string ProductShort = "VelteNor IntelliSpell";
	}

	#endregion AsmInfo
}
