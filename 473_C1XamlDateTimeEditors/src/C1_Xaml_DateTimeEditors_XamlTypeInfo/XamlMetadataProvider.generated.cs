using System;
using System.Diagnostics;
using System.CodeDom.Compiler;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls; 

namespace C1.Xaml.DateTimeEditors.C1_Xaml_DateTimeEditors_XamlTypeInfo
{
    /// <summary>
    /// XamlTypeInfoProvider class provides the metadata to the XAML infrastructure.
    /// </summary>
    [DebuggerNonUserCodeAttribute()]
    [GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", "4.0.0.0")]
    internal class XamlTypeInfoProvider
    {
        private System.Collections.Generic.Dictionary<string, Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName = new System.Collections.Generic.Dictionary<string, Windows.UI.Xaml.Markup.IXamlType>();
        private System.Collections.Generic.Dictionary<System.Type, Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType = new System.Collections.Generic.Dictionary<System.Type, Windows.UI.Xaml.Markup.IXamlType>();
        private System.Collections.Generic.Dictionary<string, Windows.UI.Xaml.Markup.IXamlMember> _xamlMembers = new System.Collections.Generic.Dictionary<string, Windows.UI.Xaml.Markup.IXamlMember>();

        public XamlTypeInfoProvider()
        {
        }

        public Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(System.Type type)
        {
            Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
            {
                return xamlType;
            }

            int typeIndex = LookupTypeIndexByType(type);
            if (typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }

            XamlUserType userType = xamlType as XamlUserType;
            if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
            {
                Windows.UI.Xaml.Markup.IXamlType foreignXamlType = CheckOtherMetadataProvidersForType(type);
                if (foreignXamlType != null)
                {
                    if (foreignXamlType.IsConstructible || xamlType == null)
                    {
                        xamlType = foreignXamlType;
                    }
                }
            }

            if (xamlType != null)
            {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
            }
            return xamlType;
        }

        public Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (String.IsNullOrEmpty(typeName))
                return null;

            Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
            {
                return xamlType;
            }

            int typeIndex = LookupTypeIndexByName(typeName);
            if (typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }

            XamlUserType userType = xamlType as XamlUserType;
            if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
            {
                Windows.UI.Xaml.Markup.IXamlType foreignXamlType = CheckOtherMetadataProvidersForName(typeName);
                if (foreignXamlType != null)
                {
                    if (foreignXamlType.IsConstructible || xamlType == null)
                    {
                        xamlType = foreignXamlType;
                    }
                }
            }

            if (xamlType != null)
            {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
            }
            return xamlType;
        }

        public Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (String.IsNullOrEmpty(longMemberName))
                return null;

            Windows.UI.Xaml.Markup.IXamlMember xamlMember;
            if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
            {
                return xamlMember;
            }

            xamlMember = CreateXamlMember(longMemberName);
            if (xamlMember != null)
            {
                _xamlMembers.Add(longMemberName, xamlMember);
            }
            return xamlMember;
        }


        string[] _typeNameTable = null;
        System.Type[] _typeTable = null;

