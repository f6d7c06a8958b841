/*
 * Registers design-time metadata for the scheduler control and the types around it. Internal
 * presenter and helper types are grouped through the base helpers NoBrowsable, Part and
 * BasicBlendOnly, and the scheduler is marked with Main. The scheduler then gets two designer
 * features: a menu actions provider and MisaViarDefaults. Its properties and those of
 * CalendarHelper are either hidden from the property grid or sorted into the Common Properties,
 * View and Calendar categories. A few of them also get a type converter, an editor or forced
 * serialization.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using C1.Design;
using C1.MisaVia;

namespace C1.Xaml.Schedule.Design
{
    /// <summary>
    /// Provides design-time metadata for <see cref="MisaViar"/> and related types.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // The following types are passed to NoBrowsable; what that and the other grouping
            // helpers apply is decided by ProvideAttributeTableBase.
            NoBrowsable<ReminderListBoxItem>();
            NoBrowsable<RemindersListBox>();
            NoBrowsable<IntervalAppointmentPresenter>();
            NoBrowsable<CoverElementChunk>();
            NoBrowsable<CoverElementsPane>();
            NoBrowsable<NestedPropertySetter>();
            NoBrowsable<RecChoiceControl>();
            NoBrowsable<VisualIntervalPresenter>();

            // Presenter, ruler and panel types are registered through Part rather than
            // NoBrowsable.
            Part<AppointmentsCoverPane>();
            Part<MisaViarPresenter>();
            Part<VisualIntervalGroupsPresenter>();
            Part<VisualIntervalsPresenter>();
            Part<TimeRuler>();
            Part<TimeRulerHelper>();

            BasicBlendOnly<AppointmentWrapPanel>();
            BasicBlendOnly<EditAppointmentControl>();
            BasicBlendOnly<ShowRemindersControl>();

            // Main is applied to the scheduler itself before its features and property metadata
            // are added.
            Main<MisaViar>();

            // Two separate calls attach two FeatureAttribute entries to the scheduler, one for
            // menu actions and one for MisaViarDefaults, which clears layout values when the
            // control is created.
            AddCustomAttributes<MisaViar>(new[]
            {
                new FeatureAttribute(typeof(SchedulerMenuActionsProvider))
            });

            AddCustomAttributes<MisaViar>(new[]
            {
                new FeatureAttribute(typeof(MisaViarDefaults))
            });

            // CalendarHelper's day lists, holiday data, info and name arrays are hidden with
            // Browsable(false); among its members listed here, only WeekStart gets editing
            // support.
            AddCustomAttributes<CalendarHelper>(x => x.WorkDays, 
                new System.ComponentModel.BrowsableAttribute(false)
            );

            // WeekStart is serialized explicitly and edited as a day name through
            // DayOfWeekConverter. The grid shows, for example, "Monday" in the designer's culture
            // and accepts either that name or the English one.
            AddCustomAttributes<CalendarHelper>(x => x.WeekStart,
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                new TypeConverterAttribute(typeof(DayOfWeekConverter))
            );

            AddCustomAttributes<CalendarHelper>(x => x.Holidays,
                new System.ComponentModel.BrowsableAttribute(false) 
            );

            AddCustomAttributes<CalendarHelper>(x => x.WeekendExceptions,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<CalendarHelper>(x => x.NoWorkingDays,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<CalendarHelper>(x => x.Info,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<CalendarHelper>(x => x.FullMonthNames,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<CalendarHelper>(x => x.FullDayNames,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            // One category instance is created here and reused for each property placed under
            // Common Properties further down.
            var commonCat = new CategoryAttribute("Common Properties");
            // The members from here to AppointmentComparison each get only Browsable(false), so
            // they are hidden and carry no category.
            AddCustomAttributes<MisaViar>(x => x.ActiveReminders,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.SelectedDateTime,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.SelectedDateTimeInterval,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.SelectedIntervalAppointment,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.SelectedAppointment,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualStartTime,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisibleDates,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualTimeSpan,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualEndTime,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualIntervalScale,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualIntervalGroupDescriptions,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualIntervalGroupStyles,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.ViewStyleSelector,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualIntervalTemplate,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.VisualIntervalPanel,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.LargeStartTimeChange,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.SmallStartTimeChange,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.HasVisibleAppointments,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.BoldedDates,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.SelectedVisualInterval,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.NestedSetters,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            AddCustomAttributes<MisaViar>(x => x.AppointmentComparison,
                new System.ComponentModel.BrowsableAttribute(false)
            );

            // Settings, ShowWorkTimeOnly, AllDayAreaHeight and the two disable flags are shown
            // under Common Properties.
            AddCustomAttributes<MisaViar>(x => x.Settings,
                commonCat
            );

            AddCustomAttributes<MisaViar>(x => x.ShowWorkTimeOnly,
                commonCat
            );

            AddCustomAttributes<MisaViar>(x => x.AllDayAreaHeight,
                commonCat
            );

            AddCustomAttributes<MisaViar>(x => x.IsDragDropDisabled,
                commonCat
            );

            AddCustomAttributes<MisaViar>(x => x.IsInPlaceEditingDisabled,
                commonCat
            );

            // The View category and one BrowsableAttribute(true) instance are shared by ViewType
            // and Style.
            var viewCat = new CategoryAttribute("View");
            var viewBrowsable = new BrowsableAttribute(true);
            // ViewType is forced browsable, and DesignerSerializationVisibility.Visible tells the
            // designer to serialize its value directly.
            AddCustomAttributes<MisaViar>(x => x.ViewType,
                viewCat,
                viewBrowsable,
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)
            );

            // EditorBrowsable(Advanced) marks the style and template properties below as advanced
            // while keeping them in the View category.
            var advancedBrowsable = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
            AddCustomAttributes<MisaViar>(x => x.MonthStyle,
                viewCat,
                advancedBrowsable
            );

            AddCustomAttributes<MisaViar>(x => x.WeekStyle,
                viewCat,
                advancedBrowsable
            );

            AddCustomAttributes<MisaViar>(x => x.WorkingWeekStyle,
                viewCat,
                advancedBrowsable
            );

            AddCustomAttributes<MisaViar>(x => x.OneDayStyle,
                viewCat,
                advancedBrowsable
            );

            AddCustomAttributes<MisaViar>(x => x.EditAppointmentTemplate,
                viewCat,
                advancedBrowsable
            );

            AddCustomAttributes<MisaViar>(x => x.IntervalAppointmentTemplate,
                viewCat,
                advancedBrowsable
            );

            AddCustomAttributes<MisaViar>(x => x.ShowRemindersTemplate,
                viewCat,
                advancedBrowsable
            );

            AddCustomAttributes<MisaViar>(x => x.Template,
                viewCat,
                advancedBrowsable
            );

            // Style combines the ViewType treatment (forced browsable and visible serialization)
            // with the Advanced marking given to the templates above.
            AddCustomAttributes<MisaViar>(x => x.Style,
                viewCat,
                viewBrowsable,
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                advancedBrowsable
            );

            // The Calendar category groups the helper object, the Start/End range and the header
            // format strings.
            var calCat = new CategoryAttribute("Calendar");
            AddCustomAttributes<MisaViar>(x => x.CalendarHelper,
                calCat);

            // Start and End keep the Calendar category but get an editor attribute built from
            // EmptyEditor in place of the default value editor.
            AddCustomAttributes<MisaViar>(x => x.Start,
                calCat,
                PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));

            AddCustomAttributes<MisaViar>(x => x.End,
                calCat,
                PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));

            // The header format properties get only the category; their converters and editors
            // stay at the defaults.
            AddCustomAttributes<MisaViar>(x => x.DayViewDayHeaderFormat, calCat);
            AddCustomAttributes<MisaViar>(x => x.WeekViewDayHeaderFormat, calCat);
            AddCustomAttributes<MisaViar>(x => x.MonthViewDayHeaderMonthFormat, calCat);
            AddCustomAttributes<MisaViar>(x => x.MonthViewDayHeaderDayFormat, calCat);
            AddCustomAttributes<MisaViar>(x => x.MonthViewHeaderFormat, calCat);
        }
    }
}
