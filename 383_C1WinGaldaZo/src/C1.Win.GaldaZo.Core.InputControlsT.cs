using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using C1.Win.GaldaZo;

#pragma warning disable 1591

namespace C1.Win.GaldaZo
{
	#region EditMask Data Structure

	/// <summary>
	/// The bit values are shared with the public inherit-flag enums: FormatType 2, CustomFormat 4,
	/// NullText 8, EmptyAsNull 16, ErrorMessage 32, TrimStart 64, TrimEnd 128. This lets those
	/// enums be cast to this type directly, so these values must not be renumbered.
	/// </summary>
	[Flags]
	internal enum PropertyInheritFlags
	{
		None = 0,
		CaseSensitive = 1,
		FormatType = 2,
		CustomFormat = 4,
		NullText = 8,
		EmptyAsNull = 16,
		ErrorMessage = 32,
		TrimStart = 64,
		TrimEnd = 128,
		CalendarType = 256
	}

	// visual style
	internal enum ThemeItemState
	{
		/// <summary>
		/// Values start at 1 and 5 is unused, which places ReadOnly at 6. Code may rely on these
		/// exact numbers, so they should not be changed.
		/// </summary>
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Disabled = 4,
		ReadOnly = 6
	} // enum ThemeItemState 

	/// <summary>
	/// Public and persisted by the designer. Custom is 0 and the rest count up from it, so new
	/// styles must be appended to keep stored values stable.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set manually.
		/// </summary>
		Custom = 0,
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set to be the same as the system colors currently in use, which can be changed by modifying the Theme.msstyles file.
		/// </summary>
		System,
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set to a Microsoft Office 2007 style.
		/// </summary>
		Office2007Blue,
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set to a Microsoft Office 2007 style.
		/// </summary>
		Office2007Black,
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set to a Microsoft Office 2007 style.
		/// </summary>
		Office2007Silver,
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set to a Microsoft Office 2010 style.
		/// </summary>
		Office2010Blue,
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set to a Microsoft Office 2010 style.
		/// </summary>
		Office2010Black,
		/// <summary>
		/// Specifies that the color and borders, if any, of the control is set to a Microsoft Office 2010 style.
		/// </summary>
		Office2010Silver
	}
	#endregion

	#region IComboItemsFactoryData
#pragma warning restore 1591
	/// <summary>
	/// Data a combo box supplies to the code that builds its drop-down items. Handle is the window
	/// handle, and ItemClicked reports the index, text and image of the picked item.
	/// </summary>
	internal interface IComboItemsFactoryData
	{
		bool IsRightToLeft { get; }
		bool IsRightToLeftItems { get; }
		bool InAutoSuggestMode { get; }
		ImageList ItemsImageList { get; }
		/// <summary>
		/// ComboBoxStyle here is the Windows Forms enum, not InputComboBoxStyle.
		/// </summary>
		ComboBoxStyle Style { get; }
		IntPtr Handle { get; }
		IList BoundItems { get; }
		string ActualHtmlPattern { get; }

		string ItemsDisplayMember { get; }

		ComboItemMode ItemMode { get; }

		void ItemClicked(int index, string text, Image image);
	}
#pragma warning disable 1591
	#endregion
}
