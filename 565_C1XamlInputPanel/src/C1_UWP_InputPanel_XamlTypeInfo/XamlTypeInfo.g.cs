namespace C1.Xaml.InputPanel.C1_UWP_InputPanel_XamlTypeInfo
{
    using System;
    using System.Collections.Generic;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    partial class XamlTypeInfoProvider
    {
        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
                {
                    return xamlType;
                }

                int typeIndex = LookupTypeIndexByType(type);
                if(typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                var userXamlType = xamlType as global::C1.Xaml.InputPanel.C1_UWP_InputPanel_XamlTypeInfo.XamlUserType;
                if (xamlType == null || userXamlType != null && userXamlType.IsReturnTypeStub && !userXamlType.IsLocalType)
                {
                    global::Windows.UI.Xaml.Markup.IXamlType foundXamlType = CheckOtherMetadataProvidersForType(type);
                    if (foundXamlType != null)
                    {
                        if (foundXamlType.IsConstructible || xamlType == null)
                        {
                            xamlType = foundXamlType;
                        }
                    }
                }
                if (xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;

            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
                {
                    return xamlType;
                }

                int typeIndex = LookupTypeIndexByName(typeName);
                if(typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                var userXamlType = xamlType as global::C1.Xaml.InputPanel.C1_UWP_InputPanel_XamlTypeInfo.XamlUserType;
                if (xamlType == null || userXamlType != null && userXamlType.IsReturnTypeStub && !userXamlType.IsLocalType)
                {
                    global::Windows.UI.Xaml.Markup.IXamlType foundXamlType = CheckOtherMetadataProvidersForName(typeName);
                    if (foundXamlType != null)
                    {
                        if (foundXamlType.IsConstructible || xamlType == null)
                        {
                            xamlType = foundXamlType;
                        }
                    }
                }
                if (xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (string.IsNullOrEmpty(longMemberName))
                return null;

            global::Windows.UI.Xaml.Markup.IXamlMember xamlMember;
            lock (_xamlMembers)
            {
                if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
                {
                    return xamlMember;
                }

                xamlMember = CreateXamlMember(longMemberName);
                if (xamlMember != null)
                {
                    _xamlMembers.Add(longMemberName, xamlMember);
                }

            }

            return xamlMember;
        }

        string[] _typeNameTable = null;
        System.Type[] _typeTable = null;

        private void InitTypeTables()
        {
            _typeNameTable = new string[70];
            _typeNameTable[0] = "C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel";
            _typeNameTable[1] = "C1.Silverlight.Resources.Common`1<C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel>";
            _typeNameTable[2] = "Object";
            _typeNameTable[3] = "C1.Xaml.InputPanel.GaldaZoPanelValidationSummary";
            _typeNameTable[4] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[5] = "Boolean";
            _typeNameTable[6] = "System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.InputPanel.ErrorInfo>";
            _typeNameTable[7] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.InputPanel.ErrorInfo>";
            _typeNameTable[8] = "C1.Xaml.InputPanel.ErrorInfo";
            _typeNameTable[9] = "String";
            _typeNameTable[10] = "C1.Xaml.InputPanel.ErrorType";
            _typeNameTable[11] = "System.Enum";
            _typeNameTable[12] = "System.ValueType";
            _typeNameTable[13] = "Windows.UI.Xaml.Media.Brush";
            _typeNameTable[14] = "C1.Xaml.InputPanel.GaldaZoPanel";
            _typeNameTable[15] = "Windows.UI.Xaml.Style";
            _typeNameTable[16] = "Double";
            _typeNameTable[17] = "Windows.UI.Text.FontWeight";
            _typeNameTable[18] = "Windows.UI.Xaml.CornerRadius";
            _typeNameTable[19] = "Windows.UI.Xaml.Controls.ItemsPanelTemplate";
            _typeNameTable[20] = "Windows.UI.Xaml.DataTemplate";
            _typeNameTable[21] = "System.Collections.IEnumerable";
            _typeNameTable[22] = "Windows.UI.Xaml.Visibility";
            _typeNameTable[23] = "C1.Xaml.InputPanel.PagerDisplayMode";
            _typeNameTable[24] = "Windows.UI.Xaml.Media.FontFamily";
            _typeNameTable[25] = "Windows.UI.Text.FontStretch";
            _typeNameTable[26] = "Windows.UI.Text.FontStyle";
            _typeNameTable[27] = "Windows.UI.Xaml.Thickness";
            _typeNameTable[28] = "Windows.UI.Xaml.HorizontalAlignment";
            _typeNameTable[29] = "Windows.UI.Xaml.VerticalAlignment";
            _typeNameTable[30] = "C1.Xaml.InputPanel.GaldaZoPanelPresenter";
            _typeNameTable[31] = "System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.InputPanel.GaldaZoBase>";
            _typeNameTable[32] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.InputPanel.GaldaZoBase>";
            _typeNameTable[33] = "C1.Xaml.InputPanel.GaldaZoBase";
            _typeNameTable[34] = "Windows.UI.Xaml.Controls.ContentControl";
            _typeNameTable[35] = "Windows.UI.Xaml.Data.Binding";
            _typeNameTable[36] = "Int32";
            _typeNameTable[37] = "C1.Xaml.InputPanel.GaldaZoTextBox";
            _typeNameTable[38] = "Windows.UI.Xaml.TextWrapping";
            _typeNameTable[39] = "C1.Xaml.InputPanel.GaldaZoComboBox";
            _typeNameTable[40] = "System.Type";
            _typeNameTable[41] = "C1.Xaml.InputPanel.GaldaZoNumericBox";
            _typeNameTable[42] = "C1.Xaml.InputPanel.GaldaZoMaskedTextBox";
            _typeNameTable[43] = "C1.Xaml.InputPanel.GaldaZoCheckBox";
            _typeNameTable[44] = "C1.Xaml.InputPanel.GaldaZoDateTimePicker";
            _typeNameTable[45] = "C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode";
            _typeNameTable[46] = "C1.Xaml.InputPanel.C1DataPager";
            _typeNameTable[47] = "C1.Xaml.ClearStyleExtensions";
            _typeNameTable[48] = "Windows.UI.Xaml.DependencyObject";
            _typeNameTable[49] = "Windows.UI.Xaml.FrameworkElement";
            _typeNameTable[50] = "C1.Xaml.CommandExtensions";
            _typeNameTable[51] = "Windows.UI.Xaml.UIElement";
            _typeNameTable[52] = "C1.Xaml.C1TextBoxBase";
            _typeNameTable[53] = "Windows.UI.Xaml.Controls.TextBox";
            _typeNameTable[54] = "C1.Xaml.SelectOnFocusCondition";
            _typeNameTable[55] = "C1.Xaml.DateTimeEditors.C1DateTimePicker";
            _typeNameTable[56] = "System.Nullable`1<System.DateTime>";
            _typeNameTable[57] = "System.DateTime";
            _typeNameTable[58] = "C1.Xaml.DateTimeEditors.C1TimeEditorFormat";
            _typeNameTable[59] = "C1.Xaml.DateTimeEditors.C1DatePickerFormat";
            _typeNameTable[60] = "System.DayOfWeek";
            _typeNameTable[61] = "TimeSpan";
            _typeNameTable[62] = "C1.Xaml.C1MaskedTextBox";
            _typeNameTable[63] = "System.Globalization.CultureInfo";
            _typeNameTable[64] = "Char";
            _typeNameTable[65] = "C1.Xaml.MaskFormat";
            _typeNameTable[66] = "C1.Xaml.C1NumericBox";
            _typeNameTable[67] = "Windows.UI.Xaml.TextAlignment";
            _typeNameTable[68] = "Windows.UI.Xaml.Input.InputScope";
            _typeNameTable[69] = "C1.Xaml.RangeValidationMode";

            _typeTable = new global::System.Type[70];
            _typeTable[0] = typeof(global::C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel);
            _typeTable[1] = typeof(global::C1.Silverlight.Resources.Common<global::C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel>);
            _typeTable[2] = typeof(object);
            _typeTable[3] = typeof(global::C1.Xaml.InputPanel.GaldaZoPanelValidationSummary);
            _typeTable[4] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[5] = typeof(bool);
            _typeTable[6] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.ErrorInfo>);
            _typeTable[7] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.InputPanel.ErrorInfo>);
            _typeTable[8] = typeof(global::C1.Xaml.InputPanel.ErrorInfo);
            _typeTable[9] = typeof(string);
            _typeTable[10] = typeof(global::C1.Xaml.InputPanel.ErrorType);
            _typeTable[11] = typeof(global::System.Enum);
            _typeTable[12] = typeof(global::System.ValueType);
            _typeTable[13] = typeof(global::Windows.UI.Xaml.Media.Brush);
            _typeTable[14] = typeof(global::C1.Xaml.InputPanel.GaldaZoPanel);
            _typeTable[15] = typeof(global::Windows.UI.Xaml.Style);
            _typeTable[16] = typeof(double);
            _typeTable[17] = typeof(global::Windows.UI.Text.FontWeight);
            _typeTable[18] = typeof(global::Windows.UI.Xaml.CornerRadius);
            _typeTable[19] = typeof(global::Windows.UI.Xaml.Controls.ItemsPanelTemplate);
            _typeTable[20] = typeof(global::Windows.UI.Xaml.DataTemplate);
            _typeTable[21] = typeof(global::System.Collections.IEnumerable);
            _typeTable[22] = typeof(global::Windows.UI.Xaml.Visibility);
            _typeTable[23] = typeof(global::C1.Xaml.InputPanel.PagerDisplayMode);
            _typeTable[24] = typeof(global::Windows.UI.Xaml.Media.FontFamily);
            _typeTable[25] = typeof(global::Windows.UI.Text.FontStretch);
            _typeTable[26] = typeof(global::Windows.UI.Text.FontStyle);
            _typeTable[27] = typeof(global::Windows.UI.Xaml.Thickness);
            _typeTable[28] = typeof(global::Windows.UI.Xaml.HorizontalAlignment);
            _typeTable[29] = typeof(global::Windows.UI.Xaml.VerticalAlignment);
            _typeTable[30] = typeof(global::C1.Xaml.InputPanel.GaldaZoPanelPresenter);
            _typeTable[31] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.GaldaZoBase>);
            _typeTable[32] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.InputPanel.GaldaZoBase>);
            _typeTable[33] = typeof(global::C1.Xaml.InputPanel.GaldaZoBase);
            _typeTable[34] = typeof(global::Windows.UI.Xaml.Controls.ContentControl);
            _typeTable[35] = typeof(global::Windows.UI.Xaml.Data.Binding);
            _typeTable[36] = typeof(int);
            _typeTable[37] = typeof(global::C1.Xaml.InputPanel.GaldaZoTextBox);
            _typeTable[38] = typeof(global::Windows.UI.Xaml.TextWrapping);
            _typeTable[39] = typeof(global::C1.Xaml.InputPanel.GaldaZoComboBox);
            _typeTable[40] = typeof(global::System.Type);
            _typeTable[41] = typeof(global::C1.Xaml.InputPanel.GaldaZoNumericBox);
            _typeTable[42] = typeof(global::C1.Xaml.InputPanel.GaldaZoMaskedTextBox);
            _typeTable[43] = typeof(global::C1.Xaml.InputPanel.GaldaZoCheckBox);
            _typeTable[44] = typeof(global::C1.Xaml.InputPanel.GaldaZoDateTimePicker);
            _typeTable[45] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode);
            _typeTable[46] = typeof(global::C1.Xaml.InputPanel.C1DataPager);
            _typeTable[47] = typeof(global::C1.Xaml.ClearStyleExtensions);
            _typeTable[48] = typeof(global::Windows.UI.Xaml.DependencyObject);
            _typeTable[49] = typeof(global::Windows.UI.Xaml.FrameworkElement);
            _typeTable[50] = typeof(global::C1.Xaml.CommandExtensions);
            _typeTable[51] = typeof(global::Windows.UI.Xaml.UIElement);
            _typeTable[52] = typeof(global::C1.Xaml.C1TextBoxBase);
            _typeTable[53] = typeof(global::Windows.UI.Xaml.Controls.TextBox);
            _typeTable[54] = typeof(global::C1.Xaml.SelectOnFocusCondition);
            _typeTable[55] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePicker);
            _typeTable[56] = typeof(global::System.Nullable<global::System.DateTime>);
            _typeTable[57] = typeof(global::System.DateTime);
            _typeTable[58] = typeof(global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat);
            _typeTable[59] = typeof(global::C1.Xaml.DateTimeEditors.C1DatePickerFormat);
            _typeTable[60] = typeof(global::System.DayOfWeek);
            _typeTable[61] = typeof(global::System.TimeSpan);
            _typeTable[62] = typeof(global::C1.Xaml.C1MaskedTextBox);
            _typeTable[63] = typeof(global::System.Globalization.CultureInfo);
            _typeTable[64] = typeof(char);
            _typeTable[65] = typeof(global::C1.Xaml.MaskFormat);
            _typeTable[66] = typeof(global::C1.Xaml.C1NumericBox);
            _typeTable[67] = typeof(global::Windows.UI.Xaml.TextAlignment);
            _typeTable[68] = typeof(global::Windows.UI.Xaml.Input.InputScope);
            _typeTable[69] = typeof(global::C1.Xaml.RangeValidationMode);
        }

        private int LookupTypeIndexByName(string typeName)
        {
            if(_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if(string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(global::System.Type type)
        {
            if(_typeTable == null)
            {
                InitTypeTables();
            }
            for(int i=0; i<_typeTable.Length; i++)
            {
                if(object.ReferenceEquals(type, _typeTable[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private object Activate_0_C1_Silverlight_InputPanel() { return new global::C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel(); }
        private object Activate_1_Common() { return new global::C1.Silverlight.Resources.Common<global::C1.Silverlight.InputPanel.Resources.C1_Silverlight_InputPanel>(); }
        private object Activate_3_GaldaZoPanelValidationSummary() { return new global::C1.Xaml.InputPanel.GaldaZoPanelValidationSummary(); }
        private object Activate_6_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.ErrorInfo>(); }
        private object Activate_7_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.InputPanel.ErrorInfo>(); }
        private object Activate_8_ErrorInfo() { return new global::C1.Xaml.InputPanel.ErrorInfo(); }
        private object Activate_14_GaldaZoPanel() { return new global::C1.Xaml.InputPanel.GaldaZoPanel(); }
        private object Activate_30_GaldaZoPanelPresenter() { return new global::C1.Xaml.InputPanel.GaldaZoPanelPresenter(); }
        private object Activate_31_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.GaldaZoBase>(); }
        private object Activate_32_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.InputPanel.GaldaZoBase>(); }
        private object Activate_33_GaldaZoBase() { return new global::C1.Xaml.InputPanel.GaldaZoBase(); }
        private object Activate_37_GaldaZoTextBox() { return new global::C1.Xaml.InputPanel.GaldaZoTextBox(); }
        private object Activate_39_GaldaZoComboBox() { return new global::C1.Xaml.InputPanel.GaldaZoComboBox(); }
        private object Activate_41_GaldaZoNumericBox() { return new global::C1.Xaml.InputPanel.GaldaZoNumericBox(); }
        private object Activate_42_GaldaZoMaskedTextBox() { return new global::C1.Xaml.InputPanel.GaldaZoMaskedTextBox(); }
        private object Activate_43_GaldaZoCheckBox() { return new global::C1.Xaml.InputPanel.GaldaZoCheckBox(); }
        private object Activate_44_GaldaZoDateTimePicker() { return new global::C1.Xaml.InputPanel.GaldaZoDateTimePicker(); }
        private object Activate_46_C1DataPager() { return new global::C1.Xaml.InputPanel.C1DataPager(); }
        private object Activate_47_ClearStyleExtensions() { return new global::C1.Xaml.ClearStyleExtensions(); }
        private object Activate_50_CommandExtensions() { return new global::C1.Xaml.CommandExtensions(); }
        private object Activate_52_C1TextBoxBase() { return new global::C1.Xaml.C1TextBoxBase(); }
        private object Activate_55_C1DateTimePicker() { return new global::C1.Xaml.DateTimeEditors.C1DateTimePicker(); }
        private object Activate_62_C1MaskedTextBox() { return new global::C1.Xaml.C1MaskedTextBox(); }
        private object Activate_66_C1NumericBox() { return new global::C1.Xaml.C1NumericBox(); }
        private void VectorAdd_6_ObservableCollection(object instance, object item) { var collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.InputPanel.ErrorInfo>)instance; var typedItem = (global::C1.Xaml.InputPanel.ErrorInfo)item; collection.Add(typedItem); }
        private void VectorAdd_7_Collection(object instance, object item) { var collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.InputPanel.ErrorInfo>)instance; var typedItem = (global::C1.Xaml.InputPanel.ErrorInfo)item; collection.Add(typedItem); }
        private void VectorAdd_31_ObservableCollection(object instance, object item) { var collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.InputPanel.GaldaZoBase>)instance; var typedItem = (global::C1.Xaml.InputPanel.GaldaZoBase)item; collection.Add(typedItem); }
        private void VectorAdd_32_Collection(object instance, object item) { var collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.InputPanel.GaldaZoBase>)instance; var typedItem = (global::C1.Xaml.InputPanel.GaldaZoBase)item; collection.Add(typedItem); }

    }
}
