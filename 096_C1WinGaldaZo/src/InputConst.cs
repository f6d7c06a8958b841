/*
 * Gathers fixed defaults and limits shared by the input controls: sizes in pixels, timer
 * intervals, press delays, ranges and step values. All members are compile-time constants or
 * static readonly fields, so nothing here changes at run time.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal static class InputConst
	{
		/// <summary>
		/// ProgressBar and TrackBar defaults put Value at Minimum, so a new control starts at the
		/// bottom of its range.
		/// </summary>
		internal const int
			ComboBox_DefaultMaxDropDownItems = 8,
			ComboBox_DropDownCellWidth = 16,
			ComboBox_ItemListMinHeight = 40,
			DatePicker_DefaultWidth = 100,
			DatePicker_DropDownButtonWidth = 30,
			DatePicker_MaximumYear = 9998,
			DatePicker_MinimumYear = 2,
			ErrorFrame_DefaultThickness = 2,
			Group_DefaultIndent = 8,
			GroupHeader_DefaultHeight = 22,
			MenuItem_Height = 24,
			MenuItem_ImageCellWidth = 25,
			MenuTimer_Interval = 100,
			Navigator_DefaultPositionWidth = 50,
			Navigator_DefaultPressDelay = 500,
			Navigator_DefaultPressInterval = 150,
			NumericBox_DefaultWidth = 100,
			NumericBox_MaxDigitPlaces = 29,
			RadioGroup_DefaultHeight = 70,
			RadioGroup_DefaultWidth = 100,
			ProgressBar_DefaultElementHeight = 15,
			ProgressBar_DefaultHeight = 21,
			ProgressBar_DefaultMaximum = 100,
			ProgressBar_DefaultMinimum = 0,
			ProgressBar_DefaultStep = 10,
			ProgressBar_DefaultValue = 0,
			ProgressBar_DefaultWidth = 102,
			Separator_DefaultElementHeight = 1,
			Separator_DefaultHeight = 7,
			Separator_DefaultWidth = 300,
			ScrollingTimer_Interval = 80,
			SpinButton_DefaultPressDelay = 500,
			SpinButton_DefaultPressInterval = 150,
			TextBox_DefaultMaxLength = 250,
			TextBox_DefaultWidth = 100,
			TrackBar_DefaultLength = 120,
			TrackBar_DefaultMaximum = 10,
			TrackBar_DefaultMinimum = 0,
			TrackBar_DefaultPressDelay = 500,
			TrackBar_DefaultPressInterval = 150,
			TrackBar_DefaultStepFrequency = 1,
			TrackBar_DefaultTickFrequency = 5,
			TrackBar_DefaultValue = 0,
			TrackBar_Thickness = 22,
			ThumbElement_MinSize = 14,
			UpDown_MinWidth = 20;

		/// <summary>
		/// Declared as long, unlike the int intervals above, so these values are meant for APIs or
		/// arithmetic that take 64-bit durations.
		/// </summary>
		internal const long
			DropDown_CloseUpInterval = 1000000L,
			MenuItem_HoveringPause = 3200000L,
			Option_MouseEnterPause = 1500000L;

		/// <summary>
		/// Static readonly because Padding is a struct and cannot be declared const.
		/// </summary>
		internal static readonly Padding PanelDefaultPadding = new Padding( 2 );

		/// <summary>
		/// The decimal range converted to double, so a double-based numeric box is limited to the
		/// values decimal can hold.
		/// </summary>
		internal static readonly double
			NumericBoxD_MinValue = Convert.ToDouble(decimal.MinValue),
			NumericBoxD_MaxValue = Convert.ToDouble(decimal.MaxValue);

		/// <summary>
		/// The same range converted to float; the conversion rounds to the nearest float.
		/// </summary>
		internal static readonly float
			NumericBoxF_MinValue = Convert.ToSingle(decimal.MinValue),
			NumericBoxF_MaxValue = Convert.ToSingle(decimal.MaxValue);

		/// <summary>
		/// Defaults give the numeric box a range from 0 to 100 with a step of 1.
		/// </summary>
		internal static readonly decimal
			NumericBox_DefaultIncrement = decimal.One,
			NumericBox_DefaultMaximum = new decimal( 100 ),
			NumericBox_DefaultMinimum = decimal.Zero;

	}
}
