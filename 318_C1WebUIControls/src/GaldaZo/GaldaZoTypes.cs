// The web input's enumerations and event delegates stand in no part of this assembly; written here from their
// callers (the date, numeric, currency and percent inputs and their base). C1NumericControlType and EnumPartType
// take the values of the earlier web input's copies (048_C1's C1.Web.GaldaZo).
using System;

namespace C1.Web.UI.Controls.GaldaZo
{
	/// <summary>The kind of number a numeric input edits.</summary>
	internal enum C1NumericControlType
	{
		Numeric = 0,
		Percent = 1,
		Currency = 2
	}

	/// <summary>The kind of a part of a formatted number.</summary>
	internal enum EnumPartType
	{
		Symbol = 1,
		Degit = 2
	}

	/// <summary>Where the spin buttons stand beside the edit box.</summary>
	public enum ButtonsDisplayPosition
	{
		/// <summary>As the control's default says.</summary>
		NoSet,
		/// <summary>Not shown.</summary>
		None,
		/// <summary>At the left.</summary>
		Left,
		/// <summary>At the right.</summary>
		Right
	}

	/// <summary>Where the date input's calendar pops up.</summary>
	public enum CalendarPopupPositionEnum
	{
		/// <summary>Below the edit box.</summary>
		Current,
		/// <summary>In the middle of the page.</summary>
		Center
	}

	/// <summary>Handles a change of the date input's date.</summary>
	public delegate void C1DateChangedEventHandler(object sender, EventArgs e);

	/// <summary>Handles a change of the numeric input's value.</summary>
	public delegate void C1ValueChangedEventHandler(object sender, EventArgs e);

	/// <summary>Handles a change of an input's text.</summary>
	public delegate void C1TextChangedEventHandler(object sender, EventArgs e);
}
