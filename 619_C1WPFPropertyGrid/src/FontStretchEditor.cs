/*
 * Edits FontStretch properties whose names end in FontStretch by listing the named stretch values
 * in a combo box. Attach builds the list, selects the current value and forwards selection
 * changes, and Detach unhooks the handler kept in Tag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.Input;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    public class FontStretchEditor : BaseEditor<object, C1ComboBox>
    {
        public override bool Supports(PropertyInfo property)
        {
            return property.Name.EndsWith("FontStretch") && property.PropertyType == typeof(FontStretch);
        }

        public override C1ComboBox Create(C1PropertyGrid parent)
        {
            var cb = new C1ComboBox();
            ApplyEditorStyleProperties(parent, cb);
            return cb;
        }

        public override void Attach(C1ComboBox comboBox, PropertyGroup group, Action<C1ComboBox, object> valueChanged)
        {
            comboBox.IsEnabled = !group.IsReadOnly;
            // The choices are gathered by reflection over the public static properties of
            // FontStretches. Each is read with a null target because it is static, then cast to
            // FontStretch.
            comboBox.ItemsSource = typeof(FontStretches).GetProperties(BindingFlags.Static | BindingFlags.Public).Select(p => p.GetValue(null)).Cast<FontStretch>().ToList();

            comboBox.SelectedItems.Clear();
            // Selection goes through SelectedItems after it is cleared, so only the current value
            // is selected.
            comboBox.SelectedItems.Add(group.GetValue<FontStretch>());

            EventHandler<PropertyChangedEventArgs<object>> changed = (s, e) => valueChanged?.Invoke(comboBox, e.NewValue);
            comboBox.SelectedValueChanged += changed;
            comboBox.Tag = changed;
        }

        public override void Detach(C1ComboBox comboBox)
        {
            var changed = comboBox.Tag as EventHandler<PropertyChangedEventArgs<object>>;
            comboBox.SelectedValueChanged -= changed;
        }
    }
}
