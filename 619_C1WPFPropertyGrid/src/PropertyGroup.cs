// Written for the build from its callers (the editors' Attach, BindingHelper, PropertyGroupHelper, the grid and its
// property boxes), after C1.WPF.Extended's PropertyGroup (165_C1WPFExtended/src/PropertyGroup.cs): the properties of
// the same name, type and category that the selected objects share, edited by one editor. Its value is the one value
// all of them hold (or none), and an edit writes the value to each of them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF.Core;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// The properties of the selected objects that one editor of the <see cref="C1PropertyGrid"/> shows.
    /// </summary>
    public class PropertyGroup
    {
        // reads and writes convert between the property's type and the editor's value type
        private static readonly IValueConverter _converter = new DefaultValueConverter();

        internal PropertyGroup(PropertyAttribute prop)
        {
            this.Properties = new List<PropertyAttribute>();
            this.MemberName = prop.MemberName;
            this.DisplayName = prop.DisplayName;
            this.PropertyInfoType = prop.PropertyInfo.PropertyType;
            this.Category = prop.Category;
            this.Browsable = prop.Browsable;
            this.MinimumValue = prop.MinimumValue;
            this.MaximumValue = prop.MaximumValue;
            this.DefaultValue = prop.DefaultValue;
            this.Format = prop.Format;
            this.Properties.Add(prop);
        }

        /// <summary>
        /// Gets the property attributes of the group, one for each selected object.
        /// </summary>
        public PropertyAttribute[] PropertyAttributes
        {
            get { return this.Properties.ToArray(); }
        }

        internal List<PropertyAttribute> Properties { get; private set; }

        internal string MemberName;
        internal string DisplayName;
        internal Type PropertyInfoType;
        internal string Category;
        internal object DefaultValue;
        internal bool Browsable;
        internal double MinimumValue;
        internal double MaximumValue;
        internal string Format;

        internal PropertyInfo PropertyInfo
        {
            get { return this.Properties[0].PropertyInfo; }
        }

        /// <summary>
        /// A group is read-only when any of its properties is.
        /// </summary>
        internal bool IsReadOnly
        {
            get { return this.Properties.Any(p => p.ReadOnly); }
        }

        internal bool IsAssignableFrom(Type type)
        {
            return this.PropertyInfoType.IsAssignableFrom(type);
        }

        /// <summary>
        /// The value the selected objects share, as a <typeparamref name="T"/>; default(T) when their values differ.
        /// </summary>
        internal T GetValue<T>()
        {
            var first = this.Properties[0].GetValue<object>();
            for (int i = 1; i < this.Properties.Count; i++)
            {
                if (!object.Equals(first, this.Properties[i].GetValue<object>()))
                    return default(T);
            }
            return (T)_converter.Convert(first, typeof(T), null, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes an edited value to the property of each selected object (read-only ones are left as they are).
        /// </summary>
        internal void SetValue(object value)
        {
            foreach (var pa in this.Properties)
            {
                if (!pa.ReadOnly)
                    pa.SetValue(value, _converter);
            }
        }

        /// <summary>
        /// Sets each property back to its default value.
        /// </summary>
        internal void ResetValue()
        {
            foreach (var pa in this.Properties)
            {
                if (!pa.ReadOnly)
                    pa.ResetValue(_converter);
            }
        }

        /// <summary>
        /// Shows the shared value in the editor's <paramref name="editorProperty"/> and writes each change of it to
        /// all the properties of the group (the editor of several objects, which no single binding can serve).
        /// </summary>
        internal void BindDataControl(Control editorControl, string dependencyPropertyName, DependencyProperty editorProperty, IValueConverter converter)
        {
            var value = this.GetValue<object>();
            if (converter != null)
                value = converter.Convert(value, editorProperty.PropertyType, null, System.Globalization.CultureInfo.InvariantCulture);
            if (value != null)
                editorControl.SetValue(editorProperty, value);
            var descriptor = DependencyPropertyDescriptor.FromProperty(editorProperty, editorControl.GetType());
            descriptor?.AddValueChanged(editorControl, (s, e) =>
            {
                var edited = editorControl.GetValue(editorProperty);
                if (converter != null)
                    edited = converter.ConvertBack(edited, this.PropertyInfoType, null, System.Globalization.CultureInfo.InvariantCulture);
                this.SetValue(edited);
            });
        }
    }
}
