using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZo
{
	#region PostValidationTypeEnum enum

#pragma warning restore 1591
	/// <summary>
	/// Specifies the type of the PostValidation.
	/// </summary>
	public enum PostValidationTypeEnum
	{
		/// <summary>
		/// Specifies min value and max value.
		/// </summary>
		ValuesAndIntervals,
		/// <summary>
		/// Specifies PostValidating event.
		/// </summary>
		PostValidatingEvent
	}
#pragma warning disable 1591
	#endregion

	#region PostValidation FlagInherit

	/// <summary>
	/// Specifies which properties of the parent object are to be inherited by a PostValidation
	/// object.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(PostValidationInheritConverter))]
	public enum PostValidationInheritFlags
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
		/// Specifies that all properties will be inherited.
		/// </summary>
		All = CaseSensitive | ErrorMessage
	}
	#endregion

	#region PostValidation delegates and event

	/// <summary>
	/// Internal form without a sender. PostValidationInheritFlags uses only bits 1 and 32, so All
	/// is 33.
	/// </summary>
	internal delegate void PostValidationDelegate(PostValidationEventArgs e);

	/// <summary>
	/// Represents the method that will handle the PostValidation event of the source object.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A PostValidationEventArgs that contains the event data.</param>
	public delegate void PostValidationEventHandler(object sender, PostValidationEventArgs e);
	#endregion
}
