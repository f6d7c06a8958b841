#region using

using System.ComponentModel;

#endregion

namespace C1.Util.Licensing
{
	/// <summary>
	/// Class that contains the names of the assemblies as it belongs to license information.
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class AssemblyNames
	{
		/// <summary>
		/// Gets a C1 assembly title as it belongs to license information.
		/// </summary>
		public const string Title = "C1.Win.Data.Entity";

		/// <summary>
		/// Gets a C1 assembly description as it belongs to license information.
		/// </summary>
		public const string Desc = "DataSource for EntityFramework";
	}
}
