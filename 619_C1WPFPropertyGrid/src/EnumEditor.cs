/*
 * Edits enum properties through a non-editable combo box whose items pair each enum value with a
 * label. GetValues reads the enum's fields by reflection, using the group's first property, and
 * Attach uses that list as ItemsSource and selects the current value. Because SelectedValuePath is
 * Key, change notifications carry the enum value itself rather than the pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.Input;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    public class EnumEditor : BaseEditor<Enum, C1ComboBox>
    {
        public override C1ComboBox Create(C1PropertyGrid parent)
        {
            var cb = new C1.WPF.Input.C1ComboBox
            {
                SelectedValuePath = "Key",
                DisplayMemberPath = "Value",
                IsEditable = false,
                AutoComplete = false
            };
            ApplyEditorStyleProperties(parent, cb);
            return cb;
        }

        public override void Attach(C1ComboBox comboBox, PropertyGroup group, Action<C1ComboBox, object> valueChanged)
        {
            comboBox.IsEnabled = !group.IsReadOnly;

            // The list is built once so that ItemsSource and the selection search below use the
            // same pair instances.
            var list = GetValues(group).ToList();
            comboBox.ItemsSource = list;
            var value = group.GetValue<Enum>();
            comboBox.SelectedItem = list.FirstOrDefault(v => object.Equals(v.Key, value));

            EventHandler<PropertyChangedEventArgs<object>> changed = (s, e) => valueChanged?.Invoke(comboBox, e.NewValue);
            comboBox.SelectedValueChanged += changed;
            comboBox.Tag = changed;
        }

        public override void Detach(C1ComboBox comboBox)
        {
            var changed = comboBox.Tag as EventHandler<PropertyChangedEventArgs<object>>;
            comboBox.SelectedValueChanged -= changed;
        }

        private static IEnumerable<KeyValuePair<object, string>> GetValues(PropertyGroup group)
        {
            // A nullable enum gets a leading entry with a null key and an empty label, so the user
            // can clear the value.
            if (TypeEx.IsNullableType(group.Properties[0].PropertyInfo.PropertyType))
            {
                yield return new KeyValuePair<object, string>(null, "");
            }
            foreach (var fi in TypeEx.GetNonNullableType(group.Properties[0].PropertyInfo.PropertyType).GetFields())
            {
                // This skips the special-name instance field that holds an enum's underlying
                // value, leaving only the named members.
                if (fi.IsSpecialName)
                    continue;
                var ca = fi.GetCustomAttribute<DisplayAttribute>();
                var enumValue = fi.GetValue(null);
                // The label comes from a Display attribute's Name when one is present, and from
                // the field name otherwise. For example, Green marked Display(Name = "Dark green")
                // shows as Dark green, while an unmarked Red shows as Red.
                if (ca != null) yield return new KeyValuePair<object, string>(enumValue, ca.Name);
                else yield return new KeyValuePair<object, string>(enumValue, fi.Name);
            }
        }
    }
}
