// Written from its callers (the pane's theme colours and ContextMenuElements' ShouldSerialize methods; the other
// Windows Forms assemblies keep their own internal helpers of these names in their own namespaces, e.g. 112's
// C1.Win.C1RibbonPreview util.cs): the viewer's internal helpers and the two property-grid converters that
// CustomCursors and ContextMenuElements name. Out of the compile until those callers are in (plan268 P1).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.Win.FlexViewer
{
    internal static class Util
    {
        /// <summary>
        /// The colour with full alpha: a Windows Forms control refuses a translucent BackColor.
        /// </summary>
        internal static Color MakeOpaque(Color color)
        {
            return color.A == 255 ? color : Color.FromArgb(255, color);
        }

        /// <summary>
        /// True when any property of <paramref name="value"/> that the designer writes differs from its default,
        /// so an object-valued property (a context menu element) is written only when something in it changed.
        /// </summary>
        internal static bool ShouldSerializeObject(object value)
        {
            if (value == null)
                return false;
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value))
            {
                if (pd.SerializationVisibility != DesignerSerializationVisibility.Hidden && pd.ShouldSerializeValue(value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The short name of a value's type, shown in the property grid for an expandable object.
        /// </summary>
        internal static string ShortTypeName(object value)
        {
            string s = value.GetType().ToString();
            return s.Substring(s.LastIndexOf('.') + 1);
        }
    }

    /// <summary>
    /// Expands an object in the property grid and shows its short type name instead of its ToString.
    /// </summary>
    internal class GenericExpandableConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");
            if (destinationType == typeof(string) && value != null)
                return Util.ShortTypeName(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Expands an object in the property grid with its properties in their declared order (not sorted by name),
    /// showing its short type name.
    /// </summary>
    internal class UnsortedExpandableConverter : GenericExpandableConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var pdc = TypeDescriptor.GetProperties(value, attributes);
            var names = new string[pdc.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = pdc[i].Name;
            // sorting by the declared order itself keeps that order
            return pdc.Sort(names);
        }
    }
}
