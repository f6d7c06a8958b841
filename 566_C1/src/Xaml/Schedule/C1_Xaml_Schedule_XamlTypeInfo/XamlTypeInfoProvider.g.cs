namespace C1.Xaml.Schedule.C1_Xaml_Schedule_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class XamlTypeInfoProvider
    {
    
        private string[] _typeNameTable;
        private global::System.Type[] _typeTable;
        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName;
        private global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType;
        private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember> _xamlMembers;

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
            {
                return xamlType;
            }
            int typeIndex = LookupTypeIndexByType(type);
            if(typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }
            global::C1.Xaml.Schedule.C1_Xaml_Schedule_XamlTypeInfo.XamlUserType xamlUserType = xamlType as global::C1.Xaml.Schedule.C1_Xaml_Schedule_XamlTypeInfo.XamlUserType;
            if (xamlType == null || (xamlUserType != null  && xamlUserType.IsReturnTypeStub && !xamlUserType.IsLocalType))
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
                _xamlTypeCacheByType.Add((global::System.Type) xamlType.UnderlyingType, xamlType);
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
            {
                return xamlType;
            }
            int typeIndex = LookupTypeIndexByName(typeName);
            if(typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }
            global::C1.Xaml.Schedule.C1_Xaml_Schedule_XamlTypeInfo.XamlUserType xamlUserType = xamlType as global::C1.Xaml.Schedule.C1_Xaml_Schedule_XamlTypeInfo.XamlUserType;
            if (xamlType == null || (xamlUserType != null && xamlUserType.IsReturnTypeStub && !xamlUserType.IsLocalType))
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
                _xamlTypeCacheByType.Add((global::System.Type) xamlType.UnderlyingType, xamlType);
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (string.IsNullOrEmpty(longMemberName)) 
            {
                return null;
            }

            global::Windows.UI.Xaml.Markup.IXamlMember xamlMember;
            if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
            {
                return xamlMember;
            }
            xamlMember = CreateXamlMember(longMemberName);
            if (xamlMember  != null)
            {
                _xamlMembers.Add(longMemberName, xamlMember);
            }
            return xamlMember;
        }


        private void InitTypeTables()
        {
            _typeNameTable = new string[131];
           _typeNameTable[0] = "C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment";
           _typeNameTable[1] = "C1.Util.Localization.ResourcesBase`1<C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment>";
           _typeNameTable[2] = "Object";
           _typeNameTable[3] = "C1.Xaml.DateTimeEditors.C1DateTimePicker";
           _typeNameTable[4] = "Windows.UI.Xaml.Controls.Control";
           _typeNameTable[5] = "C1.Xaml.DateTimeEditors.C1TimeEditorFormat";
           _typeNameTable[6] = "System.Enum";
           _typeNameTable[7] = "System.ValueType";
           _typeNameTable[8] = "C1.Xaml.DateTimeEditors.C1DatePickerFormat";
           _typeNameTable[9] = "TimeSpan";
           _typeNameTable[10] = "Boolean";
           _typeNameTable[11] = "System.DayOfWeek";
           _typeNameTable[12] = "C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode";
           _typeNameTable[13] = "System.Nullable`1<System.DateTime>";
           _typeNameTable[14] = "System.DateTime";
           _typeNameTable[15] = "Windows.UI.Xaml.CornerRadius";
           _typeNameTable[16] = "String";
           _typeNameTable[17] = "Double";
           _typeNameTable[18] = "Windows.UI.Xaml.Visibility";
           _typeNameTable[19] = "Windows.UI.Xaml.Style";
           _typeNameTable[20] = "Windows.UI.Xaml.Media.Brush";
           _typeNameTable[21] = "C1.Xaml.DateTimeEditors.C1TimeEditor";
           _typeNameTable[22] = "System.Nullable`1<TimeSpan>";
           _typeNameTable[23] = "Int32";
           _typeNameTable[24] = "C1.Xaml.CommandExtensions";
           _typeNameTable[25] = "Windows.UI.Xaml.UIElement";
           _typeNameTable[26] = "Windows.UI.Xaml.FrameworkElement";
           _typeNameTable[27] = "C1.Xaml.Schedule.EditAppointmentControl";
           _typeNameTable[28] = "Windows.UI.Xaml.Controls.UserControl";
           _typeNameTable[29] = "C1.MisaVia.Appointment";
           _typeNameTable[30] = "C1.MisaVia.BasePersistableObject";
           _typeNameTable[31] = "C1.Silverlight.Schedule.Resources.MisaVia_RecChoice";
           _typeNameTable[32] = "C1.Util.Localization.ResourcesBase`1<C1.Silverlight.Schedule.Resources.MisaVia_RecChoice>";
           _typeNameTable[33] = "C1.Xaml.Schedule.RecChoiceControl";
           _typeNameTable[34] = "System.Nullable`1<Boolean>";
           _typeNameTable[35] = "Windows.UI.Xaml.Controls.Flyout";
           _typeNameTable[36] = "C1.Silverlight.Schedule.Resources.MisaVia_ShowReminders";
           _typeNameTable[37] = "C1.Util.Localization.ResourcesBase`1<C1.Silverlight.Schedule.Resources.MisaVia_ShowReminders>";
           _typeNameTable[38] = "C1.Xaml.C1DockPanel";
           _typeNameTable[39] = "Windows.UI.Xaml.Controls.Panel";
           _typeNameTable[40] = "C1.Xaml.Dock";
           _typeNameTable[41] = "Windows.UI.Xaml.DependencyObject";
           _typeNameTable[42] = "C1.Xaml.Schedule.RemindersListBox";
           _typeNameTable[43] = "Windows.UI.Xaml.Controls.ListBox";
           _typeNameTable[44] = "Windows.UI.Xaml.Controls.ItemsControl";
           _typeNameTable[45] = "C1.Xaml.Schedule.MisaViar";
           _typeNameTable[46] = "C1.Xaml.Schedule.NestedPropertySetterCollection";
           _typeNameTable[47] = "System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.Schedule.NestedPropertySetter>";
           _typeNameTable[48] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.NestedPropertySetter>";
           _typeNameTable[49] = "C1.Xaml.Schedule.NestedPropertySetter";
           _typeNameTable[50] = "C1.Xaml.Schedule.ShowRemindersControl";
           _typeNameTable[51] = "C1.Xaml.Schedule.CoverElementsPane";
           _typeNameTable[52] = "C1.Xaml.Schedule.SizingType";
           _typeNameTable[53] = "C1.Xaml.Schedule.CoverElementCollection";
           _typeNameTable[54] = "C1.MisaVia.C1ObservableKeyedCollection`2<Object, C1.Xaml.Schedule.CoverElement>";
           _typeNameTable[55] = "System.Collections.ObjectModel.KeyedCollection`2<Object, C1.Xaml.Schedule.CoverElement>";
           _typeNameTable[56] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.CoverElement>";
           _typeNameTable[57] = "C1.Xaml.Schedule.CoverElement";
           _typeNameTable[58] = "C1.Xaml.Schedule.CoverElementChunkCollection";
           _typeNameTable[59] = "C1.MisaVia.C1ObservableCollection`1<C1.Xaml.Schedule.CoverElementChunk>";
           _typeNameTable[60] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.CoverElementChunk>";
           _typeNameTable[61] = "C1.Xaml.Schedule.CoverElementChunk";
           _typeNameTable[62] = "Windows.UI.Xaml.Controls.ContentControl";
           _typeNameTable[63] = "C1.Xaml.Schedule.CoveredElementsCollection";
           _typeNameTable[64] = "C1.MisaVia.C1ObservableKeyedCollection`2<Windows.UI.Xaml.FrameworkElement, C1.Xaml.Schedule.CoveredElement>";
           _typeNameTable[65] = "System.Collections.ObjectModel.KeyedCollection`2<Windows.UI.Xaml.FrameworkElement, C1.Xaml.Schedule.CoveredElement>";
           _typeNameTable[66] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.CoveredElement>";
           _typeNameTable[67] = "C1.Xaml.Schedule.CoveredElement";
           _typeNameTable[68] = "C1.Xaml.Schedule.VisualIntervalsPresenter";
           _typeNameTable[69] = "C1.Xaml.Schedule.TimeRuler";
           _typeNameTable[70] = "Windows.UI.Xaml.DataTemplate";
           _typeNameTable[71] = "C1.Xaml.Calendar.BooleanToVisibilityConverter";
           _typeNameTable[72] = "C1.Xaml.Schedule.VisualIntervalToStringConverter";
           _typeNameTable[73] = "C1.Xaml.Schedule.DateTimeToStringConverter";
           _typeNameTable[74] = "Windows.UI.Xaml.Controls.ItemsPanelTemplate";
           _typeNameTable[75] = "C1.Xaml.Schedule.IntervalGroupDescriptionCollection";
           _typeNameTable[76] = "System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.Schedule.VisualIntervalGroupDescription>";
           _typeNameTable[77] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.Schedule.VisualIntervalGroupDescription>";
           _typeNameTable[78] = "C1.Xaml.Schedule.VisualIntervalGroupDescription";
           _typeNameTable[79] = "C1.Xaml.GroupDescription";
           _typeNameTable[80] = "System.Collections.ObjectModel.ObservableCollection`1<Object>";
           _typeNameTable[81] = "System.Collections.ObjectModel.Collection`1<Object>";
           _typeNameTable[82] = "C1.Xaml.Schedule.IntervalGroupStyleCollection";
           _typeNameTable[83] = "System.Collections.ObjectModel.ObservableCollection`1<Windows.UI.Xaml.Controls.GroupStyle>";
           _typeNameTable[84] = "System.Collections.ObjectModel.Collection`1<Windows.UI.Xaml.Controls.GroupStyle>";
           _typeNameTable[85] = "Windows.UI.Xaml.Controls.GroupStyle";
           _typeNameTable[86] = "C1.MisaVia.MisaViaStorage";
           _typeNameTable[87] = "C1.MisaVia.StorageComponent";
           _typeNameTable[88] = "System.Collections.ObjectModel.ReadOnlyObservableCollection`1<C1.MisaVia.Reminder>";
           _typeNameTable[89] = "System.Collections.ObjectModel.ReadOnlyCollection`1<C1.MisaVia.Reminder>";
           _typeNameTable[90] = "C1.MisaVia.Reminder";
           _typeNameTable[91] = "C1.Xaml.Schedule.DateTimeInterval";
           _typeNameTable[92] = "C1.Xaml.Schedule.IntervalAppointment";
           _typeNameTable[93] = "C1.Xaml.Calendar.DateList";
           _typeNameTable[94] = "C1.Xaml.Calendar.ReentrantObservableCollection`1<System.DateTime>";
           _typeNameTable[95] = "System.Collections.ObjectModel.Collection`1<System.DateTime>";
           _typeNameTable[96] = "System.DateTimeKind";
           _typeNameTable[97] = "Int64";
           _typeNameTable[98] = "C1.Xaml.Schedule.VisualInterval";
           _typeNameTable[99] = "C1.Xaml.Schedule.SchedulerGroupItem";
           _typeNameTable[100] = "C1.Xaml.Schedule.ViewType";
           _typeNameTable[101] = "C1.Xaml.C1StyleSelector";
           _typeNameTable[102] = "Windows.UI.Xaml.Controls.StyleSelector";
           _typeNameTable[103] = "C1.Xaml.Schedule.MisaViarSettings";
           _typeNameTable[104] = "C1.Xaml.Schedule.CalendarHelper";
           _typeNameTable[105] = "System.Comparison`1<C1.MisaVia.Appointment>";
           _typeNameTable[106] = "System.MulticastDelegate";
           _typeNameTable[107] = "System.Delegate";
           _typeNameTable[108] = "Windows.UI.Notifications.ToastNotifier";
           _typeNameTable[109] = "C1.Xaml.Schedule.DayIntervalStyleSelector";
           _typeNameTable[110] = "Windows.UI.Xaml.ResourceDictionary";
           _typeNameTable[111] = "C1.Xaml.Schedule.VisualIntervalPresenter";
           _typeNameTable[112] = "Windows.UI.Xaml.Controls.ListBoxItem";
           _typeNameTable[113] = "C1.Xaml.Schedule.TimeSlotStyleSelector";
           _typeNameTable[114] = "C1.Xaml.Schedule.MisaViarNavigator";
           _typeNameTable[115] = "C1.Xaml.Schedule.AlternateMonthBrushConverter";
           _typeNameTable[116] = "C1.Xaml.Schedule.MonthToStringConverter";
           _typeNameTable[117] = "C1.Xaml.C1UniformGrid";
           _typeNameTable[118] = "C1.Xaml.Schedule.MisaViarPresenter";
           _typeNameTable[119] = "C1.Xaml.Schedule.AppointmentsCoverPane";
           _typeNameTable[120] = "C1.Xaml.Schedule.AppointmentFilterEnum";
           _typeNameTable[121] = "C1.Xaml.Calendar.C1LoopPanel";
           _typeNameTable[122] = "C1.Xaml.Schedule.IntervalAppointmentPresenter";
           _typeNameTable[123] = "Windows.UI.Xaml.TextWrapping";
           _typeNameTable[124] = "Windows.UI.Xaml.Thickness";
           _typeNameTable[125] = "C1.Xaml.Schedule.VisualIntervalGroupsPresenter";
           _typeNameTable[126] = "C1.Xaml.Schedule.TimeRulerHelper";
           _typeNameTable[127] = "C1.Xaml.Schedule.AppointmentWrapPanel";
           _typeNameTable[128] = "C1.Xaml.C1WrapPanel";
           _typeNameTable[129] = "Windows.UI.Xaml.Controls.Orientation";
           _typeNameTable[130] = "C1.Xaml.BreakLine";

            _typeTable = new global::System.Type[131];
           _typeTable[0] = typeof(global::C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment);
           _typeTable[1] = typeof(global::C1.Util.Localization.ResourcesBase<global::C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment>);
           _typeTable[2] = typeof(global::System.Object);
           _typeTable[3] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePicker);
           _typeTable[4] = typeof(global::Windows.UI.Xaml.Controls.Control);
           _typeTable[5] = typeof(global::C1.Xaml.DateTimeEditors.C1TimeEditorFormat);
           _typeTable[6] = typeof(global::System.Enum);
           _typeTable[7] = typeof(global::System.ValueType);
           _typeTable[8] = typeof(global::C1.Xaml.DateTimeEditors.C1DatePickerFormat);
           _typeTable[9] = typeof(global::System.TimeSpan);
           _typeTable[10] = typeof(global::System.Boolean);
           _typeTable[11] = typeof(global::System.DayOfWeek);
           _typeTable[12] = typeof(global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode);
           _typeTable[13] = typeof(global::System.Nullable<global::System.DateTime>);
           _typeTable[14] = typeof(global::System.DateTime);
           _typeTable[15] = typeof(global::Windows.UI.Xaml.CornerRadius);
           _typeTable[16] = typeof(global::System.String);
           _typeTable[17] = typeof(global::System.Double);
           _typeTable[18] = typeof(global::Windows.UI.Xaml.Visibility);
           _typeTable[19] = typeof(global::Windows.UI.Xaml.Style);
           _typeTable[20] = typeof(global::Windows.UI.Xaml.Media.Brush);
           _typeTable[21] = typeof(global::C1.Xaml.DateTimeEditors.C1TimeEditor);
           _typeTable[22] = typeof(global::System.Nullable<global::System.TimeSpan>);
           _typeTable[23] = typeof(global::System.Int32);
           _typeTable[24] = typeof(global::C1.Xaml.CommandExtensions);
           _typeTable[25] = typeof(global::Windows.UI.Xaml.UIElement);
           _typeTable[26] = typeof(global::Windows.UI.Xaml.FrameworkElement);
           _typeTable[27] = typeof(global::C1.Xaml.Schedule.EditAppointmentControl);
           _typeTable[28] = typeof(global::Windows.UI.Xaml.Controls.UserControl);
           _typeTable[29] = typeof(global::C1.MisaVia.Appointment);
           _typeTable[30] = typeof(global::C1.MisaVia.BasePersistableObject);
           _typeTable[31] = typeof(global::C1.Silverlight.Schedule.Resources.MisaVia_RecChoice);
           _typeTable[32] = typeof(global::C1.Util.Localization.ResourcesBase<global::C1.Silverlight.Schedule.Resources.MisaVia_RecChoice>);
           _typeTable[33] = typeof(global::C1.Xaml.Schedule.RecChoiceControl);
           _typeTable[34] = typeof(global::System.Nullable<global::System.Boolean>);
           _typeTable[35] = typeof(global::Windows.UI.Xaml.Controls.Flyout);
           _typeTable[36] = typeof(global::C1.Silverlight.Schedule.Resources.MisaVia_ShowReminders);
           _typeTable[37] = typeof(global::C1.Util.Localization.ResourcesBase<global::C1.Silverlight.Schedule.Resources.MisaVia_ShowReminders>);
           _typeTable[38] = typeof(global::C1.Xaml.C1DockPanel);
           _typeTable[39] = typeof(global::Windows.UI.Xaml.Controls.Panel);
           _typeTable[40] = typeof(global::C1.Xaml.Dock);
           _typeTable[41] = typeof(global::Windows.UI.Xaml.DependencyObject);
           _typeTable[42] = typeof(global::C1.Xaml.Schedule.RemindersListBox);
           _typeTable[43] = typeof(global::Windows.UI.Xaml.Controls.ListBox);
           _typeTable[44] = typeof(global::Windows.UI.Xaml.Controls.ItemsControl);
           _typeTable[45] = typeof(global::C1.Xaml.Schedule.MisaViar);
           _typeTable[46] = typeof(global::C1.Xaml.Schedule.NestedPropertySetterCollection);
           _typeTable[47] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.Schedule.NestedPropertySetter>);
           _typeTable[48] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.NestedPropertySetter>);
           _typeTable[49] = typeof(global::C1.Xaml.Schedule.NestedPropertySetter);
           _typeTable[50] = typeof(global::C1.Xaml.Schedule.ShowRemindersControl);
           _typeTable[51] = typeof(global::C1.Xaml.Schedule.CoverElementsPane);
           _typeTable[52] = typeof(global::C1.Xaml.Schedule.SizingType);
           _typeTable[53] = typeof(global::C1.Xaml.Schedule.CoverElementCollection);
           _typeTable[54] = typeof(global::C1.MisaVia.C1ObservableKeyedCollection<global::System.Object, global::C1.Xaml.Schedule.CoverElement>);
           _typeTable[55] = typeof(global::System.Collections.ObjectModel.KeyedCollection<global::System.Object, global::C1.Xaml.Schedule.CoverElement>);
           _typeTable[56] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.CoverElement>);
           _typeTable[57] = typeof(global::C1.Xaml.Schedule.CoverElement);
           _typeTable[58] = typeof(global::C1.Xaml.Schedule.CoverElementChunkCollection);
           _typeTable[59] = typeof(global::C1.MisaVia.C1ObservableCollection<global::C1.Xaml.Schedule.CoverElementChunk>);
           _typeTable[60] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.CoverElementChunk>);
           _typeTable[61] = typeof(global::C1.Xaml.Schedule.CoverElementChunk);
           _typeTable[62] = typeof(global::Windows.UI.Xaml.Controls.ContentControl);
           _typeTable[63] = typeof(global::C1.Xaml.Schedule.CoveredElementsCollection);
           _typeTable[64] = typeof(global::C1.MisaVia.C1ObservableKeyedCollection<global::Windows.UI.Xaml.FrameworkElement, global::C1.Xaml.Schedule.CoveredElement>);
           _typeTable[65] = typeof(global::System.Collections.ObjectModel.KeyedCollection<global::Windows.UI.Xaml.FrameworkElement, global::C1.Xaml.Schedule.CoveredElement>);
           _typeTable[66] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.CoveredElement>);
           _typeTable[67] = typeof(global::C1.Xaml.Schedule.CoveredElement);
           _typeTable[68] = typeof(global::C1.Xaml.Schedule.VisualIntervalsPresenter);
           _typeTable[69] = typeof(global::C1.Xaml.Schedule.TimeRuler);
           _typeTable[70] = typeof(global::Windows.UI.Xaml.DataTemplate);
           _typeTable[71] = typeof(global::C1.Xaml.Calendar.BooleanToVisibilityConverter);
           _typeTable[72] = typeof(global::C1.Xaml.Schedule.VisualIntervalToStringConverter);
           _typeTable[73] = typeof(global::C1.Xaml.Schedule.DateTimeToStringConverter);
           _typeTable[74] = typeof(global::Windows.UI.Xaml.Controls.ItemsPanelTemplate);
           _typeTable[75] = typeof(global::C1.Xaml.Schedule.IntervalGroupDescriptionCollection);
           _typeTable[76] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.Schedule.VisualIntervalGroupDescription>);
           _typeTable[77] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.VisualIntervalGroupDescription>);
           _typeTable[78] = typeof(global::C1.Xaml.Schedule.VisualIntervalGroupDescription);
           _typeTable[79] = typeof(global::C1.Xaml.GroupDescription);
           _typeTable[80] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::System.Object>);
           _typeTable[81] = typeof(global::System.Collections.ObjectModel.Collection<global::System.Object>);
           _typeTable[82] = typeof(global::C1.Xaml.Schedule.IntervalGroupStyleCollection);
           _typeTable[83] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::Windows.UI.Xaml.Controls.GroupStyle>);
           _typeTable[84] = typeof(global::System.Collections.ObjectModel.Collection<global::Windows.UI.Xaml.Controls.GroupStyle>);
           _typeTable[85] = typeof(global::Windows.UI.Xaml.Controls.GroupStyle);
           _typeTable[86] = typeof(global::C1.MisaVia.MisaViaStorage);
           _typeTable[87] = typeof(global::C1.MisaVia.StorageComponent);
           _typeTable[88] = typeof(global::System.Collections.ObjectModel.ReadOnlyObservableCollection<global::C1.MisaVia.Reminder>);
           _typeTable[89] = typeof(global::System.Collections.ObjectModel.ReadOnlyCollection<global::C1.MisaVia.Reminder>);
           _typeTable[90] = typeof(global::C1.MisaVia.Reminder);
           _typeTable[91] = typeof(global::C1.Xaml.Schedule.DateTimeInterval);
           _typeTable[92] = typeof(global::C1.Xaml.Schedule.IntervalAppointment);
           _typeTable[93] = typeof(global::C1.Xaml.Calendar.DateList);
           _typeTable[94] = typeof(global::C1.Xaml.Calendar.ReentrantObservableCollection<global::System.DateTime>);
           _typeTable[95] = typeof(global::System.Collections.ObjectModel.Collection<global::System.DateTime>);
           _typeTable[96] = typeof(global::System.DateTimeKind);
           _typeTable[97] = typeof(global::System.Int64);
           _typeTable[98] = typeof(global::C1.Xaml.Schedule.VisualInterval);
           _typeTable[99] = typeof(global::C1.Xaml.Schedule.SchedulerGroupItem);
           _typeTable[100] = typeof(global::C1.Xaml.Schedule.ViewType);
           _typeTable[101] = typeof(global::C1.Xaml.C1StyleSelector);
           _typeTable[102] = typeof(global::Windows.UI.Xaml.Controls.StyleSelector);
           _typeTable[103] = typeof(global::C1.Xaml.Schedule.MisaViarSettings);
           _typeTable[104] = typeof(global::C1.Xaml.Schedule.CalendarHelper);
           _typeTable[105] = typeof(global::System.Comparison<global::C1.MisaVia.Appointment>);
           _typeTable[106] = typeof(global::System.MulticastDelegate);
           _typeTable[107] = typeof(global::System.Delegate);
           _typeTable[108] = typeof(global::Windows.UI.Notifications.ToastNotifier);
           _typeTable[109] = typeof(global::C1.Xaml.Schedule.DayIntervalStyleSelector);
           _typeTable[110] = typeof(global::Windows.UI.Xaml.ResourceDictionary);
           _typeTable[111] = typeof(global::C1.Xaml.Schedule.VisualIntervalPresenter);
           _typeTable[112] = typeof(global::Windows.UI.Xaml.Controls.ListBoxItem);
           _typeTable[113] = typeof(global::C1.Xaml.Schedule.TimeSlotStyleSelector);
           _typeTable[114] = typeof(global::C1.Xaml.Schedule.MisaViarNavigator);
           _typeTable[115] = typeof(global::C1.Xaml.Schedule.AlternateMonthBrushConverter);
           _typeTable[116] = typeof(global::C1.Xaml.Schedule.MonthToStringConverter);
           _typeTable[117] = typeof(global::C1.Xaml.C1UniformGrid);
           _typeTable[118] = typeof(global::C1.Xaml.Schedule.MisaViarPresenter);
           _typeTable[119] = typeof(global::C1.Xaml.Schedule.AppointmentsCoverPane);
           _typeTable[120] = typeof(global::C1.Xaml.Schedule.AppointmentFilterEnum);
           _typeTable[121] = typeof(global::C1.Xaml.Calendar.C1LoopPanel);
           _typeTable[122] = typeof(global::C1.Xaml.Schedule.IntervalAppointmentPresenter);
           _typeTable[123] = typeof(global::Windows.UI.Xaml.TextWrapping);
           _typeTable[124] = typeof(global::Windows.UI.Xaml.Thickness);
           _typeTable[125] = typeof(global::C1.Xaml.Schedule.VisualIntervalGroupsPresenter);
           _typeTable[126] = typeof(global::C1.Xaml.Schedule.TimeRulerHelper);
           _typeTable[127] = typeof(global::C1.Xaml.Schedule.AppointmentWrapPanel);
           _typeTable[128] = typeof(global::C1.Xaml.C1WrapPanel);
           _typeTable[129] = typeof(global::Windows.UI.Xaml.Controls.Orientation);
           _typeTable[130] = typeof(global::C1.Xaml.BreakLine);


        }
        private int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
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
            if (_typeTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeTable.Length; i++)
            {
                if(type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        private object Activate_0_MisaVia_EditAppointment() { return new global::C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment(); }
        private object Activate_1_ResourcesBase() { return new global::C1.Util.Localization.ResourcesBase<global::C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment>(); }
        private object Activate_3_C1DateTimePicker() { return new global::C1.Xaml.DateTimeEditors.C1DateTimePicker(); }
        private object Activate_21_C1TimeEditor() { return new global::C1.Xaml.DateTimeEditors.C1TimeEditor(); }
        private object Activate_24_CommandExtensions() { return new global::C1.Xaml.CommandExtensions(); }
        private object Activate_27_EditAppointmentControl() { return new global::C1.Xaml.Schedule.EditAppointmentControl(); }
        private object Activate_29_Appointment() { return new global::C1.MisaVia.Appointment(); }
        private object Activate_31_MisaVia_RecChoice() { return new global::C1.Silverlight.Schedule.Resources.MisaVia_RecChoice(); }
        private object Activate_32_ResourcesBase() { return new global::C1.Util.Localization.ResourcesBase<global::C1.Silverlight.Schedule.Resources.MisaVia_RecChoice>(); }
        private object Activate_36_MisaVia_ShowReminders() { return new global::C1.Silverlight.Schedule.Resources.MisaVia_ShowReminders(); }
        private object Activate_37_ResourcesBase() { return new global::C1.Util.Localization.ResourcesBase<global::C1.Silverlight.Schedule.Resources.MisaVia_ShowReminders>(); }
        private object Activate_38_C1DockPanel() { return new global::C1.Xaml.C1DockPanel(); }
        private object Activate_42_RemindersListBox() { return new global::C1.Xaml.Schedule.RemindersListBox(); }
        private object Activate_45_MisaViar() { return new global::C1.Xaml.Schedule.MisaViar(); }
        private object Activate_47_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.Schedule.NestedPropertySetter>(); }
        private object Activate_48_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.NestedPropertySetter>(); }
        private object Activate_49_NestedPropertySetter() { return new global::C1.Xaml.Schedule.NestedPropertySetter(); }
        private object Activate_50_ShowRemindersControl() { return new global::C1.Xaml.Schedule.ShowRemindersControl(); }
        private object Activate_51_CoverElementsPane() { return new global::C1.Xaml.Schedule.CoverElementsPane(); }
        private object Activate_56_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.CoverElement>(); }
        private object Activate_59_C1ObservableCollection() { return new global::C1.MisaVia.C1ObservableCollection<global::C1.Xaml.Schedule.CoverElementChunk>(); }
        private object Activate_60_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.CoverElementChunk>(); }
        private object Activate_61_CoverElementChunk() { return new global::C1.Xaml.Schedule.CoverElementChunk(); }
        private object Activate_63_CoveredElementsCollection() { return new global::C1.Xaml.Schedule.CoveredElementsCollection(); }
        private object Activate_66_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.CoveredElement>(); }
        private object Activate_68_VisualIntervalsPresenter() { return new global::C1.Xaml.Schedule.VisualIntervalsPresenter(); }
        private object Activate_69_TimeRuler() { return new global::C1.Xaml.Schedule.TimeRuler(); }
        private object Activate_71_BooleanToVisibilityConverter() { return new global::C1.Xaml.Calendar.BooleanToVisibilityConverter(); }
        private object Activate_72_VisualIntervalToStringConverter() { return new global::C1.Xaml.Schedule.VisualIntervalToStringConverter(); }
        private object Activate_73_DateTimeToStringConverter() { return new global::C1.Xaml.Schedule.DateTimeToStringConverter(); }
        private object Activate_75_IntervalGroupDescriptionCollection() { return new global::C1.Xaml.Schedule.IntervalGroupDescriptionCollection(); }
        private object Activate_76_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.Schedule.VisualIntervalGroupDescription>(); }
        private object Activate_77_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Schedule.VisualIntervalGroupDescription>(); }
        private object Activate_78_VisualIntervalGroupDescription() { return new global::C1.Xaml.Schedule.VisualIntervalGroupDescription(); }
        private object Activate_80_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::System.Object>(); }
        private object Activate_81_Collection() { return new global::System.Collections.ObjectModel.Collection<global::System.Object>(); }
        private object Activate_82_IntervalGroupStyleCollection() { return new global::C1.Xaml.Schedule.IntervalGroupStyleCollection(); }
        private object Activate_83_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::Windows.UI.Xaml.Controls.GroupStyle>(); }
        private object Activate_84_Collection() { return new global::System.Collections.ObjectModel.Collection<global::Windows.UI.Xaml.Controls.GroupStyle>(); }
        private object Activate_87_StorageComponent() { return new global::C1.MisaVia.StorageComponent(); }
        private object Activate_93_DateList() { return new global::C1.Xaml.Calendar.DateList(); }
        private object Activate_94_ReentrantObservableCollection() { return new global::C1.Xaml.Calendar.ReentrantObservableCollection<global::System.DateTime>(); }
        private object Activate_95_Collection() { return new global::System.Collections.ObjectModel.Collection<global::System.DateTime>(); }
        private object Activate_101_C1StyleSelector() { return new global::C1.Xaml.C1StyleSelector(); }
        private object Activate_103_MisaViarSettings() { return new global::C1.Xaml.Schedule.MisaViarSettings(); }
        private object Activate_104_CalendarHelper() { return new global::C1.Xaml.Schedule.CalendarHelper(); }
        private object Activate_109_DayIntervalStyleSelector() { return new global::C1.Xaml.Schedule.DayIntervalStyleSelector(); }
        private object Activate_111_VisualIntervalPresenter() { return new global::C1.Xaml.Schedule.VisualIntervalPresenter(); }
        private object Activate_113_TimeSlotStyleSelector() { return new global::C1.Xaml.Schedule.TimeSlotStyleSelector(); }
    }
}
