namespace C1.Xaml.InputPanel.C1_UWP_InputPanel_XamlTypeInfo
{
    using System;
    using System.Collections.Generic;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Markup;
    using Windows.UI.Xaml.Media;

    internal partial class XamlTypeInfoProvider
    {
        private IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType type = null;
            string typeName = _typeNameTable[typeIndex];
            Type userType = _typeTable[typeIndex];
            
            switch (typeIndex)
            {
            case 0: // C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel
                {
                    XamlUserType userType0 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Silverlight.Resources.Common`1<C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel>"));
                    userType0.Activator = Activate_0_C1_Silverlight_InputPanel;
                    userType0.SetIsLocalType();
                    type = userType0;
                }
                break;

            case 1: // C1.Silverlight.Resources.Common`1<C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel>
                {
                    XamlUserType userType1 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType1.Activator = Activate_1_Common;
                    type = userType1;
                }
                break;

            case 2: // Object
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 3: // C1.Xaml.InputPanel.GaldaZoPanelValidationSummary
                {
                    XamlUserType userType3 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType3.Activator = Activate_3_GaldaZoPanelValidationSummary;
                    userType3.AddMemberName("HasErrors");
                    userType3.AddMemberName("Errors");
                    userType3.SetIsLocalType();
                    type = userType3;
                }
                break;

            case 4:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 5:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 6: // System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.InputPanel.ErrorInfo>
                {
                    XamlUserType userType6 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.InputPanel.ErrorInfo>"));
                    userType6.CollectionAdd = (instance, item) => { ((System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.ErrorInfo>)instance).Add((global::C1.Xaml.InputPanel.ErrorInfo)item); };
                    userType6.SetIsReturnTypeStub();
                    type = userType6;
                }
                break;

            case 7: // System.Collections.ObjectModel.Collection`1<C1.Xaml.InputPanel.ErrorInfo>
                {
                    XamlUserType userType7 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType7.Activator = Activate_7_Collection;
                    userType7.CollectionAdd = (instance, item) => { ((System.Collections.ObjectModel.Collection<global::C1.Xaml.InputPanel.ErrorInfo>)instance).Add((global::C1.Xaml.InputPanel.ErrorInfo)item); };
                    type = userType7;
                }
                break;

            case 8: // C1.Xaml.InputPanel.ErrorInfo
                {
                    XamlUserType userType8 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType8.Activator = Activate_8_ErrorInfo;
                    userType8.AddMemberName("ErrorInputName");
                    userType8.AddMemberName("ErrorContent");
                    userType8.AddMemberName("ErrorType");
                    userType8.AddMemberName("ValidationHeaderForeground");
                    userType8.AddMemberName("ValidationContentForeground");
                    userType8.SetIsLocalType();
                    type = userType8;
                }
                break;

            case 9:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 10: // C1.Xaml.InputPanel.ErrorType
                {
                    XamlUserType userType10 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType10.AddEnumValue("DataErrorInfo", global::C1.Xaml.InputPanel.ErrorType.DataErrorInfo);
                    userType10.AddEnumValue("ValidationResult", global::C1.Xaml.InputPanel.ErrorType.ValidationResult);
                    userType10.SetIsLocalType();
                    type = userType10;
                }
                break;

            case 11:
                type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                break;

            case 12:
                type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                break;

            case 13:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 14: // C1.Xaml.InputPanel.GaldaZoPanel
                {
                    XamlUserType userType14 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType14.Activator = Activate_14_GaldaZoPanel;
                    userType14.AddMemberName("HeaderBackground");
                    userType14.AddMemberName("HeaderForeground");
                    userType14.AddMemberName("NavigationBackground");
                    userType14.AddMemberName("ValidationHeaderForeground");
                    userType14.AddMemberName("ValidationContentForeground");
                    userType14.AddMemberName("ValidationBackground");
                    userType14.AddMemberName("FooterBorderStyle");
                    userType14.AddMemberName("HeaderFontSize");
                    userType14.AddMemberName("HeaderFontWeight");
                    userType14.AddMemberName("LabelForeground");
                    userType14.AddMemberName("NavigationButtonStyle");
                    userType14.AddMemberName("MouseOverBrush");
                    userType14.AddMemberName("PressedBrush");
                    userType14.AddMemberName("FocusBrush");
                    userType14.AddMemberName("ButtonBackground");
                    userType14.AddMemberName("ButtonForeground");
                    userType14.AddMemberName("CornerRadius");
                    userType14.AddMemberName("ItemsPanelTemplate");
                    userType14.AddMemberName("Header");
                    userType14.AddMemberName("AutoCommit");
                    userType14.AddMemberName("AutoGenerate");
                    userType14.AddMemberName("CurrentItem");
                    userType14.AddMemberName("ItemsTemplate");
                    userType14.AddMemberName("ItemsSource");
                    userType14.AddMemberName("IsReadOnly");
                    userType14.AddMemberName("DataPagerVisibility");
                    userType14.AddMemberName("AddButtonVisibility");
                    userType14.AddMemberName("DeleteButtonVisibility");
                    userType14.AddMemberName("FooterButtonBackground");
                    userType14.AddMemberName("FooterButtonForeground");
                    userType14.AddMemberName("DisplayMode");
                    userType14.AddMemberName("HeaderTemplate");
                    userType14.AddMemberName("HeaderFontFamily");
                    userType14.AddMemberName("HeaderFontStretch");
                    userType14.AddMemberName("HeaderFontStyle");
                    userType14.AddMemberName("HeaderPadding");
                    userType14.AddMemberName("HorizontalHeaderAlignment");
                    userType14.AddMemberName("VerticalHeaderAlignment");
                    userType14.AddMemberName("ValidationErrors");
                    userType14.SetIsLocalType();
                    type = userType14;
                }
                break;

            case 15:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 16:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 17:
                {
                    XamlUserType userType17 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType17.SetIsReturnTypeStub();
                    type = userType17;
                }
                break;

            case 18:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 19:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 20:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 21:
                {
                    XamlUserType userType21 = new XamlUserType(this, typeName, userType, null);
                    userType21.SetIsReturnTypeStub();
                    type = userType21;
                }
                break;

            case 22:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 23: // C1.Xaml.PagerDisplayMode
                {
                    XamlUserType userType23 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType23.AddEnumValue("FirstLastNumeric", global::C1.Xaml.PagerDisplayMode.FirstLastNumeric);
                    userType23.AddEnumValue("FirstLastPreviousNext", global::C1.Xaml.PagerDisplayMode.FirstLastPreviousNext);
                    userType23.AddEnumValue("FirstLastPreviousNextNumeric", global::C1.Xaml.PagerDisplayMode.FirstLastPreviousNextNumeric);
                    userType23.AddEnumValue("Numeric", global::C1.Xaml.PagerDisplayMode.Numeric);
                    userType23.AddEnumValue("PreviousNext", global::C1.Xaml.PagerDisplayMode.PreviousNext);
                    userType23.AddEnumValue("PreviousNextNumeric", global::C1.Xaml.PagerDisplayMode.PreviousNextNumeric);
                    userType23.SetIsLocalType();
                    type = userType23;
                }
                break;

            case 24:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 25: // Windows.UI.Text.FontStretch
                {
                    XamlUserType userType25 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType25.AddEnumValue("Undefined", global::Windows.UI.Text.FontStretch.Undefined);
                    userType25.AddEnumValue("UltraCondensed", global::Windows.UI.Text.FontStretch.UltraCondensed);
                    userType25.AddEnumValue("ExtraCondensed", global::Windows.UI.Text.FontStretch.ExtraCondensed);
                    userType25.AddEnumValue("Condensed", global::Windows.UI.Text.FontStretch.Condensed);
                    userType25.AddEnumValue("SemiCondensed", global::Windows.UI.Text.FontStretch.SemiCondensed);
                    userType25.AddEnumValue("Normal", global::Windows.UI.Text.FontStretch.Normal);
                    userType25.AddEnumValue("SemiExpanded", global::Windows.UI.Text.FontStretch.SemiExpanded);
                    userType25.AddEnumValue("Expanded", global::Windows.UI.Text.FontStretch.Expanded);
                    userType25.AddEnumValue("ExtraExpanded", global::Windows.UI.Text.FontStretch.ExtraExpanded);
                    userType25.AddEnumValue("UltraExpanded", global::Windows.UI.Text.FontStretch.UltraExpanded);
                    type = userType25;
                }
                break;

            case 26: // Windows.UI.Text.FontStyle
                {
                    XamlUserType userType26 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType26.AddEnumValue("Normal", global::Windows.UI.Text.FontStyle.Normal);
                    userType26.AddEnumValue("Oblique", global::Windows.UI.Text.FontStyle.Oblique);
                    userType26.AddEnumValue("Italic", global::Windows.UI.Text.FontStyle.Italic);
                    type = userType26;
                }
                break;

            case 27:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 28:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 29:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 30: // C1.Xaml.InputPanel.GaldaZoPanelPresenter
                {
                    XamlUserType userType30 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType30.Activator = Activate_30_GaldaZoPanelPresenter;
                    userType30.AddMemberName("LabelForeground");
                    userType30.AddMemberName("ItemsPanelTemplate");
                    userType30.AddMemberName("AutoGenerate");
                    userType30.AddMemberName("InputControls");
                    userType30.AddMemberName("CurrentItem");
                    userType30.AddMemberName("ItemsTemplate");
                    userType30.AddMemberName("IsReadOnly");
                    userType30.AddMemberName("CornerRadius");
                    userType30.AddMemberName("MouseOverBrush");
                    userType30.AddMemberName("PressedBrush");
                    userType30.AddMemberName("FocusBrush");
                    userType30.AddMemberName("ButtonBackground");
                    userType30.AddMemberName("ButtonForeground");
                    userType30.SetIsLocalType();
                    type = userType30;
                }
                break;

            case 31: // System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.InputPanel.GaldaZoBase>
                {
                    XamlUserType userType31 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.InputPanel.GaldaZoBase>"));
                    userType31.CollectionAdd = (instance, item) => { ((System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.GaldaZoBase>)instance).Add((global::C1.Xaml.InputPanel.GaldaZoBase)item); };
                    userType31.SetIsReturnTypeStub();
                    type = userType31;
                }
                break;

            case 32: // System.Collections.ObjectModel.Collection`1<C1.Xaml.InputPanel.GaldaZoBase>
                {
                    XamlUserType userType32 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType32.Activator = Activate_32_Collection;
                    userType32.CollectionAdd = (instance, item) => { ((System.Collections.ObjectModel.Collection<global::C1.Xaml.InputPanel.GaldaZoBase>)instance).Add((global::C1.Xaml.InputPanel.GaldaZoBase)item); };
                    type = userType32;
                }
                break;

            case 33: // C1.Xaml.InputPanel.GaldaZoBase
                {
                    XamlUserType userType33 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType33.Activator = Activate_33_GaldaZoBase;
                    userType33.AddMemberName("LabelForeground");
                    userType33.AddMemberName("MouseOverBrush");
                    userType33.AddMemberName("PressedBrush");
                    userType33.AddMemberName("FocusBrush");
                    userType33.AddMemberName("CornerRadius");
                    userType33.AddMemberName("ButtonBackground");
                    userType33.AddMemberName("ButtonForeground");
                    userType33.AddMemberName("DataBinding");
                    userType33.AddMemberName("Order");
                    userType33.AddMemberName("IsReadOnly");
                    userType33.AddMemberName("Header");
                    userType33.SetIsLocalType();
                    type = userType33;
                }
                break;

            case 34:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 35:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 36:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 37: // C1.Xaml.InputPanel.GaldaZoTextBox
                {
                    XamlUserType userType37 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.InputPanel.GaldaZoBase"));
                    userType37.Activator = Activate_37_GaldaZoTextBox;
                    userType37.AddMemberName("TextWrapping");
                    userType37.SetIsLocalType();
                    type = userType37;
                }
                break;

            case 38:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 39: // C1.Xaml.InputPanel.GaldaZoComboBox
                {
                    XamlUserType userType39 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.InputPanel.GaldaZoBase"));
                    userType39.Activator = Activate_39_GaldaZoComboBox;
                    userType39.AddMemberName("ItemsSource");
                    userType39.AddMemberName("EnumType");
                    userType39.SetIsLocalType();
                    type = userType39;
                }
                break;

            case 40:
                {
                    XamlUserType userType40 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType40.SetIsReturnTypeStub();
                    type = userType40;
                }
                break;

            case 41: // C1.Xaml.InputPanel.GaldaZoNumericBox
                {
                    XamlUserType userType41 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.InputPanel.GaldaZoBase"));
                    userType41.Activator = Activate_41_GaldaZoNumericBox;
                    userType41.AddMemberName("AllowNull");
                    userType41.AddMemberName("Format");
                    userType41.SetIsLocalType();
                    type = userType41;
                }
                break;

            case 42: // C1.Xaml.InputPanel.GaldaZoMaskedTextBox
                {
                    XamlUserType userType42 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.InputPanel.GaldaZoBase"));
                    userType42.Activator = Activate_42_GaldaZoMaskedTextBox;
                    userType42.AddMemberName("Mask");
                    userType42.SetIsLocalType();
                    type = userType42;
                }
                break;

            case 43: // C1.Xaml.InputPanel.GaldaZoCheckBox
                {
                    XamlUserType userType43 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.InputPanel.GaldaZoBase"));
                    userType43.Activator = Activate_43_GaldaZoCheckBox;
                    userType43.AddMemberName("IsThreeState");
                    userType43.SetIsLocalType();
                    type = userType43;
                }
                break;

            case 44: // C1.Xaml.InputPanel.GaldaZoDateTimePicker
                {
                    XamlUserType userType44 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.InputPanel.GaldaZoBase"));
                    userType44.Activator = Activate_44_GaldaZoDateTimePicker;
                    userType44.AddMemberName("EditMode");
                    userType44.AddMemberName("AllowNull");
                    userType44.SetIsLocalType();
                    type = userType44;
                }
                break;

            case 45: // C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode
                {
                    XamlUserType userType45 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType45.AddEnumValue("Date", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Date);
                    userType45.AddEnumValue("Time", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Time);
                    userType45.AddEnumValue("DateTime", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.DateTime);
                    type = userType45;
                }
                break;

            case 46: // C1.Xaml.C1DataPager
                {
                    XamlUserType userType46 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType46.Activator = Activate_46_C1DataPager;
                    userType46.AddMemberName("LabelForeground");
                    userType46.AddMemberName("DisplayMode");
                    userType46.AddMemberName("NumericButtonStyle");
                    userType46.AddMemberName("MouseOverBrush");
                    userType46.AddMemberName("PressedBrush");
                    userType46.AddMemberName("FocusBrush");
                    userType46.AddMemberName("CornerRadius");
                    userType46.AddMemberName("ButtonBackground");
                    userType46.AddMemberName("ButtonForeground");
                    userType46.AddMemberName("CanMoveItem");
                    userType46.AddMemberName("CanMoveToFirstItem");
                    userType46.AddMemberName("CanMoveToLastItem");
                    userType46.AddMemberName("CanMoveToNextItem");
                    userType46.AddMemberName("CanMoveToPreviousItem");
                    userType46.AddMemberName("TotalCount");
                    userType46.AddMemberName("CurrentIndex");
                    userType46.AddMemberName("Source");
                    userType46.AddMemberName("IsMouseOver");
                    userType46.SetIsLocalType();
                    type = userType46;
                }
                break;

            case 47: // C1.Xaml.ClearStyleExtensions
                {
                    XamlUserType userType47 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType47.Activator = Activate_47_ClearStyleExtensions;
                    userType47.AddMemberName("MouseOverBrush");
                    userType47.AddMemberName("PressedBrush");
                    userType47.AddMemberName("FocusBrush");
                    userType47.AddMemberName("CornerRadius");
                    userType47.AddMemberName("ButtonBackground");
                    userType47.AddMemberName("ButtonForeground");
                    userType47.AddMemberName("ButtonCornerRadius");
                    userType47.AddMemberName("CaretBrush");
                    userType47.AddMemberName("ScrollBarStyle");
                    type = userType47;
                }
                break;

            case 48:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 49:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 50: // C1.Xaml.CommandExtensions
                {
                    XamlUserType userType50 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType50.Activator = Activate_50_CommandExtensions;
                    userType50.AddMemberName("Command");
                    userType50.AddMemberName("CommandParameter");
                    userType50.AddMemberName("CommandTarget");
                    type = userType50;
                }
                break;

            case 51:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 52: // C1.Xaml.C1TextBoxBase
                {
                    XamlUserType userType52 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.TextBox"));
                    userType52.Activator = Activate_52_C1TextBoxBase;
                    userType52.AddMemberName("MouseOverBrush");
                    userType52.AddMemberName("FocusBrush");
                    userType52.AddMemberName("CornerRadius");
                    userType52.AddMemberName("C1Text");
                    userType52.AddMemberName("IsWatermarked");
                    userType52.AddMemberName("Watermark");
                    userType52.AddMemberName("IsFocused");
                    userType52.AddMemberName("SelectOnFocus");
                    userType52.AddMemberName("FocusCuesVisibility");
                    userType52.AddMemberName("DisabledCuesVisibility");
                    userType52.AddMemberName("ValidationDecoratorStyle");
                    type = userType52;
                }
                break;

            case 53:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 54: // C1.Xaml.SelectOnFocusCondition
                {
                    XamlUserType userType54 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType54.AddEnumValue("Never", global::C1.Xaml.SelectOnFocusCondition.Never);
                    userType54.AddEnumValue("Always", global::C1.Xaml.SelectOnFocusCondition.Always);
                    userType54.AddEnumValue("OnDefaultSelection", global::C1.Xaml.SelectOnFocusCondition.OnDefaultSelection);
                    type = userType54;
                }
                break;

            case 55: // C1.Xaml.C1DateTimePicker
                {
                    XamlUserType userType55 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType55.Activator = Activate_55_C1DateTimePicker;
                    userType55.AddMemberName("MouseOverBrush");
                    userType55.AddMemberName("PressedBrush");
                    userType55.AddMemberName("FocusBrush");
                    userType55.AddMemberName("CornerRadius");
                    userType55.AddMemberName("ButtonBackground");
                    userType55.AddMemberName("ButtonForeground");
                    userType55.AddMemberName("IsPointerOver");
                    userType55.AddMemberName("DateTime");
                    userType55.AddMemberName("MinDate");
                    userType55.AddMemberName("MaxDate");
                    userType55.AddMemberName("IsDropDownOpen");
                    userType55.AddMemberName("TimeFormat");
                    userType55.AddMemberName("IsTabStop");
                    userType55.AddMemberName("AllowNull");
                    userType55.AddMemberName("CustomDateFormat");
                    userType55.AddMemberName("CustomTimeFormat");
                    userType55.AddMemberName("DateFormat");
                    userType55.AddMemberName("DateMask");
                    userType55.AddMemberName("DateWatermark");
                    userType55.AddMemberName("EditMode");
                    userType55.AddMemberName("FirstDayOfWeek");
                    userType55.AddMemberName("IsReadOnly");
                    userType55.AddMemberName("MinDatePickerWidth");
                    userType55.AddMemberName("MinTimeEditorWidth");
                    userType55.AddMemberName("Prompt");
                    userType55.AddMemberName("SeparatorWidth");
                    userType55.AddMemberName("TimeIncrement");
                    userType55.AddMemberName("TimeMask");
                    userType55.AddMemberName("TimeWatermark");
                    userType55.AddMemberName("FocusCuesVisibility");
                    userType55.AddMemberName("DisabledCuesVisibility");
                    userType55.AddMemberName("IsFocused");
                    userType55.AddMemberName("ValidationDecoratorStyle");
                    type = userType55;
                }
                break;

            case 56:
                {
                    XamlUserType userType56 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType56.SetIsReturnTypeStub();
                    type = userType56;
                }
                break;

            case 57:
                {
                    XamlUserType userType57 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType57.SetIsReturnTypeStub();
                    type = userType57;
                }
                break;

            case 58: // C1.Xaml.DateTimeEditors.C1TimeEditorFormat
                {
                    XamlUserType userType58 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType58.AddEnumValue("ShortTime", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.ShortTime);
                    userType58.AddEnumValue("LongTime", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.LongTime);
                    userType58.AddEnumValue("TimeSpan", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.TimeSpan);
                    userType58.AddEnumValue("Custom", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.Custom);
                    type = userType58;
                }
                break;

            case 59: // C1.Xaml.DateTimeEditors.C1DatePickerFormat
                {
                    XamlUserType userType59 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType59.AddEnumValue("Long", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Long);
                    userType59.AddEnumValue("Short", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Short);
                    userType59.AddEnumValue("Custom", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Custom);
                    type = userType59;
                }
                break;

            case 60: // System.DayOfWeek
                {
                    XamlUserType userType60 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType60.AddEnumValue("Sunday", global::System.DayOfWeek.Sunday);
                    userType60.AddEnumValue("Monday", global::System.DayOfWeek.Monday);
                    userType60.AddEnumValue("Tuesday", global::System.DayOfWeek.Tuesday);
                    userType60.AddEnumValue("Wednesday", global::System.DayOfWeek.Wednesday);
                    userType60.AddEnumValue("Thursday", global::System.DayOfWeek.Thursday);
                    userType60.AddEnumValue("Friday", global::System.DayOfWeek.Friday);
                    userType60.AddEnumValue("Saturday", global::System.DayOfWeek.Saturday);
                    type = userType60;
                }
                break;

            case 61:
                {
                    XamlUserType userType61 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType61.SetIsReturnTypeStub();
                    type = userType61;
                }
                break;

            case 62: // C1.Xaml.C1MaskedTextBox
                {
                    XamlUserType userType62 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.C1TextBoxBase"));
                    userType62.Activator = Activate_62_C1MaskedTextBox;
                    userType62.AddMemberName("Culture");
                    userType62.AddMemberName("IsValid");
                    userType62.AddMemberName("IsWatermarked");
                    userType62.AddMemberName("Value");
                    userType62.AddMemberName("Mask");
                    userType62.AddMemberName("PromptChar");
                    userType62.AddMemberName("TextMaskFormat");
                    userType62.AddMemberName("ReplaceMode");
                    userType62.AddMemberName("AutoConvert");
                    type = userType62;
                }
                break;

            case 63:
                {
                    XamlUserType userType63 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType63.SetIsReturnTypeStub();
                    type = userType63;
                }
                break;

            case 64:
                {
                    XamlUserType userType64 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType64.SetIsReturnTypeStub();
                    type = userType64;
                }
                break;

            case 65: // C1.Xaml.MaskFormat
                {
                    XamlUserType userType65 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType65.AddEnumValue("IncludePrompt", global::C1.Xaml.MaskFormat.IncludePrompt);
                    userType65.AddEnumValue("IncludeLiterals", global::C1.Xaml.MaskFormat.IncludeLiterals);
                    userType65.AddEnumValue("IncludePromptAndLiterals", global::C1.Xaml.MaskFormat.IncludePromptAndLiterals);
                    userType65.AddEnumValue("ExcludePromptAndLiterals", global::C1.Xaml.MaskFormat.ExcludePromptAndLiterals);
                    type = userType65;
                }
                break;

            case 66: // C1.Xaml.C1NumericBox
                {
                    XamlUserType userType66 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType66.Activator = Activate_66_C1NumericBox;
                    userType66.AddMemberName("MouseOverBrush");
                    userType66.AddMemberName("PressedBrush");
                    userType66.AddMemberName("FocusBrush");
                    userType66.AddMemberName("CornerRadius");
                    userType66.AddMemberName("ButtonBackground");
                    userType66.AddMemberName("ButtonForeground");
                    userType66.AddMemberName("Culture");
                    userType66.AddMemberName("Format");
                    userType66.AddMemberName("Maximum");
                    userType66.AddMemberName("Minimum");
                    userType66.AddMemberName("Increment");
                    userType66.AddMemberName("Value");
                    userType66.AddMemberName("ShowButtons");
                    userType66.AddMemberName("IsReadOnly");
                    userType66.AddMemberName("TextAlignment");
                    userType66.AddMemberName("SelectionStart");
                    userType66.AddMemberName("SelectionLength");
                    userType66.AddMemberName("AllowNull");
                    userType66.AddMemberName("Delay");
                    userType66.AddMemberName("Interval");
                    userType66.AddMemberName("InputScope");
                    userType66.AddMemberName("Watermark");
                    userType66.AddMemberName("HandleUpDownKeys");
                    userType66.AddMemberName("RangeValidationMode");
                    userType66.AddMemberName("SelectOnFocus");
                    userType66.AddMemberName("FocusCuesVisibility");
                    userType66.AddMemberName("DisabledCuesVisibility");
                    userType66.AddMemberName("IsMouseOver");
                    userType66.AddMemberName("IsFocused");
                    userType66.AddMemberName("ValidationDecoratorStyle");
                    userType66.AddMemberName("SelectionBackground");
                    userType66.AddMemberName("SelectionForeground");
                    userType66.AddMemberName("CaretBrush");
                    type = userType66;
                }
                break;

            case 67:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 68:
                type = new XamlSystemBaseType(typeName, userType);
                break;

            case 69: // C1.Xaml.RangeValidationMode
                {
                    XamlUserType userType69 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType69.AddEnumValue("Always", global::C1.Xaml.RangeValidationMode.Always);
                    userType69.AddEnumValue("AlwaysTruncate", global::C1.Xaml.RangeValidationMode.AlwaysTruncate);
                    userType69.AddEnumValue("OnLostFocus", global::C1.Xaml.RangeValidationMode.OnLostFocus);
                    type = userType69;
                }
                break;

            }
            return type;
        }

