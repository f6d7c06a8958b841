using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZo
{
	#region ParseInfo

	#region ParseInfoInheritFlags enum

	/// <summary>
	/// Specifies which properties of the parent object are to be inherited by a ParseInfo
	/// object.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(ParseInfoInheritConverter))]
	public enum ParseInfoInheritFlags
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
		/// Specifies that the FormatType property will be inherited.
		/// </summary>
		FormatType = (int)2,
		/// <summary>
		/// Specifies that the CustomFormat property will be inherited.
		/// </summary>
		CustomFormat = (int)4,
		/// <summary>
		/// Specifies that the NullText property will be inherited.
		/// </summary>
		NullText = (int)8,
		/// <summary>
		/// Specifies that the EmptyAsNull property will be inherited.
		/// </summary>
		EmptyAsNull = (int)16,
		/// <summary>
		/// Specifies that the ErrorMessage property will be inherited.
		/// </summary>
		ErrorMessage = (int)32,
		/// <summary>
		/// Specifies that the TrimStart property will be inherited.
		/// </summary>
		TrimStart = (int)64,
		/// <summary>
		/// Specifies that the TrimEnd property will be inherited.
		/// </summary>
		TrimEnd = (int)128,
		/// <summary>
		/// Specifies that all properties will be inherited.
		/// </summary>
		All = CaseSensitive | FormatType | CustomFormat | NullText | EmptyAsNull | ErrorMessage | TrimStart | TrimEnd
	}
	#endregion

	#region ParseEvent stuff

	/// <summary>
	/// Represents the method that will handle the Parse event of the source object.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A ParseEventArgs that contains the event data.</param>
	public delegate void ParseEventHandler(object sender, ParseEventArgs e);
	/// <summary>
	/// Internal form without a sender, used where the owning object raises the public
	/// ParseEventHandler for the caller. ParseInfoInheritFlags uses every PropertyInheritFlags bit
	/// except CalendarType (256), so All is 255.
	/// </summary>
	internal delegate void ParseDelegate(ParseEventArgs e);
	#endregion

	#endregion
}