        private void InitTypeTables()
        {
            _typeNameTable = new string[50];
            _typeNameTable[0] = "C1.Xaml.Calendar.C1Calendar";
            _typeNameTable[1] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[2] = "Windows.UI.Xaml.Media.Brush";
            _typeNameTable[3] = "Boolean";
            _typeNameTable[4] = "System.DateTime";
            _typeNameTable[5] = "System.ValueType";
            _typeNameTable[6] = "Object";
            _typeNameTable[7] = "C1.Xaml.Calendar.CalendarMode";
            _typeNameTable[8] = "System.Enum";
            _typeNameTable[9] = "C1.Xaml.Calendar.DateList";
            _typeNameTable[10] = "C1.Xaml.Calendar.ReentrantObservableCollection`1<System.DateTime>";
            _typeNameTable[11] = "System.Collections.ObjectModel.Collection`1<System.DateTime>";
            _typeNameTable[12] = "Int32";
            _typeNameTable[13] = "System.DayOfWeek";
            _typeNameTable[14] = "System.DateTimeKind";
            _typeNameTable[15] = "Int64";
            _typeNameTable[16] = "TimeSpan";
            _typeNameTable[17] = "C1.Xaml.Calendar.WorkDays";
            _typeNameTable[18] = "System.Collections.ObjectModel.ObservableCollection`1<System.DayOfWeek>";
            _typeNameTable[19] = "System.Collections.ObjectModel.Collection`1<System.DayOfWeek>";
            _typeNameTable[20] = "Windows.UI.Xaml.DataTemplate";
            _typeNameTable[21] = "Windows.UI.Xaml.Controls.DataTemplateSelector";
            _typeNameTable[22] = "Windows.UI.Xaml.Style";
            _typeNameTable[23] = "System.Collections.IEnumerable";
            _typeNameTable[24] = "String";
            _typeNameTable[25] = "Windows.UI.Xaml.Media.FontFamily";
            _typeNameTable[26] = "Double";
            _typeNameTable[27] = "C1.Xaml.DateTimeEditors.C1DatePicker";
            _typeNameTable[28] = "Windows.UI.Xaml.Visibility";
            _typeNameTable[29] = "C1.Xaml.DateTimeEditors.C1DatePickerFormat";
            _typeNameTable[30] = "Windows.UI.Xaml.CornerRadius";
            _typeNameTable[31] = "System.Nullable`1<System.DateTime>";
            _typeNameTable[32] = "C1.Xaml.DateTimeEditors.C1TimeEditor";
            _typeNameTable[33] = "C1.Xaml.DateTimeEditors.C1TimeEditorFormat";
            _typeNameTable[34] = "System.Nullable`1<TimeSpan>";
            _typeNameTable[35] = "C1.Xaml.DateTimeEditors.C1DateTimePicker";
            _typeNameTable[36] = "C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode";
            _typeNameTable[37] = "C1.Xaml.ValidationState";
            _typeNameTable[38] = "C1.Xaml.C1ValidationDecorator";
            _typeNameTable[39] = "Windows.UI.Xaml.FrameworkElement";
            _typeNameTable[40] = "C1.Xaml.C1MaskedTextBox";
            _typeNameTable[41] = "C1.Xaml.C1TextBoxBase";
            _typeNameTable[42] = "C1.Xaml.C1IMETextBox";
            _typeNameTable[43] = "Windows.UI.Xaml.Controls.TextBox";
            _typeNameTable[44] = "C1.Xaml.SelectOnFocusCondition";
            _typeNameTable[45] = "System.Globalization.CultureInfo";
            _typeNameTable[46] = "Char";
            _typeNameTable[47] = "C1.Xaml.MaskFormat";
            _typeNameTable[48] = "C1.Xaml.ClearStyleExtensions";
            _typeNameTable[49] = "Windows.UI.Xaml.DependencyObject";



            _typeTable = new Type[50];
            _typeTable[0] = typeof(global::C1.Xaml.Calendar.C1Calendar);
            _typeTable[1] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[2] = typeof(global::Windows.UI.Xaml.Media.Brush);
            _typeTable[3] = typeof(global::System.Boolean);
            _typeTable[4] = typeof(global::System.DateTime);
            _typeTable[5] = typeof(global::System.ValueType);
            _typeTable[6] = typeof(global::System.Object);
            _typeTable[7] = typeof(global::C1.Xaml.Calendar.CalendarMode);
            _typeTable[8] = typeof(global::System.Enum);
            _typeTable[9] = typeof(global::C1.Xaml.Calendar.DateList);
            _typeTable[10] = typeof(global::C1.Xaml.Calendar.ReentrantObservableCollection<System.DateTime>);
            _typeTable[11] = typeof(global::System.Collections.ObjectModel.Collection<System.DateTime>);
            _typeTable[12] = typeof(global::System.Int32);
            _typeTable[13] = typeof(global::System.DayOfWeek);
            _typeTable[14] = typeof(global::System.DateTimeKind);
            _typeTable[15] = typeof(global::System.Int64);
            _typeTable[16] = typeof(global::System.TimeSpan);
            _typeTable[17] = typeof(global::C1.Xaml.Calendar.WorkDays);
            _typeTable[18] = typeof(global::System.Collections.ObjectModel.ObservableCollection<System.DayOfWeek>);
            _typeTable[19] = typeof(global::System.Collections.ObjectModel.Collection<System.DayOfWeek>);
            _typeTable[20] = typeof(global::Windows.UI.Xaml.DataTemplate);
            _typeTable[21] = typeof(global::Windows.UI.Xaml.Controls.DataTemplateSelector);
            _typeTable[22] = typeof(global::Windows.UI.Xaml.Style);
            _typeTable[23] = typeof(global::System.Collections.IEnumerable);
            _typeTable[24] = typeof(global::System.String);
            _typeTable[25] = typeof(global::Windows.UI.Xaml.Media.FontFamily);
            _typeTable[26] = typeof(global::System.Double);
            _typeTable[27] = typeof(global::C1.Xaml.DateTimeEditors.C1DatePicker);
            _typeTable[28] = typeof(global::Windows.UI.Xaml.Visibility);
            _typeTable[29] = typeof(global::C1.Xaml.DateTimeEditors.C1DatePickerFormat);
            _typeTable[30] = typeof(Windows.UI.Xaml.CornerRadius);
            _typeTable[31] = typeof(global::System.Nullable<System.DateTime>);
            _typeTable[32] = typeof(global::C1.Xaml.DateTimeEditors.C1TimeEditor);
            _typeTable[33] = typeof(global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat);
            _typeTable[34] = typeof(global::System.Nullable<System.TimeSpan>);
            _typeTable[35] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePicker);
            _typeTable[36] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode);
            _typeTable[37] = typeof(global::C1.Xaml.ValidationState);
            _typeTable[38] = typeof(global::C1.Xaml.C1ValidationDecorator);
            _typeTable[39] = typeof(global::Windows.UI.Xaml.FrameworkElement);
            _typeTable[40] = typeof(global::C1.Xaml.C1MaskedTextBox);
            _typeTable[41] = typeof(global::C1.Xaml.C1TextBoxBase);
            _typeTable[42] = typeof(global::C1.Xaml.C1IMETextBox);
            _typeTable[43] = typeof(global::Windows.UI.Xaml.Controls.TextBox);
            _typeTable[44] = typeof(global::C1.Xaml.SelectOnFocusCondition);
            _typeTable[45] = typeof(global::System.Globalization.CultureInfo);
            _typeTable[46] = typeof(global::System.Char);
            _typeTable[47] = typeof(global::C1.Xaml.MaskFormat);
            _typeTable[48] = typeof(global::C1.Xaml.ClearStyleExtensions);
            _typeTable[49] = typeof(global::Windows.UI.Xaml.DependencyObject);
        }

        private int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
                InitTypeTables();

            for (int i = 0; i < _typeNameTable.Length; i++)
            {
                if (string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(Type type)
        {
            if (_typeTable == null)
                InitTypeTables();

            for (int i = 0; i < _typeTable.Length; i++)
            {
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        private object Activate_0_C1Calendar() { return new global::C1.Xaml.Calendar.C1Calendar(); }
        private object Activate_9_DateList() { return new global::C1.Xaml.Calendar.DateList(); }
        private object Activate_10_ReentrantObservableCollection() { return new global::C1.Xaml.Calendar.ReentrantObservableCollection<System.DateTime>(); }
        private object Activate_11_Collection() { return new System.Collections.ObjectModel.Collection<System.DateTime>(); }
        private object Activate_17_WorkDays() { return new global::C1.Xaml.Calendar.WorkDays(); }
        private object Activate_18_ObservableCollection() { return new System.Collections.ObjectModel.ObservableCollection<System.DayOfWeek>(); }
        private object Activate_19_Collection() { return new System.Collections.ObjectModel.Collection<System.DayOfWeek>(); }
        private object Activate_27_C1DatePicker() { return new global::C1.Xaml.DateTimeEditors.C1DatePicker(); }
        private object Activate_32_C1TimeEditor() { return new global::C1.Xaml.DateTimeEditors.C1TimeEditor(); }
        private object Activate_35_C1DateTimePicker() { return new global::C1.Xaml.DateTimeEditors.C1DateTimePicker(); }
        private object Activate_38_C1ValidationDecorator() { return new global::C1.Xaml.C1ValidationDecorator(); }
        private object Activate_40_C1MaskedTextBox() { return new global::C1.Xaml.C1MaskedTextBox(); }
        private object Activate_41_C1TextBoxBase() { return new global::C1.Xaml.C1TextBoxBase(); }
        private object Activate_42_C1IMETextBox() { return new global::C1.Xaml.C1IMETextBox(); }
        private object Activate_48_ClearStyleExtensions() { return new global::C1.Xaml.ClearStyleExtensions(); }


        private void VectorAdd_9_DateList(object instance, object item) { System.Collections.Generic.ICollection<System.DateTime> collection = (System.Collections.Generic.ICollection<System.DateTime>)instance; var typedItem = (System.DateTime)item; collection.Add(typedItem); }
        private void VectorAdd_10_ReentrantObservableCollection(object instance, object item) { System.Collections.Generic.ICollection<System.DateTime> collection = (System.Collections.Generic.ICollection<System.DateTime>)instance; var typedItem = (System.DateTime)item; collection.Add(typedItem); }
        private void VectorAdd_11_Collection(object instance, object item) { System.Collections.Generic.ICollection<System.DateTime> collection = (System.Collections.Generic.ICollection<System.DateTime>)instance; var typedItem = (System.DateTime)item; collection.Add(typedItem); }
        private void VectorAdd_17_WorkDays(object instance, object item) { System.Collections.Generic.ICollection<System.DayOfWeek> collection = (System.Collections.Generic.ICollection<System.DayOfWeek>)instance; var typedItem = (System.DayOfWeek)item; collection.Add(typedItem); }
        private void VectorAdd_18_ObservableCollection(object instance, object item) { System.Collections.Generic.ICollection<System.DayOfWeek> collection = (System.Collections.Generic.ICollection<System.DayOfWeek>)instance; var typedItem = (System.DayOfWeek)item; collection.Add(typedItem); }
        private void VectorAdd_19_Collection(object instance, object item) { System.Collections.Generic.ICollection<System.DayOfWeek> collection = (System.Collections.Generic.ICollection<System.DayOfWeek>)instance; var typedItem = (System.DayOfWeek)item; collection.Add(typedItem); }



        private Windows.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            XamlUserType userType;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
            case 0: // C1.Xaml.Calendar.C1Calendar
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_0_C1Calendar;
                    userType.AddMemberName("MonthHeaderForeground");
                    userType.AddMemberName("WeekendBrush");
                    userType.AddMemberName("DisabledDayBrush");
                    userType.AddMemberName("AdjacentDayBrush");
                    userType.AddMemberName("DayBorderBrush");
                    userType.AddMemberName("SelectedDayBrush");
                    userType.AddMemberName("IsAnimationEnabled");
                    userType.AddMemberName("DisplayDate");
                    userType.AddMemberName("DisplayMode");
                    userType.AddMemberName("SelectedDate");
                    userType.AddMemberName("MinDate");
                    userType.AddMemberName("MaxDate");
                    userType.AddMemberName("ShowWeekNumbers");
                    userType.AddMemberName("SelectedDates");
                    userType.AddMemberName("BoldedDates");
                    userType.AddMemberName("MaxSelectionCount");
                    userType.AddMemberName("FirstDayOfWeek");
                    userType.AddMemberName("MonthHeader");
                    userType.AddMemberName("ShowMonthHeader");
                    userType.AddMemberName("WorkDays");
                    userType.AddMemberName("DaySlotTemplate");
                    userType.AddMemberName("BoldedDaySlotTemplate");
                    userType.AddMemberName("DaySlotTemplateSelector");
                    userType.AddMemberName("DaySlotStyle");
                    userType.AddMemberName("DayOfWeekSlotTemplate");
                    userType.AddMemberName("DayOfWeekSlotTemplateSelector");
                    userType.AddMemberName("DayOfWeekSlotStyle");
                    userType.AddMemberName("ButtonStyle");
                    userType.AddMemberName("TodayButtonStyle");
                    userType.AddMemberName("ShowTodayButton");
                    userType.AddMemberName("DayOfWeekFormat");
                    userType.AddMemberName("DataSource");
                    userType.AddMemberName("StartTimePath");
                    userType.AddMemberName("EndTimePath");
                    userType.AddMemberName("MonthHeaderBackground");
                    userType.AddMemberName("DaysOfWeekBorderBrush");
                    userType.AddMemberName("TodayBrush");
                    userType.AddMemberName("MonthHeaderFontFamily");
                    userType.AddMemberName("MonthHeaderFontSize");
                xamlType = userType;
                break;
            case 1: // Windows.UI.Xaml.Controls.Control
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 2: // Windows.UI.Xaml.Media.Brush
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 3: // Boolean
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 4: // System.DateTime
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.AddMemberName("Date");
                    userType.AddMemberName("Day");
                    userType.AddMemberName("DayOfWeek");
                    userType.AddMemberName("DayOfYear");
                    userType.AddMemberName("Hour");
                    userType.AddMemberName("Kind");
                    userType.AddMemberName("Millisecond");
                    userType.AddMemberName("Minute");
                    userType.AddMemberName("Month");
                    userType.AddMemberName("Second");
                    userType.AddMemberName("Ticks");
                    userType.AddMemberName("TimeOfDay");
                    userType.AddMemberName("Year");
                xamlType = userType;
                break;
            case 5: // System.ValueType
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                xamlType = userType;
                break;
            case 6: // System.Object
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 7: // C1.Xaml.Calendar.CalendarMode
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Month", global::C1.Xaml.Calendar.CalendarMode.Month);
                    userType.AddEnumValue("Year", global::C1.Xaml.Calendar.CalendarMode.Year);
                    userType.AddEnumValue("Decade", global::C1.Xaml.Calendar.CalendarMode.Decade);
                xamlType = userType;
                break;
            case 8: // System.Enum
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                xamlType = userType;
                break;
            case 9: // C1.Xaml.Calendar.DateList
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Calendar.ReentrantObservableCollection`1<System.DateTime>"));
                userType.CollectionAdd = VectorAdd_9_DateList;
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 10: // C1.Xaml.Calendar.ReentrantObservableCollection`1<System.DateTime>
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<System.DateTime>"));
                userType.Activator = Activate_10_ReentrantObservableCollection;
                userType.CollectionAdd = VectorAdd_10_ReentrantObservableCollection;
                xamlType = userType;
                break;
            case 11: // System.Collections.ObjectModel.Collection`1<System.DateTime>
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.Activator = Activate_11_Collection;
                userType.CollectionAdd = VectorAdd_11_Collection;
                xamlType = userType;
                break;
            case 12: // Int32
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 13: // System.DayOfWeek
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Sunday", global::System.DayOfWeek.Sunday);
                    userType.AddEnumValue("Monday", global::System.DayOfWeek.Monday);
                    userType.AddEnumValue("Tuesday", global::System.DayOfWeek.Tuesday);
                    userType.AddEnumValue("Wednesday", global::System.DayOfWeek.Wednesday);
                    userType.AddEnumValue("Thursday", global::System.DayOfWeek.Thursday);
                    userType.AddEnumValue("Friday", global::System.DayOfWeek.Friday);
                    userType.AddEnumValue("Saturday", global::System.DayOfWeek.Saturday);
                xamlType = userType;
                break;
            case 14: // System.DateTimeKind
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Unspecified", global::System.DateTimeKind.Unspecified);
                    userType.AddEnumValue("Utc", global::System.DateTimeKind.Utc);
                    userType.AddEnumValue("Local", global::System.DateTimeKind.Local);
                xamlType = userType;
                break;
            case 15: // System.Int64
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 16: // System.TimeSpan
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 17: // C1.Xaml.Calendar.WorkDays
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<System.DayOfWeek>"));
                userType.CollectionAdd = VectorAdd_17_WorkDays;
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 18: // System.Collections.ObjectModel.ObservableCollection`1<System.DayOfWeek>
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<System.DayOfWeek>"));
                userType.Activator = Activate_18_ObservableCollection;
                userType.CollectionAdd = VectorAdd_18_ObservableCollection;
                xamlType = userType;
                break;
            case 19: // System.Collections.ObjectModel.Collection`1<System.DayOfWeek>
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.Activator = Activate_19_Collection;
                userType.CollectionAdd = VectorAdd_19_Collection;
                xamlType = userType;
                break;
            case 20: // Windows.UI.Xaml.DataTemplate
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 21: // Windows.UI.Xaml.Controls.DataTemplateSelector
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 22: // Windows.UI.Xaml.Style
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
              case 23: // System.Collections.IEnumerable
                userType = new XamlUserType(this, typeName, type, null);
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 24: // System.String
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 25: // Windows.UI.Xaml.Media.FontFamily
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 26: // System.Double
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 27: // C1.Xaml.DateTimeEditors.C1DatePicker
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_27_C1DatePicker;
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("AllowNull");
                    userType.AddMemberName("IsReadOnly");
                    userType.AddMemberName("Prompt");
                    userType.AddMemberName("Watermark");
                    userType.AddMemberName("Mask");
                    userType.AddMemberName("CustomFormat");
                    userType.AddMemberName("SelectedDateFormat");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("FocusBrush");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("ButtonBackground");
                    userType.AddMemberName("ButtonForeground");
                    userType.AddMemberName("CalendarStyle");
                    userType.AddMemberName("IsPointerOver");
                    userType.AddMemberName("DisplayDate");
                    userType.AddMemberName("DisplayDateEnd");
                    userType.AddMemberName("DisplayDateStart");
                    userType.AddMemberName("SelectedDate");
                    userType.AddMemberName("FirstDayOfWeek");
                    userType.AddMemberName("IsDropDownOpen");
                    userType.AddMemberName("Text");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.SetIsLocalType();
                xamlType = userType;
                break;
            case 28: // Windows.UI.Xaml.Visibility
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 29: // C1.Xaml.DateTimeEditors.C1DatePickerFormat
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Long", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Long);
                    userType.AddEnumValue("Short", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Short);
                    userType.AddEnumValue("Custom", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Custom);
                    userType.SetIsLocalType();
                xamlType = userType;
                break;
            case 30: // Windows.UI.Xaml.CornerRadius
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 31: // System.Nullable`1<System.DateTime>
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 32: // C1.Xaml.DateTimeEditors.C1TimeEditor
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_32_C1TimeEditor;
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("Increment");
                    userType.AddMemberName("AllowNull");
                    userType.AddMemberName("IsReadOnly");
                    userType.AddMemberName("Prompt");
                    userType.AddMemberName("Watermark");
                    userType.AddMemberName("Mask");
                    userType.AddMemberName("CustomFormat");
                    userType.AddMemberName("Format");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("FocusBrush");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("ButtonBackground");
                    userType.AddMemberName("ButtonForeground");
                    userType.AddMemberName("Interval");
                    userType.AddMemberName("Delay");
                    userType.AddMemberName("IsPointerOver");
                    userType.AddMemberName("Value");
                    userType.AddMemberName("CycleChangesOnBoundaries");
                    userType.AddMemberName("HandleUpDownKeys");
                    userType.AddMemberName("Maximum");
                    userType.AddMemberName("Minimum");
                    userType.AddMemberName("ShowButtons");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.SetIsLocalType();
                xamlType = userType;
                break;
            case 33: // C1.Xaml.DateTimeEditors.C1TimeEditorFormat
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("ShortTime", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.ShortTime);
                    userType.AddEnumValue("LongTime", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.LongTime);
                    userType.AddEnumValue("TimeSpan", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.TimeSpan);
                    userType.AddEnumValue("Custom", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.Custom);
                    userType.SetIsLocalType();
                xamlType = userType;
                break;
            case 34: // System.Nullable`1<System.TimeSpan>
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 35: // C1.Xaml.DateTimeEditors.C1DateTimePicker
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_35_C1DateTimePicker;
                    userType.AddMemberName("ButtonBackground");
                    userType.AddMemberName("ButtonForeground");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("FocusBrush");
                    userType.AddMemberName("MinTimeEditorWidth");
                    userType.AddMemberName("MinDatePickerWidth");
                    userType.AddMemberName("IsPointerOver");
                    userType.AddMemberName("DateTime");
                    userType.AddMemberName("MinDate");
                    userType.AddMemberName("MaxDate");
                    userType.AddMemberName("IsDropDownOpen");
                    userType.AddMemberName("TimeFormat");
                    userType.AddMemberName("AllowNull");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("CustomDateFormat");
                    userType.AddMemberName("CustomTimeFormat");
                    userType.AddMemberName("DateFormat");
                    userType.AddMemberName("DateMask");
                    userType.AddMemberName("DateWatermark");
                    userType.AddMemberName("EditMode");
                    userType.AddMemberName("FirstDayOfWeek");
                    userType.AddMemberName("IsReadOnly");
                    userType.AddMemberName("Prompt");
                    userType.AddMemberName("SeparatorWidth");
                    userType.AddMemberName("TimeIncrement");
                    userType.AddMemberName("TimeMask");
                    userType.AddMemberName("TimeWatermark");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.SetIsLocalType();
                xamlType = userType;
                break;
            case 36: // C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Date", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Date);
                    userType.AddEnumValue("Time", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Time);
                    userType.AddEnumValue("DateTime", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.DateTime);
                    userType.SetIsLocalType();
                xamlType = userType;
                break;
            case 37: // C1.Xaml.ValidationState
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Valid", global::C1.Xaml.ValidationState.Valid);
                    userType.AddEnumValue("InvalidFocused", global::C1.Xaml.ValidationState.InvalidFocused);
                    userType.AddEnumValue("InvalidUnfocused", global::C1.Xaml.ValidationState.InvalidUnfocused);
                xamlType = userType;
                break;
            case 38: // C1.Xaml.C1ValidationDecorator
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_38_C1ValidationDecorator;
                    userType.AddMemberName("Target");
                    userType.AddMemberName("ValidationState");
                    userType.AddMemberName("CornerRadius");
                xamlType = userType;
                break;
            case 39: // Windows.UI.Xaml.FrameworkElement
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 40: // C1.Xaml.C1MaskedTextBox
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1TextBoxBase"));
                    userType.Activator = Activate_40_C1MaskedTextBox;
                    userType.AddMemberName("Culture");
                    userType.AddMemberName("IsValid");
                    userType.AddMemberName("IsWatermarked");
                    userType.AddMemberName("Value");
                    userType.AddMemberName("Mask");
                    userType.AddMemberName("PromptChar");
                    userType.AddMemberName("TextMaskFormat");
                    userType.AddMemberName("ReplaceMode");
                    userType.AddMemberName("AutoConvert");
                xamlType = userType;
                break;
            case 41: // C1.Xaml.C1TextBoxBase
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1IMETextBox"));
                    userType.Activator = Activate_41_C1TextBoxBase;
                    userType.AddMemberName("SelectOnFocus");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("C1Text");
                    userType.AddMemberName("Watermark");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("FocusBrush");
                xamlType = userType;
                break;
            case 42: // C1.Xaml.C1IMETextBox
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.TextBox"));
                    userType.Activator = Activate_42_C1IMETextBox;
                xamlType = userType;
                break;
            case 43: // Windows.UI.Xaml.Controls.TextBox
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 44: // C1.Xaml.SelectOnFocusCondition
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Never", global::C1.Xaml.SelectOnFocusCondition.Never);
                    userType.AddEnumValue("Always", global::C1.Xaml.SelectOnFocusCondition.Always);
                    userType.AddEnumValue("OnDefaultSelection", global::C1.Xaml.SelectOnFocusCondition.OnDefaultSelection);
                xamlType = userType;
                break;
            case 45: // System.Globalization.CultureInfo
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 46: // System.Char
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;
            case 47: // C1.Xaml.MaskFormat
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("IncludePrompt", global::C1.Xaml.MaskFormat.IncludePrompt);
                    userType.AddEnumValue("IncludeLiterals", global::C1.Xaml.MaskFormat.IncludeLiterals);
                    userType.AddEnumValue("IncludePromptAndLiterals", global::C1.Xaml.MaskFormat.IncludePromptAndLiterals);
                    userType.AddEnumValue("ExcludePromptAndLiterals", global::C1.Xaml.MaskFormat.ExcludePromptAndLiterals);
                xamlType = userType;
                break;
            case 48: // C1.Xaml.ClearStyleExtensions
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType.Activator = Activate_48_ClearStyleExtensions;
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("FocusBrush");
                    userType.AddMemberName("ButtonBackground");
                    userType.AddMemberName("ButtonForeground");
                    userType.AddMemberName("ButtonCornerRadius");
                    userType.AddMemberName("CaretBrush");
                    userType.AddMemberName("ScrollBarStyle");
                xamlType = userType;
                break;
              case 49: // Windows.UI.Xaml.DependencyObject
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            }
            return xamlType;
        }

        private System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;
        private System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if (_otherProviders == null)
                {
                    _otherProviders = new System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider>();

                    Windows.UI.Xaml.Markup.IXamlMetadataProvider provider;

                    provider = new C1.Xaml.Calendar.C1_Xaml_Calendar_XamlTypeInfo.XamlMetaDataProvider();
                    _otherProviders.Add(provider);

                    provider = new C1.Xaml.C1_Xaml_XamlTypeInfo.XamlMetaDataProvider();
                    _otherProviders.Add(provider);
                }
                return _otherProviders;
            }
        }
        private Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {

            Windows.UI.Xaml.Markup.IXamlType foreignXamlType = null;
            Windows.UI.Xaml.Markup.IXamlType notConstructibleCandidate = null;
            foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                foreignXamlType = provider.GetXamlType(typeName);
                if (foreignXamlType != null)
                {
                    if (foreignXamlType.IsConstructible)
                    {
                        return foreignXamlType;
                    }
                    else
                    {
                        notConstructibleCandidate = foreignXamlType;
                    }
                }
            }

            return notConstructibleCandidate;
        }

        private Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(Type type)
        {

            Windows.UI.Xaml.Markup.IXamlType foreignXamlType = null;
            Windows.UI.Xaml.Markup.IXamlType notConstructibleCandidate = null;
            foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                foreignXamlType = provider.GetXamlType(type);
                if (foreignXamlType != null)
                {
                    if (foreignXamlType.IsConstructible)
                    {
                        return foreignXamlType;
                    }
                    else
                    {
                        notConstructibleCandidate = foreignXamlType;
                    }
                }
            }

            return notConstructibleCandidate;
        }
        private object get_0_C1Calendar_MonthHeaderForeground(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MonthHeaderForeground;
        }
        private void set_0_C1Calendar_MonthHeaderForeground(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.MonthHeaderForeground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_1_C1Calendar_WeekendBrush(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.WeekendBrush;
        }
        private void set_1_C1Calendar_WeekendBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.WeekendBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_2_C1Calendar_DisabledDayBrush(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DisabledDayBrush;
        }
        private void set_2_C1Calendar_DisabledDayBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DisabledDayBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_3_C1Calendar_AdjacentDayBrush(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.AdjacentDayBrush;
        }
        private void set_3_C1Calendar_AdjacentDayBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.AdjacentDayBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_4_C1Calendar_DayBorderBrush(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DayBorderBrush;
        }
        private void set_4_C1Calendar_DayBorderBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DayBorderBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_5_C1Calendar_SelectedDayBrush(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.SelectedDayBrush;
        }
        private void set_5_C1Calendar_SelectedDayBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.SelectedDayBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_6_C1Calendar_IsAnimationEnabled(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.IsAnimationEnabled;
        }
        private void set_6_C1Calendar_IsAnimationEnabled(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.IsAnimationEnabled = (bool)Value;
        }
        private object get_7_C1Calendar_DisplayDate(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DisplayDate;
        }
        private void set_7_C1Calendar_DisplayDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DisplayDate = (DateTime)Value;
        }
        private object get_8_C1Calendar_DisplayMode(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DisplayMode;
        }
        private void set_8_C1Calendar_DisplayMode(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DisplayMode = (global::C1.Xaml.Calendar.CalendarMode)Value;
        }
        private object get_9_C1Calendar_SelectedDate(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.SelectedDate;
        }
        private void set_9_C1Calendar_SelectedDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.SelectedDate = (DateTime)Value;
        }
        private object get_10_C1Calendar_MinDate(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MinDate;
        }
        private void set_10_C1Calendar_MinDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.MinDate = (DateTime)Value;
        }
        private object get_11_C1Calendar_MaxDate(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MaxDate;
        }
        private void set_11_C1Calendar_MaxDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.MaxDate = (DateTime)Value;
        }
        private object get_12_C1Calendar_ShowWeekNumbers(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.ShowWeekNumbers;
        }
        private void set_12_C1Calendar_ShowWeekNumbers(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.ShowWeekNumbers = (bool)Value;
        }
        private object get_13_C1Calendar_SelectedDates(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.SelectedDates;
        }
        private void set_13_C1Calendar_SelectedDates(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.SelectedDates = (global::C1.Xaml.Calendar.DateList)Value;
        }
        private object get_14_DateTime_Date(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Date;
        }
        private object get_15_DateTime_Day(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Day;
        }
        private object get_16_DateTime_DayOfWeek(object instance)
        {
            var that = (System.DateTime)instance;
            return that.DayOfWeek;
        }
        private object get_17_DateTime_DayOfYear(object instance)
        {
            var that = (System.DateTime)instance;
            return that.DayOfYear;
        }
        private object get_18_DateTime_Hour(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Hour;
        }
        private object get_19_DateTime_Kind(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Kind;
        }
        private object get_20_DateTime_Millisecond(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Millisecond;
        }
        private object get_21_DateTime_Minute(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Minute;
        }
        private object get_22_DateTime_Month(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Month;
        }
        private object get_23_DateTime_Second(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Second;
        }
        private object get_24_DateTime_Ticks(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Ticks;
        }
        private object get_25_DateTime_TimeOfDay(object instance)
        {
            var that = (System.DateTime)instance;
            return that.TimeOfDay;
        }
        private object get_26_DateTime_Year(object instance)
        {
            var that = (System.DateTime)instance;
            return that.Year;
        }
        private object get_27_C1Calendar_BoldedDates(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.BoldedDates;
        }
        private void set_27_C1Calendar_BoldedDates(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.BoldedDates = (global::C1.Xaml.Calendar.DateList)Value;
        }
        private object get_28_C1Calendar_MaxSelectionCount(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MaxSelectionCount;
        }
        private void set_28_C1Calendar_MaxSelectionCount(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.MaxSelectionCount = (int)Value;
        }
        private object get_29_C1Calendar_FirstDayOfWeek(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.FirstDayOfWeek;
        }
        private void set_29_C1Calendar_FirstDayOfWeek(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.FirstDayOfWeek = (DayOfWeek)Value;
        }
        private object get_30_C1Calendar_MonthHeader(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MonthHeader;
        }

        private object get_31_C1Calendar_ShowMonthHeader(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.ShowMonthHeader;
        }
        private void set_31_C1Calendar_ShowMonthHeader(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.ShowMonthHeader = (bool)Value;
        }
        private object get_32_C1Calendar_WorkDays(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.WorkDays;
        }
        private void set_32_C1Calendar_WorkDays(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.WorkDays = (global::C1.Xaml.Calendar.WorkDays)Value;
        }
        private object get_33_C1Calendar_DaySlotTemplate(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DaySlotTemplate;
        }
        private void set_33_C1Calendar_DaySlotTemplate(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DaySlotTemplate = (Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_34_C1Calendar_BoldedDaySlotTemplate(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.BoldedDaySlotTemplate;
        }
        private void set_34_C1Calendar_BoldedDaySlotTemplate(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.BoldedDaySlotTemplate = (Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_35_C1Calendar_DaySlotTemplateSelector(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DaySlotTemplateSelector;
        }
        private void set_35_C1Calendar_DaySlotTemplateSelector(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DaySlotTemplateSelector = (Windows.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        private object get_36_C1Calendar_DaySlotStyle(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DaySlotStyle;
        }
        private void set_36_C1Calendar_DaySlotStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DaySlotStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_37_C1Calendar_DayOfWeekSlotTemplate(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DayOfWeekSlotTemplate;
        }
        private void set_37_C1Calendar_DayOfWeekSlotTemplate(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DayOfWeekSlotTemplate = (Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_38_C1Calendar_DayOfWeekSlotTemplateSelector(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DayOfWeekSlotTemplateSelector;
        }
        private void set_38_C1Calendar_DayOfWeekSlotTemplateSelector(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DayOfWeekSlotTemplateSelector = (Windows.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        private object get_39_C1Calendar_DayOfWeekSlotStyle(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DayOfWeekSlotStyle;
        }
        private void set_39_C1Calendar_DayOfWeekSlotStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DayOfWeekSlotStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_40_C1Calendar_ButtonStyle(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.ButtonStyle;
        }
        private void set_40_C1Calendar_ButtonStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.ButtonStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_41_C1Calendar_TodayButtonStyle(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.TodayButtonStyle;
        }
        private void set_41_C1Calendar_TodayButtonStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.TodayButtonStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_42_C1Calendar_ShowTodayButton(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.ShowTodayButton;
        }
        private void set_42_C1Calendar_ShowTodayButton(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.ShowTodayButton = (bool)Value;
        }
        private object get_43_C1Calendar_DayOfWeekFormat(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DayOfWeekFormat;
        }
        private void set_43_C1Calendar_DayOfWeekFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DayOfWeekFormat = (Object)Value;
        }
        private object get_44_C1Calendar_DataSource(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DataSource;
        }
        private void set_44_C1Calendar_DataSource(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DataSource = (System.Collections.IEnumerable)Value;
        }
        private object get_45_C1Calendar_StartTimePath(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.StartTimePath;
        }
        private void set_45_C1Calendar_StartTimePath(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.StartTimePath = (String)Value;
        }
        private object get_46_C1Calendar_EndTimePath(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.EndTimePath;
        }
        private void set_46_C1Calendar_EndTimePath(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.EndTimePath = (String)Value;
        }
        private object get_47_C1Calendar_MonthHeaderBackground(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MonthHeaderBackground;
        }
        private void set_47_C1Calendar_MonthHeaderBackground(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.MonthHeaderBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_48_C1Calendar_DaysOfWeekBorderBrush(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.DaysOfWeekBorderBrush;
        }
        private void set_48_C1Calendar_DaysOfWeekBorderBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.DaysOfWeekBorderBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_49_C1Calendar_TodayBrush(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.TodayBrush;
        }
        private void set_49_C1Calendar_TodayBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.TodayBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_50_C1Calendar_MonthHeaderFontFamily(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MonthHeaderFontFamily;
        }
        private void set_50_C1Calendar_MonthHeaderFontFamily(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.MonthHeaderFontFamily = (Windows.UI.Xaml.Media.FontFamily)Value;
        }
        private object get_51_C1Calendar_MonthHeaderFontSize(object instance)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            return that.MonthHeaderFontSize;
        }
        private void set_51_C1Calendar_MonthHeaderFontSize(object instance, object Value)
        {
            var that = (global::C1.Xaml.Calendar.C1Calendar)instance;
            that.MonthHeaderFontSize = (double)Value;
        }
        private object get_52_C1DatePicker_DisabledCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.DisabledCuesVisibility;
        }
        private void set_52_C1DatePicker_DisabledCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.DisabledCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_53_C1DatePicker_AllowNull(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.AllowNull;
        }
        private void set_53_C1DatePicker_AllowNull(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.AllowNull = (bool)Value;
        }
        private object get_54_C1DatePicker_IsReadOnly(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.IsReadOnly;
        }
        private void set_54_C1DatePicker_IsReadOnly(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.IsReadOnly = (bool)Value;
        }
        private object get_55_C1DatePicker_Prompt(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.Prompt;
        }
        private void set_55_C1DatePicker_Prompt(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.Prompt = (String)Value;
        }
        private object get_56_C1DatePicker_Watermark(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.Watermark;
        }
        private void set_56_C1DatePicker_Watermark(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.Watermark = (Object)Value;
        }
        private object get_57_C1DatePicker_Mask(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.Mask;
        }
        private void set_57_C1DatePicker_Mask(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.Mask = (String)Value;
        }
        private object get_58_C1DatePicker_CustomFormat(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.CustomFormat;
        }
        private void set_58_C1DatePicker_CustomFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.CustomFormat = (String)Value;
        }
        private object get_59_C1DatePicker_SelectedDateFormat(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.SelectedDateFormat;
        }
        private void set_59_C1DatePicker_SelectedDateFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.SelectedDateFormat = (C1DatePickerFormat)Value;
        }
        private object get_60_C1DatePicker_CornerRadius(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.CornerRadius;
        }
        private void set_60_C1DatePicker_CornerRadius(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.CornerRadius = (Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_61_C1DatePicker_MouseOverBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.MouseOverBrush;
        }
        private void set_61_C1DatePicker_MouseOverBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.MouseOverBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_62_C1DatePicker_PressedBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.PressedBrush;
        }
        private void set_62_C1DatePicker_PressedBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.PressedBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_63_C1DatePicker_FocusBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.FocusBrush;
        }
        private void set_63_C1DatePicker_FocusBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.FocusBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_64_C1DatePicker_FocusCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.FocusCuesVisibility;
        }
        private void set_64_C1DatePicker_FocusCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.FocusCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_65_C1DatePicker_ButtonBackground(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.ButtonBackground;
        }
        private void set_65_C1DatePicker_ButtonBackground(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.ButtonBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_66_C1DatePicker_ButtonForeground(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.ButtonForeground;
        }
        private void set_66_C1DatePicker_ButtonForeground(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.ButtonForeground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_67_C1DatePicker_CalendarStyle(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.CalendarStyle;
        }
        private void set_67_C1DatePicker_CalendarStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.CalendarStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_68_C1DatePicker_IsPointerOver(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.IsPointerOver;
        }
        private object get_69_C1DatePicker_DisplayDate(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.DisplayDate;
        }
        private void set_69_C1DatePicker_DisplayDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.DisplayDate = (DateTime)Value;
        }
        private object get_70_C1DatePicker_DisplayDateEnd(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.DisplayDateEnd;
        }
        private void set_70_C1DatePicker_DisplayDateEnd(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.DisplayDateEnd = (Nullable<DateTime>)Value;
        }
        private object get_71_C1DatePicker_DisplayDateStart(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.DisplayDateStart;
        }
        private void set_71_C1DatePicker_DisplayDateStart(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.DisplayDateStart = (Nullable<DateTime>)Value;
        }
        private object get_72_C1DatePicker_SelectedDate(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.SelectedDate;
        }
        private void set_72_C1DatePicker_SelectedDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.SelectedDate = (Nullable<DateTime>)Value;
        }
        private object get_73_C1DatePicker_FirstDayOfWeek(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.FirstDayOfWeek;
        }
        private void set_73_C1DatePicker_FirstDayOfWeek(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.FirstDayOfWeek = (DayOfWeek)Value;
        }
        private object get_74_C1DatePicker_IsDropDownOpen(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.IsDropDownOpen;
        }
        private void set_74_C1DatePicker_IsDropDownOpen(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.IsDropDownOpen = (bool)Value;
        }
        private object get_75_C1DatePicker_Text(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.Text;
        }
        private void set_75_C1DatePicker_Text(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.Text = (String)Value;
        }
        private object get_76_C1DatePicker_IsFocused(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.IsFocused;
        }
        private object get_77_C1DatePicker_ValidationDecoratorStyle(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            return that.ValidationDecoratorStyle;
        }
        private void set_77_C1DatePicker_ValidationDecoratorStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DatePicker)instance;
            that.ValidationDecoratorStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_78_C1TimeEditor_DisabledCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.DisabledCuesVisibility;
        }
        private void set_78_C1TimeEditor_DisabledCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.DisabledCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_79_C1TimeEditor_Increment(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Increment;
        }
        private void set_79_C1TimeEditor_Increment(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Increment = (TimeSpan)Value;
        }
        private object get_80_C1TimeEditor_AllowNull(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.AllowNull;
        }
        private void set_80_C1TimeEditor_AllowNull(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.AllowNull = (bool)Value;
        }
        private object get_81_C1TimeEditor_IsReadOnly(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.IsReadOnly;
        }
        private void set_81_C1TimeEditor_IsReadOnly(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.IsReadOnly = (bool)Value;
        }
        private object get_82_C1TimeEditor_Prompt(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Prompt;
        }
        private void set_82_C1TimeEditor_Prompt(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Prompt = (String)Value;
        }
        private object get_83_C1TimeEditor_Watermark(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Watermark;
        }
        private void set_83_C1TimeEditor_Watermark(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Watermark = (Object)Value;
        }
        private object get_84_C1TimeEditor_Mask(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Mask;
        }
        private void set_84_C1TimeEditor_Mask(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Mask = (String)Value;
        }
        private object get_85_C1TimeEditor_CustomFormat(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.CustomFormat;
        }
        private void set_85_C1TimeEditor_CustomFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.CustomFormat = (String)Value;
        }
        private object get_86_C1TimeEditor_Format(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Format;
        }
        private void set_86_C1TimeEditor_Format(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Format = (C1TimeEditorFormat)Value;
        }
        private object get_87_C1TimeEditor_CornerRadius(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.CornerRadius;
        }
        private void set_87_C1TimeEditor_CornerRadius(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.CornerRadius = (Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_88_C1TimeEditor_MouseOverBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.MouseOverBrush;
        }
        private void set_88_C1TimeEditor_MouseOverBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.MouseOverBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_89_C1TimeEditor_PressedBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.PressedBrush;
        }
        private void set_89_C1TimeEditor_PressedBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.PressedBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_90_C1TimeEditor_FocusBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.FocusBrush;
        }
        private void set_90_C1TimeEditor_FocusBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.FocusBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_91_C1TimeEditor_FocusCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.FocusCuesVisibility;
        }
        private void set_91_C1TimeEditor_FocusCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.FocusCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_92_C1TimeEditor_ButtonBackground(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.ButtonBackground;
        }
        private void set_92_C1TimeEditor_ButtonBackground(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.ButtonBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_93_C1TimeEditor_ButtonForeground(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.ButtonForeground;
        }
        private void set_93_C1TimeEditor_ButtonForeground(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.ButtonForeground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_94_C1TimeEditor_Interval(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Interval;
        }
        private void set_94_C1TimeEditor_Interval(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Interval = (int)Value;
        }
        private object get_95_C1TimeEditor_Delay(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Delay;
        }
        private void set_95_C1TimeEditor_Delay(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Delay = (int)Value;
        }
        private object get_96_C1TimeEditor_IsPointerOver(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.IsPointerOver;
        }
        private object get_97_C1TimeEditor_Value(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Value;
        }
        private void set_97_C1TimeEditor_Value(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Value = (Nullable<TimeSpan>)Value;
        }
        private object get_98_C1TimeEditor_CycleChangesOnBoundaries(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.CycleChangesOnBoundaries;
        }
        private void set_98_C1TimeEditor_CycleChangesOnBoundaries(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.CycleChangesOnBoundaries = (bool)Value;
        }
        private object get_99_C1TimeEditor_HandleUpDownKeys(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.HandleUpDownKeys;
        }
        private void set_99_C1TimeEditor_HandleUpDownKeys(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.HandleUpDownKeys = (bool)Value;
        }
        private object get_100_C1TimeEditor_Maximum(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Maximum;
        }
        private void set_100_C1TimeEditor_Maximum(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Maximum = (TimeSpan)Value;
        }
        private object get_101_C1TimeEditor_Minimum(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.Minimum;
        }
        private void set_101_C1TimeEditor_Minimum(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.Minimum = (TimeSpan)Value;
        }
        private object get_102_C1TimeEditor_ShowButtons(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.ShowButtons;
        }
        private void set_102_C1TimeEditor_ShowButtons(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.ShowButtons = (bool)Value;
        }
        private object get_103_C1TimeEditor_IsFocused(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.IsFocused;
        }
        private object get_104_C1TimeEditor_ValidationDecoratorStyle(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            return that.ValidationDecoratorStyle;
        }
        private void set_104_C1TimeEditor_ValidationDecoratorStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance;
            that.ValidationDecoratorStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_105_C1DateTimePicker_ButtonBackground(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.ButtonBackground;
        }
        private void set_105_C1DateTimePicker_ButtonBackground(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.ButtonBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_106_C1DateTimePicker_ButtonForeground(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.ButtonForeground;
        }
        private void set_106_C1DateTimePicker_ButtonForeground(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.ButtonForeground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_107_C1DateTimePicker_MouseOverBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.MouseOverBrush;
        }
        private void set_107_C1DateTimePicker_MouseOverBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.MouseOverBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_108_C1DateTimePicker_PressedBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.PressedBrush;
        }
        private void set_108_C1DateTimePicker_PressedBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.PressedBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_109_C1DateTimePicker_FocusBrush(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.FocusBrush;
        }
        private void set_109_C1DateTimePicker_FocusBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.FocusBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_110_C1DateTimePicker_MinTimeEditorWidth(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.MinTimeEditorWidth;
        }
        private void set_110_C1DateTimePicker_MinTimeEditorWidth(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.MinTimeEditorWidth = (double)Value;
        }
        private object get_111_C1DateTimePicker_MinDatePickerWidth(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.MinDatePickerWidth;
        }
        private void set_111_C1DateTimePicker_MinDatePickerWidth(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.MinDatePickerWidth = (double)Value;
        }
        private object get_112_C1DateTimePicker_IsPointerOver(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.IsPointerOver;
        }
        private object get_113_C1DateTimePicker_DateTime(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.DateTime;
        }
        private void set_113_C1DateTimePicker_DateTime(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.DateTime = (Nullable<DateTime>)Value;
        }
        private object get_114_C1DateTimePicker_MinDate(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.MinDate;
        }
        private void set_114_C1DateTimePicker_MinDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.MinDate = (DateTime)Value;
        }
        private object get_115_C1DateTimePicker_MaxDate(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.MaxDate;
        }
        private void set_115_C1DateTimePicker_MaxDate(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.MaxDate = (DateTime)Value;
        }
        private object get_116_C1DateTimePicker_IsDropDownOpen(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.IsDropDownOpen;
        }
        private object get_117_C1DateTimePicker_TimeFormat(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.TimeFormat;
        }
        private void set_117_C1DateTimePicker_TimeFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.TimeFormat = (C1TimeEditorFormat)Value;
        }
        private object get_118_C1DateTimePicker_AllowNull(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.AllowNull;
        }
        private void set_118_C1DateTimePicker_AllowNull(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.AllowNull = (bool)Value;
        }
        private object get_119_C1DateTimePicker_CornerRadius(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.CornerRadius;
        }
        private void set_119_C1DateTimePicker_CornerRadius(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.CornerRadius = (Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_120_C1DateTimePicker_CustomDateFormat(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.CustomDateFormat;
        }
        private void set_120_C1DateTimePicker_CustomDateFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.CustomDateFormat = (String)Value;
        }
        private object get_121_C1DateTimePicker_CustomTimeFormat(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.CustomTimeFormat;
        }
        private void set_121_C1DateTimePicker_CustomTimeFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.CustomTimeFormat = (String)Value;
        }
        private object get_122_C1DateTimePicker_DateFormat(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.DateFormat;
        }
        private void set_122_C1DateTimePicker_DateFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.DateFormat = (C1DatePickerFormat)Value;
        }
        private object get_123_C1DateTimePicker_DateMask(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.DateMask;
        }
        private void set_123_C1DateTimePicker_DateMask(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.DateMask = (String)Value;
        }
        private object get_124_C1DateTimePicker_DateWatermark(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.DateWatermark;
        }
        private void set_124_C1DateTimePicker_DateWatermark(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.DateWatermark = (Object)Value;
        }
        private object get_125_C1DateTimePicker_EditMode(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.EditMode;
        }
        private void set_125_C1DateTimePicker_EditMode(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.EditMode = (C1DateTimePickerEditMode)Value;
        }
        private object get_126_C1DateTimePicker_FirstDayOfWeek(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.FirstDayOfWeek;
        }
        private void set_126_C1DateTimePicker_FirstDayOfWeek(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.FirstDayOfWeek = (DayOfWeek)Value;
        }
        private object get_127_C1DateTimePicker_IsReadOnly(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.IsReadOnly;
        }
        private void set_127_C1DateTimePicker_IsReadOnly(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.IsReadOnly = (bool)Value;
        }
        private object get_128_C1DateTimePicker_Prompt(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.Prompt;
        }
        private void set_128_C1DateTimePicker_Prompt(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.Prompt = (String)Value;
        }
        private object get_129_C1DateTimePicker_SeparatorWidth(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.SeparatorWidth;
        }
        private void set_129_C1DateTimePicker_SeparatorWidth(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.SeparatorWidth = (double)Value;
        }
        private object get_130_C1DateTimePicker_TimeIncrement(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.TimeIncrement;
        }
        private void set_130_C1DateTimePicker_TimeIncrement(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.TimeIncrement = (TimeSpan)Value;
        }
        private object get_131_C1DateTimePicker_TimeMask(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.TimeMask;
        }
        private void set_131_C1DateTimePicker_TimeMask(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.TimeMask = (String)Value;
        }
        private object get_132_C1DateTimePicker_TimeWatermark(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.TimeWatermark;
        }
        private void set_132_C1DateTimePicker_TimeWatermark(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.TimeWatermark = (Object)Value;
        }
        private object get_133_C1DateTimePicker_FocusCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.FocusCuesVisibility;
        }
        private void set_133_C1DateTimePicker_FocusCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.FocusCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_134_C1DateTimePicker_DisabledCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.DisabledCuesVisibility;
        }
        private void set_134_C1DateTimePicker_DisabledCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.DisabledCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_135_C1DateTimePicker_IsFocused(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.IsFocused;
        }
        private object get_136_C1DateTimePicker_ValidationDecoratorStyle(object instance)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            return that.ValidationDecoratorStyle;
        }
        private void set_136_C1DateTimePicker_ValidationDecoratorStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance;
            that.ValidationDecoratorStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_137_C1ValidationDecorator_Target(object instance)
        {
            var that = (global::C1.Xaml.C1ValidationDecorator)instance;
            return that.Target;
        }
        private void set_137_C1ValidationDecorator_Target(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1ValidationDecorator)instance;
            that.Target = (Windows.UI.Xaml.FrameworkElement)Value;
        }
        private object get_138_C1ValidationDecorator_ValidationState(object instance)
        {
            var that = (global::C1.Xaml.C1ValidationDecorator)instance;
            return that.ValidationState;
        }
        private void set_138_C1ValidationDecorator_ValidationState(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1ValidationDecorator)instance;
            that.ValidationState = (global::C1.Xaml.ValidationState)Value;
        }
        private object get_139_C1ValidationDecorator_CornerRadius(object instance)
        {
            var that = (global::C1.Xaml.C1ValidationDecorator)instance;
            return that.CornerRadius;
        }
        private void set_139_C1ValidationDecorator_CornerRadius(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1ValidationDecorator)instance;
            that.CornerRadius = (Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_140_C1TextBoxBase_SelectOnFocus(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.SelectOnFocus;
        }
        private void set_140_C1TextBoxBase_SelectOnFocus(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.SelectOnFocus = (SelectOnFocusCondition)Value;
        }
        private object get_141_C1TextBoxBase_FocusCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.FocusCuesVisibility;
        }
        private void set_141_C1TextBoxBase_FocusCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.FocusCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_142_C1TextBoxBase_DisabledCuesVisibility(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.DisabledCuesVisibility;
        }
        private void set_142_C1TextBoxBase_DisabledCuesVisibility(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.DisabledCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_143_C1MaskedTextBox_Culture(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.Culture;
        }
        private void set_143_C1MaskedTextBox_Culture(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            that.Culture = (System.Globalization.CultureInfo)Value;
        }
        private object get_144_C1MaskedTextBox_IsValid(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.IsValid;
        }
        private object get_145_C1MaskedTextBox_IsWatermarked(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return ((global::C1.Xaml.C1TextBoxBase)that).IsWatermarked;
        }
        private object get_146_C1MaskedTextBox_Value(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.Value;
        }
        private void set_146_C1MaskedTextBox_Value(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            that.Value = (String)Value;
        }
        private object get_147_C1MaskedTextBox_Mask(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.Mask;
        }
        private void set_147_C1MaskedTextBox_Mask(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            that.Mask = (String)Value;
        }
        private object get_148_C1MaskedTextBox_PromptChar(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.PromptChar;
        }
        private void set_148_C1MaskedTextBox_PromptChar(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            that.PromptChar = (Char)Value;
        }
        private object get_149_C1MaskedTextBox_TextMaskFormat(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.TextMaskFormat;
        }
        private void set_149_C1MaskedTextBox_TextMaskFormat(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            that.TextMaskFormat = (MaskFormat)Value;
        }
        private object get_150_C1MaskedTextBox_ReplaceMode(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.ReplaceMode;
        }
        private void set_150_C1MaskedTextBox_ReplaceMode(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            that.ReplaceMode = (bool)Value;
        }
        private object get_151_C1MaskedTextBox_AutoConvert(object instance)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            return that.AutoConvert;
        }
        private void set_151_C1MaskedTextBox_AutoConvert(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1MaskedTextBox)instance;
            that.AutoConvert = (bool)Value;
        }
        private object get_152_C1TextBoxBase_C1Text(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.C1Text;
        }
        private void set_152_C1TextBoxBase_C1Text(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.C1Text = (String)Value;
        }
        private object get_153_C1TextBoxBase_Watermark(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.Watermark;
        }
        private void set_153_C1TextBoxBase_Watermark(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.Watermark = (Object)Value;
        }
        private object get_154_C1TextBoxBase_IsFocused(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.IsFocused;
        }
        private object get_155_C1TextBoxBase_CornerRadius(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.CornerRadius;
        }
        private void set_155_C1TextBoxBase_CornerRadius(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.CornerRadius = (Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_156_C1TextBoxBase_ValidationDecoratorStyle(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.ValidationDecoratorStyle;
        }
        private void set_156_C1TextBoxBase_ValidationDecoratorStyle(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.ValidationDecoratorStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_157_C1TextBoxBase_MouseOverBrush(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.MouseOverBrush;
        }
        private void set_157_C1TextBoxBase_MouseOverBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.MouseOverBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_158_C1TextBoxBase_FocusBrush(object instance)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            return that.FocusBrush;
        }
        private void set_158_C1TextBoxBase_FocusBrush(object instance, object Value)
        {
            var that = (global::C1.Xaml.C1TextBoxBase)instance;
            that.FocusBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_159_ClearStyleExtensions_MouseOverBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetMouseOverBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_159_ClearStyleExtensions_MouseOverBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetMouseOverBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_160_ClearStyleExtensions_PressedBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetPressedBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_160_ClearStyleExtensions_PressedBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetPressedBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_161_ClearStyleExtensions_CornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_161_ClearStyleExtensions_CornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.CornerRadius)Value);
        }
        private object get_162_ClearStyleExtensions_FocusBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetFocusBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_162_ClearStyleExtensions_FocusBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetFocusBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_163_ClearStyleExtensions_ButtonBackground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonBackground((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_163_ClearStyleExtensions_ButtonBackground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonBackground((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_164_ClearStyleExtensions_ButtonForeground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonForeground((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_164_ClearStyleExtensions_ButtonForeground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonForeground((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_165_ClearStyleExtensions_ButtonCornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_165_ClearStyleExtensions_ButtonCornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.CornerRadius)Value);
        }
        private object get_166_ClearStyleExtensions_CaretBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCaretBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_166_ClearStyleExtensions_CaretBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCaretBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_167_ClearStyleExtensions_ScrollBarStyle(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetScrollBarStyle((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_167_ClearStyleExtensions_ScrollBarStyle(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetScrollBarStyle((global::Windows.UI.Xaml.FrameworkElement)instance, (Windows.UI.Xaml.Style)Value);
        }
        private Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;

            switch(longMemberName)
            {
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderForeground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderForeground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_0_C1Calendar_MonthHeaderForeground;
                        xamlMember.Setter = set_0_C1Calendar_MonthHeaderForeground;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.WeekendBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "WeekendBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_1_C1Calendar_WeekendBrush;
                        xamlMember.Setter = set_1_C1Calendar_WeekendBrush;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DisabledDayBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DisabledDayBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_2_C1Calendar_DisabledDayBrush;
                        xamlMember.Setter = set_2_C1Calendar_DisabledDayBrush;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.AdjacentDayBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "AdjacentDayBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_3_C1Calendar_AdjacentDayBrush;
                        xamlMember.Setter = set_3_C1Calendar_AdjacentDayBrush;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DayBorderBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayBorderBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_4_C1Calendar_DayBorderBrush;
                        xamlMember.Setter = set_4_C1Calendar_DayBorderBrush;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.SelectedDayBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "SelectedDayBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_5_C1Calendar_SelectedDayBrush;
                        xamlMember.Setter = set_5_C1Calendar_SelectedDayBrush;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.IsAnimationEnabled":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "IsAnimationEnabled", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_6_C1Calendar_IsAnimationEnabled;
                        xamlMember.Setter = set_6_C1Calendar_IsAnimationEnabled;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DisplayDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DisplayDate", "System.DateTime");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_7_C1Calendar_DisplayDate;
                        xamlMember.Setter = set_7_C1Calendar_DisplayDate;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DisplayMode":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DisplayMode", "C1.Xaml.Calendar.CalendarMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_8_C1Calendar_DisplayMode;
                        xamlMember.Setter = set_8_C1Calendar_DisplayMode;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.SelectedDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "SelectedDate", "System.DateTime");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_9_C1Calendar_SelectedDate;
                        xamlMember.Setter = set_9_C1Calendar_SelectedDate;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.MinDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MinDate", "System.DateTime");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_10_C1Calendar_MinDate;
                        xamlMember.Setter = set_10_C1Calendar_MinDate;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.MaxDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MaxDate", "System.DateTime");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_11_C1Calendar_MaxDate;
                        xamlMember.Setter = set_11_C1Calendar_MaxDate;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.ShowWeekNumbers":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ShowWeekNumbers", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_12_C1Calendar_ShowWeekNumbers;
                        xamlMember.Setter = set_12_C1Calendar_ShowWeekNumbers;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.SelectedDates":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "SelectedDates", "C1.Xaml.Calendar.DateList");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_13_C1Calendar_SelectedDates;
                        xamlMember.Setter = set_13_C1Calendar_SelectedDates;
                }
                break;
            case "System.DateTime.Date":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Date", "System.DateTime");
                        xamlMember.Getter = get_14_DateTime_Date;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Day":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Day", "Int32");
                        xamlMember.Getter = get_15_DateTime_Day;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.DayOfWeek":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "DayOfWeek", "System.DayOfWeek");
                        xamlMember.Getter = get_16_DateTime_DayOfWeek;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.DayOfYear":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "DayOfYear", "Int32");
                        xamlMember.Getter = get_17_DateTime_DayOfYear;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Hour":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Hour", "Int32");
                        xamlMember.Getter = get_18_DateTime_Hour;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Kind":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Kind", "System.DateTimeKind");
                        xamlMember.Getter = get_19_DateTime_Kind;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Millisecond":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Millisecond", "Int32");
                        xamlMember.Getter = get_20_DateTime_Millisecond;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Minute":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Minute", "Int32");
                        xamlMember.Getter = get_21_DateTime_Minute;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Month":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Month", "Int32");
                        xamlMember.Getter = get_22_DateTime_Month;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Second":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Second", "Int32");
                        xamlMember.Getter = get_23_DateTime_Second;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Ticks":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Ticks", "Int64");
                        xamlMember.Getter = get_24_DateTime_Ticks;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.TimeOfDay":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "TimeOfDay", "TimeSpan");
                        xamlMember.Getter = get_25_DateTime_TimeOfDay;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "System.DateTime.Year":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Year", "Int32");
                        xamlMember.Getter = get_26_DateTime_Year;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.BoldedDates":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "BoldedDates", "C1.Xaml.Calendar.DateList");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_27_C1Calendar_BoldedDates;
                        xamlMember.Setter = set_27_C1Calendar_BoldedDates;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.MaxSelectionCount":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MaxSelectionCount", "Int32");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_28_C1Calendar_MaxSelectionCount;
                        xamlMember.Setter = set_28_C1Calendar_MaxSelectionCount;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.FirstDayOfWeek":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "FirstDayOfWeek", "System.DayOfWeek");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_29_C1Calendar_FirstDayOfWeek;
                        xamlMember.Setter = set_29_C1Calendar_FirstDayOfWeek;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.MonthHeader":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeader", "Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_30_C1Calendar_MonthHeader;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.ShowMonthHeader":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ShowMonthHeader", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_31_C1Calendar_ShowMonthHeader;
                        xamlMember.Setter = set_31_C1Calendar_ShowMonthHeader;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.WorkDays":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "WorkDays", "C1.Xaml.Calendar.WorkDays");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_32_C1Calendar_WorkDays;
                        xamlMember.Setter = set_32_C1Calendar_WorkDays;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DaySlotTemplate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaySlotTemplate", "Windows.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_33_C1Calendar_DaySlotTemplate;
                        xamlMember.Setter = set_33_C1Calendar_DaySlotTemplate;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.BoldedDaySlotTemplate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "BoldedDaySlotTemplate", "Windows.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_34_C1Calendar_BoldedDaySlotTemplate;
                        xamlMember.Setter = set_34_C1Calendar_BoldedDaySlotTemplate;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DaySlotTemplateSelector":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaySlotTemplateSelector", "Windows.UI.Xaml.Controls.DataTemplateSelector");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_35_C1Calendar_DaySlotTemplateSelector;
                        xamlMember.Setter = set_35_C1Calendar_DaySlotTemplateSelector;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DaySlotStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaySlotStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_36_C1Calendar_DaySlotStyle;
                        xamlMember.Setter = set_36_C1Calendar_DaySlotStyle;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekSlotTemplate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekSlotTemplate", "Windows.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_37_C1Calendar_DayOfWeekSlotTemplate;
                        xamlMember.Setter = set_37_C1Calendar_DayOfWeekSlotTemplate;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekSlotTemplateSelector":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekSlotTemplateSelector", "Windows.UI.Xaml.Controls.DataTemplateSelector");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_38_C1Calendar_DayOfWeekSlotTemplateSelector;
                        xamlMember.Setter = set_38_C1Calendar_DayOfWeekSlotTemplateSelector;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekSlotStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekSlotStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_39_C1Calendar_DayOfWeekSlotStyle;
                        xamlMember.Setter = set_39_C1Calendar_DayOfWeekSlotStyle;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.ButtonStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ButtonStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_40_C1Calendar_ButtonStyle;
                        xamlMember.Setter = set_40_C1Calendar_ButtonStyle;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.TodayButtonStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "TodayButtonStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_41_C1Calendar_TodayButtonStyle;
                        xamlMember.Setter = set_41_C1Calendar_TodayButtonStyle;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.ShowTodayButton":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ShowTodayButton", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_42_C1Calendar_ShowTodayButton;
                        xamlMember.Setter = set_42_C1Calendar_ShowTodayButton;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekFormat", "Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_43_C1Calendar_DayOfWeekFormat;
                        xamlMember.Setter = set_43_C1Calendar_DayOfWeekFormat;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DataSource":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DataSource", "System.Collections.IEnumerable");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_44_C1Calendar_DataSource;
                        xamlMember.Setter = set_44_C1Calendar_DataSource;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.StartTimePath":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "StartTimePath", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_45_C1Calendar_StartTimePath;
                        xamlMember.Setter = set_45_C1Calendar_StartTimePath;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.EndTimePath":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "EndTimePath", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_46_C1Calendar_EndTimePath;
                        xamlMember.Setter = set_46_C1Calendar_EndTimePath;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderBackground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderBackground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_47_C1Calendar_MonthHeaderBackground;
                        xamlMember.Setter = set_47_C1Calendar_MonthHeaderBackground;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.DaysOfWeekBorderBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaysOfWeekBorderBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_48_C1Calendar_DaysOfWeekBorderBrush;
                        xamlMember.Setter = set_48_C1Calendar_DaysOfWeekBorderBrush;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.TodayBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "TodayBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_49_C1Calendar_TodayBrush;
                        xamlMember.Setter = set_49_C1Calendar_TodayBrush;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderFontFamily":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderFontFamily", "Windows.UI.Xaml.Media.FontFamily");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_50_C1Calendar_MonthHeaderFontFamily;
                        xamlMember.Setter = set_50_C1Calendar_MonthHeaderFontFamily;
                }
                break;
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderFontSize":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderFontSize", "Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_51_C1Calendar_MonthHeaderFontSize;
                        xamlMember.Setter = set_51_C1Calendar_MonthHeaderFontSize;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisabledCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_52_C1DatePicker_DisabledCuesVisibility;
                        xamlMember.Setter = set_52_C1DatePicker_DisabledCuesVisibility;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.AllowNull":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_53_C1DatePicker_AllowNull;
                        xamlMember.Setter = set_53_C1DatePicker_AllowNull;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsReadOnly":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_54_C1DatePicker_IsReadOnly;
                        xamlMember.Setter = set_54_C1DatePicker_IsReadOnly;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Prompt":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_55_C1DatePicker_Prompt;
                        xamlMember.Setter = set_55_C1DatePicker_Prompt;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Watermark":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Watermark", "Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_56_C1DatePicker_Watermark;
                        xamlMember.Setter = set_56_C1DatePicker_Watermark;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Mask":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Mask", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_57_C1DatePicker_Mask;
                        xamlMember.Setter = set_57_C1DatePicker_Mask;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.CustomFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "CustomFormat", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_58_C1DatePicker_CustomFormat;
                        xamlMember.Setter = set_58_C1DatePicker_CustomFormat;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.SelectedDateFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "SelectedDateFormat", "C1.Xaml.DateTimeEditors.C1DatePickerFormat");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_59_C1DatePicker_SelectedDateFormat;
                        xamlMember.Setter = set_59_C1DatePicker_SelectedDateFormat;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.CornerRadius":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_60_C1DatePicker_CornerRadius;
                        xamlMember.Setter = set_60_C1DatePicker_CornerRadius;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.MouseOverBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_61_C1DatePicker_MouseOverBrush;
                        xamlMember.Setter = set_61_C1DatePicker_MouseOverBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.PressedBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_62_C1DatePicker_PressedBrush;
                        xamlMember.Setter = set_62_C1DatePicker_PressedBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.FocusBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_63_C1DatePicker_FocusBrush;
                        xamlMember.Setter = set_63_C1DatePicker_FocusBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.FocusCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_64_C1DatePicker_FocusCuesVisibility;
                        xamlMember.Setter = set_64_C1DatePicker_FocusCuesVisibility;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.ButtonBackground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_65_C1DatePicker_ButtonBackground;
                        xamlMember.Setter = set_65_C1DatePicker_ButtonBackground;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.ButtonForeground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_66_C1DatePicker_ButtonForeground;
                        xamlMember.Setter = set_66_C1DatePicker_ButtonForeground;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.CalendarStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "CalendarStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_67_C1DatePicker_CalendarStyle;
                        xamlMember.Setter = set_67_C1DatePicker_CalendarStyle;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsPointerOver":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_68_C1DatePicker_IsPointerOver;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisplayDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisplayDate", "System.DateTime");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_69_C1DatePicker_DisplayDate;
                        xamlMember.Setter = set_69_C1DatePicker_DisplayDate;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisplayDateEnd":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisplayDateEnd", "System.Nullable`1<System.DateTime>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_70_C1DatePicker_DisplayDateEnd;
                        xamlMember.Setter = set_70_C1DatePicker_DisplayDateEnd;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisplayDateStart":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisplayDateStart", "System.Nullable`1<System.DateTime>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_71_C1DatePicker_DisplayDateStart;
                        xamlMember.Setter = set_71_C1DatePicker_DisplayDateStart;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.SelectedDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "SelectedDate", "System.Nullable`1<System.DateTime>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_72_C1DatePicker_SelectedDate;
                        xamlMember.Setter = set_72_C1DatePicker_SelectedDate;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.FirstDayOfWeek":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "FirstDayOfWeek", "System.DayOfWeek");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_73_C1DatePicker_FirstDayOfWeek;
                        xamlMember.Setter = set_73_C1DatePicker_FirstDayOfWeek;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsDropDownOpen":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsDropDownOpen", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_74_C1DatePicker_IsDropDownOpen;
                        xamlMember.Setter = set_74_C1DatePicker_IsDropDownOpen;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Text":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Text", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_75_C1DatePicker_Text;
                        xamlMember.Setter = set_75_C1DatePicker_Text;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsFocused":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_76_C1DatePicker_IsFocused;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DatePicker.ValidationDecoratorStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_77_C1DatePicker_ValidationDecoratorStyle;
                        xamlMember.Setter = set_77_C1DatePicker_ValidationDecoratorStyle;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.DisabledCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_78_C1TimeEditor_DisabledCuesVisibility;
                        xamlMember.Setter = set_78_C1TimeEditor_DisabledCuesVisibility;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Increment":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Increment", "TimeSpan");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_79_C1TimeEditor_Increment;
                        xamlMember.Setter = set_79_C1TimeEditor_Increment;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.AllowNull":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_80_C1TimeEditor_AllowNull;
                        xamlMember.Setter = set_80_C1TimeEditor_AllowNull;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsReadOnly":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_81_C1TimeEditor_IsReadOnly;
                        xamlMember.Setter = set_81_C1TimeEditor_IsReadOnly;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Prompt":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_82_C1TimeEditor_Prompt;
                        xamlMember.Setter = set_82_C1TimeEditor_Prompt;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Watermark":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Watermark", "Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_83_C1TimeEditor_Watermark;
                        xamlMember.Setter = set_83_C1TimeEditor_Watermark;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Mask":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Mask", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_84_C1TimeEditor_Mask;
                        xamlMember.Setter = set_84_C1TimeEditor_Mask;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CustomFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CustomFormat", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_85_C1TimeEditor_CustomFormat;
                        xamlMember.Setter = set_85_C1TimeEditor_CustomFormat;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Format":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Format", "C1.Xaml.DateTimeEditors.C1TimeEditorFormat");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_86_C1TimeEditor_Format;
                        xamlMember.Setter = set_86_C1TimeEditor_Format;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CornerRadius":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_87_C1TimeEditor_CornerRadius;
                        xamlMember.Setter = set_87_C1TimeEditor_CornerRadius;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.MouseOverBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_88_C1TimeEditor_MouseOverBrush;
                        xamlMember.Setter = set_88_C1TimeEditor_MouseOverBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.PressedBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_89_C1TimeEditor_PressedBrush;
                        xamlMember.Setter = set_89_C1TimeEditor_PressedBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.FocusBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_90_C1TimeEditor_FocusBrush;
                        xamlMember.Setter = set_90_C1TimeEditor_FocusBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.FocusCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_91_C1TimeEditor_FocusCuesVisibility;
                        xamlMember.Setter = set_91_C1TimeEditor_FocusCuesVisibility;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ButtonBackground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_92_C1TimeEditor_ButtonBackground;
                        xamlMember.Setter = set_92_C1TimeEditor_ButtonBackground;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ButtonForeground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_93_C1TimeEditor_ButtonForeground;
                        xamlMember.Setter = set_93_C1TimeEditor_ButtonForeground;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Interval":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Interval", "Int32");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_94_C1TimeEditor_Interval;
                        xamlMember.Setter = set_94_C1TimeEditor_Interval;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Delay":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Delay", "Int32");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_95_C1TimeEditor_Delay;
                        xamlMember.Setter = set_95_C1TimeEditor_Delay;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsPointerOver":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_96_C1TimeEditor_IsPointerOver;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Value":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Value", "System.Nullable`1<TimeSpan>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_97_C1TimeEditor_Value;
                        xamlMember.Setter = set_97_C1TimeEditor_Value;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CycleChangesOnBoundaries":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CycleChangesOnBoundaries", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_98_C1TimeEditor_CycleChangesOnBoundaries;
                        xamlMember.Setter = set_98_C1TimeEditor_CycleChangesOnBoundaries;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.HandleUpDownKeys":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "HandleUpDownKeys", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_99_C1TimeEditor_HandleUpDownKeys;
                        xamlMember.Setter = set_99_C1TimeEditor_HandleUpDownKeys;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Maximum":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Maximum", "TimeSpan");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_100_C1TimeEditor_Maximum;
                        xamlMember.Setter = set_100_C1TimeEditor_Maximum;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Minimum":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Minimum", "TimeSpan");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_101_C1TimeEditor_Minimum;
                        xamlMember.Setter = set_101_C1TimeEditor_Minimum;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ShowButtons":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ShowButtons", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_102_C1TimeEditor_ShowButtons;
                        xamlMember.Setter = set_102_C1TimeEditor_ShowButtons;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsFocused":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_103_C1TimeEditor_IsFocused;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ValidationDecoratorStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_104_C1TimeEditor_ValidationDecoratorStyle;
                        xamlMember.Setter = set_104_C1TimeEditor_ValidationDecoratorStyle;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ButtonBackground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_105_C1DateTimePicker_ButtonBackground;
                        xamlMember.Setter = set_105_C1DateTimePicker_ButtonBackground;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ButtonForeground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_106_C1DateTimePicker_ButtonForeground;
                        xamlMember.Setter = set_106_C1DateTimePicker_ButtonForeground;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MouseOverBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_107_C1DateTimePicker_MouseOverBrush;
                        xamlMember.Setter = set_107_C1DateTimePicker_MouseOverBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.PressedBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_108_C1DateTimePicker_PressedBrush;
                        xamlMember.Setter = set_108_C1DateTimePicker_PressedBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FocusBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_109_C1DateTimePicker_FocusBrush;
                        xamlMember.Setter = set_109_C1DateTimePicker_FocusBrush;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinTimeEditorWidth":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinTimeEditorWidth", "Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_110_C1DateTimePicker_MinTimeEditorWidth;
                        xamlMember.Setter = set_110_C1DateTimePicker_MinTimeEditorWidth;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinDatePickerWidth":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinDatePickerWidth", "Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_111_C1DateTimePicker_MinDatePickerWidth;
                        xamlMember.Setter = set_111_C1DateTimePicker_MinDatePickerWidth;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsPointerOver":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_112_C1DateTimePicker_IsPointerOver;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateTime":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateTime", "System.Nullable`1<System.DateTime>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_113_C1DateTimePicker_DateTime;
                        xamlMember.Setter = set_113_C1DateTimePicker_DateTime;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinDate", "System.DateTime");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_114_C1DateTimePicker_MinDate;
                        xamlMember.Setter = set_114_C1DateTimePicker_MinDate;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MaxDate":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MaxDate", "System.DateTime");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_115_C1DateTimePicker_MaxDate;
                        xamlMember.Setter = set_115_C1DateTimePicker_MaxDate;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsDropDownOpen":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsDropDownOpen", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_116_C1DateTimePicker_IsDropDownOpen;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeFormat", "C1.Xaml.DateTimeEditors.C1TimeEditorFormat");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_117_C1DateTimePicker_TimeFormat;
                        xamlMember.Setter = set_117_C1DateTimePicker_TimeFormat;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.AllowNull":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_118_C1DateTimePicker_AllowNull;
                        xamlMember.Setter = set_118_C1DateTimePicker_AllowNull;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CornerRadius":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_119_C1DateTimePicker_CornerRadius;
                        xamlMember.Setter = set_119_C1DateTimePicker_CornerRadius;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CustomDateFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CustomDateFormat", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_120_C1DateTimePicker_CustomDateFormat;
                        xamlMember.Setter = set_120_C1DateTimePicker_CustomDateFormat;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CustomTimeFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CustomTimeFormat", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_121_C1DateTimePicker_CustomTimeFormat;
                        xamlMember.Setter = set_121_C1DateTimePicker_CustomTimeFormat;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateFormat", "C1.Xaml.DateTimeEditors.C1DatePickerFormat");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_122_C1DateTimePicker_DateFormat;
                        xamlMember.Setter = set_122_C1DateTimePicker_DateFormat;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateMask":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateMask", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_123_C1DateTimePicker_DateMask;
                        xamlMember.Setter = set_123_C1DateTimePicker_DateMask;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateWatermark":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateWatermark", "Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_124_C1DateTimePicker_DateWatermark;
                        xamlMember.Setter = set_124_C1DateTimePicker_DateWatermark;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.EditMode":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "EditMode", "C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_125_C1DateTimePicker_EditMode;
                        xamlMember.Setter = set_125_C1DateTimePicker_EditMode;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FirstDayOfWeek":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FirstDayOfWeek", "System.DayOfWeek");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_126_C1DateTimePicker_FirstDayOfWeek;
                        xamlMember.Setter = set_126_C1DateTimePicker_FirstDayOfWeek;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsReadOnly":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_127_C1DateTimePicker_IsReadOnly;
                        xamlMember.Setter = set_127_C1DateTimePicker_IsReadOnly;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.Prompt":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_128_C1DateTimePicker_Prompt;
                        xamlMember.Setter = set_128_C1DateTimePicker_Prompt;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.SeparatorWidth":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "SeparatorWidth", "Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_129_C1DateTimePicker_SeparatorWidth;
                        xamlMember.Setter = set_129_C1DateTimePicker_SeparatorWidth;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeIncrement":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeIncrement", "TimeSpan");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_130_C1DateTimePicker_TimeIncrement;
                        xamlMember.Setter = set_130_C1DateTimePicker_TimeIncrement;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeMask":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeMask", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_131_C1DateTimePicker_TimeMask;
                        xamlMember.Setter = set_131_C1DateTimePicker_TimeMask;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeWatermark":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeWatermark", "Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_132_C1DateTimePicker_TimeWatermark;
                        xamlMember.Setter = set_132_C1DateTimePicker_TimeWatermark;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FocusCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_133_C1DateTimePicker_FocusCuesVisibility;
                        xamlMember.Setter = set_133_C1DateTimePicker_FocusCuesVisibility;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DisabledCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_134_C1DateTimePicker_DisabledCuesVisibility;
                        xamlMember.Setter = set_134_C1DateTimePicker_DisabledCuesVisibility;
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsFocused":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_135_C1DateTimePicker_IsFocused;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ValidationDecoratorStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_136_C1DateTimePicker_ValidationDecoratorStyle;
                        xamlMember.Setter = set_136_C1DateTimePicker_ValidationDecoratorStyle;
                }
                break;
            case "C1.Xaml.C1ValidationDecorator.Target":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
                    xamlMember = new XamlMember(this, "Target", "Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_137_C1ValidationDecorator_Target;
                        xamlMember.Setter = set_137_C1ValidationDecorator_Target;
                }
                break;
            case "C1.Xaml.C1ValidationDecorator.ValidationState":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
                    xamlMember = new XamlMember(this, "ValidationState", "C1.Xaml.ValidationState");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_138_C1ValidationDecorator_ValidationState;
                        xamlMember.Setter = set_138_C1ValidationDecorator_ValidationState;
                }
                break;
            case "C1.Xaml.C1ValidationDecorator.CornerRadius":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_139_C1ValidationDecorator_CornerRadius;
                        xamlMember.Setter = set_139_C1ValidationDecorator_CornerRadius;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.SelectOnFocus":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "SelectOnFocus", "C1.Xaml.SelectOnFocusCondition");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_140_C1TextBoxBase_SelectOnFocus;
                        xamlMember.Setter = set_140_C1TextBoxBase_SelectOnFocus;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.FocusCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_141_C1TextBoxBase_FocusCuesVisibility;
                        xamlMember.Setter = set_141_C1TextBoxBase_FocusCuesVisibility;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.DisabledCuesVisibility":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_142_C1TextBoxBase_DisabledCuesVisibility;
                        xamlMember.Setter = set_142_C1TextBoxBase_DisabledCuesVisibility;
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.Culture":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "Culture", "System.Globalization.CultureInfo");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_143_C1MaskedTextBox_Culture;
                        xamlMember.Setter = set_143_C1MaskedTextBox_Culture;
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.IsValid":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "IsValid", "Boolean");
                        xamlMember.Getter = get_144_C1MaskedTextBox_IsValid;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.IsWatermarked":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "IsWatermarked", "Boolean");
                        xamlMember.Getter = get_145_C1MaskedTextBox_IsWatermarked;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.Value":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "Value", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_146_C1MaskedTextBox_Value;
                        xamlMember.Setter = set_146_C1MaskedTextBox_Value;
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.Mask":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "Mask", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_147_C1MaskedTextBox_Mask;
                        xamlMember.Setter = set_147_C1MaskedTextBox_Mask;
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.PromptChar":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "PromptChar", "Char");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_148_C1MaskedTextBox_PromptChar;
                        xamlMember.Setter = set_148_C1MaskedTextBox_PromptChar;
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.TextMaskFormat":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "TextMaskFormat", "C1.Xaml.MaskFormat");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_149_C1MaskedTextBox_TextMaskFormat;
                        xamlMember.Setter = set_149_C1MaskedTextBox_TextMaskFormat;
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.ReplaceMode":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "ReplaceMode", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_150_C1MaskedTextBox_ReplaceMode;
                        xamlMember.Setter = set_150_C1MaskedTextBox_ReplaceMode;
                }
                break;
            case "C1.Xaml.C1MaskedTextBox.AutoConvert":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "AutoConvert", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_151_C1MaskedTextBox_AutoConvert;
                        xamlMember.Setter = set_151_C1MaskedTextBox_AutoConvert;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.C1Text":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "C1Text", "String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_152_C1TextBoxBase_C1Text;
                        xamlMember.Setter = set_152_C1TextBoxBase_C1Text;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.Watermark":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "Watermark", "Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_153_C1TextBoxBase_Watermark;
                        xamlMember.Setter = set_153_C1TextBoxBase_Watermark;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.IsFocused":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_154_C1TextBoxBase_IsFocused;
                            xamlMember.SetIsReadOnly();
                }
                break;
            case "C1.Xaml.C1TextBoxBase.CornerRadius":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_155_C1TextBoxBase_CornerRadius;
                        xamlMember.Setter = set_155_C1TextBoxBase_CornerRadius;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.ValidationDecoratorStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_156_C1TextBoxBase_ValidationDecoratorStyle;
                        xamlMember.Setter = set_156_C1TextBoxBase_ValidationDecoratorStyle;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.MouseOverBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_157_C1TextBoxBase_MouseOverBrush;
                        xamlMember.Setter = set_157_C1TextBoxBase_MouseOverBrush;
                }
                break;
            case "C1.Xaml.C1TextBoxBase.FocusBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_158_C1TextBoxBase_FocusBrush;
                        xamlMember.Setter = set_158_C1TextBoxBase_FocusBrush;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.MouseOverBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_159_ClearStyleExtensions_MouseOverBrush;
                        xamlMember.Setter = set_159_ClearStyleExtensions_MouseOverBrush;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.PressedBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_160_ClearStyleExtensions_PressedBrush;
                        xamlMember.Setter = set_160_ClearStyleExtensions_PressedBrush;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.CornerRadius":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_161_ClearStyleExtensions_CornerRadius;
                        xamlMember.Setter = set_161_ClearStyleExtensions_CornerRadius;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.FocusBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_162_ClearStyleExtensions_FocusBrush;
                        xamlMember.Setter = set_162_ClearStyleExtensions_FocusBrush;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.ButtonBackground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_163_ClearStyleExtensions_ButtonBackground;
                        xamlMember.Setter = set_163_ClearStyleExtensions_ButtonBackground;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.ButtonForeground":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_164_ClearStyleExtensions_ButtonForeground;
                        xamlMember.Setter = set_164_ClearStyleExtensions_ButtonForeground;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.ButtonCornerRadius":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonCornerRadius", "Windows.UI.Xaml.CornerRadius");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_165_ClearStyleExtensions_ButtonCornerRadius;
                        xamlMember.Setter = set_165_ClearStyleExtensions_ButtonCornerRadius;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.CaretBrush":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "CaretBrush", "Windows.UI.Xaml.Media.Brush");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_166_ClearStyleExtensions_CaretBrush;
                        xamlMember.Setter = set_166_ClearStyleExtensions_CaretBrush;
                }
                break;
            case "C1.Xaml.ClearStyleExtensions.ScrollBarStyle":
                {
                    var ParentType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ScrollBarStyle", "Windows.UI.Xaml.Style");
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement"); 
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_167_ClearStyleExtensions_ScrollBarStyle;
                        xamlMember.Setter = set_167_ClearStyleExtensions_ScrollBarStyle;
                }
                break;
            }
            return xamlMember;
        }
    }
}
