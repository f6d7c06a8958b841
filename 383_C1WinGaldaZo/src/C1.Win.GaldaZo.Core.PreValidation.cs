using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZo
{
	#region PreValidationInheritFlags enum

	/// <summary>
	/// Specifies which properties of the parent object are to be inherited by a commponent object.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(PreValidationInheritConverter))]
	public enum PreValidationInheritFlags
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
		All = CaseSensitive | ErrorMessage | TrimStart | TrimEnd
	}
	#endregion

	#region PreValidationTypeEnum enum

#pragma warning restore 1591
	/// <summary>
	/// Specifies the type of the PreValidation.
	/// </summary>
	public enum PreValidationTypeEnum
	{
		/// <summary>
		/// Predefined character items collection.
		/// </summary>
		ExactList,
		/// <summary>
		/// PreValidating event.
		/// </summary>
		PreValidatingEvent,
		/// <summary>
		/// Wildcards list.
		/// </summary>
		Wildcards,
		/// <summary>
		/// Regex pattern.
		/// </summary>
		RegexPattern
	}
#pragma warning disable 1591
	#endregion

	#region PreValidationEvents

	/// <summary>
	/// Internal form without a sender. PreValidationInheritFlags uses bits 1, 32, 64 and 128, so
	/// All is 225. TrimStart and TrimEnd are inherited here because the text is trimmed before it
	/// is prevalidated.
	/// </summary>
	internal delegate void PreValidationDelegate(PreValidationEventArgs e);

	/// <summary>
	/// Represents the method that will handle the PreValidation event of the source object.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A PreValidationEventArgs that contains the event data.</param>
	public delegate void PreValidationEventHandler(object sender, PreValidationEventArgs e);
	#endregion
}
