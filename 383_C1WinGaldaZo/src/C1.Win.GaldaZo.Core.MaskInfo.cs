using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	#region MaskInfoInheritFlags

	/// <summary>
	/// Specifies which properties of the parent object are to be inherited by a MaskInfo
	/// object.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(MaskInfoInheritConverter))]
	public enum MaskInfoInheritFlags
	{
		/// <summary>
		/// Specifies that no properties will be inherited.
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies that the CaseSensitive property will be inherited.
		/// </summary>
		CaseSensitive = (int)1,
		/// <summary>
		/// Specifies that the EmptyAsNull property will be inherited.
		/// </summary>
		EmptyAsNull = (int)16,
		/// <summary>
		/// Specifies that the ErrorMessage property will be inherited.
		/// </summary>
		ErrorMessage = (int)32,
		/// <summary>
		/// Specifies that all properties will be inherited.
		/// </summary>
		All = CaseSensitive | EmptyAsNull | ErrorMessage
	}
	#endregion
}
