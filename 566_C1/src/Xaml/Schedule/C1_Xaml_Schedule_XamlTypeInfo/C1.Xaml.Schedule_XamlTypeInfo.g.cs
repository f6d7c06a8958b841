namespace C1.Xaml.Schedule.C1_Xaml_Schedule_XamlTypeInfo
{
    using Windows.UI.Xaml.Markup;
    using System;
    using System.Diagnostics.CodeAnalysis;

    internal partial class XamlTypeInfoProvider
    {
        private Windows.UI.Xaml.Markup.IXamlMember 
        CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;
            
            switch (longMemberName)
            {

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeFormat", "C1.Xaml.DateTimeEditors.C1TimeEditorFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_0_C1DateTimePicker_TimeFormat;
                    xamlMember.Setter = (Setter)set_0_C1DateTimePicker_TimeFormat;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateFormat", "C1.Xaml.DateTimeEditors.C1DatePickerFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_1_C1DateTimePicker_DateFormat;
                    xamlMember.Setter = (Setter)set_1_C1DateTimePicker_DateFormat;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeIncrement":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeIncrement", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_2_C1DateTimePicker_TimeIncrement;
                    xamlMember.Setter = (Setter)set_2_C1DateTimePicker_TimeIncrement;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.AllowNull":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_3_C1DateTimePicker_AllowNull;
                    xamlMember.Setter = (Setter)set_3_C1DateTimePicker_AllowNull;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FirstDayOfWeek":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FirstDayOfWeek", "System.DayOfWeek");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_4_C1DateTimePicker_FirstDayOfWeek;
                    xamlMember.Setter = (Setter)set_4_C1DateTimePicker_FirstDayOfWeek;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.EditMode":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "EditMode", "C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_5_C1DateTimePicker_EditMode;
                    xamlMember.Setter = (Setter)set_5_C1DateTimePicker_EditMode;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsPointerOver":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_6_C1DateTimePicker_IsPointerOver;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateTime":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateTime", "System.Nullable`1<System.DateTime>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_7_C1DateTimePicker_DateTime;
                    xamlMember.Setter = (Setter)set_7_C1DateTimePicker_DateTime;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinDate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_8_C1DateTimePicker_MinDate;
                    xamlMember.Setter = (Setter)set_8_C1DateTimePicker_MinDate;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MaxDate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MaxDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_9_C1DateTimePicker_MaxDate;
                    xamlMember.Setter = (Setter)set_9_C1DateTimePicker_MaxDate;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsDropDownOpen":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsDropDownOpen", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_10_C1DateTimePicker_IsDropDownOpen;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CornerRadius":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_11_C1DateTimePicker_CornerRadius;
                    xamlMember.Setter = (Setter)set_11_C1DateTimePicker_CornerRadius;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CustomDateFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CustomDateFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_12_C1DateTimePicker_CustomDateFormat;
                    xamlMember.Setter = (Setter)set_12_C1DateTimePicker_CustomDateFormat;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CustomTimeFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CustomTimeFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_13_C1DateTimePicker_CustomTimeFormat;
                    xamlMember.Setter = (Setter)set_13_C1DateTimePicker_CustomTimeFormat;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateMask":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateMask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_14_C1DateTimePicker_DateMask;
                    xamlMember.Setter = (Setter)set_14_C1DateTimePicker_DateMask;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateWatermark":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateWatermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_15_C1DateTimePicker_DateWatermark;
                    xamlMember.Setter = (Setter)set_15_C1DateTimePicker_DateWatermark;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsReadOnly":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_16_C1DateTimePicker_IsReadOnly;
                    xamlMember.Setter = (Setter)set_16_C1DateTimePicker_IsReadOnly;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinDatePickerWidth":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinDatePickerWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_17_C1DateTimePicker_MinDatePickerWidth;
                    xamlMember.Setter = (Setter)set_17_C1DateTimePicker_MinDatePickerWidth;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinTimeEditorWidth":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinTimeEditorWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_18_C1DateTimePicker_MinTimeEditorWidth;
                    xamlMember.Setter = (Setter)set_18_C1DateTimePicker_MinTimeEditorWidth;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.Prompt":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_19_C1DateTimePicker_Prompt;
                    xamlMember.Setter = (Setter)set_19_C1DateTimePicker_Prompt;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.SeparatorWidth":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "SeparatorWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_20_C1DateTimePicker_SeparatorWidth;
                    xamlMember.Setter = (Setter)set_20_C1DateTimePicker_SeparatorWidth;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeMask":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeMask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_21_C1DateTimePicker_TimeMask;
                    xamlMember.Setter = (Setter)set_21_C1DateTimePicker_TimeMask;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeWatermark":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeWatermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_22_C1DateTimePicker_TimeWatermark;
                    xamlMember.Setter = (Setter)set_22_C1DateTimePicker_TimeWatermark;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FocusCuesVisibility":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_23_C1DateTimePicker_FocusCuesVisibility;
                    xamlMember.Setter = (Setter)set_23_C1DateTimePicker_FocusCuesVisibility;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DisabledCuesVisibility":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_24_C1DateTimePicker_DisabledCuesVisibility;
                    xamlMember.Setter = (Setter)set_24_C1DateTimePicker_DisabledCuesVisibility;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsFocused":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_25_C1DateTimePicker_IsFocused;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ValidationDecoratorStyle":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_26_C1DateTimePicker_ValidationDecoratorStyle;
                    xamlMember.Setter = (Setter)set_26_C1DateTimePicker_ValidationDecoratorStyle;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MouseOverBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_27_C1DateTimePicker_MouseOverBrush;
                    xamlMember.Setter = (Setter)set_27_C1DateTimePicker_MouseOverBrush;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.PressedBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_28_C1DateTimePicker_PressedBrush;
                    xamlMember.Setter = (Setter)set_28_C1DateTimePicker_PressedBrush;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FocusBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_29_C1DateTimePicker_FocusBrush;
                    xamlMember.Setter = (Setter)set_29_C1DateTimePicker_FocusBrush;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ButtonBackground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_30_C1DateTimePicker_ButtonBackground;
                    xamlMember.Setter = (Setter)set_30_C1DateTimePicker_ButtonBackground;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ButtonForeground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_31_C1DateTimePicker_ButtonForeground;
                    xamlMember.Setter = (Setter)set_31_C1DateTimePicker_ButtonForeground;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Format":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Format", "C1.Xaml.DateTimeEditors.C1TimeEditorFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_32_C1TimeEditor_Format;
                    xamlMember.Setter = (Setter)set_32_C1TimeEditor_Format;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Increment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Increment", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_33_C1TimeEditor_Increment;
                    xamlMember.Setter = (Setter)set_33_C1TimeEditor_Increment;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CycleChangesOnBoundaries":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CycleChangesOnBoundaries", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_34_C1TimeEditor_CycleChangesOnBoundaries;
                    xamlMember.Setter = (Setter)set_34_C1TimeEditor_CycleChangesOnBoundaries;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.AllowNull":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_35_C1TimeEditor_AllowNull;
                    xamlMember.Setter = (Setter)set_35_C1TimeEditor_AllowNull;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Minimum":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Minimum", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_36_C1TimeEditor_Minimum;
                    xamlMember.Setter = (Setter)set_36_C1TimeEditor_Minimum;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Maximum":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Maximum", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_37_C1TimeEditor_Maximum;
                    xamlMember.Setter = (Setter)set_37_C1TimeEditor_Maximum;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsPointerOver":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_38_C1TimeEditor_IsPointerOver;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Value":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Value", "System.Nullable`1<TimeSpan>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_39_C1TimeEditor_Value;
                    xamlMember.Setter = (Setter)set_39_C1TimeEditor_Value;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CornerRadius":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_40_C1TimeEditor_CornerRadius;
                    xamlMember.Setter = (Setter)set_40_C1TimeEditor_CornerRadius;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CustomFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CustomFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_41_C1TimeEditor_CustomFormat;
                    xamlMember.Setter = (Setter)set_41_C1TimeEditor_CustomFormat;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Delay":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Delay", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_42_C1TimeEditor_Delay;
                    xamlMember.Setter = (Setter)set_42_C1TimeEditor_Delay;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.HandleUpDownKeys":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "HandleUpDownKeys", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_43_C1TimeEditor_HandleUpDownKeys;
                    xamlMember.Setter = (Setter)set_43_C1TimeEditor_HandleUpDownKeys;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Interval":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Interval", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_44_C1TimeEditor_Interval;
                    xamlMember.Setter = (Setter)set_44_C1TimeEditor_Interval;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsReadOnly":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_45_C1TimeEditor_IsReadOnly;
                    xamlMember.Setter = (Setter)set_45_C1TimeEditor_IsReadOnly;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Mask":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Mask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_46_C1TimeEditor_Mask;
                    xamlMember.Setter = (Setter)set_46_C1TimeEditor_Mask;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Prompt":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_47_C1TimeEditor_Prompt;
                    xamlMember.Setter = (Setter)set_47_C1TimeEditor_Prompt;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ShowButtons":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ShowButtons", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_48_C1TimeEditor_ShowButtons;
                    xamlMember.Setter = (Setter)set_48_C1TimeEditor_ShowButtons;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Watermark":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Watermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_49_C1TimeEditor_Watermark;
                    xamlMember.Setter = (Setter)set_49_C1TimeEditor_Watermark;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.FocusCuesVisibility":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_50_C1TimeEditor_FocusCuesVisibility;
                    xamlMember.Setter = (Setter)set_50_C1TimeEditor_FocusCuesVisibility;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.DisabledCuesVisibility":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_51_C1TimeEditor_DisabledCuesVisibility;
                    xamlMember.Setter = (Setter)set_51_C1TimeEditor_DisabledCuesVisibility;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsFocused":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_52_C1TimeEditor_IsFocused;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ValidationDecoratorStyle":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_53_C1TimeEditor_ValidationDecoratorStyle;
                    xamlMember.Setter = (Setter)set_53_C1TimeEditor_ValidationDecoratorStyle;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.MouseOverBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_54_C1TimeEditor_MouseOverBrush;
                    xamlMember.Setter = (Setter)set_54_C1TimeEditor_MouseOverBrush;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.PressedBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_55_C1TimeEditor_PressedBrush;
                    xamlMember.Setter = (Setter)set_55_C1TimeEditor_PressedBrush;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.FocusBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_56_C1TimeEditor_FocusBrush;
                    xamlMember.Setter = (Setter)set_56_C1TimeEditor_FocusBrush;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ButtonBackground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_57_C1TimeEditor_ButtonBackground;
                    xamlMember.Setter = (Setter)set_57_C1TimeEditor_ButtonBackground;
                    break;
                }

            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ButtonForeground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_58_C1TimeEditor_ButtonForeground;
                    xamlMember.Setter = (Setter)set_58_C1TimeEditor_ButtonForeground;
                    break;
                }

            case "C1.Xaml.CommandExtensions.CommandTarget":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.CommandExtensions");
                    xamlMember = new XamlMember(this, "CommandTarget", "Windows.UI.Xaml.UIElement");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_59_CommandExtensions_CommandTarget;
                    xamlMember.Setter = (Setter)set_59_CommandExtensions_CommandTarget;
                    break;
                }

            case "C1.Xaml.CommandExtensions.CommandParameter":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.CommandExtensions");
                    xamlMember = new XamlMember(this, "CommandParameter", "Object");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_60_CommandExtensions_CommandParameter;
                    xamlMember.Setter = (Setter)set_60_CommandExtensions_CommandParameter;
                    break;
                }

            case "C1.Xaml.CommandExtensions.Command":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.CommandExtensions");
                    xamlMember = new XamlMember(this, "Command", "Object");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_61_CommandExtensions_Command;
                    xamlMember.Setter = (Setter)set_61_CommandExtensions_Command;
                    break;
                }

            case "C1.Xaml.Schedule.EditAppointmentControl.Appointment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.EditAppointmentControl");
                    xamlMember = new XamlMember(this, "Appointment", "C1.MisaVia.Appointment");
                    xamlMember.Getter = (Getter)get_62_EditAppointmentControl_Appointment;
                    xamlMember.Setter = (Setter)set_62_EditAppointmentControl_Appointment;
                    break;
                }

            case "C1.Xaml.Schedule.EditAppointmentControl.Header":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.EditAppointmentControl");
                    xamlMember = new XamlMember(this, "Header", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_63_EditAppointmentControl_Header;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.RecChoiceControl.Appointment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.RecChoiceControl");
                    xamlMember = new XamlMember(this, "Appointment", "C1.MisaVia.Appointment");
                    xamlMember.Getter = (Getter)get_64_RecChoiceControl_Appointment;
                    xamlMember.Setter = (Setter)set_64_RecChoiceControl_Appointment;
                    break;
                }

            case "C1.Xaml.Schedule.RecChoiceControl.IsOccurrence":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.RecChoiceControl");
                    xamlMember = new XamlMember(this, "IsOccurrence", "System.Nullable`1<Boolean>");
                    xamlMember.Getter = (Getter)get_65_RecChoiceControl_IsOccurrence;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.RecChoiceControl.Flyout":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.RecChoiceControl");
                    xamlMember = new XamlMember(this, "Flyout", "Windows.UI.Xaml.Controls.Flyout");
                    xamlMember.Getter = (Getter)get_66_RecChoiceControl_Flyout;
                    xamlMember.Setter = (Setter)set_66_RecChoiceControl_Flyout;
                    break;
                }

            case "C1.Xaml.C1DockPanel.LastChildFill":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DockPanel");
                    xamlMember = new XamlMember(this, "LastChildFill", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_67_C1DockPanel_LastChildFill;
                    xamlMember.Setter = (Setter)set_67_C1DockPanel_LastChildFill;
                    break;
                }

            case "C1.Xaml.C1DockPanel.Dock":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DockPanel");
                    xamlMember = new XamlMember(this, "Dock", "C1.Xaml.Dock");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_68_C1DockPanel_Dock;
                    xamlMember.Setter = (Setter)set_68_C1DockPanel_Dock;
                    break;
                }

            case "C1.Xaml.Schedule.RemindersListBox.SelectedItemsCount":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.RemindersListBox");
                    xamlMember = new XamlMember(this, "SelectedItemsCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_69_RemindersListBox_SelectedItemsCount;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.RemindersListBox.Scheduler":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.RemindersListBox");
                    xamlMember = new XamlMember(this, "Scheduler", "C1.Xaml.Schedule.MisaViar");
                    xamlMember.Getter = (Getter)get_70_RemindersListBox_Scheduler;
                    xamlMember.Setter = (Setter)set_70_RemindersListBox_Scheduler;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.NestedSetters":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "NestedSetters", "C1.Xaml.Schedule.NestedPropertySetterCollection");
                    xamlMember.Getter = (Getter)get_71_MisaViar_NestedSetters;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.NestedPropertySetter.PropertyName":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.NestedPropertySetter");
                    xamlMember = new XamlMember(this, "PropertyName", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_72_NestedPropertySetter_PropertyName;
                    xamlMember.Setter = (Setter)set_72_NestedPropertySetter_PropertyName;
                    break;
                }

            case "C1.Xaml.Schedule.NestedPropertySetter.Value":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.NestedPropertySetter");
                    xamlMember = new XamlMember(this, "Value", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_73_NestedPropertySetter_Value;
                    xamlMember.Setter = (Setter)set_73_NestedPropertySetter_Value;
                    break;
                }

            case "C1.Xaml.Schedule.NestedPropertySetter.TargetObject":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.NestedPropertySetter");
                    xamlMember = new XamlMember(this, "TargetObject", "Object");
                    xamlMember.Getter = (Getter)get_74_NestedPropertySetter_TargetObject;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.ShowRemindersControl.Scheduler":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.ShowRemindersControl");
                    xamlMember = new XamlMember(this, "Scheduler", "C1.Xaml.Schedule.MisaViar");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_75_ShowRemindersControl_Scheduler;
                    xamlMember.Setter = (Setter)set_75_ShowRemindersControl_Scheduler;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.IsDragDropDisabled":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "IsDragDropDisabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_76_CoverElementsPane_IsDragDropDisabled;
                    xamlMember.Setter = (Setter)set_76_CoverElementsPane_IsDragDropDisabled;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.Owner":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "Owner", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_77_CoverElementsPane_Owner;
                    xamlMember.Setter = (Setter)set_77_CoverElementsPane_Owner;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.ContentKind":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "ContentKind", "Object");
                    xamlMember.Getter = (Getter)get_78_CoverElementsPane_ContentKind;
                    xamlMember.Setter = (Setter)set_78_CoverElementsPane_ContentKind;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.SizingType":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "SizingType", "C1.Xaml.Schedule.SizingType");
                    xamlMember.Getter = (Getter)get_79_CoverElementsPane_SizingType;
                    xamlMember.Setter = (Setter)set_79_CoverElementsPane_SizingType;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.DataCoverElements":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "DataCoverElements", "C1.Xaml.Schedule.CoverElementCollection");
                    xamlMember.Getter = (Getter)get_80_CoverElementsPane_DataCoverElements;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElement.DataObject":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElement");
                    xamlMember = new XamlMember(this, "DataObject", "Object");
                    xamlMember.Getter = (Getter)get_81_CoverElement_DataObject;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElement.Chunks":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElement");
                    xamlMember = new XamlMember(this, "Chunks", "C1.Xaml.Schedule.CoverElementChunkCollection");
                    xamlMember.Getter = (Getter)get_82_CoverElement_Chunks;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementChunk.Owner":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementChunk");
                    xamlMember = new XamlMember(this, "Owner", "C1.Xaml.Schedule.CoverElement");
                    xamlMember.Getter = (Getter)get_83_CoverElementChunk_Owner;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementChunk.CoveredElements":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementChunk");
                    xamlMember = new XamlMember(this, "CoveredElements", "C1.Xaml.Schedule.CoveredElementsCollection");
                    xamlMember.Getter = (Getter)get_84_CoverElementChunk_CoveredElements;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoveredElement.Owner":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoveredElement");
                    xamlMember = new XamlMember(this, "Owner", "Windows.UI.Xaml.FrameworkElement");
                    xamlMember.Getter = (Getter)get_85_CoveredElement_Owner;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementChunk.IsFirst":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementChunk");
                    xamlMember = new XamlMember(this, "IsFirst", "Boolean");
                    xamlMember.Getter = (Getter)get_86_CoverElementChunk_IsFirst;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementChunk.IsLast":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementChunk");
                    xamlMember = new XamlMember(this, "IsLast", "Boolean");
                    xamlMember.Getter = (Getter)get_87_CoverElementChunk_IsLast;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementChunk.ResizeThumbLeftMargin":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementChunk");
                    xamlMember = new XamlMember(this, "ResizeThumbLeftMargin", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_88_CoverElementChunk_ResizeThumbLeftMargin;
                    xamlMember.Setter = (Setter)set_88_CoverElementChunk_ResizeThumbLeftMargin;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElement.CoveredElements":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElement");
                    xamlMember = new XamlMember(this, "CoveredElements", "C1.Xaml.Schedule.CoveredElementsCollection");
                    xamlMember.Getter = (Getter)get_89_CoverElement_CoveredElements;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.ChunkBreakingAngle":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "ChunkBreakingAngle", "Double");
                    xamlMember.Getter = (Getter)get_90_CoverElementsPane_ChunkBreakingAngle;
                    xamlMember.Setter = (Setter)set_90_CoverElementsPane_ChunkBreakingAngle;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.ExtendOnOverflow":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "ExtendOnOverflow", "Boolean");
                    xamlMember.Getter = (Getter)get_91_CoverElementsPane_ExtendOnOverflow;
                    xamlMember.Setter = (Setter)set_91_CoverElementsPane_ExtendOnOverflow;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.CoverElementsMargin":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "CoverElementsMargin", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_92_CoverElementsPane_CoverElementsMargin;
                    xamlMember.Setter = (Setter)set_92_CoverElementsPane_CoverElementsMargin;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.CoverElementsSize":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "CoverElementsSize", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_93_CoverElementsPane_CoverElementsSize;
                    xamlMember.Setter = (Setter)set_93_CoverElementsPane_CoverElementsSize;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.PaneName":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "PaneName", "String");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_94_CoverElementsPane_PaneName;
                    xamlMember.Setter = (Setter)set_94_CoverElementsPane_PaneName;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.Orientation":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "Orientation", "Object");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_95_CoverElementsPane_Orientation;
                    xamlMember.Setter = (Setter)set_95_CoverElementsPane_Orientation;
                    break;
                }

            case "C1.Xaml.Schedule.CoverElementsPane.CoverElementsOverflow":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane");
                    xamlMember = new XamlMember(this, "CoverElementsOverflow", "Boolean");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_96_CoverElementsPane_CoverElementsOverflow;
                    xamlMember.Setter = (Setter)set_96_CoverElementsPane_CoverElementsOverflow;
                    break;
                }

            case "C1.Xaml.Schedule.VisualIntervalsPresenter.Scheduler":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.VisualIntervalsPresenter");
                    xamlMember = new XamlMember(this, "Scheduler", "C1.Xaml.Schedule.MisaViar");
                    xamlMember.Getter = (Getter)get_97_VisualIntervalsPresenter_Scheduler;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.TimeRuler.Scheduler":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.TimeRuler");
                    xamlMember = new XamlMember(this, "Scheduler", "C1.Xaml.Schedule.MisaViar");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_98_TimeRuler_Scheduler;
                    xamlMember.Setter = (Setter)set_98_TimeRuler_Scheduler;
                    break;
                }

            case "C1.Xaml.Schedule.TimeRuler.CurrentTimeTemplate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.TimeRuler");
                    xamlMember = new XamlMember(this, "CurrentTimeTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_99_TimeRuler_CurrentTimeTemplate;
                    xamlMember.Setter = (Setter)set_99_TimeRuler_CurrentTimeTemplate;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.OneDayStyle":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "OneDayStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_100_MisaViar_OneDayStyle;
                    xamlMember.Setter = (Setter)set_100_MisaViar_OneDayStyle;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.WeekStyle":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "WeekStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_101_MisaViar_WeekStyle;
                    xamlMember.Setter = (Setter)set_101_MisaViar_WeekStyle;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.WorkingWeekStyle":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "WorkingWeekStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_102_MisaViar_WorkingWeekStyle;
                    xamlMember.Setter = (Setter)set_102_MisaViar_WorkingWeekStyle;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.MonthStyle":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "MonthStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_103_MisaViar_MonthStyle;
                    xamlMember.Setter = (Setter)set_103_MisaViar_MonthStyle;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.EditAppointmentTemplate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "EditAppointmentTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_104_MisaViar_EditAppointmentTemplate;
                    xamlMember.Setter = (Setter)set_104_MisaViar_EditAppointmentTemplate;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ShowRemindersTemplate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ShowRemindersTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_105_MisaViar_ShowRemindersTemplate;
                    xamlMember.Setter = (Setter)set_105_MisaViar_ShowRemindersTemplate;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.IntervalAppointmentTemplate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "IntervalAppointmentTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_106_MisaViar_IntervalAppointmentTemplate;
                    xamlMember.Setter = (Setter)set_106_MisaViar_IntervalAppointmentTemplate;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualTimeSpan":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualTimeSpan", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_107_MisaViar_VisualTimeSpan;
                    xamlMember.Setter = (Setter)set_107_MisaViar_VisualTimeSpan;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualIntervalScale":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualIntervalScale", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_108_MisaViar_VisualIntervalScale;
                    xamlMember.Setter = (Setter)set_108_MisaViar_VisualIntervalScale;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualIntervalPanel":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualIntervalPanel", "Windows.UI.Xaml.Controls.ItemsPanelTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_109_MisaViar_VisualIntervalPanel;
                    xamlMember.Setter = (Setter)set_109_MisaViar_VisualIntervalPanel;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ShowWorkTimeOnly":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ShowWorkTimeOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_110_MisaViar_ShowWorkTimeOnly;
                    xamlMember.Setter = (Setter)set_110_MisaViar_ShowWorkTimeOnly;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualIntervalGroupDescriptions":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualIntervalGroupDescriptions", "C1.Xaml.Schedule.IntervalGroupDescriptionCollection");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_111_MisaViar_VisualIntervalGroupDescriptions;
                    xamlMember.Setter = (Setter)set_111_MisaViar_VisualIntervalGroupDescriptions;
                    break;
                }

            case "C1.Xaml.Schedule.VisualIntervalGroupDescription.PropertyName":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.VisualIntervalGroupDescription");
                    xamlMember = new XamlMember(this, "PropertyName", "String");
                    xamlMember.Getter = (Getter)get_112_VisualIntervalGroupDescription_PropertyName;
                    xamlMember.Setter = (Setter)set_112_VisualIntervalGroupDescription_PropertyName;
                    break;
                }

            case "C1.Xaml.GroupDescription.GroupNames":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.GroupDescription");
                    xamlMember = new XamlMember(this, "GroupNames", "System.Collections.ObjectModel.ObservableCollection`1<Object>");
                    xamlMember.Getter = (Getter)get_113_GroupDescription_GroupNames;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualIntervalGroupStyles":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualIntervalGroupStyles", "C1.Xaml.Schedule.IntervalGroupStyleCollection");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_114_MisaViar_VisualIntervalGroupStyles;
                    xamlMember.Setter = (Setter)set_114_MisaViar_VisualIntervalGroupStyles;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.AlternatingBackground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "AlternatingBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_115_MisaViar_AlternatingBackground;
                    xamlMember.Setter = (Setter)set_115_MisaViar_AlternatingBackground;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ControlBackground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ControlBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_116_MisaViar_ControlBackground;
                    xamlMember.Setter = (Setter)set_116_MisaViar_ControlBackground;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ControlForeground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ControlForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_117_MisaViar_ControlForeground;
                    xamlMember.Setter = (Setter)set_117_MisaViar_ControlForeground;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SelectedBackground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_118_MisaViar_SelectedBackground;
                    xamlMember.Setter = (Setter)set_118_MisaViar_SelectedBackground;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.AppointmentForeground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "AppointmentForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_119_MisaViar_AppointmentForeground;
                    xamlMember.Setter = (Setter)set_119_MisaViar_AppointmentForeground;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.TodayBackground":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "TodayBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_120_MisaViar_TodayBackground;
                    xamlMember.Setter = (Setter)set_120_MisaViar_TodayBackground;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.CurrentTimeBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "CurrentTimeBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_121_MisaViar_CurrentTimeBrush;
                    xamlMember.Setter = (Setter)set_121_MisaViar_CurrentTimeBrush;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.GridLinesBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "GridLinesBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_122_MisaViar_GridLinesBrush;
                    xamlMember.Setter = (Setter)set_122_MisaViar_GridLinesBrush;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.AllDayAreaHeight":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "AllDayAreaHeight", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_123_MisaViar_AllDayAreaHeight;
                    xamlMember.Setter = (Setter)set_123_MisaViar_AllDayAreaHeight;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.DataStorage":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "DataStorage", "C1.MisaVia.MisaViaStorage");
                    xamlMember.Getter = (Getter)get_124_MisaViar_DataStorage;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ActiveReminders":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ActiveReminders", "System.Collections.ObjectModel.ReadOnlyObservableCollection`1<C1.MisaVia.Reminder>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_125_MisaViar_ActiveReminders;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.MisaVia.Reminder.ParentAppointment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.MisaVia.Reminder");
                    xamlMember = new XamlMember(this, "ParentAppointment", "C1.MisaVia.Appointment");
                    xamlMember.Getter = (Getter)get_126_Reminder_ParentAppointment;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.MisaVia.Reminder.Caption":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.MisaVia.Reminder");
                    xamlMember = new XamlMember(this, "Caption", "String");
                    xamlMember.Getter = (Getter)get_127_Reminder_Caption;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.MisaVia.Reminder.IsActive":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.MisaVia.Reminder");
                    xamlMember = new XamlMember(this, "IsActive", "Boolean");
                    xamlMember.Getter = (Getter)get_128_Reminder_IsActive;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.MisaVia.Reminder.NextReminderDate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.MisaVia.Reminder");
                    xamlMember = new XamlMember(this, "NextReminderDate", "System.DateTime");
                    xamlMember.Getter = (Getter)get_129_Reminder_NextReminderDate;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.MisaVia.Reminder.OriginalReminderDate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.MisaVia.Reminder");
                    xamlMember = new XamlMember(this, "OriginalReminderDate", "System.DateTime");
                    xamlMember.Getter = (Getter)get_130_Reminder_OriginalReminderDate;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SelectedDateTime":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SelectedDateTime", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_131_MisaViar_SelectedDateTime;
                    xamlMember.Setter = (Setter)set_131_MisaViar_SelectedDateTime;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SelectedDateTimeInterval":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SelectedDateTimeInterval", "C1.Xaml.Schedule.DateTimeInterval");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_132_MisaViar_SelectedDateTimeInterval;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SelectedIntervalAppointment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SelectedIntervalAppointment", "C1.Xaml.Schedule.IntervalAppointment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_133_MisaViar_SelectedIntervalAppointment;
                    xamlMember.Setter = (Setter)set_133_MisaViar_SelectedIntervalAppointment;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SelectedAppointment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SelectedAppointment", "C1.MisaVia.Appointment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_134_MisaViar_SelectedAppointment;
                    xamlMember.Setter = (Setter)set_134_MisaViar_SelectedAppointment;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualStartTime":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualStartTime", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_135_MisaViar_VisualStartTime;
                    xamlMember.Setter = (Setter)set_135_MisaViar_VisualStartTime;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisibleDates":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisibleDates", "C1.Xaml.Calendar.DateList");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_136_MisaViar_VisibleDates;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Date":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Date", "System.DateTime");
                    xamlMember.Getter = (Getter)get_137_DateTime_Date;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Day":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Day", "Int32");
                    xamlMember.Getter = (Getter)get_138_DateTime_Day;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.DayOfWeek":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "DayOfWeek", "System.DayOfWeek");
                    xamlMember.Getter = (Getter)get_139_DateTime_DayOfWeek;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.DayOfYear":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "DayOfYear", "Int32");
                    xamlMember.Getter = (Getter)get_140_DateTime_DayOfYear;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Hour":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Hour", "Int32");
                    xamlMember.Getter = (Getter)get_141_DateTime_Hour;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Kind":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Kind", "System.DateTimeKind");
                    xamlMember.Getter = (Getter)get_142_DateTime_Kind;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Millisecond":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Millisecond", "Int32");
                    xamlMember.Getter = (Getter)get_143_DateTime_Millisecond;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Minute":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Minute", "Int32");
                    xamlMember.Getter = (Getter)get_144_DateTime_Minute;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Month":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Month", "Int32");
                    xamlMember.Getter = (Getter)get_145_DateTime_Month;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Second":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Second", "Int32");
                    xamlMember.Getter = (Getter)get_146_DateTime_Second;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Ticks":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Ticks", "Int64");
                    xamlMember.Getter = (Getter)get_147_DateTime_Ticks;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.TimeOfDay":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "TimeOfDay", "TimeSpan");
                    xamlMember.Getter = (Getter)get_148_DateTime_TimeOfDay;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.DateTime.Year":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Year", "Int32");
                    xamlMember.Getter = (Getter)get_149_DateTime_Year;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualEndTime":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualEndTime", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_150_MisaViar_VisualEndTime;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SmallVisualIntervalScale":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SmallVisualIntervalScale", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_151_MisaViar_SmallVisualIntervalScale;
                    xamlMember.Setter = (Setter)set_151_MisaViar_SmallVisualIntervalScale;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.Start":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "Start", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_152_MisaViar_Start;
                    xamlMember.Setter = (Setter)set_152_MisaViar_Start;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.End":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "End", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_153_MisaViar_End;
                    xamlMember.Setter = (Setter)set_153_MisaViar_End;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.LargeStartTimeChange":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "LargeStartTimeChange", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_154_MisaViar_LargeStartTimeChange;
                    xamlMember.Setter = (Setter)set_154_MisaViar_LargeStartTimeChange;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SmallStartTimeChange":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SmallStartTimeChange", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_155_MisaViar_SmallStartTimeChange;
                    xamlMember.Setter = (Setter)set_155_MisaViar_SmallStartTimeChange;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.HasVisibleAppointments":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "HasVisibleAppointments", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_156_MisaViar_HasVisibleAppointments;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.BoldedDates":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "BoldedDates", "C1.Xaml.Calendar.DateList");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_157_MisaViar_BoldedDates;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SelectedVisualInterval":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SelectedVisualInterval", "C1.Xaml.Schedule.VisualInterval");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_158_MisaViar_SelectedVisualInterval;
                    xamlMember.Setter = (Setter)set_158_MisaViar_SelectedVisualInterval;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.SelectedGroupItem":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "SelectedGroupItem", "C1.Xaml.Schedule.SchedulerGroupItem");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_159_MisaViar_SelectedGroupItem;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ViewType":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ViewType", "C1.Xaml.Schedule.ViewType");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_160_MisaViar_ViewType;
                    xamlMember.Setter = (Setter)set_160_MisaViar_ViewType;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.VisualIntervalTemplate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "VisualIntervalTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_161_MisaViar_VisualIntervalTemplate;
                    xamlMember.Setter = (Setter)set_161_MisaViar_VisualIntervalTemplate;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ViewStyleSelector":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ViewStyleSelector", "C1.Xaml.C1StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_162_MisaViar_ViewStyleSelector;
                    xamlMember.Setter = (Setter)set_162_MisaViar_ViewStyleSelector;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.Settings":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "Settings", "C1.Xaml.Schedule.MisaViarSettings");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_163_MisaViar_Settings;
                    xamlMember.Setter = (Setter)set_163_MisaViar_Settings;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.CalendarHelper":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "CalendarHelper", "C1.Xaml.Schedule.CalendarHelper");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_164_MisaViar_CalendarHelper;
                    xamlMember.Setter = (Setter)set_164_MisaViar_CalendarHelper;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.DayViewDayHeaderFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "DayViewDayHeaderFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_165_MisaViar_DayViewDayHeaderFormat;
                    xamlMember.Setter = (Setter)set_165_MisaViar_DayViewDayHeaderFormat;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.WeekViewDayHeaderFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "WeekViewDayHeaderFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_166_MisaViar_WeekViewDayHeaderFormat;
                    xamlMember.Setter = (Setter)set_166_MisaViar_WeekViewDayHeaderFormat;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.MonthViewDayHeaderMonthFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "MonthViewDayHeaderMonthFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_167_MisaViar_MonthViewDayHeaderMonthFormat;
                    xamlMember.Setter = (Setter)set_167_MisaViar_MonthViewDayHeaderMonthFormat;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.MonthViewDayHeaderDayFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "MonthViewDayHeaderDayFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_168_MisaViar_MonthViewDayHeaderDayFormat;
                    xamlMember.Setter = (Setter)set_168_MisaViar_MonthViewDayHeaderDayFormat;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.MonthViewHeaderFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "MonthViewHeaderFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_169_MisaViar_MonthViewHeaderFormat;
                    xamlMember.Setter = (Setter)set_169_MisaViar_MonthViewHeaderFormat;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.TimeFormat":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "TimeFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_170_MisaViar_TimeFormat;
                    xamlMember.Setter = (Setter)set_170_MisaViar_TimeFormat;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.AppointmentComparison":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "AppointmentComparison", "System.Comparison`1<C1.MisaVia.Appointment>");
                    xamlMember.Getter = (Getter)get_171_MisaViar_AppointmentComparison;
                    xamlMember.Setter = (Setter)set_171_MisaViar_AppointmentComparison;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.IsDragDropDisabled":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "IsDragDropDisabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_172_MisaViar_IsDragDropDisabled;
                    xamlMember.Setter = (Setter)set_172_MisaViar_IsDragDropDisabled;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.IsInPlaceEditingDisabled":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "IsInPlaceEditingDisabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_173_MisaViar_IsInPlaceEditingDisabled;
                    xamlMember.Setter = (Setter)set_173_MisaViar_IsInPlaceEditingDisabled;
                    break;
                }

            case "C1.Xaml.Schedule.MisaViar.ToastNotifier":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViar");
                    xamlMember = new XamlMember(this, "ToastNotifier", "Windows.UI.Notifications.ToastNotifier");
                    xamlMember.Getter = (Getter)get_174_MisaViar_ToastNotifier;
                    xamlMember.Setter = (Setter)set_174_MisaViar_ToastNotifier;
                    break;
                }

            case "C1.Xaml.C1StyleSelector.Resources":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1StyleSelector");
                    xamlMember = new XamlMember(this, "Resources", "Windows.UI.Xaml.ResourceDictionary");
                    xamlMember.Getter = (Getter)get_175_C1StyleSelector_Resources;
                    xamlMember.Setter = (Setter)set_175_C1StyleSelector_Resources;
                    break;
                }

            case "C1.Xaml.Schedule.VisualIntervalPresenter.Interval":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.VisualIntervalPresenter");
                    xamlMember = new XamlMember(this, "Interval", "C1.Xaml.Schedule.VisualInterval");
                    xamlMember.Getter = (Getter)get_176_VisualIntervalPresenter_Interval;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViarNavigator.Header":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViarNavigator");
                    xamlMember = new XamlMember(this, "Header", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_177_MisaViarNavigator_Header;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.MisaViarNavigator.Scheduler":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.MisaViarNavigator");
                    xamlMember = new XamlMember(this, "Scheduler", "C1.Xaml.Schedule.MisaViar");
                    xamlMember.Getter = (Getter)get_178_MisaViarNavigator_Scheduler;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.AlternateMonthBrushConverter.AlternateMonthBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.AlternateMonthBrushConverter");
                    xamlMember = new XamlMember(this, "AlternateMonthBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.Getter = (Getter)get_179_AlternateMonthBrushConverter_AlternateMonthBrush;
                    xamlMember.Setter = (Setter)set_179_AlternateMonthBrushConverter_AlternateMonthBrush;
                    break;
                }

            case "C1.Xaml.C1UniformGrid.Columns":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1UniformGrid");
                    xamlMember = new XamlMember(this, "Columns", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_180_C1UniformGrid_Columns;
                    xamlMember.Setter = (Setter)set_180_C1UniformGrid_Columns;
                    break;
                }

            case "C1.Xaml.C1UniformGrid.Rows":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1UniformGrid");
                    xamlMember = new XamlMember(this, "Rows", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_181_C1UniformGrid_Rows;
                    xamlMember.Setter = (Setter)set_181_C1UniformGrid_Rows;
                    break;
                }

            case "C1.Xaml.C1UniformGrid.FirstColumn":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1UniformGrid");
                    xamlMember = new XamlMember(this, "FirstColumn", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_182_C1UniformGrid_FirstColumn;
                    xamlMember.Setter = (Setter)set_182_C1UniformGrid_FirstColumn;
                    break;
                }

            case "C1.Xaml.Schedule.AppointmentsCoverPane.IntervalAppointmentTemplate":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.AppointmentsCoverPane");
                    xamlMember = new XamlMember(this, "IntervalAppointmentTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_183_AppointmentsCoverPane_IntervalAppointmentTemplate;
                    xamlMember.Setter = (Setter)set_183_AppointmentsCoverPane_IntervalAppointmentTemplate;
                    break;
                }

            case "C1.Xaml.Schedule.AppointmentsCoverPane.ContentKind":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.AppointmentsCoverPane");
                    xamlMember = new XamlMember(this, "ContentKind", "Object");
                    xamlMember.Getter = (Getter)get_184_AppointmentsCoverPane_ContentKind;
                    xamlMember.Setter = (Setter)set_184_AppointmentsCoverPane_ContentKind;
                    break;
                }

            case "C1.Xaml.Schedule.AppointmentsCoverPane.UseSimpleLayout":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.AppointmentsCoverPane");
                    xamlMember = new XamlMember(this, "UseSimpleLayout", "Boolean");
                    xamlMember.Getter = (Getter)get_185_AppointmentsCoverPane_UseSimpleLayout;
                    xamlMember.Setter = (Setter)set_185_AppointmentsCoverPane_UseSimpleLayout;
                    break;
                }

            case "C1.Xaml.Schedule.AppointmentsCoverPane.AppointmentFilter":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.AppointmentsCoverPane");
                    xamlMember = new XamlMember(this, "AppointmentFilter", "C1.Xaml.Schedule.AppointmentFilterEnum");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_186_AppointmentsCoverPane_AppointmentFilter;
                    xamlMember.Setter = (Setter)set_186_AppointmentsCoverPane_AppointmentFilter;
                    break;
                }

            case "C1.Xaml.Schedule.AppointmentsCoverPane.KeepTimesAtDrop":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.AppointmentsCoverPane");
                    xamlMember = new XamlMember(this, "KeepTimesAtDrop", "Boolean");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_187_AppointmentsCoverPane_KeepTimesAtDrop;
                    xamlMember.Setter = (Setter)set_187_AppointmentsCoverPane_KeepTimesAtDrop;
                    break;
                }

            case "C1.Xaml.Calendar.C1LoopPanel.InvisibleChildrenLayoutDelay":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Calendar.C1LoopPanel");
                    xamlMember = new XamlMember(this, "InvisibleChildrenLayoutDelay", "Int32");
                    xamlMember.Getter = (Getter)get_188_C1LoopPanel_InvisibleChildrenLayoutDelay;
                    xamlMember.Setter = (Setter)set_188_C1LoopPanel_InvisibleChildrenLayoutDelay;
                    break;
                }

            case "C1.Xaml.Calendar.C1LoopPanel.CanMove":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Calendar.C1LoopPanel");
                    xamlMember = new XamlMember(this, "CanMove", "Boolean");
                    xamlMember.Getter = (Getter)get_189_C1LoopPanel_CanMove;
                    xamlMember.Setter = (Setter)set_189_C1LoopPanel_CanMove;
                    break;
                }

            case "C1.Xaml.Calendar.C1LoopPanel.CanMoveNext":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Calendar.C1LoopPanel");
                    xamlMember = new XamlMember(this, "CanMoveNext", "Boolean");
                    xamlMember.Getter = (Getter)get_190_C1LoopPanel_CanMoveNext;
                    xamlMember.Setter = (Setter)set_190_C1LoopPanel_CanMoveNext;
                    break;
                }

            case "C1.Xaml.Calendar.C1LoopPanel.CanMoveBack":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Calendar.C1LoopPanel");
                    xamlMember = new XamlMember(this, "CanMoveBack", "Boolean");
                    xamlMember.Getter = (Getter)get_191_C1LoopPanel_CanMoveBack;
                    xamlMember.Setter = (Setter)set_191_C1LoopPanel_CanMoveBack;
                    break;
                }

            case "C1.Xaml.Calendar.C1LoopPanel.SelectedIndex":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Calendar.C1LoopPanel");
                    xamlMember = new XamlMember(this, "SelectedIndex", "Int32");
                    xamlMember.Getter = (Getter)get_192_C1LoopPanel_SelectedIndex;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Calendar.C1LoopPanel.IsLooping":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Calendar.C1LoopPanel");
                    xamlMember = new XamlMember(this, "IsLooping", "Boolean");
                    xamlMember.Getter = (Getter)get_193_C1LoopPanel_IsLooping;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.Collections.ObjectModel.Collection`1<Windows.UI.Xaml.Controls.GroupStyle>.Count":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Windows.UI.Xaml.Controls.GroupStyle>");
                    xamlMember = new XamlMember(this, "Count", "Int32");
                    xamlMember.Getter = (Getter)get_194_Collection_Count;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.VisualIntervalGroupDescription>.Count":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.VisualIntervalGroupDescription>");
                    xamlMember = new XamlMember(this, "Count", "Int32");
                    xamlMember.Getter = (Getter)get_195_Collection_Count;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.TextWrapping":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "TextWrapping", "Windows.UI.Xaml.TextWrapping");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_196_IntervalAppointmentPresenter_TextWrapping;
                    xamlMember.Setter = (Setter)set_196_IntervalAppointmentPresenter_TextWrapping;
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.IsReadOnly":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_197_IntervalAppointmentPresenter_IsReadOnly;
                    xamlMember.Setter = (Setter)set_197_IntervalAppointmentPresenter_IsReadOnly;
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.IntervalAppointment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "IntervalAppointment", "C1.Xaml.Schedule.IntervalAppointment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_198_IntervalAppointmentPresenter_IntervalAppointment;
                    xamlMember.Setter = (Setter)set_198_IntervalAppointmentPresenter_IntervalAppointment;
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.Appointment":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "Appointment", "C1.MisaVia.Appointment");
                    xamlMember.Getter = (Getter)get_199_IntervalAppointmentPresenter_Appointment;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.IsSelected":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "IsSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_200_IntervalAppointmentPresenter_IsSelected;
                    xamlMember.Setter = (Setter)set_200_IntervalAppointmentPresenter_IsSelected;
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.ShowTimeBorderThickness":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "ShowTimeBorderThickness", "Windows.UI.Xaml.Thickness");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_201_IntervalAppointmentPresenter_ShowTimeBorderThickness;
                    xamlMember.Setter = (Setter)set_201_IntervalAppointmentPresenter_ShowTimeBorderThickness;
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.ShowTime":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "ShowTime", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_202_IntervalAppointmentPresenter_ShowTime;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.IsNotAllDayEvent":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "IsNotAllDayEvent", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_203_IntervalAppointmentPresenter_IsNotAllDayEvent;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.IsOccurrence":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "IsOccurrence", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_204_IntervalAppointmentPresenter_IsOccurrence;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.IsException":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "IsException", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_205_IntervalAppointmentPresenter_IsException;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.IntervalAppointmentPresenter.LabelBrush":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.IntervalAppointmentPresenter");
                    xamlMember = new XamlMember(this, "LabelBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_206_IntervalAppointmentPresenter_LabelBrush;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.TimeRulerHelper.Interval":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.TimeRulerHelper");
                    xamlMember = new XamlMember(this, "Interval", "C1.Xaml.Schedule.VisualInterval");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_207_TimeRulerHelper_Interval;
                    xamlMember.Setter = (Setter)set_207_TimeRulerHelper_Interval;
                    break;
                }

            case "C1.Xaml.Schedule.TimeRulerHelper.Hours":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.TimeRulerHelper");
                    xamlMember = new XamlMember(this, "Hours", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_208_TimeRulerHelper_Hours;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.TimeRulerHelper.Minutes":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.TimeRulerHelper");
                    xamlMember = new XamlMember(this, "Minutes", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_209_TimeRulerHelper_Minutes;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.TimeRulerHelper.IsZeroMinute":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.TimeRulerHelper");
                    xamlMember = new XamlMember(this, "IsZeroMinute", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_210_TimeRulerHelper_IsZeroMinute;
                    xamlMember.SetIsReadOnly();
                    break;
                }

            case "C1.Xaml.Schedule.AppointmentWrapPanel.DockLastChildToEnd":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.Schedule.AppointmentWrapPanel");
                    xamlMember = new XamlMember(this, "DockLastChildToEnd", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_211_AppointmentWrapPanel_DockLastChildToEnd;
                    xamlMember.Setter = (Setter)set_211_AppointmentWrapPanel_DockLastChildToEnd;
                    break;
                }

            case "C1.Xaml.C1WrapPanel.Orientation":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
                    xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_212_C1WrapPanel_Orientation;
                    xamlMember.Setter = (Setter)set_212_C1WrapPanel_Orientation;
                    break;
                }

            case "C1.Xaml.C1WrapPanel.ItemWidth":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
                    xamlMember = new XamlMember(this, "ItemWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_213_C1WrapPanel_ItemWidth;
                    xamlMember.Setter = (Setter)set_213_C1WrapPanel_ItemWidth;
                    break;
                }

            case "C1.Xaml.C1WrapPanel.ItemHeight":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
                    xamlMember = new XamlMember(this, "ItemHeight", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = (Getter)get_214_C1WrapPanel_ItemHeight;
                    xamlMember.Setter = (Setter)set_214_C1WrapPanel_ItemHeight;
                    break;
                }

            case "C1.Xaml.C1WrapPanel.BreakLine":
                {
                    
                    var xamlUserType = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
                    xamlMember = new XamlMember(this, "BreakLine", "C1.Xaml.BreakLine");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = (Getter)get_215_C1WrapPanel_BreakLine;
                    xamlMember.Setter = (Setter)set_215_C1WrapPanel_BreakLine;
                    break;
                }
            }
            return xamlMember;
        }
    }
}
