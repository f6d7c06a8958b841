/*
 * Holds the control's conflict-handling settings and supplies the type converters that shape how
 * related objects look and serialize in a property grid. Options keeps a back-reference to its
 * RenvaLin view. Setting OutlineColumn repaints that view, and ColumnsDropDownConverter reads the
 * view's columns to fill the OutlineColumn drop-down. Most converters here only reorder the
 * properties of the object being edited. FieldStyleConverter also produces constructor calls for
 * designer code, and CalendarPropertyConverter maps a task's calendar to and from names, using the
 * schedule it reaches through Task.Project.View. TaskDatePoint is a plain pair of a task and a
 * date.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Xml.Serialization;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
    #region Options

    /// <summary>
    /// Defines various option settings of control.
    /// </summary>
    [Serializable]
    [XmlRoot("options")]
    public class Options
    {
        #region ** fields
        /// <summary>
        /// No initializer, so this starts at the enum's zero value; each of the other fields below
        /// starts at the value named in its property's DefaultValue attribute.
        /// </summary>
        ResolveConflict _resolveConstrainType;
        bool _askAboutNonworkingStart = true;
        bool _askAboutConstraintType = true;
        bool _askAboutProjectLimits = true;
        ResolveStartConflict _resolveStartConflict = ResolveStartConflict.MoveToNextWorking;
        ResolveConflict _resolveProjectLimits = ResolveConflict.Continue;
        /// <summary>
        /// Starts empty, matching DefaultValue("") on OutlineColumn, so an untouched value counts
        /// as default and the designer leaves it out.
        /// </summary>
        string _outlineColumn = "";
        #endregion

        #region options
        #region ctor
        /// <summary>
        /// Leaves View null. OutlineColumn changes then repaint nothing, and
        /// ColumnsDropDownConverter falls back to its base, which offers no list.
        /// </summary>
        internal Options()
        {
        }

        /// <summary>
        /// Use this constructor when the options belong to a live control.
        /// </summary>
        internal Options(RenvaLin view)
        {
            // This back-reference lets OutlineColumn changes repaint the control and lets
            // ColumnsDropDownConverter list the control's column captions.
            View = view;
        }
        #endregion

        #region AskAboutConstraintType

        /// <summary>
        /// Gets or sets a value indicating whether the Constraint Type dialog will be shown on moving task.
        /// The default  is true.
        /// </summary>
        [C1Description("Options.AskAboutConstraintType", "Indicates whether the Constraint Type dialog will be shown on moving task.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [XmlAttribute("askAboutConstraintType")]
        public bool AskAboutConstraintType
        {
            get { return _askAboutConstraintType; }
            set { _askAboutConstraintType = value; }
        }
        #endregion

        #region HowToResolveConstraintType

        /// <summary>
        /// Gets or sets a value indicating how the constraint type conflict will be resolved.
        /// The default value is ResolveConflict.Cancel.
        /// </summary>
        [C1Description("Options.HowToResolveConstraintType", "Defines how the constraint type conflict will be resolved.")]
        [DefaultValue(ResolveConflict.Cancel)]
        [XmlAttribute("howToResolveConstraintType")]
        public ResolveConflict HowToResolveConstraintType
        {
            // The setter stores any value as given, with no range check against the enum's defined
            // members.
            get { return _resolveConstrainType; }
            set { _resolveConstrainType = value; }
        }
        #endregion

        #region AskAboutNonworkingStart

        /// <summary>
        /// Gets or sets a value indicating whether the Conflict Resolver dialog will be shown on create task starting from nonworking day.
        /// The default  is true.
        /// </summary>
        [C1Description("Options.AskAboutNonworkingStart", "Indicates whether the Conflict Resolver dialog will be shown on create task starting from nonworking day.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [XmlAttribute("askAboutNonworkingStart")]
        public bool AskAboutNonworkingStart
        {
            get { return _askAboutNonworkingStart; }
            set { _askAboutNonworkingStart = value; }
        }
        #endregion

        #region HowToResolveStartConflict

        /// <summary>
        /// Gets or sets a value indicating how the task starting conflict will be resolved.
        /// The default value is ResolveStartConflict.MoveToNextWorking.
        /// </summary>
        [C1Description("Options.HowToResolveStartConflict", "Defines how the task starting conflict will be resolved.")]
        [DefaultValue(ResolveStartConflict.MoveToNextWorking)]
        [XmlAttribute("howToResolveStartConflict")]
        public ResolveStartConflict HowToResolveStartConflict
        {
            get { return _resolveStartConflict; }
            set { _resolveStartConflict = value; }
        }
        #endregion

        #region AskAboutProjectLimits

        /// <summary>
        /// Gets or sets a value indicating whether the Conflict Resolver dialog will be shown on moving task to outside the project.
        /// The default  is true.
        /// </summary>
        [C1Description("Options.AskAboutProjectLimits", "Indicates whether the Conflict Resolver dialog will be shown on moving task to outside the project.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [XmlAttribute("askAboutProjectLimits")]
        public bool AskAboutProjectLimits
        {
            get { return _askAboutProjectLimits; }
            set { _askAboutProjectLimits = value; }
        }
        #endregion

        #region HowToResolveProjectLimits

        /// <summary>
        /// Gets or sets a value indicating how the project limits conflict will be resolved.
        /// The default value is ResolveConflict.Continue.
        /// </summary>
        [C1Description("Options.HowToResolveProjectLimits", "Defines how the project limits conflict will be resolved.")]
        [DefaultValue(ResolveConflict.Continue)]
        [XmlAttribute("howToResolveProjectLimits")]
        public ResolveConflict HowToResolveProjectLimits
        {
            get { return _resolveProjectLimits; }
            set { _resolveProjectLimits = value; }
        }
        #endregion

        #region OutlineColumn

        /// <summary>
        /// Gets or sets column for outlining.
        /// </summary>
        [C1Description("Options.OutlineColumn", "Defines column for outlining.")]
        [DefaultValue("")]
        [TypeConverter(typeof(ColumnsDropDownConverter))]
        [XmlAttribute("outlineColumn")]
        public string OutlineColumn
        {
            get { return _outlineColumn; }
            set
            {
                // Assigning the current value again is a no-op, so the view is repainted only on a
                // real change; the string comparison is by value and case-sensitive.
                if (value != _outlineColumn)
                {
                    _outlineColumn = value;
                    // Invalidate(true) also invalidates child controls, so both the grid and the
                    // chart redraw with the new outline column; when View is null the value is
                    // only stored.
                    View?.Invalidate(true);
                }

            }
        }
        #endregion
        #endregion

        #region internal
        /// <summary>
        /// Not serialized by XmlSerializer, which writes only public members, so options read back
        /// from XML start detached until View is assigned.
        /// </summary>
        internal RenvaLin View { get; set; }
        #endregion

        #region public
        #region TypeConverter

        /// <summary>
        /// Expandable converter that lists the options in pairs, each Ask... flag directly followed
        /// by its matching HowToResolve... choice, with OutlineColumn last.
        /// </summary>
        internal class OptionsTypeConverter : GenericExpandableConverter
        {
            #region object model

            public override PropertyDescriptorCollection GetProperties(
                ITypeDescriptorContext context,
                object value,
                Attribute[] attributes)
            {
                // PropertyDescriptorCollection.Sort(string[]) places the named properties first in
                // this exact order and the rest after them.
                return base.GetProperties(context, value, attributes).
                    Sort(new string[] {
                        "AskAboutNonworkingStart", "HowToResolveStartConflict",
                        "AskAboutConstraintType", "HowToResolveConstraintType",
                        "AskAboutProjectLimits", "HowToResolveProjectLimits",
                        "OutlineColumn"
                    });
            }
            #endregion
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Gives OutlineColumn a drop-down of the attached control's column captions.
    /// GetStandardValuesExclusive is not overridden, so the base returns false and free text can
    /// still be typed.
    /// </summary>
    internal class ColumnsDropDownConverter : TypeConverter
    {
        // Sets the value to indicate that there list of standard values can be picked from the list.
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // Returns the list of standard values that can be selected from the list.
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // context.Instance is the object whose property is being edited; "as" gives null when
            // it isn't an Options.
            Options options = context.Instance as Options;
            // Without an attached view there are no columns to offer, so the base result (no list)
            // is returned.
            if(options?.View != null)
            {
                List<string> result = new List<string>();
                foreach(BaseColumn column in options.View.Columns)
                {
                    // Captions, not internal names, fill the list in column order, so
                    // OutlineColumn ends up holding a caption; duplicate captions appear more than
                    // once.
                    result.Add(column.Caption);
                }
                return new TypeConverter.StandardValuesCollection(result);
            }
            return base.GetStandardValues(context);
        }
    }
    #endregion

    #region TaskDatePoint
    /// <summary>
    /// Defines task date point for the <see cref="C1.Win.RenvaLin.ProgressLine"/> control.
    /// </summary>
    public struct TaskDatePoint
    {
        /// <summary>
        /// Sets both properties. default(TaskDatePoint) instead leaves Task null and Date at
        /// DateTime.MinValue.
        /// </summary>
        public TaskDatePoint(BaseTask task, DateTime date)
        {
            Date = date;
            Task = task;
        }
        /// <summary>
        /// Points to date position.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Points to task.
        /// </summary>
        public BaseTask Task { get; set; }

    }
    #endregion TaskDatePoint

    #region BarStyleCollection

    /// <summary>
    /// Expandable view of a bar style whose properties follow a fixed order: the bar body, its
    /// start cap, its end cap, then the text slots going left, right, top and bottom.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class BarStyleConverter : TypeConverter
    {
        #region overrides

        /// <summary>
        /// Returning true makes the property grid show the bar style as an expandable node with the
        /// list below.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection props = null;
            // A null value produces a null collection, and the null is returned as is.
            if (value != null)
                props = TypeDescriptor.GetProperties(value, attributes);
            // Properties not named here come after the listed ones.
            if (props != null)
                props = props.Sort(new string[] {
                    "BarType", 
                    "BarShape",
                    "BarPattern",
                    "BarColor",
                    "StartShape",
                    "StartPattern",
                    "StartColor",
                    "EndShape",
                    "EndPattern",
                    "EndColor",

                    "LeftText1",
                    "LeftText2",
                    "RightText1",
                    "RightText2",
                    "TopText1",
                    "TopText2",
                    "BottomText1",
                    "BottomText2"
                    });
            return props;
        }

        #endregion
    }
    #endregion

    #region FieldStyle
    /// <summary>
    /// Shows a field style's properties in a fixed order and writes it into designer code as a
    /// constructor call.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class FieldStyleConverter : CustomConverter
    {
        #region overrides

        /// <summary>
        /// Supporting InstanceDescriptor is what lets the designer serializer emit "new
        /// FieldStyle(field, fieldName)"-style code instead of failing.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (value != null && destinationType == typeof(InstanceDescriptor))
            {
                // Both values are read by property name, so this works for any style type that
                // exposes Field and FieldName.
                Object field = GetPropertyValue(value, "Field");
                Object fieldName = GetPropertyValue(value, "FieldName");
                // Looks up the constructor taking the runtime type of Field plus a string. Passing
                // false marks the descriptor incomplete, so the serializer also writes the
                // remaining properties, such as BackColor and Font, as separate assignments.
                return new InstanceDescriptor(value.GetType().GetConstructor(new Type[] { field.GetType(), typeof(string) }), new Object[] { field, fieldName }, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection props = null;
            if (value != null)
                props = TypeDescriptor.GetProperties(value, attributes);
            if (props != null)
                props = props.Sort(new string[] { "Field", "FieldName", "BackColor", "Font", "ForeColor" });
            return props;
        }
        #endregion
    }
    #endregion FieldStyle

    #region BaseWorkWeek
    /// <summary>
    /// Lists the work-week day entries in calendar order instead of alphabetical order.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class BaseWorkWeekConverter : GenericExpandableConverter
    {
        #region object model

        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);
            // The order is fixed from Sunday to Saturday and does not depend on the current
            // culture's first day of the week.
            if (props != null)
                props = props.Sort(new string[] {
                    "SundayTimes",
                    "MondayTimes",
                    "TuesdayTimes",
                    "WednesdayTimes",
                    "ThursdayTimes",
                    "FridayTimes",
                    "SaturdayTimes" });
                
            return props;
        }
        #endregion

    }
    #endregion

    #region CalendarException

    /// <summary>
    /// Expandable view of a calendar exception: dates and name first, then recurrence settings,
    /// then the five interval slots in numeric order.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class CalendarExceptionConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(
            ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            PropertyDescriptorCollection props = null;
            if (value != null)
                props = TypeDescriptor.GetProperties(value, attributes);
            // Interval_1 through Interval_5 are listed explicitly; alphabetical sorting would give
            // the same order here only because each index is a single digit.
            if (props != null)
                props = props.Sort(new string[] {
                    "StartDate",
                    "Occurrences",
                    "FinishDate",
                    "Name",
                    "RecurrencePattern",
                    "Workday",
                    "Interval_1",
                    "Interval_2",
                    "Interval_3",
                    "Interval_4",
                    "Interval_5" });
            return props;
        }

    }

    #endregion

    #region CalendarProperty

    /// <summary>
    /// Edits a task's calendar as a name picked from a fixed list. Null stands for the default
    /// calendar and shows as the localized Strings.WorkTime.DefaultCalendar text; any other value
    /// is a CustomCalendar matched by its Name.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class CalendarPropertyConverter : TypeConverter
    {
        #region overrides

        public override bool CanConvertFrom(
            ITypeDescriptorContext context,
            Type type)
        {
            if (type.Equals(typeof(String)))
                return true;
            return base.CanConvertFrom(context, type);
        }

        public override Object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            Object value)
        {
            // Names are resolved only when the edited instance is a Task. Otherwise the base
            // converter runs, and it cannot convert a string.
            if (value is string && context != null)
            {
                if (context.Instance is Task)
                {
                    string strValue = (string)value;
                    // Checked before the calendar lookup, so a custom calendar whose name equals
                    // the default label can never be chosen by text; null is returned instead.
                    if (strValue == Strings.WorkTime.DefaultCalendar)
                        return null;

                    // The schedule is reached through Task.Project.View, so the task must already
                    // belong to a project shown in a view.
                    Schedule schedule = ((Task)context.Instance).
                        Project.View.Schedule;
                    if (schedule != null)
                    {
                        foreach (CustomCalendar calendar in schedule.CustomCalendars)
                        {
                            // The first calendar with an exact, case-sensitive name match wins;
                            // for example, with two calendars named "Night" the earlier one is
                            // returned. A name with no match falls through to the base call.
                            if (calendar.Name == strValue)
                                return calendar;
                        }
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override Object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            Object value,
            Type destinationType)
        {
            // The destination type is validated up front so the comparison below never sees null.
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType == typeof(System.String)) {
                // Null is the default calendar, the same mapping ConvertFrom reverses.
                if(value == null)
                    return Strings.WorkTime.DefaultCalendar;

                if (value is CustomCalendar)
                    return ((CustomCalendar)value).Name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Together with GetStandardValuesExclusive returning true, the editor becomes a closed
        /// drop-down list.
        /// </summary>
        public override bool GetStandardValuesSupported(
            ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(
            ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(
            ITypeDescriptorContext context)
        {
            StandardValuesCollection col = null;
            if (context != null)
            {
                if (context.Instance is Task)
                {
                    Schedule schedule = ((Task)context.Instance).
                        Project.View.Schedule;
                    if (schedule != null)
                    {
                        ArrayList arr = new ArrayList(
                            schedule.CustomCalendars.Count);
                        // The leading null entry is the default calendar; ConvertTo displays it as
                        // the localized default label.
                        arr.Add(null);

                        foreach (CustomCalendar calendar in
                            schedule.CustomCalendars)
                        {
                            // Unnamed calendars are left out because ConvertFrom could not find
                            // them again by name. Without a Task context, col stays null.
                            if(calendar.Name.Length > 0) arr.Add(calendar);
                        }
                        col = new StandardValuesCollection(arr);
                    }
                }
            }

            return col;
        }
        #endregion

    }
    #endregion
}
