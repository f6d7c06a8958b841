using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Shapes;
using C1.Xaml.Calendar;

namespace C1.Xaml.DateTimeEditors.C1_UWP_DateTimeEditors_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal class XamlTypeInfoProvider
    {
        string[] _typeNameTable = null;
        Type[] _typeTable = null;
        List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        public IXamlType GetXamlTypeByType(Type type)
        {
            IXamlType xamlType = null;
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
                var cmpType = xamlType as XamlUserType;
                if (xamlType == null || (cmpType != null && cmpType.IsReturnTypeStub && !cmpType.IsLocalType))
                {
                    var otherXamlType = CheckOtherMetadataProvidersForType(type);
                    if (otherXamlType != null)
                    {
                        if (otherXamlType.IsConstructible || xamlType == null)
                        {
                            xamlType = otherXamlType;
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

        public IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            IXamlType xamlType = null;
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
                {
                    return xamlType;
                }
                int typeIndex = LookupTypeIndexByName(typeName);
                if (typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                var cmpType = xamlType as XamlUserType;
                if (xamlType == null || (cmpType != null && cmpType.IsReturnTypeStub && !cmpType.IsLocalType))
                {
                    var otherXamlType = CheckOtherMetadataProvidersForName(typeName);
                    if (otherXamlType != null)
                    {
                        if (otherXamlType.IsConstructible || xamlType == null)
                        {
                            xamlType = otherXamlType;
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

        public IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (string.IsNullOrEmpty(longMemberName))
            {
                return null;
            }
            IXamlMember xamlMember = null;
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

        void InitTypeTables()
        {
            _typeNameTable = new string[49];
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
            _typeNameTable[42] = "Windows.UI.Xaml.Controls.TextBox";
            _typeNameTable[43] = "C1.Xaml.SelectOnFocusCondition";
            _typeNameTable[44] = "System.Globalization.CultureInfo";
            _typeNameTable[45] = "Char";
            _typeNameTable[46] = "C1.Xaml.MaskFormat";
            _typeNameTable[47] = "C1.Xaml.ClearStyleExtensions";
            _typeNameTable[48] = "Windows.UI.Xaml.DependencyObject";

            _typeTable = new Type[49];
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
            _typeTable[10] = typeof(global::C1.Xaml.Calendar.ReentrantObservableCollection<global::System.DateTime>);
            _typeTable[11] = typeof(global::System.Collections.ObjectModel.Collection<global::System.DateTime>);
            _typeTable[12] = typeof(global::System.Int32);
            _typeTable[13] = typeof(global::System.DayOfWeek);
            _typeTable[14] = typeof(global::System.DateTimeKind);
            _typeTable[15] = typeof(global::System.Int64);
            _typeTable[16] = typeof(global::System.TimeSpan);
            _typeTable[17] = typeof(global::C1.Xaml.Calendar.WorkDays);
            _typeTable[18] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::System.DayOfWeek>);
            _typeTable[19] = typeof(global::System.Collections.ObjectModel.Collection<global::System.DayOfWeek>);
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
            _typeTable[30] = typeof(global::Windows.UI.Xaml.CornerRadius);
            _typeTable[31] = typeof(global::System.Nullable<global::System.DateTime>);
            _typeTable[32] = typeof(global::C1.Xaml.DateTimeEditors.C1TimeEditor);
            _typeTable[33] = typeof(global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat);
            _typeTable[34] = typeof(global::System.Nullable<global::System.TimeSpan>);
            _typeTable[35] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePicker);
            _typeTable[36] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode);
            _typeTable[37] = typeof(global::C1.Xaml.ValidationState);
            _typeTable[38] = typeof(global::C1.Xaml.C1ValidationDecorator);
            _typeTable[39] = typeof(global::Windows.UI.Xaml.FrameworkElement);
            _typeTable[40] = typeof(global::C1.Xaml.C1MaskedTextBox);
            _typeTable[41] = typeof(global::C1.Xaml.C1TextBoxBase);
            _typeTable[42] = typeof(global::Windows.UI.Xaml.Controls.TextBox);
            _typeTable[43] = typeof(global::C1.Xaml.SelectOnFocusCondition);
            _typeTable[44] = typeof(global::System.Globalization.CultureInfo);
            _typeTable[45] = typeof(global::System.Char);
            _typeTable[46] = typeof(global::C1.Xaml.MaskFormat);
            _typeTable[47] = typeof(global::C1.Xaml.ClearStyleExtensions);
            _typeTable[48] = typeof(global::Windows.UI.Xaml.DependencyObject);
        }

        int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if (string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        int LookupTypeIndexByType(Type type)
        {
            if (_typeTable == null)
            {
                InitTypeTables();
            }
            for (int i = 0; i < _typeTable.Length; i++)
            {
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        object Activate_0_C1Calendar() { return new global::C1.Xaml.Calendar.C1Calendar(); }
        object Activate_9_DateList() { return new global::C1.Xaml.Calendar.DateList(); }
        object Activate_10_ReentrantObservableCollection() { return new global::C1.Xaml.Calendar.ReentrantObservableCollection<global::System.DateTime>(); }
        object Activate_11_Collection() { return new global::System.Collections.ObjectModel.Collection<global::System.DateTime>(); }
        object Activate_17_WorkDays() { return new global::C1.Xaml.Calendar.WorkDays(); }
        object Activate_18_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::System.DayOfWeek>(); }
        object Activate_19_Collection() { return new global::System.Collections.ObjectModel.Collection<global::System.DayOfWeek>(); }
        object Activate_27_C1DatePicker() { return new global::C1.Xaml.DateTimeEditors.C1DatePicker(); }
        object Activate_32_C1TimeEditor() { return new global::C1.Xaml.DateTimeEditors.C1TimeEditor(); }
        object Activate_35_C1DateTimePicker() { return new global::C1.Xaml.DateTimeEditors.C1DateTimePicker(); }
        object Activate_38_C1ValidationDecorator() { return new global::C1.Xaml.C1ValidationDecorator(); }
        object Activate_40_C1MaskedTextBox() { return new global::C1.Xaml.C1MaskedTextBox(); }
        object Activate_41_C1TextBoxBase() { return new global::C1.Xaml.C1TextBoxBase(); }
        object Activate_47_ClearStyleExtensions() { return new global::C1.Xaml.ClearStyleExtensions(); }

        void VectorAdd_9_DateList(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::System.DateTime> collection = (global::System.Collections.Generic.ICollection<global::System.DateTime>)instance;
            global::System.DateTime newItem = (global::System.DateTime)item;
            collection.Add(newItem);
        }

        void VectorAdd_10_ReentrantObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::System.DateTime> collection = (global::System.Collections.Generic.ICollection<global::System.DateTime>)instance;
            global::System.DateTime newItem = (global::System.DateTime)item;
            collection.Add(newItem);
        }

        void VectorAdd_11_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::System.DateTime> collection = (global::System.Collections.Generic.ICollection<global::System.DateTime>)instance;
            global::System.DateTime newItem = (global::System.DateTime)item;
            collection.Add(newItem);
        }

        void VectorAdd_17_WorkDays(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::System.DayOfWeek> collection = (global::System.Collections.Generic.ICollection<global::System.DayOfWeek>)instance;
            global::System.DayOfWeek newItem = (global::System.DayOfWeek)item;
            collection.Add(newItem);
        }

        void VectorAdd_18_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::System.DayOfWeek> collection = (global::System.Collections.Generic.ICollection<global::System.DayOfWeek>)instance;
            global::System.DayOfWeek newItem = (global::System.DayOfWeek)item;
            collection.Add(newItem);
        }

        void VectorAdd_19_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::System.DayOfWeek> collection = (global::System.Collections.Generic.ICollection<global::System.DayOfWeek>)instance;
            global::System.DayOfWeek newItem = (global::System.DayOfWeek)item;
            collection.Add(newItem);
        }

        IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            XamlUserType userType;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
            case 0:  // C1.Xaml.Calendar.C1Calendar
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_0_C1Calendar;
                    userType.AddMemberName("MonthHeaderForeground");
                    userType.AddMemberName("WeekendBrush");
                    userType.AddMemberName("DisabledDayBrush");
                    userType.AddMemberName("AdjacentDayBrush");
                    userType.AddMemberName("DayBorderBrush");
                    userType.AddMemberName("SelectedDayBrush");
                    userType.AddMemberName("ShowTodayButton");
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
                }
            case 1:  // Windows.UI.Xaml.Controls.Control
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 2:  // Windows.UI.Xaml.Media.Brush
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 3:  // Boolean
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 4:  // System.DateTime
                {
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
                }
            case 5:  // System.ValueType
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    break;
                }
            case 6:  // Object
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 7:  // C1.Xaml.Calendar.CalendarMode
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Month", global::C1.Xaml.Calendar.CalendarMode.Month);
                    userType.AddEnumValue("Year", global::C1.Xaml.Calendar.CalendarMode.Year);
                    userType.AddEnumValue("Decade", global::C1.Xaml.Calendar.CalendarMode.Decade);
                    xamlType = userType;
                    break;
                }
            case 8:  // System.Enum
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    break;
                }
            case 9:  // C1.Xaml.Calendar.DateList
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Calendar.ReentrantObservableCollection`1<System.DateTime>"));
                    userType.CollectionAdd = VectorAdd_9_DateList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;
                }
            case 10:  // C1.Xaml.Calendar.ReentrantObservableCollection`1<System.DateTime>
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<System.DateTime>"));
                    userType.Activator = Activate_10_ReentrantObservableCollection;
                    userType.CollectionAdd = VectorAdd_10_ReentrantObservableCollection;
                    xamlType = userType;
                    break;
                }
            case 11:  // System.Collections.ObjectModel.Collection`1<System.DateTime>
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_11_Collection;
                    userType.CollectionAdd = VectorAdd_11_Collection;
                    xamlType = userType;
                    break;
                }
            case 12:  // Int32
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 13:  // System.DayOfWeek
                {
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
                }
            case 14:  // System.DateTimeKind
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Unspecified", global::System.DateTimeKind.Unspecified);
                    userType.AddEnumValue("Utc", global::System.DateTimeKind.Utc);
                    userType.AddEnumValue("Local", global::System.DateTimeKind.Local);
                    xamlType = userType;
                    break;
                }
            case 15:  // Int64
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 16:  // TimeSpan
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                }
            case 17:  // C1.Xaml.Calendar.WorkDays
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<System.DayOfWeek>"));
                    userType.CollectionAdd = VectorAdd_17_WorkDays;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;
                }
            case 18:  // System.Collections.ObjectModel.ObservableCollection`1<System.DayOfWeek>
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<System.DayOfWeek>"));
                    userType.Activator = Activate_18_ObservableCollection;
                    userType.CollectionAdd = VectorAdd_18_ObservableCollection;
                    xamlType = userType;
                    break;
                }
            case 19:  // System.Collections.ObjectModel.Collection`1<System.DayOfWeek>
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_19_Collection;
                    userType.CollectionAdd = VectorAdd_19_Collection;
                    xamlType = userType;
                    break;
                }
            case 20:  // Windows.UI.Xaml.DataTemplate
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 21:  // Windows.UI.Xaml.Controls.DataTemplateSelector
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 22:  // Windows.UI.Xaml.Style
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 23:  // System.Collections.IEnumerable
                {
                    xamlType = new XamlUserType(this, typeName, type, null);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                }
            case 24:  // String
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 25:  // Windows.UI.Xaml.Media.FontFamily
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 26:  // Double
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 27:  // C1.Xaml.DateTimeEditors.C1DatePicker
                {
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
                    userType.AddMemberName("IsTabStop");
                    userType.AddMemberName("FirstDayOfWeek");
                    userType.AddMemberName("IsDropDownOpen");
                    userType.AddMemberName("Text");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;
                }
            case 28:  // Windows.UI.Xaml.Visibility
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 29:  // C1.Xaml.DateTimeEditors.C1DatePickerFormat
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Long", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Long);
                    userType.AddEnumValue("Short", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Short);
                    userType.AddEnumValue("Custom", global::C1.Xaml.DateTimeEditors.C1DatePickerFormat.Custom);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;
                }
            case 30:  // Windows.UI.Xaml.CornerRadius
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 31:  // System.Nullable`1<System.DateTime>
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                }
            case 32:  // C1.Xaml.DateTimeEditors.C1TimeEditor
                {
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
                    userType.AddMemberName("IsTabStop");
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
                }
            case 33:  // C1.Xaml.DateTimeEditors.C1TimeEditorFormat
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("ShortTime", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.ShortTime);
                    userType.AddEnumValue("LongTime", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.LongTime);
                    userType.AddEnumValue("TimeSpan", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.TimeSpan);
                    userType.AddEnumValue("Custom", global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat.Custom);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;
                }
            case 34:  // System.Nullable`1<TimeSpan>
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                }
            case 35:  // C1.Xaml.DateTimeEditors.C1DateTimePicker
                {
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
                    userType.AddMemberName("IsTabStop");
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
                }
            case 36:  // C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Date", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Date);
                    userType.AddEnumValue("Time", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Time);
                    userType.AddEnumValue("DateTime", global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.DateTime);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;
                }
            case 37:  // C1.Xaml.ValidationState
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Valid", global::C1.Xaml.ValidationState.Valid);
                    userType.AddEnumValue("InvalidFocused", global::C1.Xaml.ValidationState.InvalidFocused);
                    userType.AddEnumValue("InvalidUnfocused", global::C1.Xaml.ValidationState.InvalidUnfocused);
                    xamlType = userType;
                    break;
                }
            case 38:  // C1.Xaml.C1ValidationDecorator
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_38_C1ValidationDecorator;
                    userType.AddMemberName("Target");
                    userType.AddMemberName("ValidationState");
                    userType.AddMemberName("CornerRadius");
                    xamlType = userType;
                    break;
                }
            case 39:  // Windows.UI.Xaml.FrameworkElement
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 40:  // C1.Xaml.C1MaskedTextBox
                {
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
                }
            case 41:  // C1.Xaml.C1TextBoxBase
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.TextBox"));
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
                }
            case 42:  // Windows.UI.Xaml.Controls.TextBox
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            case 43:  // C1.Xaml.SelectOnFocusCondition
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Never", global::C1.Xaml.SelectOnFocusCondition.Never);
                    userType.AddEnumValue("Always", global::C1.Xaml.SelectOnFocusCondition.Always);
                    userType.AddEnumValue("OnDefaultSelection", global::C1.Xaml.SelectOnFocusCondition.OnDefaultSelection);
                    xamlType = userType;
                    break;
                }
            case 44:  // System.Globalization.CultureInfo
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                }
            case 45:  // Char
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                }
            case 46:  // C1.Xaml.MaskFormat
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("IncludePrompt", global::C1.Xaml.MaskFormat.IncludePrompt);
                    userType.AddEnumValue("IncludeLiterals", global::C1.Xaml.MaskFormat.IncludeLiterals);
                    userType.AddEnumValue("IncludePromptAndLiterals", global::C1.Xaml.MaskFormat.IncludePromptAndLiterals);
                    userType.AddEnumValue("ExcludePromptAndLiterals", global::C1.Xaml.MaskFormat.ExcludePromptAndLiterals);
                    xamlType = userType;
                    break;
                }
            case 47:  // C1.Xaml.ClearStyleExtensions
                {
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType.Activator = Activate_47_ClearStyleExtensions;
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
                }
            case 48:  // Windows.UI.Xaml.DependencyObject
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;
                }
            }
            return xamlType;
        }


        private List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if (_otherProviders == null)
                {
                    List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> newList = new List<Windows.UI.Xaml.Markup.IXamlMetadataProvider>();
                    Windows.UI.Xaml.Markup.IXamlMetadataProvider p;
                    p = new C1.Xaml.Calendar.C1_UWP_Calendar_XamlTypeInfo.XamlMetaDataProvider();
                    newList.Add(p);
                    p = new C1.Xaml.C1_UWP_XamlTypeInfo.XamlMetaDataProvider();
                    newList.Add(p);
                    _otherProviders = newList;
                }
                return _otherProviders;
            }
        }

        IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            Windows.UI.Xaml.Markup.IXamlType foundXamlType = null;
            foreach(Windows.UI.Xaml.Markup.IXamlMetadataProvider p in this.OtherProviders)
            {
                xamlType = p.GetXamlType(typeName);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    foundXamlType = xamlType;
                }
            }
            return foundXamlType;
        }

        IXamlType CheckOtherMetadataProvidersForType(Type type)
        {
            Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            Windows.UI.Xaml.Markup.IXamlType foundXamlType = null;
            foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider p in this.OtherProviders)
            {
                xamlType = p.GetXamlType(type);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    foundXamlType = xamlType;
                }
            }
            return foundXamlType;
        }


        object get_0_C1Calendar_MonthHeaderForeground(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderForeground;
        }
        void set_0_C1Calendar_MonthHeaderForeground(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_1_C1Calendar_WeekendBrush(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).WeekendBrush;
        }
        void set_1_C1Calendar_WeekendBrush(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).WeekendBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_2_C1Calendar_DisabledDayBrush(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DisabledDayBrush;
        }
        void set_2_C1Calendar_DisabledDayBrush(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DisabledDayBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_3_C1Calendar_AdjacentDayBrush(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).AdjacentDayBrush;
        }
        void set_3_C1Calendar_AdjacentDayBrush(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).AdjacentDayBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_4_C1Calendar_DayBorderBrush(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DayBorderBrush;
        }
        void set_4_C1Calendar_DayBorderBrush(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DayBorderBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_5_C1Calendar_SelectedDayBrush(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).SelectedDayBrush;
        }
        void set_5_C1Calendar_SelectedDayBrush(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).SelectedDayBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_6_C1Calendar_ShowTodayButton(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).ShowTodayButton;
        }
        void set_6_C1Calendar_ShowTodayButton(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).ShowTodayButton = (global::System.Boolean)Value;
        }
        object get_7_C1Calendar_IsAnimationEnabled(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).IsAnimationEnabled;
        }
        void set_7_C1Calendar_IsAnimationEnabled(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).IsAnimationEnabled = (global::System.Boolean)Value;
        }
        object get_8_C1Calendar_DisplayDate(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DisplayDate;
        }
        void set_8_C1Calendar_DisplayDate(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DisplayDate = (global::System.DateTime)Value;
        }
        object get_9_C1Calendar_DisplayMode(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DisplayMode;
        }
        void set_9_C1Calendar_DisplayMode(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DisplayMode = (global::C1.Xaml.Calendar.CalendarMode)Value;
        }
        object get_10_C1Calendar_SelectedDate(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).SelectedDate;
        }
        void set_10_C1Calendar_SelectedDate(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).SelectedDate = (global::System.DateTime)Value;
        }
        object get_11_C1Calendar_MinDate(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MinDate;
        }
        void set_11_C1Calendar_MinDate(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).MinDate = (global::System.DateTime)Value;
        }
        object get_12_C1Calendar_MaxDate(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MaxDate;
        }
        void set_12_C1Calendar_MaxDate(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).MaxDate = (global::System.DateTime)Value;
        }
        object get_13_C1Calendar_ShowWeekNumbers(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).ShowWeekNumbers;
        }
        void set_13_C1Calendar_ShowWeekNumbers(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).ShowWeekNumbers = (global::System.Boolean)Value;
        }
        object get_14_C1Calendar_SelectedDates(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).SelectedDates;
        }
        void set_14_C1Calendar_SelectedDates(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).SelectedDates = (global::C1.Xaml.Calendar.DateList)Value;
        }
        object get_15_DateTime_Date(object instance)
        {
            return ((global::System.DateTime)instance).Date;
        }
        object get_16_DateTime_Day(object instance)
        {
            return ((global::System.DateTime)instance).Day;
        }
        object get_17_DateTime_DayOfWeek(object instance)
        {
            return ((global::System.DateTime)instance).DayOfWeek;
        }
        object get_18_DateTime_DayOfYear(object instance)
        {
            return ((global::System.DateTime)instance).DayOfYear;
        }
        object get_19_DateTime_Hour(object instance)
        {
            return ((global::System.DateTime)instance).Hour;
        }
        object get_20_DateTime_Kind(object instance)
        {
            return ((global::System.DateTime)instance).Kind;
        }
        object get_21_DateTime_Millisecond(object instance)
        {
            return ((global::System.DateTime)instance).Millisecond;
        }
        object get_22_DateTime_Minute(object instance)
        {
            return ((global::System.DateTime)instance).Minute;
        }
        object get_23_DateTime_Month(object instance)
        {
            return ((global::System.DateTime)instance).Month;
        }
        object get_24_DateTime_Second(object instance)
        {
            return ((global::System.DateTime)instance).Second;
        }
        object get_25_DateTime_Ticks(object instance)
        {
            return ((global::System.DateTime)instance).Ticks;
        }
        object get_26_DateTime_TimeOfDay(object instance)
        {
            return ((global::System.DateTime)instance).TimeOfDay;
        }
        object get_27_DateTime_Year(object instance)
        {
            return ((global::System.DateTime)instance).Year;
        }
        object get_28_C1Calendar_BoldedDates(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).BoldedDates;
        }
        void set_28_C1Calendar_BoldedDates(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).BoldedDates = (global::C1.Xaml.Calendar.DateList)Value;
        }
        object get_29_C1Calendar_MaxSelectionCount(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MaxSelectionCount;
        }
        void set_29_C1Calendar_MaxSelectionCount(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).MaxSelectionCount = (global::System.Int32)Value;
        }
        object get_30_C1Calendar_FirstDayOfWeek(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).FirstDayOfWeek;
        }
        void set_30_C1Calendar_FirstDayOfWeek(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).FirstDayOfWeek = (global::System.DayOfWeek)Value;
        }
        object get_31_C1Calendar_MonthHeader(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeader;
        }
        object get_32_C1Calendar_ShowMonthHeader(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).ShowMonthHeader;
        }
        void set_32_C1Calendar_ShowMonthHeader(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).ShowMonthHeader = (global::System.Boolean)Value;
        }
        object get_33_C1Calendar_WorkDays(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).WorkDays;
        }
        void set_33_C1Calendar_WorkDays(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).WorkDays = (global::C1.Xaml.Calendar.WorkDays)Value;
        }
        object get_34_C1Calendar_DaySlotTemplate(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DaySlotTemplate;
        }
        void set_34_C1Calendar_DaySlotTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DaySlotTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        object get_35_C1Calendar_BoldedDaySlotTemplate(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).BoldedDaySlotTemplate;
        }
        void set_35_C1Calendar_BoldedDaySlotTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).BoldedDaySlotTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        object get_36_C1Calendar_DaySlotTemplateSelector(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DaySlotTemplateSelector;
        }
        void set_36_C1Calendar_DaySlotTemplateSelector(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DaySlotTemplateSelector = (global::Windows.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        object get_37_C1Calendar_DaySlotStyle(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DaySlotStyle;
        }
        void set_37_C1Calendar_DaySlotStyle(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DaySlotStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_38_C1Calendar_DayOfWeekSlotTemplate(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekSlotTemplate;
        }
        void set_38_C1Calendar_DayOfWeekSlotTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekSlotTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        object get_39_C1Calendar_DayOfWeekSlotTemplateSelector(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekSlotTemplateSelector;
        }
        void set_39_C1Calendar_DayOfWeekSlotTemplateSelector(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekSlotTemplateSelector = (global::Windows.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        object get_40_C1Calendar_DayOfWeekSlotStyle(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekSlotStyle;
        }
        void set_40_C1Calendar_DayOfWeekSlotStyle(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekSlotStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_41_C1Calendar_ButtonStyle(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).ButtonStyle;
        }
        void set_41_C1Calendar_ButtonStyle(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).ButtonStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_42_C1Calendar_TodayButtonStyle(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).TodayButtonStyle;
        }
        void set_42_C1Calendar_TodayButtonStyle(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).TodayButtonStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_43_C1Calendar_DayOfWeekFormat(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekFormat;
        }
        void set_43_C1Calendar_DayOfWeekFormat(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DayOfWeekFormat = (global::System.Object)Value;
        }
        object get_44_C1Calendar_DataSource(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DataSource;
        }
        void set_44_C1Calendar_DataSource(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DataSource = (global::System.Collections.IEnumerable)Value;
        }
        object get_45_C1Calendar_StartTimePath(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).StartTimePath;
        }
        void set_45_C1Calendar_StartTimePath(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).StartTimePath = (global::System.String)Value;
        }
        object get_46_C1Calendar_EndTimePath(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).EndTimePath;
        }
        void set_46_C1Calendar_EndTimePath(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).EndTimePath = (global::System.String)Value;
        }
        object get_47_C1Calendar_MonthHeaderBackground(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderBackground;
        }
        void set_47_C1Calendar_MonthHeaderBackground(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_48_C1Calendar_DaysOfWeekBorderBrush(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).DaysOfWeekBorderBrush;
        }
        void set_48_C1Calendar_DaysOfWeekBorderBrush(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).DaysOfWeekBorderBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_49_C1Calendar_TodayBrush(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).TodayBrush;
        }
        void set_49_C1Calendar_TodayBrush(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).TodayBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_50_C1Calendar_MonthHeaderFontFamily(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderFontFamily;
        }
        void set_50_C1Calendar_MonthHeaderFontFamily(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderFontFamily = (global::Windows.UI.Xaml.Media.FontFamily)Value;
        }
        object get_51_C1Calendar_MonthHeaderFontSize(object instance)
        {
            return ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderFontSize;
        }
        void set_51_C1Calendar_MonthHeaderFontSize(object instance, object Value)
        {
            ((global::C1.Xaml.Calendar.C1Calendar)instance).MonthHeaderFontSize = (global::System.Double)Value;
        }
        object get_52_C1DatePicker_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisabledCuesVisibility;
        }
        void set_52_C1DatePicker_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_53_C1DatePicker_AllowNull(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).AllowNull;
        }
        void set_53_C1DatePicker_AllowNull(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).AllowNull = (global::System.Boolean)Value;
        }
        object get_54_C1DatePicker_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsReadOnly;
        }
        void set_54_C1DatePicker_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsReadOnly = (global::System.Boolean)Value;
        }
        object get_55_C1DatePicker_Prompt(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Prompt;
        }
        void set_55_C1DatePicker_Prompt(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Prompt = (global::System.String)Value;
        }
        object get_56_C1DatePicker_Watermark(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Watermark;
        }
        void set_56_C1DatePicker_Watermark(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Watermark = (global::System.Object)Value;
        }
        object get_57_C1DatePicker_Mask(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Mask;
        }
        void set_57_C1DatePicker_Mask(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Mask = (global::System.String)Value;
        }
        object get_58_C1DatePicker_CustomFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).CustomFormat;
        }
        void set_58_C1DatePicker_CustomFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).CustomFormat = (global::System.String)Value;
        }
        object get_59_C1DatePicker_SelectedDateFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).SelectedDateFormat;
        }
        void set_59_C1DatePicker_SelectedDateFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).SelectedDateFormat = (global::C1.Xaml.DateTimeEditors.C1DatePickerFormat)Value;
        }
        object get_60_C1DatePicker_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).CornerRadius;
        }
        void set_60_C1DatePicker_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        object get_61_C1DatePicker_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).MouseOverBrush;
        }
        void set_61_C1DatePicker_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_62_C1DatePicker_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).PressedBrush;
        }
        void set_62_C1DatePicker_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_63_C1DatePicker_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).FocusBrush;
        }
        void set_63_C1DatePicker_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_64_C1DatePicker_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).FocusCuesVisibility;
        }
        void set_64_C1DatePicker_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_65_C1DatePicker_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).ButtonBackground;
        }
        void set_65_C1DatePicker_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_66_C1DatePicker_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).ButtonForeground;
        }
        void set_66_C1DatePicker_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_67_C1DatePicker_CalendarStyle(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).CalendarStyle;
        }
        void set_67_C1DatePicker_CalendarStyle(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).CalendarStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_68_C1DatePicker_IsPointerOver(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsPointerOver;
        }
        object get_69_C1DatePicker_DisplayDate(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisplayDate;
        }
        void set_69_C1DatePicker_DisplayDate(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisplayDate = (global::System.DateTime)Value;
        }
        object get_70_C1DatePicker_DisplayDateEnd(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisplayDateEnd;
        }
        void set_70_C1DatePicker_DisplayDateEnd(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisplayDateEnd = (global::System.Nullable<global::System.DateTime>)Value;
        }
        object get_71_C1DatePicker_DisplayDateStart(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisplayDateStart;
        }
        void set_71_C1DatePicker_DisplayDateStart(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).DisplayDateStart = (global::System.Nullable<global::System.DateTime>)Value;
        }
        object get_72_C1DatePicker_SelectedDate(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).SelectedDate;
        }
        void set_72_C1DatePicker_SelectedDate(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).SelectedDate = (global::System.Nullable<global::System.DateTime>)Value;
        }
        object get_73_C1DatePicker_IsTabStop(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsTabStop;
        }
        void set_73_C1DatePicker_IsTabStop(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsTabStop = (global::System.Boolean)Value;
        }
        object get_74_C1DatePicker_FirstDayOfWeek(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).FirstDayOfWeek;
        }
        void set_74_C1DatePicker_FirstDayOfWeek(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).FirstDayOfWeek = (global::System.DayOfWeek)Value;
        }
        object get_75_C1DatePicker_IsDropDownOpen(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsDropDownOpen;
        }
        void set_75_C1DatePicker_IsDropDownOpen(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsDropDownOpen = (global::System.Boolean)Value;
        }
        object get_76_C1DatePicker_Text(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Text;
        }
        void set_76_C1DatePicker_Text(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).Text = (global::System.String)Value;
        }
        object get_77_C1DatePicker_IsFocused(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).IsFocused;
        }
        object get_78_C1DatePicker_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).ValidationDecoratorStyle;
        }
        void set_78_C1DatePicker_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DatePicker)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_79_C1TimeEditor_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).DisabledCuesVisibility;
        }
        void set_79_C1TimeEditor_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_80_C1TimeEditor_Increment(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Increment;
        }
        void set_80_C1TimeEditor_Increment(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Increment = (global::System.TimeSpan)Value;
        }
        object get_81_C1TimeEditor_AllowNull(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).AllowNull;
        }
        void set_81_C1TimeEditor_AllowNull(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).AllowNull = (global::System.Boolean)Value;
        }
        object get_82_C1TimeEditor_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).IsReadOnly;
        }
        void set_82_C1TimeEditor_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).IsReadOnly = (global::System.Boolean)Value;
        }
        object get_83_C1TimeEditor_Prompt(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Prompt;
        }
        void set_83_C1TimeEditor_Prompt(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Prompt = (global::System.String)Value;
        }
        object get_84_C1TimeEditor_Watermark(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Watermark;
        }
        void set_84_C1TimeEditor_Watermark(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Watermark = (global::System.Object)Value;
        }
        object get_85_C1TimeEditor_Mask(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Mask;
        }
        void set_85_C1TimeEditor_Mask(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Mask = (global::System.String)Value;
        }
        object get_86_C1TimeEditor_CustomFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).CustomFormat;
        }
        void set_86_C1TimeEditor_CustomFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).CustomFormat = (global::System.String)Value;
        }
        object get_87_C1TimeEditor_Format(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Format;
        }
        void set_87_C1TimeEditor_Format(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Format = (global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat)Value;
        }
        object get_88_C1TimeEditor_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).CornerRadius;
        }
        void set_88_C1TimeEditor_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        object get_89_C1TimeEditor_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).MouseOverBrush;
        }
        void set_89_C1TimeEditor_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_90_C1TimeEditor_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).PressedBrush;
        }
        void set_90_C1TimeEditor_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_91_C1TimeEditor_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).FocusBrush;
        }
        void set_91_C1TimeEditor_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_92_C1TimeEditor_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).FocusCuesVisibility;
        }
        void set_92_C1TimeEditor_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_93_C1TimeEditor_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ButtonBackground;
        }
        void set_93_C1TimeEditor_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_94_C1TimeEditor_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ButtonForeground;
        }
        void set_94_C1TimeEditor_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_95_C1TimeEditor_Interval(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Interval;
        }
        void set_95_C1TimeEditor_Interval(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Interval = (global::System.Int32)Value;
        }
        object get_96_C1TimeEditor_Delay(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Delay;
        }
        void set_96_C1TimeEditor_Delay(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Delay = (global::System.Int32)Value;
        }
        object get_97_C1TimeEditor_IsPointerOver(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).IsPointerOver;
        }
        object get_98_C1TimeEditor_Value(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Value;
        }
        void set_98_C1TimeEditor_Value(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Value = (global::System.Nullable<global::System.TimeSpan>)Value;
        }
        object get_99_C1TimeEditor_IsTabStop(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).IsTabStop;
        }
        void set_99_C1TimeEditor_IsTabStop(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).IsTabStop = (global::System.Boolean)Value;
        }
        object get_100_C1TimeEditor_CycleChangesOnBoundaries(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).CycleChangesOnBoundaries;
        }
        void set_100_C1TimeEditor_CycleChangesOnBoundaries(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).CycleChangesOnBoundaries = (global::System.Boolean)Value;
        }
        object get_101_C1TimeEditor_HandleUpDownKeys(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).HandleUpDownKeys;
        }
        void set_101_C1TimeEditor_HandleUpDownKeys(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).HandleUpDownKeys = (global::System.Boolean)Value;
        }
        object get_102_C1TimeEditor_Maximum(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Maximum;
        }
        void set_102_C1TimeEditor_Maximum(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Maximum = (global::System.TimeSpan)Value;
        }
        object get_103_C1TimeEditor_Minimum(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Minimum;
        }
        void set_103_C1TimeEditor_Minimum(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).Minimum = (global::System.TimeSpan)Value;
        }
        object get_104_C1TimeEditor_ShowButtons(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ShowButtons;
        }
        void set_104_C1TimeEditor_ShowButtons(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ShowButtons = (global::System.Boolean)Value;
        }
        object get_105_C1TimeEditor_IsFocused(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).IsFocused;
        }
        object get_106_C1TimeEditor_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ValidationDecoratorStyle;
        }
        void set_106_C1TimeEditor_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1TimeEditor)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_107_C1DateTimePicker_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonBackground;
        }
        void set_107_C1DateTimePicker_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_108_C1DateTimePicker_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonForeground;
        }
        void set_108_C1DateTimePicker_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_109_C1DateTimePicker_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MouseOverBrush;
        }
        void set_109_C1DateTimePicker_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_110_C1DateTimePicker_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).PressedBrush;
        }
        void set_110_C1DateTimePicker_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_111_C1DateTimePicker_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusBrush;
        }
        void set_111_C1DateTimePicker_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_112_C1DateTimePicker_MinTimeEditorWidth(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinTimeEditorWidth;
        }
        void set_112_C1DateTimePicker_MinTimeEditorWidth(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinTimeEditorWidth = (global::System.Double)Value;
        }
        object get_113_C1DateTimePicker_MinDatePickerWidth(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDatePickerWidth;
        }
        void set_113_C1DateTimePicker_MinDatePickerWidth(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDatePickerWidth = (global::System.Double)Value;
        }
        object get_114_C1DateTimePicker_IsPointerOver(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsPointerOver;
        }
        object get_115_C1DateTimePicker_DateTime(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateTime;
        }
        void set_115_C1DateTimePicker_DateTime(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateTime = (global::System.Nullable<global::System.DateTime>)Value;
        }
        object get_116_C1DateTimePicker_MinDate(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDate;
        }
        void set_116_C1DateTimePicker_MinDate(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MinDate = (global::System.DateTime)Value;
        }
        object get_117_C1DateTimePicker_MaxDate(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MaxDate;
        }
        void set_117_C1DateTimePicker_MaxDate(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).MaxDate = (global::System.DateTime)Value;
        }
        object get_118_C1DateTimePicker_IsDropDownOpen(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsDropDownOpen;
        }
        object get_119_C1DateTimePicker_TimeFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeFormat;
        }
        void set_119_C1DateTimePicker_TimeFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeFormat = (global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat)Value;
        }
        object get_120_C1DateTimePicker_IsTabStop(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsTabStop;
        }
        void set_120_C1DateTimePicker_IsTabStop(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsTabStop = (global::System.Boolean)Value;
        }
        object get_121_C1DateTimePicker_AllowNull(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).AllowNull;
        }
        void set_121_C1DateTimePicker_AllowNull(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).AllowNull = (global::System.Boolean)Value;
        }
        object get_122_C1DateTimePicker_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CornerRadius;
        }
        void set_122_C1DateTimePicker_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        object get_123_C1DateTimePicker_CustomDateFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomDateFormat;
        }
        void set_123_C1DateTimePicker_CustomDateFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomDateFormat = (global::System.String)Value;
        }
        object get_124_C1DateTimePicker_CustomTimeFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomTimeFormat;
        }
        void set_124_C1DateTimePicker_CustomTimeFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).CustomTimeFormat = (global::System.String)Value;
        }
        object get_125_C1DateTimePicker_DateFormat(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateFormat;
        }
        void set_125_C1DateTimePicker_DateFormat(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateFormat = (global::C1.Xaml.DateTimeEditors.C1DatePickerFormat)Value;
        }
        object get_126_C1DateTimePicker_DateMask(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateMask;
        }
        void set_126_C1DateTimePicker_DateMask(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateMask = (global::System.String)Value;
        }
        object get_127_C1DateTimePicker_DateWatermark(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateWatermark;
        }
        void set_127_C1DateTimePicker_DateWatermark(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DateWatermark = (global::System.Object)Value;
        }
        object get_128_C1DateTimePicker_EditMode(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).EditMode;
        }
        void set_128_C1DateTimePicker_EditMode(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).EditMode = (global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode)Value;
        }
        object get_129_C1DateTimePicker_FirstDayOfWeek(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FirstDayOfWeek;
        }
        void set_129_C1DateTimePicker_FirstDayOfWeek(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FirstDayOfWeek = (global::System.DayOfWeek)Value;
        }
        object get_130_C1DateTimePicker_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsReadOnly;
        }
        void set_130_C1DateTimePicker_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsReadOnly = (global::System.Boolean)Value;
        }
        object get_131_C1DateTimePicker_Prompt(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).Prompt;
        }
        void set_131_C1DateTimePicker_Prompt(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).Prompt = (global::System.String)Value;
        }
        object get_132_C1DateTimePicker_SeparatorWidth(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).SeparatorWidth;
        }
        void set_132_C1DateTimePicker_SeparatorWidth(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).SeparatorWidth = (global::System.Double)Value;
        }
        object get_133_C1DateTimePicker_TimeIncrement(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeIncrement;
        }
        void set_133_C1DateTimePicker_TimeIncrement(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeIncrement = (global::System.TimeSpan)Value;
        }
        object get_134_C1DateTimePicker_TimeMask(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeMask;
        }
        void set_134_C1DateTimePicker_TimeMask(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeMask = (global::System.String)Value;
        }
        object get_135_C1DateTimePicker_TimeWatermark(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeWatermark;
        }
        void set_135_C1DateTimePicker_TimeWatermark(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).TimeWatermark = (global::System.Object)Value;
        }
        object get_136_C1DateTimePicker_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusCuesVisibility;
        }
        void set_136_C1DateTimePicker_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_137_C1DateTimePicker_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DisabledCuesVisibility;
        }
        void set_137_C1DateTimePicker_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_138_C1DateTimePicker_IsFocused(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).IsFocused;
        }
        object get_139_C1DateTimePicker_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ValidationDecoratorStyle;
        }
        void set_139_C1DateTimePicker_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.DateTimeEditors.C1DateTimePicker)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_140_C1ValidationDecorator_Target(object instance)
        {
            return ((global::C1.Xaml.C1ValidationDecorator)instance).Target;
        }
        void set_140_C1ValidationDecorator_Target(object instance, object Value)
        {
            ((global::C1.Xaml.C1ValidationDecorator)instance).Target = (global::Windows.UI.Xaml.FrameworkElement)Value;
        }
        object get_141_C1ValidationDecorator_ValidationState(object instance)
        {
            return ((global::C1.Xaml.C1ValidationDecorator)instance).ValidationState;
        }
        void set_141_C1ValidationDecorator_ValidationState(object instance, object Value)
        {
            ((global::C1.Xaml.C1ValidationDecorator)instance).ValidationState = (global::C1.Xaml.ValidationState)Value;
        }
        object get_142_C1ValidationDecorator_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.C1ValidationDecorator)instance).CornerRadius;
        }
        void set_142_C1ValidationDecorator_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.C1ValidationDecorator)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        object get_143_C1TextBoxBase_SelectOnFocus(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).SelectOnFocus;
        }
        void set_143_C1TextBoxBase_SelectOnFocus(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).SelectOnFocus = (global::C1.Xaml.SelectOnFocusCondition)Value;
        }
        object get_144_C1TextBoxBase_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).FocusCuesVisibility;
        }
        void set_144_C1TextBoxBase_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_145_C1TextBoxBase_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).DisabledCuesVisibility;
        }
        void set_145_C1TextBoxBase_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        object get_146_C1MaskedTextBox_Culture(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).Culture;
        }
        void set_146_C1MaskedTextBox_Culture(object instance, object Value)
        {
            ((global::C1.Xaml.C1MaskedTextBox)instance).Culture = (global::System.Globalization.CultureInfo)Value;
        }
        object get_147_C1MaskedTextBox_IsValid(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).IsValid;
        }
        object get_148_C1MaskedTextBox_IsWatermarked(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)((global::C1.Xaml.C1MaskedTextBox)instance)).IsWatermarked;
        }
        object get_149_C1MaskedTextBox_Value(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).Value;
        }
        void set_149_C1MaskedTextBox_Value(object instance, object Value)
        {
            ((global::C1.Xaml.C1MaskedTextBox)instance).Value = (global::System.String)Value;
        }
        object get_150_C1MaskedTextBox_Mask(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).Mask;
        }
        void set_150_C1MaskedTextBox_Mask(object instance, object Value)
        {
            ((global::C1.Xaml.C1MaskedTextBox)instance).Mask = (global::System.String)Value;
        }
        object get_151_C1MaskedTextBox_PromptChar(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).PromptChar;
        }
        void set_151_C1MaskedTextBox_PromptChar(object instance, object Value)
        {
            ((global::C1.Xaml.C1MaskedTextBox)instance).PromptChar = (global::System.Char)Value;
        }
        object get_152_C1MaskedTextBox_TextMaskFormat(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).TextMaskFormat;
        }
        void set_152_C1MaskedTextBox_TextMaskFormat(object instance, object Value)
        {
            ((global::C1.Xaml.C1MaskedTextBox)instance).TextMaskFormat = (global::C1.Xaml.MaskFormat)Value;
        }
        object get_153_C1MaskedTextBox_ReplaceMode(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).ReplaceMode;
        }
        void set_153_C1MaskedTextBox_ReplaceMode(object instance, object Value)
        {
            ((global::C1.Xaml.C1MaskedTextBox)instance).ReplaceMode = (global::System.Boolean)Value;
        }
        object get_154_C1MaskedTextBox_AutoConvert(object instance)
        {
            return ((global::C1.Xaml.C1MaskedTextBox)instance).AutoConvert;
        }
        void set_154_C1MaskedTextBox_AutoConvert(object instance, object Value)
        {
            ((global::C1.Xaml.C1MaskedTextBox)instance).AutoConvert = (global::System.Boolean)Value;
        }
        object get_155_C1TextBoxBase_C1Text(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).C1Text;
        }
        void set_155_C1TextBoxBase_C1Text(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).C1Text = (global::System.String)Value;
        }
        object get_156_C1TextBoxBase_Watermark(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).Watermark;
        }
        void set_156_C1TextBoxBase_Watermark(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).Watermark = (global::System.Object)Value;
        }
        object get_157_C1TextBoxBase_IsFocused(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).IsFocused;
        }
        object get_158_C1TextBoxBase_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).CornerRadius;
        }
        void set_158_C1TextBoxBase_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        object get_159_C1TextBoxBase_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).ValidationDecoratorStyle;
        }
        void set_159_C1TextBoxBase_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        object get_160_C1TextBoxBase_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).MouseOverBrush;
        }
        void set_160_C1TextBoxBase_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_161_C1TextBoxBase_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.C1TextBoxBase)instance).FocusBrush;
        }
        void set_161_C1TextBoxBase_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1TextBoxBase)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        object get_162_ClearStyleExtensions_MouseOverBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetMouseOverBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_162_ClearStyleExtensions_MouseOverBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetMouseOverBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        object get_163_ClearStyleExtensions_PressedBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetPressedBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_163_ClearStyleExtensions_PressedBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetPressedBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        object get_164_ClearStyleExtensions_CornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_164_ClearStyleExtensions_CornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.CornerRadius)Value);
        }
        object get_165_ClearStyleExtensions_FocusBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetFocusBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_165_ClearStyleExtensions_FocusBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetFocusBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        object get_166_ClearStyleExtensions_ButtonBackground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonBackground((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_166_ClearStyleExtensions_ButtonBackground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonBackground((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        object get_167_ClearStyleExtensions_ButtonForeground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonForeground((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_167_ClearStyleExtensions_ButtonForeground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonForeground((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        object get_168_ClearStyleExtensions_ButtonCornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_168_ClearStyleExtensions_ButtonCornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.CornerRadius)Value);
        }
        object get_169_ClearStyleExtensions_CaretBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCaretBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_169_ClearStyleExtensions_CaretBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCaretBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        object get_170_ClearStyleExtensions_ScrollBarStyle(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetScrollBarStyle((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        void set_170_ClearStyleExtensions_ScrollBarStyle(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetScrollBarStyle((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Style)Value);
        }

        IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;

            switch (longMemberName)
            {
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderForeground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_0_C1Calendar_MonthHeaderForeground;
                    xamlMember.Setter = set_0_C1Calendar_MonthHeaderForeground;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.WeekendBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "WeekendBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_1_C1Calendar_WeekendBrush;
                    xamlMember.Setter = set_1_C1Calendar_WeekendBrush;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DisabledDayBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DisabledDayBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_2_C1Calendar_DisabledDayBrush;
                    xamlMember.Setter = set_2_C1Calendar_DisabledDayBrush;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.AdjacentDayBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "AdjacentDayBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_3_C1Calendar_AdjacentDayBrush;
                    xamlMember.Setter = set_3_C1Calendar_AdjacentDayBrush;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DayBorderBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayBorderBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_4_C1Calendar_DayBorderBrush;
                    xamlMember.Setter = set_4_C1Calendar_DayBorderBrush;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.SelectedDayBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "SelectedDayBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_5_C1Calendar_SelectedDayBrush;
                    xamlMember.Setter = set_5_C1Calendar_SelectedDayBrush;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.ShowTodayButton":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ShowTodayButton", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_6_C1Calendar_ShowTodayButton;
                    xamlMember.Setter = set_6_C1Calendar_ShowTodayButton;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.IsAnimationEnabled":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "IsAnimationEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_7_C1Calendar_IsAnimationEnabled;
                    xamlMember.Setter = set_7_C1Calendar_IsAnimationEnabled;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DisplayDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DisplayDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_8_C1Calendar_DisplayDate;
                    xamlMember.Setter = set_8_C1Calendar_DisplayDate;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DisplayMode":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DisplayMode", "C1.Xaml.Calendar.CalendarMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_9_C1Calendar_DisplayMode;
                    xamlMember.Setter = set_9_C1Calendar_DisplayMode;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.SelectedDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "SelectedDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_10_C1Calendar_SelectedDate;
                    xamlMember.Setter = set_10_C1Calendar_SelectedDate;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.MinDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MinDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_11_C1Calendar_MinDate;
                    xamlMember.Setter = set_11_C1Calendar_MinDate;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.MaxDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MaxDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_12_C1Calendar_MaxDate;
                    xamlMember.Setter = set_12_C1Calendar_MaxDate;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.ShowWeekNumbers":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ShowWeekNumbers", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_13_C1Calendar_ShowWeekNumbers;
                    xamlMember.Setter = set_13_C1Calendar_ShowWeekNumbers;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.SelectedDates":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "SelectedDates", "C1.Xaml.Calendar.DateList");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_14_C1Calendar_SelectedDates;
                    xamlMember.Setter = set_14_C1Calendar_SelectedDates;
                    break;
                }
            case "System.DateTime.Date":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Date", "System.DateTime");
                    xamlMember.Getter = get_15_DateTime_Date;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Day":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Day", "Int32");
                    xamlMember.Getter = get_16_DateTime_Day;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.DayOfWeek":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "DayOfWeek", "System.DayOfWeek");
                    xamlMember.Getter = get_17_DateTime_DayOfWeek;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.DayOfYear":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "DayOfYear", "Int32");
                    xamlMember.Getter = get_18_DateTime_DayOfYear;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Hour":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Hour", "Int32");
                    xamlMember.Getter = get_19_DateTime_Hour;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Kind":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Kind", "System.DateTimeKind");
                    xamlMember.Getter = get_20_DateTime_Kind;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Millisecond":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Millisecond", "Int32");
                    xamlMember.Getter = get_21_DateTime_Millisecond;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Minute":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Minute", "Int32");
                    xamlMember.Getter = get_22_DateTime_Minute;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Month":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Month", "Int32");
                    xamlMember.Getter = get_23_DateTime_Month;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Second":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Second", "Int32");
                    xamlMember.Getter = get_24_DateTime_Second;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Ticks":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Ticks", "Int64");
                    xamlMember.Getter = get_25_DateTime_Ticks;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.TimeOfDay":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "TimeOfDay", "TimeSpan");
                    xamlMember.Getter = get_26_DateTime_TimeOfDay;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "System.DateTime.Year":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("System.DateTime");
                    xamlMember = new XamlMember(this, "Year", "Int32");
                    xamlMember.Getter = get_27_DateTime_Year;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.BoldedDates":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "BoldedDates", "C1.Xaml.Calendar.DateList");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_28_C1Calendar_BoldedDates;
                    xamlMember.Setter = set_28_C1Calendar_BoldedDates;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.MaxSelectionCount":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MaxSelectionCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_29_C1Calendar_MaxSelectionCount;
                    xamlMember.Setter = set_29_C1Calendar_MaxSelectionCount;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.FirstDayOfWeek":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "FirstDayOfWeek", "System.DayOfWeek");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_30_C1Calendar_FirstDayOfWeek;
                    xamlMember.Setter = set_30_C1Calendar_FirstDayOfWeek;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.MonthHeader":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeader", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_31_C1Calendar_MonthHeader;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.ShowMonthHeader":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ShowMonthHeader", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_32_C1Calendar_ShowMonthHeader;
                    xamlMember.Setter = set_32_C1Calendar_ShowMonthHeader;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.WorkDays":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "WorkDays", "C1.Xaml.Calendar.WorkDays");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_33_C1Calendar_WorkDays;
                    xamlMember.Setter = set_33_C1Calendar_WorkDays;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DaySlotTemplate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaySlotTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_34_C1Calendar_DaySlotTemplate;
                    xamlMember.Setter = set_34_C1Calendar_DaySlotTemplate;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.BoldedDaySlotTemplate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "BoldedDaySlotTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_35_C1Calendar_BoldedDaySlotTemplate;
                    xamlMember.Setter = set_35_C1Calendar_BoldedDaySlotTemplate;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DaySlotTemplateSelector":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaySlotTemplateSelector", "Windows.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_36_C1Calendar_DaySlotTemplateSelector;
                    xamlMember.Setter = set_36_C1Calendar_DaySlotTemplateSelector;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DaySlotStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaySlotStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_37_C1Calendar_DaySlotStyle;
                    xamlMember.Setter = set_37_C1Calendar_DaySlotStyle;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekSlotTemplate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekSlotTemplate", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_38_C1Calendar_DayOfWeekSlotTemplate;
                    xamlMember.Setter = set_38_C1Calendar_DayOfWeekSlotTemplate;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekSlotTemplateSelector":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekSlotTemplateSelector", "Windows.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_39_C1Calendar_DayOfWeekSlotTemplateSelector;
                    xamlMember.Setter = set_39_C1Calendar_DayOfWeekSlotTemplateSelector;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekSlotStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekSlotStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_40_C1Calendar_DayOfWeekSlotStyle;
                    xamlMember.Setter = set_40_C1Calendar_DayOfWeekSlotStyle;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.ButtonStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "ButtonStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_41_C1Calendar_ButtonStyle;
                    xamlMember.Setter = set_41_C1Calendar_ButtonStyle;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.TodayButtonStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "TodayButtonStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_42_C1Calendar_TodayButtonStyle;
                    xamlMember.Setter = set_42_C1Calendar_TodayButtonStyle;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DayOfWeekFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DayOfWeekFormat", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_43_C1Calendar_DayOfWeekFormat;
                    xamlMember.Setter = set_43_C1Calendar_DayOfWeekFormat;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DataSource":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DataSource", "System.Collections.IEnumerable");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_44_C1Calendar_DataSource;
                    xamlMember.Setter = set_44_C1Calendar_DataSource;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.StartTimePath":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "StartTimePath", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_45_C1Calendar_StartTimePath;
                    xamlMember.Setter = set_45_C1Calendar_StartTimePath;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.EndTimePath":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "EndTimePath", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_46_C1Calendar_EndTimePath;
                    xamlMember.Setter = set_46_C1Calendar_EndTimePath;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderBackground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_47_C1Calendar_MonthHeaderBackground;
                    xamlMember.Setter = set_47_C1Calendar_MonthHeaderBackground;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.DaysOfWeekBorderBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "DaysOfWeekBorderBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_48_C1Calendar_DaysOfWeekBorderBrush;
                    xamlMember.Setter = set_48_C1Calendar_DaysOfWeekBorderBrush;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.TodayBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "TodayBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_49_C1Calendar_TodayBrush;
                    xamlMember.Setter = set_49_C1Calendar_TodayBrush;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderFontFamily":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderFontFamily", "Windows.UI.Xaml.Media.FontFamily");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_50_C1Calendar_MonthHeaderFontFamily;
                    xamlMember.Setter = set_50_C1Calendar_MonthHeaderFontFamily;
                    break;
                }
            case "C1.Xaml.Calendar.C1Calendar.MonthHeaderFontSize":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.Calendar.C1Calendar");
                    xamlMember = new XamlMember(this, "MonthHeaderFontSize", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_51_C1Calendar_MonthHeaderFontSize;
                    xamlMember.Setter = set_51_C1Calendar_MonthHeaderFontSize;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisabledCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_52_C1DatePicker_DisabledCuesVisibility;
                    xamlMember.Setter = set_52_C1DatePicker_DisabledCuesVisibility;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.AllowNull":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_53_C1DatePicker_AllowNull;
                    xamlMember.Setter = set_53_C1DatePicker_AllowNull;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsReadOnly":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_54_C1DatePicker_IsReadOnly;
                    xamlMember.Setter = set_54_C1DatePicker_IsReadOnly;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Prompt":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_55_C1DatePicker_Prompt;
                    xamlMember.Setter = set_55_C1DatePicker_Prompt;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Watermark":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Watermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_56_C1DatePicker_Watermark;
                    xamlMember.Setter = set_56_C1DatePicker_Watermark;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Mask":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Mask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_57_C1DatePicker_Mask;
                    xamlMember.Setter = set_57_C1DatePicker_Mask;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.CustomFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "CustomFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_58_C1DatePicker_CustomFormat;
                    xamlMember.Setter = set_58_C1DatePicker_CustomFormat;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.SelectedDateFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "SelectedDateFormat", "C1.Xaml.DateTimeEditors.C1DatePickerFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_59_C1DatePicker_SelectedDateFormat;
                    xamlMember.Setter = set_59_C1DatePicker_SelectedDateFormat;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.CornerRadius":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_60_C1DatePicker_CornerRadius;
                    xamlMember.Setter = set_60_C1DatePicker_CornerRadius;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.MouseOverBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_61_C1DatePicker_MouseOverBrush;
                    xamlMember.Setter = set_61_C1DatePicker_MouseOverBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.PressedBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_62_C1DatePicker_PressedBrush;
                    xamlMember.Setter = set_62_C1DatePicker_PressedBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.FocusBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_63_C1DatePicker_FocusBrush;
                    xamlMember.Setter = set_63_C1DatePicker_FocusBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.FocusCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_64_C1DatePicker_FocusCuesVisibility;
                    xamlMember.Setter = set_64_C1DatePicker_FocusCuesVisibility;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.ButtonBackground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_65_C1DatePicker_ButtonBackground;
                    xamlMember.Setter = set_65_C1DatePicker_ButtonBackground;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.ButtonForeground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_66_C1DatePicker_ButtonForeground;
                    xamlMember.Setter = set_66_C1DatePicker_ButtonForeground;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.CalendarStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "CalendarStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_67_C1DatePicker_CalendarStyle;
                    xamlMember.Setter = set_67_C1DatePicker_CalendarStyle;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsPointerOver":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_68_C1DatePicker_IsPointerOver;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisplayDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisplayDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_69_C1DatePicker_DisplayDate;
                    xamlMember.Setter = set_69_C1DatePicker_DisplayDate;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisplayDateEnd":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisplayDateEnd", "System.Nullable`1<System.DateTime>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_70_C1DatePicker_DisplayDateEnd;
                    xamlMember.Setter = set_70_C1DatePicker_DisplayDateEnd;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.DisplayDateStart":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "DisplayDateStart", "System.Nullable`1<System.DateTime>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_71_C1DatePicker_DisplayDateStart;
                    xamlMember.Setter = set_71_C1DatePicker_DisplayDateStart;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.SelectedDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "SelectedDate", "System.Nullable`1<System.DateTime>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_72_C1DatePicker_SelectedDate;
                    xamlMember.Setter = set_72_C1DatePicker_SelectedDate;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsTabStop":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsTabStop", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_73_C1DatePicker_IsTabStop;
                    xamlMember.Setter = set_73_C1DatePicker_IsTabStop;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.FirstDayOfWeek":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "FirstDayOfWeek", "System.DayOfWeek");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_74_C1DatePicker_FirstDayOfWeek;
                    xamlMember.Setter = set_74_C1DatePicker_FirstDayOfWeek;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsDropDownOpen":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsDropDownOpen", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_75_C1DatePicker_IsDropDownOpen;
                    xamlMember.Setter = set_75_C1DatePicker_IsDropDownOpen;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.Text":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_76_C1DatePicker_Text;
                    xamlMember.Setter = set_76_C1DatePicker_Text;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.IsFocused":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_77_C1DatePicker_IsFocused;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DatePicker.ValidationDecoratorStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DatePicker");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_78_C1DatePicker_ValidationDecoratorStyle;
                    xamlMember.Setter = set_78_C1DatePicker_ValidationDecoratorStyle;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.DisabledCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_79_C1TimeEditor_DisabledCuesVisibility;
                    xamlMember.Setter = set_79_C1TimeEditor_DisabledCuesVisibility;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Increment":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Increment", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_80_C1TimeEditor_Increment;
                    xamlMember.Setter = set_80_C1TimeEditor_Increment;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.AllowNull":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_81_C1TimeEditor_AllowNull;
                    xamlMember.Setter = set_81_C1TimeEditor_AllowNull;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsReadOnly":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_82_C1TimeEditor_IsReadOnly;
                    xamlMember.Setter = set_82_C1TimeEditor_IsReadOnly;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Prompt":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_83_C1TimeEditor_Prompt;
                    xamlMember.Setter = set_83_C1TimeEditor_Prompt;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Watermark":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Watermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_84_C1TimeEditor_Watermark;
                    xamlMember.Setter = set_84_C1TimeEditor_Watermark;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Mask":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Mask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_85_C1TimeEditor_Mask;
                    xamlMember.Setter = set_85_C1TimeEditor_Mask;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CustomFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CustomFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_86_C1TimeEditor_CustomFormat;
                    xamlMember.Setter = set_86_C1TimeEditor_CustomFormat;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Format":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Format", "C1.Xaml.DateTimeEditors.C1TimeEditorFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_87_C1TimeEditor_Format;
                    xamlMember.Setter = set_87_C1TimeEditor_Format;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CornerRadius":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_88_C1TimeEditor_CornerRadius;
                    xamlMember.Setter = set_88_C1TimeEditor_CornerRadius;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.MouseOverBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_89_C1TimeEditor_MouseOverBrush;
                    xamlMember.Setter = set_89_C1TimeEditor_MouseOverBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.PressedBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_90_C1TimeEditor_PressedBrush;
                    xamlMember.Setter = set_90_C1TimeEditor_PressedBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.FocusBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_91_C1TimeEditor_FocusBrush;
                    xamlMember.Setter = set_91_C1TimeEditor_FocusBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.FocusCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_92_C1TimeEditor_FocusCuesVisibility;
                    xamlMember.Setter = set_92_C1TimeEditor_FocusCuesVisibility;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ButtonBackground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_93_C1TimeEditor_ButtonBackground;
                    xamlMember.Setter = set_93_C1TimeEditor_ButtonBackground;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ButtonForeground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_94_C1TimeEditor_ButtonForeground;
                    xamlMember.Setter = set_94_C1TimeEditor_ButtonForeground;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Interval":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Interval", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_95_C1TimeEditor_Interval;
                    xamlMember.Setter = set_95_C1TimeEditor_Interval;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Delay":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Delay", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_96_C1TimeEditor_Delay;
                    xamlMember.Setter = set_96_C1TimeEditor_Delay;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsPointerOver":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_97_C1TimeEditor_IsPointerOver;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Value":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Value", "System.Nullable`1<TimeSpan>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_98_C1TimeEditor_Value;
                    xamlMember.Setter = set_98_C1TimeEditor_Value;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsTabStop":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsTabStop", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_99_C1TimeEditor_IsTabStop;
                    xamlMember.Setter = set_99_C1TimeEditor_IsTabStop;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.CycleChangesOnBoundaries":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "CycleChangesOnBoundaries", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_100_C1TimeEditor_CycleChangesOnBoundaries;
                    xamlMember.Setter = set_100_C1TimeEditor_CycleChangesOnBoundaries;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.HandleUpDownKeys":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "HandleUpDownKeys", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_101_C1TimeEditor_HandleUpDownKeys;
                    xamlMember.Setter = set_101_C1TimeEditor_HandleUpDownKeys;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Maximum":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Maximum", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_102_C1TimeEditor_Maximum;
                    xamlMember.Setter = set_102_C1TimeEditor_Maximum;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.Minimum":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "Minimum", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_103_C1TimeEditor_Minimum;
                    xamlMember.Setter = set_103_C1TimeEditor_Minimum;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ShowButtons":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ShowButtons", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_104_C1TimeEditor_ShowButtons;
                    xamlMember.Setter = set_104_C1TimeEditor_ShowButtons;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.IsFocused":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_105_C1TimeEditor_IsFocused;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1TimeEditor.ValidationDecoratorStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1TimeEditor");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_106_C1TimeEditor_ValidationDecoratorStyle;
                    xamlMember.Setter = set_106_C1TimeEditor_ValidationDecoratorStyle;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ButtonBackground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_107_C1DateTimePicker_ButtonBackground;
                    xamlMember.Setter = set_107_C1DateTimePicker_ButtonBackground;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ButtonForeground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_108_C1DateTimePicker_ButtonForeground;
                    xamlMember.Setter = set_108_C1DateTimePicker_ButtonForeground;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MouseOverBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_109_C1DateTimePicker_MouseOverBrush;
                    xamlMember.Setter = set_109_C1DateTimePicker_MouseOverBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.PressedBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_110_C1DateTimePicker_PressedBrush;
                    xamlMember.Setter = set_110_C1DateTimePicker_PressedBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FocusBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_111_C1DateTimePicker_FocusBrush;
                    xamlMember.Setter = set_111_C1DateTimePicker_FocusBrush;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinTimeEditorWidth":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinTimeEditorWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_112_C1DateTimePicker_MinTimeEditorWidth;
                    xamlMember.Setter = set_112_C1DateTimePicker_MinTimeEditorWidth;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinDatePickerWidth":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinDatePickerWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_113_C1DateTimePicker_MinDatePickerWidth;
                    xamlMember.Setter = set_113_C1DateTimePicker_MinDatePickerWidth;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsPointerOver":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_114_C1DateTimePicker_IsPointerOver;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateTime":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateTime", "System.Nullable`1<System.DateTime>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_115_C1DateTimePicker_DateTime;
                    xamlMember.Setter = set_115_C1DateTimePicker_DateTime;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MinDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MinDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_116_C1DateTimePicker_MinDate;
                    xamlMember.Setter = set_116_C1DateTimePicker_MinDate;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.MaxDate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "MaxDate", "System.DateTime");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_117_C1DateTimePicker_MaxDate;
                    xamlMember.Setter = set_117_C1DateTimePicker_MaxDate;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsDropDownOpen":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsDropDownOpen", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_118_C1DateTimePicker_IsDropDownOpen;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeFormat", "C1.Xaml.DateTimeEditors.C1TimeEditorFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_119_C1DateTimePicker_TimeFormat;
                    xamlMember.Setter = set_119_C1DateTimePicker_TimeFormat;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsTabStop":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsTabStop", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_120_C1DateTimePicker_IsTabStop;
                    xamlMember.Setter = set_120_C1DateTimePicker_IsTabStop;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.AllowNull":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "AllowNull", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_121_C1DateTimePicker_AllowNull;
                    xamlMember.Setter = set_121_C1DateTimePicker_AllowNull;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CornerRadius":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_122_C1DateTimePicker_CornerRadius;
                    xamlMember.Setter = set_122_C1DateTimePicker_CornerRadius;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CustomDateFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CustomDateFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_123_C1DateTimePicker_CustomDateFormat;
                    xamlMember.Setter = set_123_C1DateTimePicker_CustomDateFormat;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.CustomTimeFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "CustomTimeFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_124_C1DateTimePicker_CustomTimeFormat;
                    xamlMember.Setter = set_124_C1DateTimePicker_CustomTimeFormat;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateFormat", "C1.Xaml.DateTimeEditors.C1DatePickerFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_125_C1DateTimePicker_DateFormat;
                    xamlMember.Setter = set_125_C1DateTimePicker_DateFormat;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateMask":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateMask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_126_C1DateTimePicker_DateMask;
                    xamlMember.Setter = set_126_C1DateTimePicker_DateMask;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DateWatermark":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DateWatermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_127_C1DateTimePicker_DateWatermark;
                    xamlMember.Setter = set_127_C1DateTimePicker_DateWatermark;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.EditMode":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "EditMode", "C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_128_C1DateTimePicker_EditMode;
                    xamlMember.Setter = set_128_C1DateTimePicker_EditMode;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FirstDayOfWeek":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FirstDayOfWeek", "System.DayOfWeek");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_129_C1DateTimePicker_FirstDayOfWeek;
                    xamlMember.Setter = set_129_C1DateTimePicker_FirstDayOfWeek;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsReadOnly":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_130_C1DateTimePicker_IsReadOnly;
                    xamlMember.Setter = set_130_C1DateTimePicker_IsReadOnly;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.Prompt":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "Prompt", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_131_C1DateTimePicker_Prompt;
                    xamlMember.Setter = set_131_C1DateTimePicker_Prompt;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.SeparatorWidth":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "SeparatorWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_132_C1DateTimePicker_SeparatorWidth;
                    xamlMember.Setter = set_132_C1DateTimePicker_SeparatorWidth;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeIncrement":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeIncrement", "TimeSpan");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_133_C1DateTimePicker_TimeIncrement;
                    xamlMember.Setter = set_133_C1DateTimePicker_TimeIncrement;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeMask":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeMask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_134_C1DateTimePicker_TimeMask;
                    xamlMember.Setter = set_134_C1DateTimePicker_TimeMask;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.TimeWatermark":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "TimeWatermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_135_C1DateTimePicker_TimeWatermark;
                    xamlMember.Setter = set_135_C1DateTimePicker_TimeWatermark;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.FocusCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_136_C1DateTimePicker_FocusCuesVisibility;
                    xamlMember.Setter = set_136_C1DateTimePicker_FocusCuesVisibility;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.DisabledCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_137_C1DateTimePicker_DisabledCuesVisibility;
                    xamlMember.Setter = set_137_C1DateTimePicker_DisabledCuesVisibility;
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.IsFocused":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_138_C1DateTimePicker_IsFocused;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.DateTimeEditors.C1DateTimePicker.ValidationDecoratorStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.DateTimeEditors.C1DateTimePicker");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_139_C1DateTimePicker_ValidationDecoratorStyle;
                    xamlMember.Setter = set_139_C1DateTimePicker_ValidationDecoratorStyle;
                    break;
                }
            case "C1.Xaml.C1ValidationDecorator.Target":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
                    xamlMember = new XamlMember(this, "Target", "Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_140_C1ValidationDecorator_Target;
                    xamlMember.Setter = set_140_C1ValidationDecorator_Target;
                    break;
                }
            case "C1.Xaml.C1ValidationDecorator.ValidationState":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
                    xamlMember = new XamlMember(this, "ValidationState", "C1.Xaml.ValidationState");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_141_C1ValidationDecorator_ValidationState;
                    xamlMember.Setter = set_141_C1ValidationDecorator_ValidationState;
                    break;
                }
            case "C1.Xaml.C1ValidationDecorator.CornerRadius":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_142_C1ValidationDecorator_CornerRadius;
                    xamlMember.Setter = set_142_C1ValidationDecorator_CornerRadius;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.SelectOnFocus":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "SelectOnFocus", "C1.Xaml.SelectOnFocusCondition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_143_C1TextBoxBase_SelectOnFocus;
                    xamlMember.Setter = set_143_C1TextBoxBase_SelectOnFocus;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.FocusCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_144_C1TextBoxBase_FocusCuesVisibility;
                    xamlMember.Setter = set_144_C1TextBoxBase_FocusCuesVisibility;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.DisabledCuesVisibility":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_145_C1TextBoxBase_DisabledCuesVisibility;
                    xamlMember.Setter = set_145_C1TextBoxBase_DisabledCuesVisibility;
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.Culture":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "Culture", "System.Globalization.CultureInfo");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_146_C1MaskedTextBox_Culture;
                    xamlMember.Setter = set_146_C1MaskedTextBox_Culture;
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.IsValid":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "IsValid", "Boolean");
                    xamlMember.Getter = get_147_C1MaskedTextBox_IsValid;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.IsWatermarked":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "IsWatermarked", "Boolean");
                    xamlMember.Getter = get_148_C1MaskedTextBox_IsWatermarked;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.Value":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "Value", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_149_C1MaskedTextBox_Value;
                    xamlMember.Setter = set_149_C1MaskedTextBox_Value;
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.Mask":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "Mask", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_150_C1MaskedTextBox_Mask;
                    xamlMember.Setter = set_150_C1MaskedTextBox_Mask;
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.PromptChar":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "PromptChar", "Char");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_151_C1MaskedTextBox_PromptChar;
                    xamlMember.Setter = set_151_C1MaskedTextBox_PromptChar;
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.TextMaskFormat":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "TextMaskFormat", "C1.Xaml.MaskFormat");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_152_C1MaskedTextBox_TextMaskFormat;
                    xamlMember.Setter = set_152_C1MaskedTextBox_TextMaskFormat;
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.ReplaceMode":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "ReplaceMode", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_153_C1MaskedTextBox_ReplaceMode;
                    xamlMember.Setter = set_153_C1MaskedTextBox_ReplaceMode;
                    break;
                }
            case "C1.Xaml.C1MaskedTextBox.AutoConvert":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1MaskedTextBox");
                    xamlMember = new XamlMember(this, "AutoConvert", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_154_C1MaskedTextBox_AutoConvert;
                    xamlMember.Setter = set_154_C1MaskedTextBox_AutoConvert;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.C1Text":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "C1Text", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_155_C1TextBoxBase_C1Text;
                    xamlMember.Setter = set_155_C1TextBoxBase_C1Text;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.Watermark":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "Watermark", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_156_C1TextBoxBase_Watermark;
                    xamlMember.Setter = set_156_C1TextBoxBase_Watermark;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.IsFocused":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "IsFocused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_157_C1TextBoxBase_IsFocused;
                    xamlMember.SetIsReadOnly();
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.CornerRadius":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_158_C1TextBoxBase_CornerRadius;
                    xamlMember.Setter = set_158_C1TextBoxBase_CornerRadius;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.ValidationDecoratorStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_159_C1TextBoxBase_ValidationDecoratorStyle;
                    xamlMember.Setter = set_159_C1TextBoxBase_ValidationDecoratorStyle;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.MouseOverBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_160_C1TextBoxBase_MouseOverBrush;
                    xamlMember.Setter = set_160_C1TextBoxBase_MouseOverBrush;
                    break;
                }
            case "C1.Xaml.C1TextBoxBase.FocusBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_161_C1TextBoxBase_FocusBrush;
                    xamlMember.Setter = set_161_C1TextBoxBase_FocusBrush;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.MouseOverBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_162_ClearStyleExtensions_MouseOverBrush;
                    xamlMember.Setter = set_162_ClearStyleExtensions_MouseOverBrush;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.PressedBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_163_ClearStyleExtensions_PressedBrush;
                    xamlMember.Setter = set_163_ClearStyleExtensions_PressedBrush;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.CornerRadius":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_164_ClearStyleExtensions_CornerRadius;
                    xamlMember.Setter = set_164_ClearStyleExtensions_CornerRadius;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.FocusBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_165_ClearStyleExtensions_FocusBrush;
                    xamlMember.Setter = set_165_ClearStyleExtensions_FocusBrush;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.ButtonBackground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_166_ClearStyleExtensions_ButtonBackground;
                    xamlMember.Setter = set_166_ClearStyleExtensions_ButtonBackground;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.ButtonForeground":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_167_ClearStyleExtensions_ButtonForeground;
                    xamlMember.Setter = set_167_ClearStyleExtensions_ButtonForeground;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.ButtonCornerRadius":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonCornerRadius", "Windows.UI.Xaml.CornerRadius");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_168_ClearStyleExtensions_ButtonCornerRadius;
                    xamlMember.Setter = set_168_ClearStyleExtensions_ButtonCornerRadius;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.CaretBrush":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "CaretBrush", "Windows.UI.Xaml.Media.Brush");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_169_ClearStyleExtensions_CaretBrush;
                    xamlMember.Setter = set_169_ClearStyleExtensions_CaretBrush;
                    break;
                }
            case "C1.Xaml.ClearStyleExtensions.ScrollBarStyle":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ScrollBarStyle", "Windows.UI.Xaml.Style");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_170_ClearStyleExtensions_ScrollBarStyle;
                    xamlMember.Setter = set_170_ClearStyleExtensions_ScrollBarStyle;
                    break;
                }
            }
            return xamlMember;
        }

        Dictionary<string, IXamlType> _xamlTypeCacheByName = new Dictionary<string, IXamlType>();
        Dictionary<Type, IXamlType> _xamlTypeCacheByType = new Dictionary<Type, IXamlType>();
        Dictionary<string, IXamlMember> _xamlMembers = new Dictionary<string, IXamlMember>();

    }
}
