using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The panel's constants: the editors' InputConst values the panel's files read, and the default error
    /// texts of its combo box and navigator. Written from their callers.
    /// </summary>
    internal static class InputConst
    {
        internal static readonly System.Windows.Forms.Padding PanelDefaultPadding = C1.Win.GaldaZo.InputConst.PanelDefaultPadding;

        /// <summary>The combo box's error text when the typed text matches no item.</summary>
        internal const string ComboBox_MismatchValueText = "The value does not match any item in the list.";

        /// <summary>The navigator's error text when the typed position is not a row.</summary>
        internal const string DataNavigator_WrongPositionText = "The position is out of range.";

        /// <summary>The text a pattern editor shows while no pattern is set.</summary>
        internal const string PatternNotSetText = "(none)";
    }

    /// <summary>
    /// The frames of the theme's check box strip (ThemeImages.GetCheckBox), in the order of
    /// System.Windows.Forms.VisualStyles.CheckBoxState; the bare names are the disabled frames.
    /// </summary>
    internal static class CheckBoxImage
    {
        internal const int UncheckedNormal = 0;
        internal const int UncheckedHot = 1;
        internal const int UncheckedPressed = 2;
        internal const int Unchecked = 3;
        internal const int CheckedNormal = 4;
        internal const int CheckedHot = 5;
        internal const int CheckedPressed = 6;
        internal const int Checked = 7;
        internal const int MixedNormal = 8;
        internal const int MixedHot = 9;
        internal const int MixedPressed = 10;
        internal const int Mixed = 11;
    }

    /// <summary>
    /// The frames of the theme's radio button strip (ThemeImages.GetRadioButton), in the order of
    /// System.Windows.Forms.VisualStyles.RadioButtonState; the bare names are the disabled frames.
    /// </summary>
    internal static class RadioButtonImage
    {
        internal const int UncheckedNormal = 0;
        internal const int UncheckedHot = 1;
        internal const int UncheckedPressed = 2;
        internal const int Unchecked = 3;
        internal const int CheckedNormal = 4;
        internal const int CheckedHot = 5;
        internal const int CheckedPressed = 6;
        internal const int Checked = 7;
    }
}
