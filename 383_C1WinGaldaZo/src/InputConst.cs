/*
 * Holds the shared sizes, ranges, delays and intervals for the input controls. Values that C#
 * allows as literals are compile-time constants. Those that must be built or computed at runtime
 * are static readonly fields, set once when the class initializes.
 */
using System;
using System.Diagnostics.Contracts;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    internal static class InputConst
    {
        #region Common Constants
        internal const int ComboBox_DefaultMaxDropDownItems = 8;
        internal const int ComboBox_DropDownCellWidth = 16;
        internal const int ComboBox_ItemListMinHeight = 40;

        internal const int DatePicker_DefaultWidth = 100;
        internal const int DatePicker_DropDownButtonWidth = 30;
        internal const int DatePicker_MaximumYear = 9998;
        internal const int DatePicker_MinimumYear = 2;

        internal const int ErrorFrame_DefaultThickness = 2;

        internal const int Group_DefaultIndent = 8;

        internal const int GroupHeader_DefaultHeight = 22;

        /// <summary>
        /// Padding is a struct and cannot be const, so it is built once here; Padding(2) puts 2
        /// pixels on all four sides.
        /// </summary>
        internal static readonly Padding PanelDefaultPadding = new Padding(2);

        internal const int MenuItem_Height = 24;
        internal const int MenuItem_ImageCellWidth = 25;

        internal const int MenuTimer_Interval = 100;

        internal const int Navigator_DefaultPositionWidth = 50;
        internal const int Navigator_DefaultPressDelay = 500;
        internal const int Navigator_DefaultPressInterval = 150;

        internal const int NumericBox_DefaultWidth = 100;
        /// <summary>
        /// Each bound is decimal.MaxValue or MinValue, about 7.9e28, rounded to the nearest double
        /// or float. This lets double and float values be range-checked against what a decimal can
        /// hold; a runtime conversion cannot be const.
        /// </summary>
        internal readonly static double NumericBoxD_MaxValue = Convert.ToDouble(decimal.MaxValue);
        internal readonly static double NumericBoxD_MinValue = Convert.ToDouble(decimal.MinValue);
        internal readonly static float NumericBoxF_MaxValue = Convert.ToSingle(decimal.MaxValue);
        internal readonly static float NumericBoxF_MinValue = Convert.ToSingle(decimal.MinValue);
        /// <summary>
        /// decimal could be const, but these are static readonly fields. Together they give a
        /// default range of 0 to 100 in steps of 1, so 100 increments.
        /// </summary>
        internal readonly static decimal NumericBox_DefaultIncrement = 1.0m;
        internal readonly static decimal NumericBox_DefaultMaximum = 100m;
        internal readonly static decimal NumericBox_DefaultMinimum = 0m;
        internal const int ProgressBar_DefaultElementHeight = 15;
        internal const int ProgressBar_DefaultHeight = 21;
        /// <summary>
        /// The default value 0 sits at the minimum, and a step of 10 takes ten steps to go from 0
        /// to 100.
        /// </summary>
        internal const int ProgressBar_DefaultMaximum = 100;
        internal const int ProgressBar_DefaultMinimum = 0;
        internal const int ProgressBar_DefaultStep = 10;
        internal const int ProgressBar_DefaultValue = 0;
        internal const int ProgressBar_DefaultWidth = 102;
        /// <summary>
        /// 29 is the number of digits in decimal.MaxValue, 79,228,162,514,264,337,593,543,950,335.
        /// </summary>
        internal const int NumericBox_MaxDigitPlaces = 29;

        internal const int RadioGroup_DefaultHeight = 70;
        internal const int RadioGroup_DefaultWidth = 100;

        internal const int Separator_DefaultElementHeight = 1;
        internal const int Separator_DefaultHeight = 7;
        internal const int Separator_DefaultWidth = 300;

        internal const int ScrollingTimer_Interval = 80;

        /// <summary>
        /// The same pair as the navigator and track bar: a 500 delay before repeating, then 150
        /// between repeats.
        /// </summary>
        internal const int SpinButton_DefaultPressDelay = 500;
        internal const int SpinButton_DefaultPressInterval = 150;

        internal const int TextBox_DefaultMaxLength = 250;
        internal const int TextBox_DefaultWidth = 100;

        internal const int TrackBar_DefaultLength = 120;
        /// <summary>
        /// The default value 0 lies at the minimum of the 0 to 10 range.
        /// </summary>
        internal const int TrackBar_DefaultMaximum = 10;
        internal const int TrackBar_DefaultMinimum = 0;
        internal const int TrackBar_DefaultPressDelay = 500;
        internal const int TrackBar_DefaultPressInterval = 150;
        internal const int TrackBar_DefaultStepFrequency = 1;
        internal const int TrackBar_DefaultTickFrequency = 5;
        internal const int TrackBar_DefaultValue = 0;
        internal const int TrackBar_Thickness = 22;

        internal const int ThumbElement_MinSize = 14;

        internal const int UpDown_MinWidth = 20;

        internal const long DropDown_CloseUpInterval = 1000000;
        internal const long MenuItem_HoveringPause = 3200000;
        internal const long Option_MouseEnterPause = 1500000;
        #endregion
    }
}