        // Property getters
        private List<IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if (_otherProviders == null)
                {
                    List<IXamlMetadataProvider> otherProviders = new List<IXamlMetadataProvider>();
                    IXamlMetadataProvider xmp;
                    xmp = new global::C1.Xaml.Calendar.C1_UWP_Calendar_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(xmp);
                    xmp = new global::C1.Xaml.DateTimeEditors.C1_UWP_DateTimeEditors_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(xmp);
                    xmp = new global::C1.Xaml.C1_UWP_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(xmp);
                    _otherProviders = otherProviders;
                }
                return _otherProviders;
            }
        }

        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            IXamlType xt = null;
            IXamlType xtFallback = null;

            global::System.Collections.Generic.IEnumerator<IXamlMetadataProvider> xmpIE = OtherProviders.GetEnumerator();
            while (xmpIE.MoveNext()) 
            {
                xt = xmpIE.Current.GetXamlType(typeName);
                if (xt != null)
                {
                    if (xt.IsConstructible == true)
                    {
                        return xt;
                    }
                    else 
                    {
                        xtFallback = xt;
                    }
                }
            }
            return xtFallback;
        }
        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(global::System.Type type)
        {
            IXamlType xt = null;
            IXamlType xtFallback = null;

            global::System.Collections.Generic.IEnumerator<IXamlMetadataProvider> xmpIE = OtherProviders.GetEnumerator();
            while (xmpIE.MoveNext())
            {
                xt = xmpIE.Current.GetXamlType(type);
                if (xt != null)
                {
                    if (xt.IsConstructible == true)
                    {
                        return xt;
                    }
                    else
                    {
                        xtFallback = xt;
                    }
                }
            }
            return xtFallback;
        }
        private object get_0_GaldaZoPanelValidationSummary_HasErrors(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelValidationSummary)instance).HasErrors;
        }
        private object get_1_GaldaZoPanelValidationSummary_Errors(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelValidationSummary)instance).Errors;
        }
        private void set_1_GaldaZoPanelValidationSummary_Errors(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelValidationSummary)instance).Errors = (global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.ErrorInfo>)Value;
        }
        private object get_2_ErrorInfo_ErrorInputName(object instance)
        {
            return ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ErrorInputName;
        }
        private void set_2_ErrorInfo_ErrorInputName(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ErrorInputName = (string)Value;
        }
        private object get_3_ErrorInfo_ErrorContent(object instance)
        {
            return ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ErrorContent;
        }
        private void set_3_ErrorInfo_ErrorContent(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ErrorContent = (string)Value;
        }
        private object get_4_ErrorInfo_ErrorType(object instance)
        {
            return ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ErrorType;
        }
        private void set_4_ErrorInfo_ErrorType(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ErrorType = (global::C1.Xaml.InputPanel.ErrorType)Value;
        }
        private object get_5_ErrorInfo_ValidationHeaderForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ValidationHeaderForeground;
        }
        private void set_5_ErrorInfo_ValidationHeaderForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ValidationHeaderForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_6_ErrorInfo_ValidationContentForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ValidationContentForeground;
        }
        private void set_6_ErrorInfo_ValidationContentForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.ErrorInfo)instance).ValidationContentForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_7_GaldaZoPanel_HeaderBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderBackground;
        }
        private void set_7_GaldaZoPanel_HeaderBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_8_GaldaZoPanel_HeaderForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderForeground;
        }
        private void set_8_GaldaZoPanel_HeaderForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_9_GaldaZoPanel_NavigationBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).NavigationBackground;
        }
        private void set_9_GaldaZoPanel_NavigationBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).NavigationBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_10_GaldaZoPanel_ValidationHeaderForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationHeaderForeground;
        }
        private void set_10_GaldaZoPanel_ValidationHeaderForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationHeaderForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_11_GaldaZoPanel_ValidationContentForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationContentForeground;
        }
        private void set_11_GaldaZoPanel_ValidationContentForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationContentForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
    }
}
