/*
 * Registers design-time metadata for the scheduler types from one hook overridden from
 * ProvideAttributeTableBase. Internal and template-part types are passed by name to base helpers,
 * and MisaViar receives the context-menu provider and the default initializer as features.
 * MisaViar and CalendarHelper properties are either hidden from the property browser or placed in
 * the Common Properties, View or Calendar category. WeekStart gets DayOfWeekConverter, and Start
 * and End get EmptyEditor as their value editor.
 */
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Controls.Primitives;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;


using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using C1.Design;

namespace C1.Xaml.Schedule.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		/// <summary>
		/// Type and property names here are plain strings, so the compiler does not catch a renamed
		/// member of MisaViar or CalendarHelper; any rename must be repeated in this method.
		/// </summary>
		protected override void AttributeTableHook()
		{
			// Hide internal
			NoBrowsable("ReminderListBoxItem");
			NoBrowsable("RemindersListBox");
			NoBrowsable("IntervalAppointmentPresenter");
			NoBrowsable("CoverElementChunk");
			NoBrowsable("CoverElementsPane");
			NoBrowsable("NestedPropertySetter");
			NoBrowsable("RecChoiceControl");
			NoBrowsable("VisualIntervalPresenter");

			// Called parts
			Part("AppointmentsCoverPane");
			Part("MisaViarPresenter");
			Part("VisualIntervalGroupsPresenter");
			Part("VisualIntervalsPresenter");
			Part("TimeRuler");
			Part("TimeRulerHelper");

			// These three types go to BasicBlendOnly, separately from the hidden and part types
			// above.
			BasicBlendOnly("AppointmentWrapPanel");
			BasicBlendOnly("EditAppointmentControl");
			BasicBlendOnly("ShowRemindersControl");


			// MisaViar is the main control; the menu provider and default initializer below are
			// attached to it as features.
			Main("MisaViar");
			// Each FeatureAttribute makes the designer create the given type for MisaViar
			// instances. The menu provider adds the scheduler context menu, and MisaViarDefaults
			// clears layout values when an instance is first created.
			AddCustomAttributes("MisaViar", new Attribute[] { new FeatureAttribute(typeof(SchedulerMenuActionsProvider)) });
			AddCustomAttributes("MisaViar", new Attribute[] { new FeatureAttribute(typeof(MisaViarDefaults)) });
			// Of the CalendarHelper properties named here, WeekStart alone stays visible; the
			// others are hidden with BrowsableAttribute(false).
			AddCustomAttributes("CalendarHelper", "WorkDays", new Attribute[] { new BrowsableAttribute(false) });
			// WeekStart is serialized as visible and converted through DayOfWeekConverter, so day
			// names are accepted as input. For example, with culture de-DE, both "Montag" and
			// "Monday" become DayOfWeek.Monday.
			AddCustomAttributes("CalendarHelper", "WeekStart", new Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible), new TypeConverterAttribute(typeof(DayOfWeekConverter)) });
			AddCustomAttributes("CalendarHelper", "Holidays", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("CalendarHelper", "WeekendExceptions", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("CalendarHelper", "NoWorkingDays", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("CalendarHelper", "Info", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("CalendarHelper", "FullMonthNames", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("CalendarHelper", "FullDayNames", new Attribute[] { new BrowsableAttribute(false) });
			// One CategoryAttribute instance is shared by every property placed in Common
			// Properties; the View and Calendar categories below are shared the same way.
			var commonCategory = new CategoryAttribute("Common Properties");
			
			// From here through AppointmentComparison, MisaViar properties are hidden from the
			// property browser; BrowsableAttribute(false) changes only designer display, not the
			// property itself.
			AddCustomAttributes("MisaViar", "ActiveReminders", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "SelectedDateTime", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "SelectedDateTimeInterval", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "SelectedIntervalAppointment", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "SelectedAppointment", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualStartTime", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisibleDates", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualTimeSpan", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualEndTime", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualIntervalScale", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "SmallVisualIntervalScale", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualIntervalGroupDescriptions", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualIntervalGroupStyles", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "ViewStyleSelector", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualIntervalTemplate", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "VisualIntervalPanel", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "LargeStartTimeChange", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "SmallStartTimeChange", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "HasVisibleAppointments", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "BoldedDates", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "SelectedVisualInterval", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "NestedSetters", new Attribute[] { new BrowsableAttribute(false) });
			AddCustomAttributes("MisaViar", "AppointmentComparison", new Attribute[] { new BrowsableAttribute(false) });
			// These five properties only gain the Common Properties category; their browsability
			// is not changed here.
			AddCustomAttributes("MisaViar", "Settings", new Attribute[] { commonCategory });
			AddCustomAttributes("MisaViar", "ShowWorkTimeOnly", new Attribute[] { commonCategory });
			AddCustomAttributes("MisaViar", "AllDayAreaHeight", new Attribute[] { commonCategory });
			AddCustomAttributes("MisaViar", "IsDragDropDisabled", new Attribute[] { commonCategory });
			AddCustomAttributes("MisaViar", "IsInPlaceEditingDisabled", new Attribute[] { commonCategory });
			var viewCategory = new CategoryAttribute("View");
			// One Browsable(true) instance is reused for ViewType and Style.
			BrowsableAttribute browsable = new BrowsableAttribute(true);
			// ViewType is made browsable and is serialized as visible; the View actions of the
			// context menu write this same property, and Reset Appearance clears it.
			AddCustomAttributes("MisaViar", "ViewType", new Attribute[] { viewCategory, browsable, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible) });
			// EditorBrowsableState.Advanced marks the style and template properties as advanced,
			// so editors that honour it can keep them out of the default member lists.
			EditorBrowsableAttribute editorBrowsable = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
			AddCustomAttributes("MisaViar", "MonthStyle", new Attribute[] { viewCategory, editorBrowsable });
			AddCustomAttributes("MisaViar", "WeekStyle", new Attribute[] { viewCategory, editorBrowsable });
			AddCustomAttributes("MisaViar", "WorkingWeekStyle", new Attribute[] { viewCategory, editorBrowsable });
			AddCustomAttributes("MisaViar", "OneDayStyle", new Attribute[] { viewCategory, editorBrowsable });
			AddCustomAttributes("MisaViar", "EditAppointmentTemplate", new Attribute[] { viewCategory, editorBrowsable });
			AddCustomAttributes("MisaViar", "IntervalAppointmentTemplate", new Attribute[] { viewCategory, editorBrowsable });
			AddCustomAttributes("MisaViar", "ShowRemindersTemplate", new Attribute[] { viewCategory, editorBrowsable });
			AddCustomAttributes("MisaViar", "Template", new Attribute[] { viewCategory, editorBrowsable });
			// Style gets every View attribute at once: the category, Browsable(true), Visible
			// serialization and the Advanced editor state.
			AddCustomAttributes("MisaViar", "Style", new Attribute[] { viewCategory, browsable, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible), editorBrowsable });
		    // The Calendar category groups CalendarHelper, the Start/End range and the header
		    // format properties.
		    var calendarCategory = new CategoryAttribute("Calendar");

            AddCustomAttributes("MisaViar", "CalendarHelper", new Attribute[] { calendarCategory });
		    // Start and End get EmptyEditor as their property value editor through
		    // PropertyValueEditor.CreateEditorAttribute, in place of the designer's default inline
		    // editor.
		    AddCustomAttributes("MisaViar", "Start",
		        new Attribute[]
		        {calendarCategory,PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor))});
            AddCustomAttributes("MisaViar", "End",
                new Attribute[] { calendarCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });
            AddCustomAttributes("MisaViar", "DayViewDayHeaderFormat", new Attribute[] { calendarCategory });
            AddCustomAttributes("MisaViar", "WeekViewDayHeaderFormat", new Attribute[] { calendarCategory });
            AddCustomAttributes("MisaViar", "MonthViewDayHeaderMonthFormat", new Attribute[] { calendarCategory });
            AddCustomAttributes("MisaViar", "MonthViewDayHeaderDayFormat", new Attribute[] { calendarCategory });
            AddCustomAttributes("MisaViar", "MonthViewHeaderFormat", new Attribute[] { calendarCategory });
        }
	}
}
