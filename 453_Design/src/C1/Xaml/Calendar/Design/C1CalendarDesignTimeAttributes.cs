/*
 * Supplies design-time metadata for C1Calendar. The attribute table hook sets which properties are
 * shown, their category and their editor. It also attaches an initializer that runs when a
 * calendar is added in the designer, and gives FirstDayOfWeek a converter that reads and writes
 * culture day names. A second converter turns comma-separated day names into the WorkDays
 * collection type, which it finds by name through reflection, and back again. It uses the
 * day-of-week converter for each entry.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;

namespace C1.Xaml.Calendar.Design
{
    /// <summary>
    /// Attribute table
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Reserved
        /// </summary>
        protected override void AttributeTableHook()
        {
            Common<C1Calendar>();
            // The feature attribute ties C1CalendarInitializer to the control, so the designer
            // runs it when a calendar is created on the design surface.
            AddCustomAttributes<C1Calendar>(new FeatureAttribute(typeof(C1CalendarInitializer)));
            AddCustomAttributes<C1Calendar>(new DefaultEventAttribute("SelectedDateChanged"));

            // One instance of each attribute is created here and shared by the property
            // registrations below.
            var browsableAttr = new BrowsableAttribute(false);
            var categoryAttr = new CategoryAttribute("Common Properties");
            var advancedAttr = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);

            // The date and date-collection properties go in Common Properties and get an editor
            // built from C1.Design.EmptyEditor instead of the default one.
            AddCustomAttributes<C1Calendar>(x => x.MaxDate, categoryAttr, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1Calendar>(x => x.MinDate, categoryAttr, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1Calendar>(x => x.SelectedDate, categoryAttr, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1Calendar>(x => x.DisplayDate, categoryAttr, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1Calendar>(x => x.SelectedDates, categoryAttr, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1Calendar>(x => x.BoldedDates, categoryAttr, PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));

            // Style and template properties are marked Advanced, so property grids that honour
            // EditorBrowsable can keep them out of the basic view.
            AddCustomAttributes<C1Calendar>(x => x.ButtonStyle, advancedAttr);
            AddCustomAttributes<C1Calendar>(x => x.DaySlotStyle, advancedAttr);
            AddCustomAttributes<C1Calendar>(x => x.DayOfWeekSlotStyle, advancedAttr);
            AddCustomAttributes<C1Calendar>(x => x.DayOfWeekSlotTemplate, advancedAttr);
            AddCustomAttributes<C1Calendar>(x => x.DayOfWeekSlotTemplateSelector, advancedAttr);
            AddCustomAttributes<C1Calendar>(x => x.DaySlotTemplate, advancedAttr);
            AddCustomAttributes<C1Calendar>(x => x.DaySlotTemplateSelector, advancedAttr);
            // WorkDays is hidden from the property grid altogether.
            AddCustomAttributes<C1Calendar>(x => x.WorkDays, browsableAttr);

            // FirstDayOfWeek is forced to serialize and uses DayOfWeekConverter for typed input;
            // its category is attached by a later call.
            AddCustomAttributes<C1Calendar>(x => x.FirstDayOfWeek, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                new TypeConverterAttribute(typeof(DayOfWeekConverter)));
            AddCustomAttributes<C1Calendar>(x => x.DayOfWeekFormat, categoryAttr);
            AddCustomAttributes<C1Calendar>(x => x.MonthHeaderFontFamily, categoryAttr);
            AddCustomAttributes<C1Calendar>(x => x.MonthHeaderFontSize, categoryAttr);
            AddCustomAttributes<C1Calendar>(x => x.FirstDayOfWeek, categoryAttr);
            AddCustomAttributes<C1Calendar>(x => x.MaxSelectionCount, categoryAttr);
            AddCustomAttributes<C1Calendar>(x => x.ShowMonthHeader, categoryAttr);
            AddCustomAttributes<C1Calendar>(x => x.ShowWeekNumbers, categoryAttr);
        }
    }

    internal class DayOfWeekConverter : EnumConverter
    {
        /// <summary>
        /// The days are in enum order, so when names are searched the first day whose name matches
        /// wins.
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

        public DayOfWeekConverter()
            : base(typeof(DayOfWeek))
        {
        }

        /// <summary>
        /// The text is trimmed and lowercased, then matched against the given culture's full day
        /// names and after that against en-US names, so English input still works under another
        /// culture. For example, " Monday " under a French culture misses the first loop and
        /// returns DayOfWeek.Monday from the second. Non-string values fall through to
        /// EnumConverter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                string normalizedLowercaseText = text.Trim().ToLower();

                foreach (DayOfWeek weekDay in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(weekDay).ToLower() == normalizedLowercaseText)
                    {
                        return weekDay;
                    }
                }

                culture = new CultureInfo("en-US");
                foreach (DayOfWeek weekDay in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(weekDay).ToLower() == normalizedLowercaseText)
                    {
                        return weekDay;
                    }
                }
            }

            // Text that matched neither list reaches the base parse with culture already replaced
            // by en-US, not the caller's culture.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DayOfWeek dayOfWeek)
            {
                // This writes the culture's full day name, which is the same form ConvertFrom
                // reads back under that culture.
                return culture.DateTimeFormat.GetDayName(dayOfWeek);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    internal class WorkDaysConverter : TypeConverter
    {
        /// <summary>
        /// This holds the WorkDays collection type, looked up once by name from the assembly that
        /// holds C1Calendar. FromString instantiates it through Activator.
        /// </summary>
        public static Type workDaysType;

        static WorkDaysConverter()
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetAssembly(typeof(C1.Xaml.Calendar.C1Calendar));
            workDaysType = asm.GetType("C1.Xaml.Calendar.WorkDays");
        }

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

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // InstanceDescriptor is reported as well as string, but ConvertTo builds only strings
            // itself and passes any other target to the base converter.
            if (destinationType != typeof(InstanceDescriptor) && destinationType != typeof(string))
                return false;
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return ToString(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Builds a new WorkDays instance from comma-separated day names and skips repeats. For
        /// example, "Monday, Friday,Monday" adds Monday, then Friday, and ignores the second
        /// Monday.
        /// </summary>
        internal static System.Collections.Generic.ICollection<System.DayOfWeek> FromString(string s)
        {
            System.Collections.Generic.ICollection<System.DayOfWeek> res = Activator.CreateInstance(workDaysType) as System.Collections.Generic.ICollection<System.DayOfWeek>;
            DayOfWeekConverter conv = new DayOfWeekConverter();
            const char c = ',';
            CultureInfo invariant = CultureInfo.InvariantCulture;

            var strings = s.Split(new char[] { c });
            foreach (string str in strings)
            {
                // Invariant culture's day names are English, so the first matching pass accepts
                // English names and the result does not depend on the machine's culture.
                DayOfWeek day = (DayOfWeek)conv.ConvertFrom(null, invariant, str.Trim());
                if (!res.Contains(day))
                    res.Add(day);
            }

            return res;
        }

        internal static string ToString(object o)
        {
            // Each day name is written with invariant culture followed by a comma. For example,
            // Monday and Friday give "Monday,Friday,", and the trailing comma is then dropped.
            System.Collections.Generic.IEnumerable<System.DayOfWeek> workDays = (o as System.Collections.Generic.IEnumerable<System.DayOfWeek>);
            const char c = ',';
            DayOfWeekConverter conv = new DayOfWeekConverter();
            CultureInfo invariant = CultureInfo.InvariantCulture;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (DayOfWeek day in workDays)
            {
                sb.Append(conv.ConvertTo(null, invariant, day, typeof(string)));
                sb.Append(c);
            }
            // Only a non-empty builder ends in a comma, so an empty collection returns an empty
            // string.
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

    }

    internal class C1CalendarInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(Microsoft.Windows.Design.Model.ModelItem item)
        {
            // The base defaults run first. Margin and both alignments are then cleared, so a newly
            // placed calendar carries no local values for them.
            base.InitializeDefaults(item);
            item.Properties["Margin"].ClearValue();
            item.Properties["HorizontalAlignment"].ClearValue();
            item.Properties["VerticalAlignment"].ClearValue();
        }
    }
}
