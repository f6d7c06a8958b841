/*
 * Registers design-time metadata for the C1Calendar control through the assembly-level
 * ProvideMetadata attribute, which points the designer at ProvideAttributeTable. Its
 * AttributeTableHook attaches categories, editors, browsability settings, a default event, a type
 * converter and an initializer feature to the control and its properties. DayOfWeekConverter turns
 * day names into DayOfWeek values by trying the given culture first and English names second, and
 * writes values back as the culture's day names. WorkDaysConverter reuses it to read and write
 * comma-separated day lists, building the collection from a type it looks up by name in the
 * calendar's assembly. C1CalendarInitializer runs when the control is first created in the
 * designer, applying the base defaults and then clearing layout values.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Linq.Expressions;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using System.Collections.Generic;
using System.Globalization;
using C1.Design;
using C1.Xaml.Calendar;
using C1.Xaml.Calendar.Design;
using System.Reflection;
using Microsoft.Windows.Design.Model;

[assembly: ProvideMetadata(typeof(ProvideAttributeTable))]
namespace C1.Xaml.Calendar.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Common<C1Calendar>();

            // common attributes
            AddCustomAttributes<C1Calendar>(new FeatureAttribute(typeof(C1CalendarInitializer)));
            // Names SelectedDateChanged as the default event that designer tools pick for the
            // control.
            AddCustomAttributes<C1Calendar>(new DefaultEventAttribute("SelectedDateChanged"));
            // These three attribute instances are shared by many properties below:
            // BrowsableAttribute(false) hides a property from the property browser, and
            // EditorBrowsableState.Advanced hides members from code completion unless advanced
            // members are shown.
            BrowsableAttribute browsableAttribute = new BrowsableAttribute(false);
            CategoryAttribute categoryAttribute = new CategoryAttribute(C1Localizer.GetString("Category.Common"));
            EditorBrowsableAttribute editorBrowsableAttribute = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);

            //  extended properties
            AddCustomAttributes<C1Calendar>(c => c.MaxDate, categoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1Calendar>(c => c.MinDate, categoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1Calendar>(c => c.SelectedDate, categoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1Calendar>(c => c.DisplayDate, categoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1Calendar>(c => c.SelectedDates, categoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1Calendar>(c => c.BoldedDates, categoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            // The style and template properties are only marked Advanced and get no category.
            AddCustomAttributes<C1Calendar>(c => c.ButtonStyle, editorBrowsableAttribute);
            AddCustomAttributes<C1Calendar>(c => c.DaySlotStyle, editorBrowsableAttribute);
            AddCustomAttributes<C1Calendar>(c => c.DayOfWeekSlotStyle, editorBrowsableAttribute);
            AddCustomAttributes<C1Calendar>(c => c.DayOfWeekSlotTemplate, editorBrowsableAttribute);
            AddCustomAttributes<C1Calendar>(c => c.DayOfWeekSlotTemplateSelector, editorBrowsableAttribute);
            AddCustomAttributes<C1Calendar>(c => c.DaySlotTemplate, editorBrowsableAttribute);
            AddCustomAttributes<C1Calendar>(c => c.DaySlotTemplateSelector, editorBrowsableAttribute);
            // WorkDays is hidden from the property browser.
            AddCustomAttributes<C1Calendar>(c => c.WorkDays, browsableAttribute);
            // Makes FirstDayOfWeek serialized and edited through DayOfWeekConverter, so the grid
            // shows culture day names rather than raw enum names.
            AddCustomAttributes<C1Calendar>(c => c.FirstDayOfWeek, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               new TypeConverterAttribute(typeof(DayOfWeekConverter)));
            AddCustomAttributes<C1Calendar>(c => c.DayOfWeekFormat, categoryAttribute);
            AddCustomAttributes<C1Calendar>(c => c.MonthHeaderFontFamily, categoryAttribute);
            AddCustomAttributes<C1Calendar>(c => c.MonthHeaderFontSize, categoryAttribute);
            // properties
            AddCustomAttributes<C1Calendar>(c => c.FirstDayOfWeek,  categoryAttribute);                     
            AddCustomAttributes<C1Calendar>(c => c.MaxSelectionCount,  categoryAttribute);                    
            AddCustomAttributes<C1Calendar>(c => c.ShowMonthHeader,  categoryAttribute);                    
            AddCustomAttributes<C1Calendar>(c => c.ShowWeekNumbers,  categoryAttribute);
        }
    }

    /// <summary>
    /// Enum converter for DayOfWeek that also accepts localized or English day names as input.
    /// </summary>
    internal class DayOfWeekConverter : EnumConverter
    {
        public DayOfWeekConverter() : base(typeof(DayOfWeek))
        {
        }

        /// <summary>
        /// Searched in this fixed Sunday-to-Saturday order, and the first day whose name matches is
        /// returned.
        /// </summary>
        public static DayOfWeek[] AllWeekDays =
        {
            DayOfWeek.Sunday,
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday
        };

        /// <summary>
        /// Trims and lowercases the input and compares it with each culture day name; with French
        /// culture, " Lundi " becomes "lundi" and matches Monday.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                s = s.Trim().ToLower();
                foreach (DayOfWeek day in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(day).ToLower() == s)
                        return day;
                }
                // Check if the name is specified in English.
                culture = new CultureInfo("en-US");
                foreach (DayOfWeek day in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(day).ToLower() == s)
                        return day;
                }
            }
            // Non-string values and names matching neither culture fall through to EnumConverter's
            // own parsing.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Only DayOfWeek-to-string uses day names; with the invariant culture, Monday becomes
        /// "Monday".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DayOfWeek)
                return culture.DateTimeFormat.GetDayName((DayOfWeek)value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Converts between a comma-separated day list and a collection of DayOfWeek values.
    /// </summary>
    internal class WorkDaysConverter : TypeConverter
    {
        /// <summary>
        /// Resolved once by name from the calendar's assembly so FromString can create instances
        /// through Activator.
        /// </summary>
        public static Type workDaysType;
        static WorkDaysConverter()
        {
            Assembly asm = Assembly.GetAssembly(typeof(C1Calendar));
            workDaysType = asm.GetType("C1.Xaml.Calendar.WorkDays");
        }
        /// <summary>
        /// Only strings can be converted into a day collection.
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
        /// Both string and InstanceDescriptor are reported as targets, but ConvertTo handles only
        /// string itself and passes the rest to the base class.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType != typeof(InstanceDescriptor) && destinationType != typeof(string)) return false;
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return ToString(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Splits on commas, trims each part, parses it with invariant culture names and skips
        /// repeats, so "Monday, Friday, Monday" yields Monday and Friday. The created instance must
        /// implement ICollection&lt;DayOfWeek&gt;.
        /// </summary>
        internal static ICollection<DayOfWeek> FromString(string s)
        {
            var workDays = Activator.CreateInstance(workDaysType) as ICollection<DayOfWeek>;
           
            DayOfWeekConverter converter = new DayOfWeekConverter();
            char sep = ',';
            CultureInfo ci = CultureInfo.InvariantCulture;
            string[] arr = s.Split(sep);
            foreach (string day in arr)
            {
                DayOfWeek dow = (DayOfWeek)converter.ConvertFrom(null, ci, day.Trim());
                if (!workDays.Contains(dow))
                    workDays.Add(dow);
            }
            return workDays;
        }

        /// <summary>
        /// Joins the day names with commas and no spaces, so Monday and Friday become
        /// "Monday,Friday".
        /// </summary>
        internal static string ToString(object d) 
        {
            IEnumerable<DayOfWeek> workDays = d as IEnumerable<DayOfWeek>;
            char sep = ',';
            DayOfWeekConverter converter = new DayOfWeekConverter();
            CultureInfo ci = CultureInfo.InvariantCulture;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DayOfWeek day in workDays)
            {
                sb.Append(converter.ConvertTo(null, ci, day, typeof(string)));
                sb.Append(sep);
            }
            // Drops the trailing separator; an empty collection leaves the builder empty and
            // yields "".
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }



    }

    /// <summary>
    /// Designer initializer that keeps the base defaults for a new calendar except for the cleared
    /// layout values.
    /// </summary>
    internal class C1CalendarInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            // remove Margin property added in base class:
            item.Properties["Margin"].ClearValue();
            // Clearing the alignment values too leaves them unset in the markup, so the control's
            // own defaults apply.
            item.Properties["HorizontalAlignment"].ClearValue();
            item.Properties["VerticalAlignment"].ClearValue();
        }
    }
}
