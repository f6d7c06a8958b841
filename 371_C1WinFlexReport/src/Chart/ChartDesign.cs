// The property-grid helpers the chart model's attributes name, written from those attributes in 371's src/Chart and
// ChartField.cs (in no part): the chart field's type converter (its properties shown, the 2D or 3D part hidden by the
// visualization type), the colour generation's drop-down editor, and C1.Win.FlexReport.Design's converters of a
// chart element's location and size ("x, y" and "width, height" text, either part of any numeric type).
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>Shows a chart field's properties, leaving out the area and groups of the other visualization type.</summary>
    public class ChartFieldTypeConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var props = TypeDescriptor.GetProperties(value, attributes);
            var field = value as ChartField;
            if (field == null)
                return props;
            string other = field.VisualizationType == ChartVisualizationType.Chart2D ? "3D" : "2D";
            var shown = props.Cast<PropertyDescriptor>().Where(p => !p.Name.EndsWith(other, StringComparison.Ordinal)).ToArray();
            return new PropertyDescriptorCollection(shown);
        }
    }

    /// <summary>Picks a <see cref="ChartColorGeneration"/> from a drop-down list.</summary>
    public class ChartColorGenerationEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var svc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (svc == null)
                return value;
            using (var list = new ListBox { BorderStyle = BorderStyle.None, IntegralHeight = false, Height = 200 })
            {
                foreach (ChartColorGeneration g in Enum.GetValues(typeof(ChartColorGeneration)))
                    if (g != ChartColorGeneration.CopyCurrentToCustom)
                        list.Items.Add(g);
                list.SelectedItem = value;
                list.Click += (s, e) => svc.CloseDropDown();
                svc.DropDownControl(list);
                return list.SelectedItem ?? value;
            }
        }
    }
}

namespace C1.Win.FlexReport.Design
{
    /// <summary>Converts a two-number value (a point or a size) to and from "a, b" text; the value's type has a
    /// constructor of two numbers and the two named properties.</summary>
    public abstract class TwoNumberConverter : ExpandableObjectConverter
    {
        readonly string _first, _second;

        protected TwoNumberConverter(string first, string second)
        {
            _first = first;
            _second = second;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var s = value as string;
            if (s == null || context == null || context.PropertyDescriptor == null)
                return base.ConvertFrom(context, culture, value);
            culture = culture ?? CultureInfo.CurrentCulture;
            var parts = s.Split(new[] { culture.TextInfo.ListSeparator, ";" }, StringSplitOptions.None);
            if (parts.Length != 2)
                throw new FormatException(string.Format("Expected two numbers: \"{0}\".", s));
            Type type = context.PropertyDescriptor.PropertyType;
            foreach (var ctor in type.GetConstructors())
            {
                var ps = ctor.GetParameters();
                if (ps.Length != 2 || ps[0].ParameterType != ps[1].ParameterType || !ps[0].ParameterType.IsPrimitive)
                    continue;
                var a = Convert.ChangeType(double.Parse(parts[0].Trim(), culture), ps[0].ParameterType, culture);
                var b = Convert.ChangeType(double.Parse(parts[1].Trim(), culture), ps[1].ParameterType, culture);
                return ctor.Invoke(new[] { a, b });
            }
            throw new NotSupportedException(type.FullName);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string) || value == null)
                return base.ConvertTo(context, culture, value, destinationType);
            culture = culture ?? CultureInfo.CurrentCulture;
            Type t = value.GetType();
            object a = t.GetProperty(_first, BindingFlags.Public | BindingFlags.Instance).GetValue(value, null);
            object b = t.GetProperty(_second, BindingFlags.Public | BindingFlags.Instance).GetValue(value, null);
            return string.Format(culture, "{0}{1} {2}", a, culture.TextInfo.ListSeparator, b);
        }
    }

    /// <summary>A chart element's location as "x, y".</summary>
    public class PointConverter : TwoNumberConverter
    {
        public PointConverter() : base("X", "Y") { }
    }

    /// <summary>A chart element's size as "width, height".</summary>
    public class SizeConverter : TwoNumberConverter
    {
        public SizeConverter() : base("Width", "Height") { }
    }
}
