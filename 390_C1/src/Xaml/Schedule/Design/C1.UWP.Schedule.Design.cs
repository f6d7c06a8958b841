/*
 * Design-time support for the MisaViar control. SchedulerMenuActionsProvider adds a context-menu
 * group whose actions edit the primary selection's model properties. ProvideAttributeTable gives
 * helper types and MisaViar properties their browsability, categories, editors and converters. It
 * also links the menu provider and the MisaViarDefaults initializer to MisaViar through
 * FeatureAttribute entries. DayOfWeekConverter maps between day names and DayOfWeek values, and
 * WorkDaysConverter uses it to turn comma-separated text into a list of days and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;

/// <summary>
/// Being a const, the version string is copied into any assembly that reads it when that assembly
/// is compiled.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
namespace C1.Xaml.Schedule.Design
{
    /// <summary>
    /// Adds a "MisaViar" group to the designer context menu for the primary selection, with a
    /// View drop-down and a Reset Appearance action.
    /// </summary>
    class SchedulerMenuActionsProvider : PrimarySelectionContextMenuProvider
    {
        /// <summary>
        /// Builds the whole menu tree once, when the provider is created. The four view actions
        /// share viewAction_Execute, which tells them apart only by Name, so each Name set here
        /// must match a case in that handler's switch.
        /// </summary>
        public SchedulerMenuActionsProvider()
        {
            // Unlike the items below, this group's display text is a fixed string and is not
            // passed through C1Localizer.
            MenuGroup schedulerGroup = new MenuGroup("SchedulerGroup", "MisaViar");

            MenuGroup viewGroup = new MenuGroup("View", Util.Localization.C1Localizer.GetString("View"));
            viewGroup.HasDropDown = true;

            // The braces only open a scope. The viewAction variable is reused for every view item,
            // so each item must be added to viewGroup before the variable is reassigned.
            MenuAction viewAction = new MenuAction(Util.Localization.C1Localizer.GetString("One Day"));
            {
                viewAction.Name = "OneDayStyle";
                viewAction.Execute += viewAction_Execute;
            }
            viewGroup.Items.Add(viewAction);
            viewAction = new MenuAction(Util.Localization.C1Localizer.GetString("Work Week"));
            {
                viewAction.Name = "WorkingWeekStyle";
                viewAction.Execute += viewAction_Execute;
            }
            viewGroup.Items.Add(viewAction);
            viewAction = new MenuAction(Util.Localization.C1Localizer.GetString("Week"));
            {
                viewAction.Name = "WeekStyle";
                viewAction.Execute += viewAction_Execute;
            }
            viewGroup.Items.Add(viewAction);
            viewAction = new MenuAction(Util.Localization.C1Localizer.GetString("Month"));
            {
                viewAction.Name = "MonthStyle";
                viewAction.Execute += viewAction_Execute;
            }
            viewGroup.Items.Add(viewAction);
            // The view drop-down goes into the scheduler group before the reset action, so it is
            // listed first.
            schedulerGroup.Items.Add(viewGroup);

            MenuAction resetAppearanceAction = new MenuAction(Util.Localization.C1Localizer.GetString("Reset Appearance"));
            {
                // This action gets no Name because its handler never reads one.
                resetAppearanceAction.Execute += resetAppearanceAction_Execute;
            }

            schedulerGroup.Items.Add(resetAppearanceAction);
            // The menu shows only the scheduler group; everything above is nested inside it.
            this.Items.Add(schedulerGroup);
        }
       
       
        /// <summary>
        /// Clears a fixed set of appearance properties, then Style, ViewType, Theme and
        /// RequestedTheme, all within one editing scope so they are undone as one step. If any
        /// property lookup or clear throws, Complete is never reached; the scope is disposed
        /// uncommitted, which reverts the clears already made, and the empty catch swallows the
        /// exception.
        /// </summary>
        private void resetAppearanceAction_Execute(object sender, MenuActionEventArgs e)
        {
            ModelItem selection = e.Selection.PrimarySelection;

            try
            {
                using (ModelEditingScope scope = selection.BeginEdit())
                {
                    // Remove changes made by this extension
                    selection.Properties["FontStyle"].ClearValue();
                    selection.Properties["FontWeight"].ClearValue();
                    selection.Properties["FontSize"].ClearValue();
                    selection.Properties["FontFamily"].ClearValue();
                    selection.Properties["BorderThickness"].ClearValue();
                    selection.Properties["Background"].ClearValue();
                    selection.Properties["BorderBrush"].ClearValue();
                    selection.Properties["GridLinesBrush"].ClearValue();
                    selection.Properties["TodayBackground"].ClearValue();
                    selection.Properties["ControlBackground"].ClearValue();
                    selection.Properties["ControlForeground"].ClearValue();
                    selection.Properties["Foreground"].ClearValue();
                    selection.Properties["AppointmentForeground"].ClearValue();
                    selection.Properties["AlternatingBackground"].ClearValue();
                    selection.Properties["SelectedBackground"].ClearValue();
                    
                    // Remove changes made not by this extension
                    selection.Properties["Style"].ClearValue();
                    selection.Properties["ViewType"].ClearValue();
                    selection.Properties["Theme"].ClearValue();
                    selection.Properties["RequestedTheme"].ClearValue();

                    // Commits every clear above as a single change. Disposing the scope without
                    // this call reverts them.
                    scope.Complete();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns the clicked menu item's Name into a ViewType value. For example,
        /// "WorkingWeekStyle" gives "WorkingWeek". "MonthStyle" has no case and keeps the starting
        /// value "Month", as does any other Name.
        /// </summary>
        private void viewAction_Execute(object sender, MenuActionEventArgs e)
        {
            MenuAction menuItem = sender as MenuAction;
            // If the sender is not a MenuAction, the handler returns without changing the
            // selection.
            if (menuItem == null)
            {
                return;
            }

            ModelItem selection = e.Selection.PrimarySelection;
            String viewType = "Month";

            switch (menuItem.Name)
            {
                case "OneDayStyle":
                    viewType = "Day";
                    break;
                case "WorkingWeekStyle":
                    viewType = "WorkingWeek";
                    break;
                case "WeekStyle":
                    viewType = "Week";
                    break;
            }

            // Writes the chosen view as a string, without an explicit editing scope or exception
            // handling.
            selection.Properties["ViewType"].SetValue(viewType);
        }
    }

    /// <summary>
    /// Registers design-time metadata: hides helper types and internal properties, groups the rest
    /// into categories, and attaches the menu provider and default initializer to MisaViar.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Works in two stages: whole types are passed to the base-class helpers, then individual
        /// properties get attributes through AddCustomAttributes.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Each type is passed to its named base-class helper, and MisaViar alone is passed to
            // Main.
            NoBrowsable<ReminderListBoxItem>();
            NoBrowsable<RemindersListBox>();
            NoBrowsable<IntervalAppointmentPresenter>();
            NoBrowsable<CoverElementChunk>();
            NoBrowsable<CoverElementsPane>();
            NoBrowsable<NestedPropertySetter>();
            NoBrowsable<RecChoiceControl>();
            NoBrowsable<VisualIntervalPresenter>();

            Part<AppointmentsCoverPane>();
            Part<MisaViarPresenter>();
            Part<VisualIntervalGroupsPresenter>();
            Part<VisualIntervalsPresenter>();
            Part<TimeRuler>();
            Part<TimeRulerHelper>();

            BasicBlendOnly<AppointmentWrapPanel>();
            BasicBlendOnly<EditAppointmentControl>();
            BasicBlendOnly<ShowRemindersControl>();

            Main<MisaViar>();

            // The FeatureAttribute entries tie the context menu and the default initializer to
            // MisaViar instances on the design surface.
            AddCustomAttributes(typeof(MisaViar), new FeatureAttribute(typeof(SchedulerMenuActionsProvider)));
            // The second feature entry is MisaViarDefaults, defined below, which adjusts a newly
            // created MisaViar.
            AddCustomAttributes(typeof(MisaViar), new FeatureAttribute(typeof(MisaViarDefaults)));

            // Most CalendarHelper properties are hidden from the property browser. WeekStart stays
            // visible and uses DayOfWeekConverter, so typed day names are converted to DayOfWeek
            // values.
            AddCustomAttributes<CalendarHelper>(x => x.WorkDays, new BrowsableAttribute(false));
            AddCustomAttributes<CalendarHelper>(x => x.WeekStart,
                new DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible),
                new TypeConverterAttribute(typeof(DayOfWeekConverter)));
            AddCustomAttributes<CalendarHelper>(x => x.Holidays, new BrowsableAttribute(false));
            AddCustomAttributes<CalendarHelper>(x => x.WeekendExceptions, new BrowsableAttribute(false));
            AddCustomAttributes<CalendarHelper>(x => x.NoWorkingDays, new BrowsableAttribute(false));
            AddCustomAttributes<CalendarHelper>(x => x.Info, new BrowsableAttribute(false));
            AddCustomAttributes<CalendarHelper>(x => x.FullMonthNames, new BrowsableAttribute(false));
            AddCustomAttributes<CalendarHelper>(x => x.FullDayNames, new BrowsableAttribute(false));

            // One CategoryAttribute instance is shared by all five properties placed in "Common
            // Properties" below.
            CategoryAttribute commonCategory = new CategoryAttribute("Common Properties");

            // These MisaViar properties are hidden from the property browser with
            // Browsable(false).
            AddCustomAttributes<MisaViar>(x => x.ActiveReminders, new BrowsableAttribute(false));

            AddCustomAttributes<MisaViar>(x => x.SelectedDateTime, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.SelectedDateTimeInterval, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.SelectedIntervalAppointment, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.SelectedAppointment, new BrowsableAttribute(false));

            // Appointment Time
            AddCustomAttributes<MisaViar>(x => x.VisualStartTime, new BrowsableAttribute(false));

            // Visual (Time) Intervals
            AddCustomAttributes<MisaViar>(x => x.VisibleDates, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.VisualTimeSpan, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.VisualEndTime, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.VisualIntervalScale, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.SmallVisualIntervalScale, new BrowsableAttribute(false));

            // Visual Interval Groups
            AddCustomAttributes<MisaViar>(x => x.VisualIntervalGroupDescriptions, new BrowsableAttribute(false));

            // Styles
            AddCustomAttributes<MisaViar>(x => x.VisualIntervalGroupStyles, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.ViewStyleSelector, new BrowsableAttribute(false));
            // Templates
            AddCustomAttributes<MisaViar>(x => x.VisualIntervalTemplate, new BrowsableAttribute(false));
            
            AddCustomAttributes<MisaViar>(x => x.VisualIntervalPanel, new BrowsableAttribute(false));

            // Actions
            AddCustomAttributes<MisaViar>(x => x.LargeStartTimeChange, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.SmallStartTimeChange, new BrowsableAttribute(false));

            AddCustomAttributes<MisaViar>(x => x.HasVisibleAppointments, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.BoldedDates, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.SelectedVisualInterval, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.NestedSetters, new BrowsableAttribute(false));
            AddCustomAttributes<MisaViar>(x => x.AppointmentComparison, new BrowsableAttribute(false));

            // These five properties are grouped under "Common Properties" using the shared
            // attribute.
            AddCustomAttributes<MisaViar>(x => x.Settings, commonCategory);
            AddCustomAttributes<MisaViar>(x => x.ShowWorkTimeOnly, commonCategory);
            AddCustomAttributes<MisaViar>(x => x.AllDayAreaHeight, commonCategory);
            AddCustomAttributes<MisaViar>(x => x.IsDragDropDisabled, commonCategory);
            AddCustomAttributes<MisaViar>(x => x.IsInPlaceEditingDisabled, commonCategory);


            // Attribute instances shared by the View-category properties below.
            CategoryAttribute viewCategory = new CategoryAttribute("View");
            BrowsableAttribute browsableTrue = new BrowsableAttribute(true);
            EditorBrowsableAttribute editorAdvanced = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
            
            // ViewType is marked both browsable and serialization-visible. It is the same property
            // that viewAction_Execute sets and resetAppearanceAction_Execute clears.
            AddCustomAttributes<MisaViar>(x => x.ViewType, viewCategory, browsableTrue, new DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible));
            // Style and template properties go under View and are marked Advanced for editor
            // browsing.
            AddCustomAttributes<MisaViar>(x => x.MonthStyle, viewCategory, editorAdvanced);
            AddCustomAttributes<MisaViar>(x => x.WeekStyle, viewCategory, editorAdvanced);
            AddCustomAttributes<MisaViar>(x => x.WorkingWeekStyle, viewCategory, editorAdvanced);
            AddCustomAttributes<MisaViar>(x => x.OneDayStyle, viewCategory, editorAdvanced);
            AddCustomAttributes<MisaViar>(x => x.EditAppointmentTemplate, viewCategory, editorAdvanced);
            AddCustomAttributes<MisaViar>(x => x.IntervalAppointmentTemplate, viewCategory, editorAdvanced);
            AddCustomAttributes<MisaViar>(x => x.ShowRemindersTemplate, viewCategory, editorAdvanced);
            AddCustomAttributes<MisaViar>(x => x.Template, viewCategory, editorAdvanced);
            // Style combines all three shared View attributes with a serialization-visible
            // attribute.
            AddCustomAttributes<MisaViar>(x => x.Style, viewCategory, browsableTrue, new DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible), editorAdvanced);

            CategoryAttribute calendarCategory = new CategoryAttribute("Calendar");
            AddCustomAttributes<MisaViar>(x => x.CalendarHelper, calendarCategory);
            // Start and End get C1.Design.EmptyEditor as their property value editor, in addition
            // to the Calendar category.
            AddCustomAttributes<MisaViar>(x => x.Start, calendarCategory, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<MisaViar>(x => x.End, calendarCategory, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<MisaViar>(x => x.DayViewDayHeaderFormat, calendarCategory);
            AddCustomAttributes<MisaViar>(x => x.WeekViewDayHeaderFormat, calendarCategory);
            AddCustomAttributes<MisaViar>(x => x.MonthViewDayHeaderMonthFormat, calendarCategory);
            AddCustomAttributes<MisaViar>(x => x.MonthViewDayHeaderDayFormat, calendarCategory);
            AddCustomAttributes<MisaViar>(x => x.MonthViewHeaderFormat, calendarCategory);
        }
    }
    /// <summary>
    /// Default initializer for MisaViar, attached through the FeatureAttribute entry above. It
    /// removes layout values from a newly created item so that Margin, size and alignment are not
    /// set in the markup.
    /// </summary>
    class MisaViarDefaults : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            // The base defaults run first, so the clears below apply after anything the base sets.
            base.InitializeDefaults(item);
            
            item.Properties["Margin"].ClearValue();
            item.Properties["Height"].ClearValue();
            item.Properties["Width"].ClearValue();
            item.Properties["HorizontalAlignment"].ClearValue();
            item.Properties["VerticalAlignment"].ClearValue();
        }
    }  
    /// <summary>
    /// Enum converter for DayOfWeek that reads and writes full day names instead of only enum
    /// member names.
    /// </summary>
    class DayOfWeekConverter : EnumConverter
    {
        /// <summary>
        /// Lists every DayOfWeek value in enum order, Sunday through Saturday. ConvertFrom scans it
        /// to find a name match, and the first match wins.
        /// </summary>
        public static DayOfWeek[] AllWeekDays = new DayOfWeek[]
            {
                DayOfWeek.Sunday,
                DayOfWeek.Monday,
                DayOfWeek.Tuesday,
                DayOfWeek.Wednesday,
                DayOfWeek.Thursday,
                DayOfWeek.Friday,
                DayOfWeek.Saturday
            };
        public DayOfWeekConverter() : base(typeof(DayOfWeek))
        {
        }

        /// <summary>
        /// A string is trimmed and lowercased, then compared with each lowercased full day name,
        /// first in the given culture and then in en-US. For example, " Monday " becomes "monday"
        /// and matches DayOfWeek.Monday in an English culture. Non-strings and unmatched strings go
        /// to the base EnumConverter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value as string;
            if (stringValue != null)
            {
                string tstr = stringValue.Trim().ToLower();
                foreach (DayOfWeek d in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(d).ToLower() == tstr)
                        return d;
                }
                // Because culture is reassigned here, an unmatched string reaches the base
                // conversion with en-US rather than the caller's culture.
                culture = new CultureInfo("en-US");
                foreach (DayOfWeek d in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(d).ToLower() == tstr)
                        return d;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// A DayOfWeek converts to the full day name in the given culture, the form ConvertFrom
        /// accepts in that same culture. All other requests go to the base class.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DayOfWeek)
            {
                return culture.DateTimeFormat.GetDayName((DayOfWeek)value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    /// <summary>
    /// Converts between comma-separated day names and the WorkDays collection, one day at a time
    /// through DayOfWeekConverter.
    /// </summary>
    class WorkDaysConverter : TypeConverter
    {
        /// <summary>
        /// Resolved once, in the static constructor, by type name from MisaViar's assembly.
        /// Assembly.GetType returns null when no type with that name exists.
        /// </summary>
        public static Type workDaysType;
        static WorkDaysConverter()
        {
            workDaysType = System.Reflection.Assembly.GetAssembly(typeof(MisaViar)).GetType("C1.MisaVia.WorkDays");
        }

        /// <summary>
        /// Only string input is accepted for conversion.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) 
                return true;
            return false;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string) 
                return FromString((string)value);
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Reports string and InstanceDescriptor as targets. ConvertTo handles string itself and
        /// sends every other target, InstanceDescriptor included, to the base class.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {            
            if (destinationType != typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) &&
              destinationType != typeof(string))
            {
                return false;
            }
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string)) 
                return ToString(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
        /// <summary>
        /// Creates a WorkDays instance and reads it as a List of DayOfWeek, so the as cast gives
        /// null unless that type derives from List of DayOfWeek. Each comma-separated piece is
        /// trimmed and converted with invariant culture. Repeats are dropped and first-occurrence
        /// order is kept, so "Monday, Tuesday,Monday" gives Monday, Tuesday.
        /// </summary>
        internal static List<DayOfWeek> FromString(string s)
        {
            List<DayOfWeek> newperiod = Activator.CreateInstance(workDaysType) as List<DayOfWeek>;
            DayOfWeekConverter pc = new DayOfWeekConverter();
            char[] splitter = ",".ToCharArray();
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (string d in s.Split(splitter))
            {
                // ConvertFrom returns object, so the result is cast back to DayOfWeek before the
                // duplicate check.
                DayOfWeek dt = (DayOfWeek)pc.ConvertFrom(null, ci, d.Trim());
                if (!newperiod.Contains(dt))
                    newperiod.Add(dt);
            }
            return newperiod;
        }
        /// <summary>
        /// Joins the invariant-culture day names with commas and no spaces. For example, Monday and
        /// Friday become "Monday,Friday", which FromString reads back unchanged. An empty list
        /// gives an empty string.
        /// </summary>
        internal static string ToString(object o)
        {
            List<DayOfWeek> period = o as List<DayOfWeek>;
            StringBuilder sb = new StringBuilder();
            char[] splitter = ",".ToCharArray();
            DayOfWeekConverter pc = new DayOfWeekConverter();
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (DayOfWeek dt in period)
            {
                sb.Append(pc.ConvertTo(null, ci, dt, typeof(string)));
                // A separator is added after every name, and the final one is removed afterwards.
                sb.Append(splitter[0]);
            }
            // Only removes the trailing comma when at least one name was written, so an empty list
            // does not cause an out-of-range Remove.
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
    }
}
