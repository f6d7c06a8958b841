#pragma warning disable 1591

namespace C1.Xaml.Schedule.C1_UWP_Schedule_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private Windows.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            System.Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
            case 0:
                {
                    XamlUserType userType120;
                    userType120 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Util.Localization.ResourcesBase`1<C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment>"));
                    userType120.Activator = Activate_0_MisaVia_EditAppointment;
                    userType120.SetIsLocalType();
                    xamlType = userType120;
                }
                break;
            case 1:
                {
                    XamlUserType userType121;
                    userType121 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType121.Activator = Activate_1_ResourcesBase;
                    userType121.SetIsLocalType();
                    xamlType = userType121;
                }
                break;
            case 2:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 3:
                {
                    XamlUserType userType125;
                    userType125 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType125.Activator = Activate_3_C1DateTimePicker;
                    userType125.AddMemberName("TimeFormat");
                    userType125.AddMemberName("DateFormat");
                    userType125.AddMemberName("TimeIncrement");
                    userType125.AddMemberName("AllowNull");
                    userType125.AddMemberName("FirstDayOfWeek");
                    userType125.AddMemberName("EditMode");
                    userType125.AddMemberName("IsPointerOver");
                    userType125.AddMemberName("DateTime");
                    userType125.AddMemberName("MinDate");
                    userType125.AddMemberName("MaxDate");
                    userType125.AddMemberName("IsDropDownOpen");
                    userType125.AddMemberName("IsTabStop");
                    userType125.AddMemberName("CornerRadius");
                    userType125.AddMemberName("CustomDateFormat");
                    userType125.AddMemberName("CustomTimeFormat");
                    userType125.AddMemberName("DateMask");
                    userType125.AddMemberName("DateWatermark");
                    userType125.AddMemberName("IsReadOnly");
                    userType125.AddMemberName("MinDatePickerWidth");
                    userType125.AddMemberName("MinTimeEditorWidth");
                    userType125.AddMemberName("Prompt");
                    userType125.AddMemberName("SeparatorWidth");
                    userType125.AddMemberName("TimeMask");
                    userType125.AddMemberName("TimeWatermark");
                    userType125.AddMemberName("FocusCuesVisibility");
                    userType125.AddMemberName("DisabledCuesVisibility");
                    userType125.AddMemberName("IsFocused");
                    userType125.AddMemberName("ValidationDecoratorStyle");
                    userType125.AddMemberName("MouseOverBrush");
                    userType125.AddMemberName("PressedBrush");
                    userType125.AddMemberName("FocusBrush");
                    userType125.AddMemberName("ButtonBackground");
                    userType125.AddMemberName("ButtonForeground");
                    xamlType = userType125;
                }
                break;
            case 4:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 5:
                {
                    XamlUserType userType742;
                    userType742 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType742.AddEnumValue("ShortTime", (object)C1.Xaml.DateTimeEditors.C1TimeEditorFormat.ShortTime);
                    userType742.AddEnumValue("LongTime", (object)C1.Xaml.DateTimeEditors.C1TimeEditorFormat.LongTime);
                    userType742.AddEnumValue("TimeSpan", (object)C1.Xaml.DateTimeEditors.C1TimeEditorFormat.TimeSpan);
                    userType742.AddEnumValue("Custom", (object)C1.Xaml.DateTimeEditors.C1TimeEditorFormat.Custom);
                    xamlType = userType742;
                }
                break;
            case 6:
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                }
                break;
            case 7:
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                }
                break;
            case 8:
                {
                    XamlUserType userType7;
                    userType7 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType7.AddEnumValue("Long", (object)C1.Xaml.DateTimeEditors.C1DatePickerFormat.Long);
                    userType7.AddEnumValue("Short", (object)C1.Xaml.DateTimeEditors.C1DatePickerFormat.Short);
                    userType7.AddEnumValue("Custom", (object)C1.Xaml.DateTimeEditors.C1DatePickerFormat.Custom);
                    xamlType = userType7;
                }
                break;
            case 9:
                {
                    XamlUserType userType127;
                    userType127 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType127.SetIsReturnTypeStub();
                    xamlType = userType127;
                }
                break;
            case 10:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 11:
                {
                    XamlUserType userType14;
                    userType14 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType14.AddEnumValue("Sunday", (object)System.DayOfWeek.Sunday);
                    userType14.AddEnumValue("Monday", (object)System.DayOfWeek.Monday);
                    userType14.AddEnumValue("Tuesday", (object)System.DayOfWeek.Tuesday);
                    userType14.AddEnumValue("Wednesday", (object)System.DayOfWeek.Wednesday);
                    userType14.AddEnumValue("Thursday", (object)System.DayOfWeek.Thursday);
                    userType14.AddEnumValue("Friday", (object)System.DayOfWeek.Friday);
                    userType14.AddEnumValue("Saturday", (object)System.DayOfWeek.Saturday);
                    xamlType = userType14;
                }
                break;
            case 12:
                {
                    XamlUserType userType130;
                    userType130 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType130.AddEnumValue("Date", (object)C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Date);
                    userType130.AddEnumValue("Time", (object)C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.Time);
                    userType130.AddEnumValue("DateTime", (object)C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode.DateTime);
                    xamlType = userType130;
                }
                break;
            case 13:
                {
                    XamlUserType userType131;
                    userType131 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType131.SetIsReturnTypeStub();
                    xamlType = userType131;
                }
                break;
            case 14:
                {
                    XamlUserType userType132;
                    userType132 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType132.AddMemberName("Date");
                    userType132.AddMemberName("Day");
                    userType132.AddMemberName("DayOfWeek");
                    userType132.AddMemberName("DayOfYear");
                    userType132.AddMemberName("Hour");
                    userType132.AddMemberName("Kind");
                    userType132.AddMemberName("Millisecond");
                    userType132.AddMemberName("Minute");
                    userType132.AddMemberName("Month");
                    userType132.AddMemberName("Second");
                    userType132.AddMemberName("Ticks");
                    userType132.AddMemberName("TimeOfDay");
                    userType132.AddMemberName("Year");
                    xamlType = userType132;
                }
                break;
            case 15:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 16:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 17:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 18:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 19:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 20:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 21:
                {
                    XamlUserType userType750;
                    userType750 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType750.Activator = Activate_21_C1TimeEditor;
                    userType750.AddMemberName("Format");
                    userType750.AddMemberName("Increment");
                    userType750.AddMemberName("CycleChangesOnBoundaries");
                    userType750.AddMemberName("AllowNull");
                    userType750.AddMemberName("Minimum");
                    userType750.AddMemberName("Maximum");
                    userType750.AddMemberName("IsPointerOver");
                    userType750.AddMemberName("Value");
                    userType750.AddMemberName("IsTabStop");
                    userType750.AddMemberName("CornerRadius");
                    userType750.AddMemberName("CustomFormat");
                    userType750.AddMemberName("Delay");
                    userType750.AddMemberName("HandleUpDownKeys");
                    userType750.AddMemberName("Interval");
                    userType750.AddMemberName("IsReadOnly");
                    userType750.AddMemberName("Mask");
                    userType750.AddMemberName("Prompt");
                    userType750.AddMemberName("ShowButtons");
                    userType750.AddMemberName("Watermark");
                    userType750.AddMemberName("FocusCuesVisibility");
                    userType750.AddMemberName("DisabledCuesVisibility");
                    userType750.AddMemberName("IsFocused");
                    userType750.AddMemberName("ValidationDecoratorStyle");
                    userType750.AddMemberName("MouseOverBrush");
                    userType750.AddMemberName("PressedBrush");
                    userType750.AddMemberName("FocusBrush");
                    userType750.AddMemberName("ButtonBackground");
                    userType750.AddMemberName("ButtonForeground");
                    xamlType = userType750;
                }
                break;
            case 22:
                {
                    XamlUserType userType19;
                    userType19 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType19.SetIsReturnTypeStub();
                    xamlType = userType19;
                }
                break;
            case 23:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 24:
                {
                    XamlUserType userType141;
                    userType141 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType141.Activator = Activate_24_CommandExtensions;
                    userType141.AddMemberName("CommandTarget");
                    userType141.AddMemberName("CommandParameter");
                    userType141.AddMemberName("Command");
                    xamlType = userType141;
                }
                break;
            case 25:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 26:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 27:
                {
                    XamlUserType userType142;
                    userType142 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    userType142.Activator = Activate_27_EditAppointmentControl;
                    userType142.AddMemberName("Appointment");
                    userType142.AddMemberName("Header");
                    userType142.SetIsLocalType();
                    xamlType = userType142;
                }
                break;
            case 28:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 29:
                {
                    XamlUserType userType145;
                    userType145 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.MisaVia.BasePersistableObject"));
                    userType145.SetIsReturnTypeStub();
                    userType145.SetIsLocalType();
                    xamlType = userType145;
                }
                break;
            case 30:
                {
                    XamlUserType userType146;
                    userType146 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType146.SetIsLocalType();
                    xamlType = userType146;
                }
                break;
            case 31:
                {
                    XamlUserType userType147;
                    userType147 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Util.Localization.ResourcesBase`1<C1.Silverlight.Schedule.Resources.MisaVia_RecChoice>"));
                    userType147.Activator = Activate_31_MisaVia_RecChoice;
                    userType147.SetIsLocalType();
                    xamlType = userType147;
                }
                break;
            case 32:
                {
                    XamlUserType userType148;
                    userType148 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType148.Activator = Activate_32_ResourcesBase;
                    userType148.SetIsLocalType();
                    xamlType = userType148;
                }
                break;
            case 33:
                {
                    XamlUserType userType149;
                    userType149 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    userType149.AddMemberName("Appointment");
                    userType149.AddMemberName("IsOccurrence");
                    userType149.AddMemberName("Flyout");
                    userType149.SetIsLocalType();
                    xamlType = userType149;
                }
                break;
            case 34:
                {
                    XamlUserType userType159;
                    userType159 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType159.SetIsReturnTypeStub();
                    xamlType = userType159;
                }
                break;
            case 35:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 36:
                {
                    XamlUserType userType160;
                    userType160 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Util.Localization.ResourcesBase`1<C1.Silverlight.Schedule.Resources.MisaVia_ShowReminders>"));
                    userType160.Activator = Activate_36_MisaVia_ShowReminders;
                    userType160.SetIsLocalType();
                    xamlType = userType160;
                }
                break;
            case 37:
                {
                    XamlUserType userType161;
                    userType161 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType161.Activator = Activate_37_ResourcesBase;
                    userType161.SetIsLocalType();
                    xamlType = userType161;
                }
                break;
            case 38:
                {
                    XamlUserType userType162;
                    userType162 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType162.Activator = Activate_38_C1DockPanel;
                    userType162.AddMemberName("LastChildFill");
                    userType162.AddMemberName("Dock");
                    xamlType = userType162;
                }
                break;
            case 39:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 40:
                {
                    XamlUserType userType163;
                    userType163 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType163.AddEnumValue("Left", (object)Dock.Left);
                    userType163.AddEnumValue("Right", (object)Dock.Right);
                    userType163.AddEnumValue("Top", (object)Dock.Top);
                    userType163.AddEnumValue("Bottom", (object)Dock.Bottom);
                    xamlType = userType163;
                }
                break;
            case 41:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 42:
                {
                    XamlUserType userType169;
                    userType169 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ListBox"));
                    userType169.Activator = Activate_42_RemindersListBox;
                    userType169.AddMemberName("SelectedItemsCount");
                    userType169.AddMemberName("Scheduler");
                    userType169.SetIsLocalType();
                    xamlType = userType169;
                }
                break;
            case 43:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 44:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 45:
                {
                    XamlUserType userType170;
                    userType170 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType170.Activator = Activate_45_MisaViar;
                    userType170.SetContentPropertyName("C1.Xaml.Schedule.MisaViar.NestedSetters");
                    userType170.AddMemberName("NestedSetters");
                    userType170.AddMemberName("OneDayStyle");
                    userType170.AddMemberName("WeekStyle");
                    userType170.AddMemberName("WorkingWeekStyle");
                    userType170.AddMemberName("MonthStyle");
                    userType170.AddMemberName("EditAppointmentTemplate");
                    userType170.AddMemberName("ShowRemindersTemplate");
                    userType170.AddMemberName("IntervalAppointmentTemplate");
                    userType170.AddMemberName("VisualTimeSpan");
                    userType170.AddMemberName("VisualIntervalScale");
                    userType170.AddMemberName("VisualIntervalPanel");
                    userType170.AddMemberName("ShowWorkTimeOnly");
                    userType170.AddMemberName("VisualIntervalGroupDescriptions");
                    userType170.AddMemberName("VisualIntervalGroupStyles");
                    userType170.AddMemberName("AlternatingBackground");
                    userType170.AddMemberName("ControlBackground");
                    userType170.AddMemberName("ControlForeground");
                    userType170.AddMemberName("SelectedBackground");
                    userType170.AddMemberName("AppointmentForeground");
                    userType170.AddMemberName("TodayBackground");
                    userType170.AddMemberName("CurrentTimeBrush");
                    userType170.AddMemberName("GridLinesBrush");
                    userType170.AddMemberName("AllDayAreaHeight");
                    userType170.AddMemberName("DataStorage");
                    userType170.AddMemberName("ActiveReminders");
                    userType170.AddMemberName("SelectedDateTime");
                    userType170.AddMemberName("SelectedDateTimeInterval");
                    userType170.AddMemberName("SelectedIntervalAppointment");
                    userType170.AddMemberName("SelectedAppointment");
                    userType170.AddMemberName("VisualStartTime");
                    userType170.AddMemberName("VisibleDates");
                    userType170.AddMemberName("VisualEndTime");
                    userType170.AddMemberName("SmallVisualIntervalScale");
                    userType170.AddMemberName("Start");
                    userType170.AddMemberName("End");
                    userType170.AddMemberName("LargeStartTimeChange");
                    userType170.AddMemberName("SmallStartTimeChange");
                    userType170.AddMemberName("HasVisibleAppointments");
                    userType170.AddMemberName("BoldedDates");
                    userType170.AddMemberName("SelectedVisualInterval");
                    userType170.AddMemberName("SelectedGroupItem");
                    userType170.AddMemberName("ViewType");
                    userType170.AddMemberName("VisualIntervalTemplate");
                    userType170.AddMemberName("ViewStyleSelector");
                    userType170.AddMemberName("Settings");
                    userType170.AddMemberName("CalendarHelper");
                    userType170.AddMemberName("DayViewDayHeaderFormat");
                    userType170.AddMemberName("WeekViewDayHeaderFormat");
                    userType170.AddMemberName("MonthViewDayHeaderMonthFormat");
                    userType170.AddMemberName("MonthViewDayHeaderDayFormat");
                    userType170.AddMemberName("MonthViewHeaderFormat");
                    userType170.AddMemberName("TimeFormat");
                    userType170.AddMemberName("AppointmentComparison");
                    userType170.AddMemberName("IsDragDropDisabled");
                    userType170.AddMemberName("IsInPlaceEditingDisabled");
                    userType170.AddMemberName("ToastNotifier");
                    userType170.SetIsLocalType();
                    xamlType = userType170;
                }
                break;
            case 46:
                {
                    XamlUserType userType231;
                    userType231 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.Schedule.NestedPropertySetter>"));
                    userType231.CollectionAdd = VectorAdd_46_NestedPropertySetterCollection;
                    userType231.SetIsReturnTypeStub();
                    userType231.SetIsLocalType();
                    xamlType = userType231;
                }
                break;
            case 47:
                {
                    XamlUserType userType232;
                    userType232 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.NestedPropertySetter>"));
                    userType232.Activator = Activate_47_ObservableCollection;
                    userType232.CollectionAdd = VectorAdd_47_ObservableCollection;
                    xamlType = userType232;
                }
                break;
            case 48:
                {
                    XamlUserType userType233;
                    userType233 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType233.Activator = Activate_48_Collection;
                    userType233.CollectionAdd = VectorAdd_48_Collection;
                    xamlType = userType233;
                }
                break;
            case 49:
                {
                    XamlUserType userType234;
                    userType234 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.FrameworkElement"));
                    userType234.Activator = Activate_49_NestedPropertySetter;
                    userType234.AddMemberName("PropertyName");
                    userType234.AddMemberName("Value");
                    userType234.AddMemberName("TargetObject");
                    userType234.SetIsLocalType();
                    xamlType = userType234;
                }
                break;
            case 50:
                {
                    XamlUserType userType237;
                    userType237 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    userType237.Activator = Activate_50_ShowRemindersControl;
                    userType237.AddMemberName("Scheduler");
                    userType237.SetIsLocalType();
                    xamlType = userType237;
                }
                break;
            case 51:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 52:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 53:
                {
                    XamlUserType userType312;
                    userType312 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.Schedule.VisualIntervalGroupDescription>"));
                    userType312.Activator = Activate_53_IntervalGroupDescriptionCollection;
                    userType312.CollectionAdd = VectorAdd_53_IntervalGroupDescriptionCollection;
                    userType312.SetIsLocalType();
                    xamlType = userType312;
                }
                break;
            case 54:
                {
                    XamlUserType userType313;
                    userType313 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.VisualIntervalGroupDescription>"));
                    userType313.Activator = Activate_54_ObservableCollection;
                    userType313.CollectionAdd = VectorAdd_54_ObservableCollection;
                    xamlType = userType313;
                }
                break;
            case 55:
                {
                    XamlUserType userType314;
                    userType314 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType314.Activator = Activate_55_Collection;
                    userType314.CollectionAdd = VectorAdd_55_Collection;
                    userType314.AddMemberName("Count");
                    xamlType = userType314;
                }
                break;
            case 56:
                {
                    XamlUserType userType315;
                    userType315 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.GroupDescription"));
                    userType315.Activator = Activate_56_VisualIntervalGroupDescription;
                    userType315.AddMemberName("PropertyName");
                    userType315.SetIsLocalType();
                    xamlType = userType315;
                }
                break;
            case 57:
                {
                    XamlUserType userType316;
                    userType316 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType316.AddMemberName("GroupNames");
                    xamlType = userType316;
                }
                break;
            case 58:
                {
                    XamlUserType userType324;
                    userType324 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Object>"));
                    userType324.CollectionAdd = VectorAdd_58_ObservableCollection;
                    userType324.SetIsReturnTypeStub();
                    xamlType = userType324;
                }
                break;
            case 59:
                {
                    XamlUserType userType325;
                    userType325 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType325.Activator = Activate_59_Collection;
                    userType325.CollectionAdd = VectorAdd_59_Collection;
                    xamlType = userType325;
                }
                break;
            case 60:
                {
                    XamlUserType userType326;
                    userType326 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Windows.UI.Xaml.Controls.GroupStyle>"));
                    userType326.Activator = Activate_60_IntervalGroupStyleCollection;
                    userType326.CollectionAdd = VectorAdd_60_IntervalGroupStyleCollection;
                    userType326.SetIsLocalType();
                    xamlType = userType326;
                }
                break;
            case 61:
                {
                    XamlUserType userType327;
                    userType327 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Windows.UI.Xaml.Controls.GroupStyle>"));
                    userType327.Activator = Activate_61_ObservableCollection;
                    userType327.CollectionAdd = VectorAdd_61_ObservableCollection;
                    xamlType = userType327;
                }
                break;
            case 62:
                {
                    XamlUserType userType328;
                    userType328 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType328.Activator = Activate_62_Collection;
                    userType328.CollectionAdd = VectorAdd_62_Collection;
                    userType328.AddMemberName("Count");
                    xamlType = userType328;
                }
                break;
            case 63:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 64:
                {
                    XamlUserType userType330;
                    userType330 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.MisaVia.StorageComponent"));
                    userType330.SetIsReturnTypeStub();
                    userType330.SetIsLocalType();
                    xamlType = userType330;
                }
                break;
            case 65:
                {
                    XamlUserType userType331;
                    userType331 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType331.Activator = Activate_65_StorageComponent;
                    userType331.SetIsLocalType();
                    xamlType = userType331;
                }
                break;
            case 66:
                {
                    XamlUserType userType342;
                    userType342 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ReadOnlyCollection`1<C1.MisaVia.Reminder>"));
                    userType342.CollectionAdd = VectorAdd_66_ReadOnlyObservableCollection;
                    userType342.SetIsReturnTypeStub();
                    xamlType = userType342;
                }
                break;
            case 67:
                {
                    XamlUserType userType343;
                    userType343 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType343.CollectionAdd = VectorAdd_67_ReadOnlyCollection;
                    xamlType = userType343;
                }
                break;
            case 68:
                {
                    XamlUserType userType344;
                    userType344 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType344.AddMemberName("ParentAppointment");
                    userType344.AddMemberName("Caption");
                    userType344.AddMemberName("IsActive");
                    userType344.AddMemberName("NextReminderDate");
                    userType344.AddMemberName("OriginalReminderDate");
                    userType344.SetIsLocalType();
                    xamlType = userType344;
                }
                break;
            case 69:
                {
                    XamlUserType userType350;
                    userType350 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType350.SetIsReturnTypeStub();
                    userType350.SetIsLocalType();
                    xamlType = userType350;
                }
                break;
            case 70:
                {
                    XamlUserType userType351;
                    userType351 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType351.SetIsReturnTypeStub();
                    userType351.SetIsLocalType();
                    xamlType = userType351;
                }
                break;
            case 71:
                {
                    XamlUserType userType352;
                    userType352 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Calendar.ReentrantObservableCollection`1<System.DateTime>"));
                    userType352.CollectionAdd = VectorAdd_71_DateList;
                    userType352.SetIsReturnTypeStub();
                    xamlType = userType352;
                }
                break;
            case 72:
                {
                    XamlUserType userType353;
                    userType353 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<System.DateTime>"));
                    userType353.Activator = Activate_72_ReentrantObservableCollection;
                    userType353.CollectionAdd = VectorAdd_72_ReentrantObservableCollection;
                    xamlType = userType353;
                }
                break;
            case 73:
                {
                    XamlUserType userType354;
                    userType354 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType354.Activator = Activate_73_Collection;
                    userType354.CollectionAdd = VectorAdd_73_Collection;
                    xamlType = userType354;
                }
                break;
            case 74:
                {
                    XamlUserType userType355;
                    userType355 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType355.AddEnumValue("Unspecified", (object)System.DateTimeKind.Unspecified);
                    userType355.AddEnumValue("Utc", (object)System.DateTimeKind.Utc);
                    userType355.AddEnumValue("Local", (object)System.DateTimeKind.Local);
                    xamlType = userType355;
                }
                break;
            case 75:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 76:
                {
                    XamlUserType userType357;
                    userType357 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType357.SetIsReturnTypeStub();
                    userType357.SetIsLocalType();
                    xamlType = userType357;
                }
                break;
            case 77:
                {
                    XamlUserType userType360;
                    userType360 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType360.SetIsReturnTypeStub();
                    userType360.SetIsLocalType();
                    xamlType = userType360;
                }
                break;
            case 78:
                {
                    XamlUserType userType419;
                    userType419 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType419.AddEnumValue("Month", (object)C1.Xaml.Schedule.ViewType.Month);
                    userType419.AddEnumValue("Day", (object)C1.Xaml.Schedule.ViewType.Day);
                    userType419.AddEnumValue("WorkingWeek", (object)C1.Xaml.Schedule.ViewType.WorkingWeek);
                    userType419.AddEnumValue("Week", (object)C1.Xaml.Schedule.ViewType.Week);
                    userType419.AddEnumValue("Custom", (object)C1.Xaml.Schedule.ViewType.Custom);
                    userType419.SetIsLocalType();
                    xamlType = userType419;
                }
                break;
            case 79:
                {
                    XamlUserType userType420;
                    userType420 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.StyleSelector"));
                    userType420.Activator = Activate_79_C1StyleSelector;
                    xamlType = userType420;
                }
                break;
            case 80:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 81:
                {
                    XamlUserType userType423;
                    userType423 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType423.SetIsReturnTypeStub();
                    userType423.SetIsLocalType();
                    xamlType = userType423;
                }
                break;
            case 82:
                {
                    XamlUserType userType424;
                    userType424 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType424.SetIsReturnTypeStub();
                    userType424.SetIsLocalType();
                    xamlType = userType424;
                }
                break;
            case 83:
                {
                    XamlUserType userType425;
                    userType425 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.MulticastDelegate"));
                    userType425.SetIsReturnTypeStub();
                    xamlType = userType425;
                }
                break;
            case 84:
                {
                    XamlUserType userType427;
                    userType427 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Delegate"));
                    xamlType = userType427;
                }
                break;
            case 85:
                {
                    XamlUserType userType428;
                    userType428 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    xamlType = userType428;
                }
                break;
            case 86:
                {
                    XamlUserType userType429;
                    userType429 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType429.SetIsReturnTypeStub();
                    xamlType = userType429;
                }
                break;
            case 87:
                {
                    XamlUserType userType441;
                    userType441 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1StyleSelector"));
                    userType441.Activator = Activate_87_DayIntervalStyleSelector;
                    userType441.AddMemberName("Resources");
                    userType441.SetIsLocalType();
                    xamlType = userType441;
                }
                break;
            case 88:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 89:
                {
                    XamlUserType userType452;
                    userType452 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ListBoxItem"));
                    userType452.Activator = Activate_89_VisualIntervalPresenter;
                    userType452.AddMemberName("Interval");
                    userType452.SetIsLocalType();
                    xamlType = userType452;
                }
                break;
            case 90:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 91:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 92:
                {
                    XamlUserType userType461;
                    userType461 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1StyleSelector"));
                    userType461.Activator = Activate_92_TimeSlotStyleSelector;
                    userType461.AddMemberName("Resources");
                    userType461.SetIsLocalType();
                    xamlType = userType461;
                }
                break;
            case 93:
                {
                    XamlUserType userType464;
                    userType464 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType464.Activator = Activate_93_MisaViarNavigator;
                    userType464.AddMemberName("Header");
                    userType464.AddMemberName("Scheduler");
                    userType464.SetIsLocalType();
                    xamlType = userType464;
                }
                break;
            case 94:
                {
                    XamlUserType userType465;
                    userType465 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType465.Activator = Activate_94_AlternateMonthBrushConverter;
                    userType465.AddMemberName("AlternateMonthBrush");
                    userType465.SetIsLocalType();
                    xamlType = userType465;
                }
                break;
            case 95:
                {
                    XamlUserType userType466;
                    userType466 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType466.Activator = Activate_95_MonthToStringConverter;
                    userType466.SetIsLocalType();
                    xamlType = userType466;
                }
                break;
            case 96:
                {
                    XamlUserType userType467;
                    userType467 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType467.Activator = Activate_96_C1UniformGrid;
                    userType467.AddMemberName("Rows");
                    userType467.AddMemberName("Columns");
                    userType467.AddMemberName("FirstColumn");
                    xamlType = userType467;
                }
                break;
            case 97:
                {
                    XamlUserType userType473;
                    userType473 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Schedule.VisualIntervalsPresenter"));
                    userType473.Activator = Activate_97_MisaViarPresenter;
                    userType473.SetIsLocalType();
                    xamlType = userType473;
                }
                break;
            case 98:
                {
                    XamlUserType userType474;
                    userType474 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ListBox"));
                    userType474.Activator = Activate_98_VisualIntervalsPresenter;
                    userType474.AddMemberName("Scheduler");
                    userType474.SetIsLocalType();
                    xamlType = userType474;
                }
                break;
            case 99:
                {
                    XamlUserType userType475;
                    userType475 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Schedule.CoverElementsPane"));
                    userType475.Activator = Activate_99_AppointmentsCoverPane;
                    userType475.AddMemberName("IntervalAppointmentTemplate");
                    userType475.AddMemberName("ContentKind");
                    userType475.AddMemberName("UseSimpleLayout");
                    userType475.AddMemberName("AppointmentFilter");
                    userType475.AddMemberName("KeepTimesAtDrop");
                    userType475.SetIsLocalType();
                    xamlType = userType475;
                }
                break;
            case 100:
                {
                    XamlUserType userType479;
                    userType479 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType479.Activator = Activate_100_CoverElementsPane;
                    userType479.AddMemberName("IsDragDropDisabled");
                    userType479.AddMemberName("ExtendOnOverflow");
                    userType479.AddMemberName("CoverElementsMargin");
                    userType479.AddMemberName("SizingType");
                    userType479.AddMemberName("Owner");
                    userType479.AddMemberName("DataCoverElements");
                    userType479.AddMemberName("ChunkBreakingAngle");
                    userType479.AddMemberName("CoverElementsSize");
                    userType479.AddMemberName("PaneName");
                    userType479.AddMemberName("Orientation");
                    userType479.AddMemberName("CoverElementsOverflow");
                    userType479.AddMemberName("ContentKind");
                    userType479.SetIsLocalType();
                    xamlType = userType479;
                }
                break;
            case 101:
                {
                    XamlUserType userType480;
                    userType480 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType480.AddEnumValue("Fixed", (object)C1.Xaml.Schedule.SizingType.Fixed);
                    userType480.AddEnumValue("Proportional", (object)C1.Xaml.Schedule.SizingType.Proportional);
                    userType480.AddEnumValue("ExtendedSingle", (object)C1.Xaml.Schedule.SizingType.ExtendedSingle);
                    userType480.SetIsLocalType();
                    xamlType = userType480;
                }
                break;
            case 102:
                {
                    XamlUserType userType486;
                    userType486 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.MisaVia.C1ObservableKeyedCollection`2<Object, C1.Xaml.Schedule.CoverElement>"));
                    userType486.CollectionAdd = VectorAdd_102_CoverElementCollection;
                    userType486.SetIsReturnTypeStub();
                    userType486.SetIsLocalType();
                    xamlType = userType486;
                }
                break;
            case 103:
                {
                    XamlUserType userType487;
                    userType487 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.KeyedCollection`2<Object, C1.Xaml.Schedule.CoverElement>"));
                    userType487.CollectionAdd = VectorAdd_103_C1ObservableKeyedCollection;
                    userType487.SetIsLocalType();
                    xamlType = userType487;
                }
                break;
            case 104:
                {
                    XamlUserType userType488;
                    userType488 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.CoverElement>"));
                    userType488.CollectionAdd = VectorAdd_104_KeyedCollection;
                    xamlType = userType488;
                }
                break;
            case 105:
                {
                    XamlUserType userType489;
                    userType489 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType489.Activator = Activate_105_Collection;
                    userType489.CollectionAdd = VectorAdd_105_Collection;
                    xamlType = userType489;
                }
                break;
            case 106:
                {
                    XamlUserType userType563;
                    userType563 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType563.AddMemberName("DataObject");
                    userType563.AddMemberName("Chunks");
                    userType563.AddMemberName("CoveredElements");
                    userType563.SetIsLocalType();
                    xamlType = userType563;
                }
                break;
            case 107:
                {
                    XamlUserType userType564;
                    userType564 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.MisaVia.C1ObservableCollection`1<C1.Xaml.Schedule.CoverElementChunk>"));
                    userType564.CollectionAdd = VectorAdd_107_CoverElementChunkCollection;
                    userType564.SetIsReturnTypeStub();
                    userType564.SetIsLocalType();
                    xamlType = userType564;
                }
                break;
            case 108:
                {
                    XamlUserType userType565;
                    userType565 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.CoverElementChunk>"));
                    userType565.Activator = Activate_108_C1ObservableCollection;
                    userType565.CollectionAdd = VectorAdd_108_C1ObservableCollection;
                    userType565.SetIsLocalType();
                    xamlType = userType565;
                }
                break;
            case 109:
                {
                    XamlUserType userType566;
                    userType566 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType566.Activator = Activate_109_Collection;
                    userType566.CollectionAdd = VectorAdd_109_Collection;
                    xamlType = userType566;
                }
                break;
            case 110:
                {
                    XamlUserType userType579;
                    userType579 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType579.Activator = Activate_110_CoverElementChunk;
                    userType579.AddMemberName("Owner");
                    userType579.AddMemberName("CoveredElements");
                    userType579.AddMemberName("IsFirst");
                    userType579.AddMemberName("IsLast");
                    userType579.AddMemberName("ResizeThumbLeftMargin");
                    userType579.SetIsLocalType();
                    xamlType = userType579;
                }
                break;
            case 111:
                {
                    XamlUserType userType580;
                    userType580 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.MisaVia.C1ObservableKeyedCollection`2<Windows.UI.Xaml.FrameworkElement, C1.Xaml.Schedule.CoveredElement>"));
                    userType580.CollectionAdd = VectorAdd_111_CoveredElementsCollection;
                    userType580.SetIsReturnTypeStub();
                    userType580.SetIsLocalType();
                    xamlType = userType580;
                }
                break;
            case 112:
                {
                    XamlUserType userType581;
                    userType581 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.KeyedCollection`2<Windows.UI.Xaml.FrameworkElement, C1.Xaml.Schedule.CoveredElement>"));
                    userType581.CollectionAdd = VectorAdd_112_C1ObservableKeyedCollection;
                    userType581.SetIsLocalType();
                    xamlType = userType581;
                }
                break;
            case 113:
                {
                    XamlUserType userType582;
                    userType582 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.CoveredElement>"));
                    userType582.CollectionAdd = VectorAdd_113_KeyedCollection;
                    xamlType = userType582;
                }
                break;
            case 114:
                {
                    XamlUserType userType583;
                    userType583 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType583.Activator = Activate_114_Collection;
                    userType583.CollectionAdd = VectorAdd_114_Collection;
                    xamlType = userType583;
                }
                break;
            case 115:
                {
                    XamlUserType userType592;
                    userType592 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType592.AddMemberName("Owner");
                    userType592.SetIsLocalType();
                    xamlType = userType592;
                }
                break;
            case 116:
                {
                    XamlUserType userType594;
                    userType594 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType594.AddEnumValue("All", (object)C1.Xaml.Schedule.AppointmentFilterEnum.All);
                    userType594.AddEnumValue("Event", (object)C1.Xaml.Schedule.AppointmentFilterEnum.Event);
                    userType594.AddEnumValue("Appointment", (object)C1.Xaml.Schedule.AppointmentFilterEnum.Appointment);
                    userType594.SetIsLocalType();
                    xamlType = userType594;
                }
                break;
            case 117:
                {
                    XamlUserType userType597;
                    userType597 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType597.Activator = Activate_117_C1LoopPanel;
                    userType597.AddMemberName("InvisibleChildrenLayoutDelay");
                    userType597.AddMemberName("CanMove");
                    userType597.AddMemberName("CanMoveNext");
                    userType597.AddMemberName("CanMoveBack");
                    userType597.AddMemberName("SelectedIndex");
                    userType597.AddMemberName("IsLooping");
                    xamlType = userType597;
                }
                break;
            case 118:
                {
                    XamlUserType userType598;
                    userType598 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType598.Activator = Activate_118_IntervalAppointmentPresenter;
                    userType598.AddMemberName("TextWrapping");
                    userType598.AddMemberName("IsReadOnly");
                    userType598.AddMemberName("IntervalAppointment");
                    userType598.AddMemberName("Appointment");
                    userType598.AddMemberName("IsSelected");
                    userType598.AddMemberName("ShowTimeBorderThickness");
                    userType598.AddMemberName("ShowTime");
                    userType598.AddMemberName("IsNotAllDayEvent");
                    userType598.AddMemberName("IsOccurrence");
                    userType598.AddMemberName("IsException");
                    userType598.AddMemberName("LabelBrush");
                    userType598.SetIsLocalType();
                    xamlType = userType598;
                }
                break;
            case 119:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 120:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 121:
                {
                    XamlUserType userType600;
                    userType600 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Schedule.VisualIntervalsPresenter"));
                    userType600.Activator = Activate_121_VisualIntervalGroupsPresenter;
                    userType600.SetIsLocalType();
                    xamlType = userType600;
                }
                break;
            case 122:
                {
                    XamlUserType userType601;
                    userType601 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType601.Activator = Activate_122_TimeRuler;
                    userType601.AddMemberName("CurrentTimeTemplate");
                    userType601.AddMemberName("Scheduler");
                    userType601.SetIsLocalType();
                    xamlType = userType601;
                }
                break;
            case 123:
                {
                    XamlUserType userType604;
                    userType604 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.FrameworkElement"));
                    userType604.Activator = Activate_123_TimeRulerHelper;
                    userType604.AddMemberName("Interval");
                    userType604.AddMemberName("Hours");
                    userType604.AddMemberName("Minutes");
                    userType604.AddMemberName("IsZeroMinute");
                    userType604.SetIsLocalType();
                    xamlType = userType604;
                }
                break;
            case 124:
                {
                    XamlUserType userType605;
                    userType605 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType605.Activator = Activate_124_BooleanToVisibilityConverter;
                    xamlType = userType605;
                }
                break;
            case 125:
                {
                    XamlUserType userType610;
                    userType610 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType610.Activator = Activate_125_VisualIntervalToStringConverter;
                    userType610.SetIsLocalType();
                    xamlType = userType610;
                }
                break;
            case 126:
                {
                    XamlUserType userType611;
                    userType611 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType611.Activator = Activate_126_DateTimeToStringConverter;
                    userType611.SetIsLocalType();
                    xamlType = userType611;
                }
                break;
            case 127:
                {
                    XamlUserType userType612;
                    userType612 = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1WrapPanel"));
                    userType612.Activator = Activate_127_AppointmentWrapPanel;
                    userType612.AddMemberName("DockLastChildToEnd");
                    userType612.SetIsLocalType();
                    xamlType = userType612;
                }
                break;
            case 128:
                {
                    XamlUserType userType613;
                    userType613 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType613.Activator = Activate_128_C1WrapPanel;
                    userType613.AddMemberName("Orientation");
                    userType613.AddMemberName("ItemWidth");
                    userType613.AddMemberName("ItemHeight");
                    userType613.AddMemberName("BreakLine");
                    xamlType = userType613;
                }
                break;
            case 129:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break;
            case 130:
                {
                    XamlUserType userType614;
                    userType614 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType614.AddEnumValue("None", (object)C1.Xaml.BreakLine.None);
                    userType614.AddEnumValue("After", (object)C1.Xaml.BreakLine.After);
                    userType614.AddEnumValue("Before", (object)C1.Xaml.BreakLine.Before);
                    userType614.AddEnumValue("AfterAndBefore", (object)C1.Xaml.BreakLine.AfterAndBefore);
                    xamlType = userType614;
                }
                break;
            }
            return xamlType;
        }
    }
}
