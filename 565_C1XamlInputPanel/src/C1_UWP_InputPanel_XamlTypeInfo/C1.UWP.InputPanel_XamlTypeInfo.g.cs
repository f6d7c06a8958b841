using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.InputPanel.C1_UWP_InputPanel_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider 
    {
        private void set_108_CommandExtensions_CommandTarget(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.CommandExtensions.SetCommandTarget((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.UIElement)Value);
        }

        private object get_109_C1TextBoxBase_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).MouseOverBrush;
        }
        private void set_109_C1TextBoxBase_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_110_C1TextBoxBase_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).FocusBrush;
        }
        private void set_110_C1TextBoxBase_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_111_C1TextBoxBase_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).CornerRadius;
        }
        private void set_111_C1TextBoxBase_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }

        private object get_112_C1TextBoxBase_C1Text(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).C1Text;
        }
        private void set_112_C1TextBoxBase_C1Text(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).C1Text = (string)Value;
        }

        private object get_113_C1TextBoxBase_IsWatermarked(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).IsWatermarked;
        }

        private object get_114_C1TextBoxBase_Watermark(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).Watermark;
        }
        private void set_114_C1TextBoxBase_Watermark(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).Watermark = Value;
        }

        private object get_115_C1TextBoxBase_IsFocused(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).IsFocused;
        }

        private object get_116_C1TextBoxBase_SelectOnFocus(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).SelectOnFocus;
        }
        private void set_116_C1TextBoxBase_SelectOnFocus(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).SelectOnFocus = (global::C1.Xaml.InputPanel.SelectOnFocusCondition)Value;
        }

        private object get_117_C1TextBoxBase_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).FocusCuesVisibility;
        }
        private void set_117_C1TextBoxBase_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }

        private object get_118_C1TextBoxBase_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).DisabledCuesVisibility;
        }
        private void set_118_C1TextBoxBase_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }

        private object get_119_C1TextBoxBase_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).ValidationDecoratorStyle;
        }
        private void set_119_C1TextBoxBase_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1TextBoxBase)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }

        private object get_120_C1DateTimePicker_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MouseOverBrush;
        }
        private void set_120_C1DateTimePicker_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_121_C1DateTimePicker_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).PressedBrush;
        }
        private void set_121_C1DateTimePicker_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_122_C1DateTimePicker_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusBrush;
        }
        private void set_122_C1DateTimePicker_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_123_C1DateTimePicker_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CornerRadius;
        }
        private void set_123_C1DateTimePicker_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }

        private object get_124_C1DateTimePicker_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonBackground;
        }
        private void set_124_C1DateTimePicker_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_125_C1DateTimePicker_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonForeground;
        }
        private void set_125_C1DateTimePicker_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_126_C1DateTimePicker_IsPointerOver(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsPointerOver;
        }

        private object get_127_C1DateTimePicker_DateTime(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateTime;
        }
        private void set_127_C1DateTimePicker_DateTime(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateTime = (global::System.Nullable<global::System.DateTime>)Value;
        }

        private object get_128_C1DateTimePicker_MinDate(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDate;
        }
        private void set_128_C1DateTimePicker_MinDate(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDate = (global::System.DateTime)Value;
        }

        private object get_129_C1DateTimePicker_MaxDate(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MaxDate;
        }
        private void set_129_C1DateTimePicker_MaxDate(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MaxDate = (global::System.DateTime)Value;
        }

        private object get_130_C1DateTimePicker_IsDropDownOpen(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsDropDownOpen;
        }

        private object get_131_C1DateTimePicker_TimeFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeFormat;
        }
        private void set_131_C1DateTimePicker_TimeFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeFormat = (global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat)Value;
        }

        private object get_132_C1DateTimePicker_IsTabStop(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsTabStop;
        }
        private void set_132_C1DateTimePicker_IsTabStop(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsTabStop = (bool)Value;
        }

        private object get_133_C1DateTimePicker_AllowNull(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).AllowNull;
        }
        private void set_133_C1DateTimePicker_AllowNull(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).AllowNull = (bool)Value;
        }

        private object get_134_C1DateTimePicker_CustomDateFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomDateFormat;
        }
        private void set_134_C1DateTimePicker_CustomDateFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomDateFormat = (string)Value;
        }

        private object get_135_C1DateTimePicker_CustomTimeFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomTimeFormat;
        }
        private void set_135_C1DateTimePicker_CustomTimeFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomTimeFormat = (string)Value;
        }

        private object get_136_C1DateTimePicker_DateFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateFormat;
        }
        private void set_136_C1DateTimePicker_DateFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateFormat = (global::C1.Xaml.DateTimeEditors.C1DatePickerFormat)Value;
        }

        private object get_137_C1DateTimePicker_DateMask(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateMask;
        }
        private void set_137_C1DateTimePicker_DateMask(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateMask = (string)Value;
        }

        private object get_138_C1DateTimePicker_DateWatermark(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateWatermark;
        }
        private void set_138_C1DateTimePicker_DateWatermark(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateWatermark = Value;
        }

        private object get_139_C1DateTimePicker_EditMode(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).EditMode;
        }
        private void set_139_C1DateTimePicker_EditMode(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).EditMode = (global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode)Value;
        }

        private object get_140_C1DateTimePicker_FirstDayOfWeek(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FirstDayOfWeek;
        }
        private void set_140_C1DateTimePicker_FirstDayOfWeek(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FirstDayOfWeek = (global::System.DayOfWeek)Value;
        }

        private object get_141_C1DateTimePicker_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsReadOnly;
        }
        private void set_141_C1DateTimePicker_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsReadOnly = (bool)Value;
        }

        private object get_142_C1DateTimePicker_MinDatePickerWidth(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDatePickerWidth;
        }
        private void set_142_C1DateTimePicker_MinDatePickerWidth(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDatePickerWidth = (double)Value;
        }

        private object get_143_C1DateTimePicker_MinTimeEditorWidth(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinTimeEditorWidth;
        }
        private void set_143_C1DateTimePicker_MinTimeEditorWidth(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinTimeEditorWidth = (double)Value;
        }

        private object get_144_C1DateTimePicker_Prompt(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).Prompt;
        }
        private void set_144_C1DateTimePicker_Prompt(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).Prompt = (string)Value;
        }

        private object get_145_C1DateTimePicker_SeparatorWidth(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).SeparatorWidth;
        }
        private void set_145_C1DateTimePicker_SeparatorWidth(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).SeparatorWidth = (double)Value;
        }

        private object get_146_C1DateTimePicker_TimeIncrement(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeIncrement;
        }
        private void set_146_C1DateTimePicker_TimeIncrement(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeIncrement = (global::System.TimeSpan)Value;
        }

        private object get_147_C1DateTimePicker_TimeMask(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeMask;
        }
        private void set_147_C1DateTimePicker_TimeMask(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeMask = (string)Value;
        }

        private object get_148_C1DateTimePicker_TimeWatermark(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeWatermark;
        }
        private void set_148_C1DateTimePicker_TimeWatermark(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeWatermark = Value;
        }

        private object get_149_C1DateTimePicker_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusCuesVisibility;
        }
        private void set_149_C1DateTimePicker_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }

        private object get_150_C1DateTimePicker_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DisabledCuesVisibility;
        }
        private void set_150_C1DateTimePicker_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }

        private object get_151_C1DateTimePicker_IsFocused(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsFocused;
        }

        private object get_152_C1DateTimePicker_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ValidationDecoratorStyle;
        }
        private void set_152_C1DateTimePicker_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }

        private object get_153_C1MaskedTextBox_Culture(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).Culture;
        }
        private void set_153_C1MaskedTextBox_Culture(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).Culture = (global::System.Globalization.CultureInfo)Value;
        }

        private object get_154_C1MaskedTextBox_IsValid(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).IsValid;
        }

        private object get_155_C1MaskedTextBox_IsWatermarked(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1TextBoxBase)(global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).IsWatermarked;
        }

        private object get_156_C1MaskedTextBox_Value(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).Value;
        }
        private void set_156_C1MaskedTextBox_Value(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).Value = (string)Value;
        }

        private object get_157_C1MaskedTextBox_Mask(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).Mask;
        }
        private void set_157_C1MaskedTextBox_Mask(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).Mask = (string)Value;
        }

        private object get_158_C1MaskedTextBox_PromptChar(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).PromptChar;
        }
        private void set_158_C1MaskedTextBox_PromptChar(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).PromptChar = (char)Value;
        }

        private object get_159_C1MaskedTextBox_TextMaskFormat(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).TextMaskFormat;
        }
        private void set_159_C1MaskedTextBox_TextMaskFormat(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).TextMaskFormat = (global::C1.Xaml.InputPanel.MaskFormat)Value;
        }

        private object get_160_C1MaskedTextBox_ReplaceMode(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).ReplaceMode;
        }
        private void set_160_C1MaskedTextBox_ReplaceMode(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).ReplaceMode = (bool)Value;
        }

        private object get_161_C1MaskedTextBox_AutoConvert(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).AutoConvert;
        }
        private void set_161_C1MaskedTextBox_AutoConvert(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1MaskedTextBox)instance).AutoConvert = (bool)Value;
        }

        private object get_162_C1NumericBox_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).MouseOverBrush;
        }
        private void set_162_C1NumericBox_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_163_C1NumericBox_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).PressedBrush;
        }
        private void set_163_C1NumericBox_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_164_C1NumericBox_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).FocusBrush;
        }
        private void set_164_C1NumericBox_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_165_C1NumericBox_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).CornerRadius;
        }
        private void set_165_C1NumericBox_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }

        private object get_166_C1NumericBox_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ButtonBackground;
        }
        private void set_166_C1NumericBox_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_167_C1NumericBox_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ButtonForeground;
        }
        private void set_167_C1NumericBox_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_168_C1NumericBox_Culture(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Culture;
        }
        private void set_168_C1NumericBox_Culture(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Culture = (global::System.Globalization.CultureInfo)Value;
        }

        private object get_169_C1NumericBox_Format(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Format;
        }
        private void set_169_C1NumericBox_Format(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Format = (string)Value;
        }

        private object get_170_C1NumericBox_Maximum(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Maximum;
        }
        private void set_170_C1NumericBox_Maximum(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Maximum = (double)Value;
        }

        private object get_171_C1NumericBox_Minimum(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Minimum;
        }
        private void set_171_C1NumericBox_Minimum(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Minimum = (double)Value;
        }

        private object get_172_C1NumericBox_Increment(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Increment;
        }
        private void set_172_C1NumericBox_Increment(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Increment = (double)Value;
        }

        private object get_173_C1NumericBox_Value(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Value;
        }
        private void set_173_C1NumericBox_Value(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Value = (double)Value;
        }

        private object get_174_C1NumericBox_ShowButtons(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ShowButtons;
        }
        private void set_174_C1NumericBox_ShowButtons(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ShowButtons = (bool)Value;
        }

        private object get_175_C1NumericBox_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).IsReadOnly;
        }
        private void set_175_C1NumericBox_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).IsReadOnly = (bool)Value;
        }

        private object get_176_C1NumericBox_TextAlignment(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).TextAlignment;
        }
        private void set_176_C1NumericBox_TextAlignment(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).TextAlignment = (global::Windows.UI.Xaml.TextAlignment)Value;
        }

        private object get_177_C1NumericBox_SelectionStart(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionStart;
        }
        private void set_177_C1NumericBox_SelectionStart(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionStart = (int)Value;
        }

        private object get_178_C1NumericBox_SelectionLength(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionLength;
        }
        private void set_178_C1NumericBox_SelectionLength(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionLength = (int)Value;
        }

        private object get_179_C1NumericBox_AllowNull(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).AllowNull;
        }
        private void set_179_C1NumericBox_AllowNull(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).AllowNull = (bool)Value;
        }

        private object get_180_C1NumericBox_Delay(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Delay;
        }
        private void set_180_C1NumericBox_Delay(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Delay = (int)Value;
        }

        private object get_181_C1NumericBox_Interval(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Interval;
        }
        private void set_181_C1NumericBox_Interval(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Interval = (int)Value;
        }

        private object get_182_C1NumericBox_InputScope(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).InputScope;
        }
        private void set_182_C1NumericBox_InputScope(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).InputScope = (global::Windows.UI.Xaml.Input.InputScope)Value;
        }

        private object get_183_C1NumericBox_Watermark(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Watermark;
        }
        private void set_183_C1NumericBox_Watermark(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).Watermark = Value;
        }

        private object get_184_C1NumericBox_HandleUpDownKeys(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).HandleUpDownKeys;
        }
        private void set_184_C1NumericBox_HandleUpDownKeys(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).HandleUpDownKeys = (bool)Value;
        }

        private object get_185_C1NumericBox_RangeValidationMode(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).RangeValidationMode;
        }
        private void set_185_C1NumericBox_RangeValidationMode(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).RangeValidationMode = (global::C1.Xaml.InputPanel.RangeValidationMode)Value;
        }

        private object get_186_C1NumericBox_SelectOnFocus(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectOnFocus;
        }
        private void set_186_C1NumericBox_SelectOnFocus(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectOnFocus = (global::C1.Xaml.InputPanel.SelectOnFocusCondition)Value;
        }

        private object get_187_C1NumericBox_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).FocusCuesVisibility;
        }
        private void set_187_C1NumericBox_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }

        private object get_188_C1NumericBox_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).DisabledCuesVisibility;
        }
        private void set_188_C1NumericBox_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }

        private object get_189_C1NumericBox_IsMouseOver(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).IsMouseOver;
        }

        private object get_190_C1NumericBox_IsFocused(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).IsFocused;
        }

        private object get_191_C1NumericBox_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ValidationDecoratorStyle;
        }
        private void set_191_C1NumericBox_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }

        private object get_192_C1NumericBox_SelectionBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionBackground;
        }
        private void set_192_C1NumericBox_SelectionBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_193_C1NumericBox_SelectionForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionForeground;
        }
        private void set_193_C1NumericBox_SelectionForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).SelectionForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_194_C1NumericBox_CaretBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1NumericBox)instance).CaretBrush;
        }
        private void set_194_C1NumericBox_CaretBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1NumericBox)instance).CaretBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }

    }
}
