/*
 * Edits FontWeight properties whose names end in FontWeight with a combo box of named weights.
 * Each item pairs a FontWeights property name with its weight. The combo box shows the name and,
 * through SelectedValuePath Value, reports the FontWeight itself when the selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.Input;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    public class FontWeightEditor : BaseEditor<object, C1ComboBox>
    {
        public override bool Supports(PropertyInfo property)
        {
            return property.Name.EndsWith("FontWeight") && property.PropertyType == typeof(FontWeight);
        }


        public override C1ComboBox Create(C1PropertyGrid parent)
        {
            var cb = new C1ComboBox
            {
                SelectedValuePath = "Value",
                DisplayMemberPath = "Key"
            };
            ApplyEditorStyleProperties(parent, cb);
            return cb;
        }

        public override void Attach(C1ComboBox comboBox, PropertyGroup group, Action<C1ComboBox, object> valueChanged)
        {
            comboBox.IsEnabled = !group.IsReadOnly;

            var weights = typeof(FontWeights).GetProperties(BindingFlags.Static | BindingFlags.Public).Select(p => new KeyValuePair<string, FontWeight>(p.Name, (FontWeight)p.GetValue(null))).ToList();
            comboBox.ItemsSource = weights;
            // The first pair with an equal weight is selected, so where two names share one
            // weight, such as Normal and Regular at 400, the one earlier in the list is shown. A
            // weight equal to no named one gets a default pair, which is not one of the items.
            comboBox.SelectedItem = weights.FirstOrDefault(v => v.Value == group.GetValue<FontWeight>());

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
