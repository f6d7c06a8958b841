/*
 * Offers a combo box of predefined color palettes for editing a ColorPalette property, with each
 * palette shown by its ThemeName. Create builds the combo box, Attach fills it and wires a change
 * handler, and Detach removes that same handler, so Attach and Detach must be paired on one
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.ColorPicker;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    public class ColorPaletteEditor : BaseEditor<ColorPalette, C1ComboBox>
    {
        public override C1ComboBox Create(C1PropertyGrid parent)
        {
            var cb = new C1.WPF.Input.C1ComboBox
            {
                DisplayMemberPath = "ThemeName"
            };
            ApplyEditorStyleProperties(parent, cb);
            return cb;
        }

        public override void Attach(C1ComboBox comboBox, PropertyGroup group, Action<C1ComboBox, object> valueChanged)
        {
            comboBox.IsEnabled = !group.IsReadOnly;
            // Items is cleared first so that repeated Attach calls on one combo box do not add
            // every palette again.
            comboBox.Items.Clear();

            // add all palettes
            foreach (var theme in TypeEx.GetEnumValues<Office2007ColorTheme>(typeof(Office2007ColorTheme)))
            {
                var palette = ColorPalette.GetColorPalette(theme);
                comboBox.Items.Add(palette);
            }

            // set palette
            comboBox.SelectedItems.Clear();
            comboBox.SelectedItems.Add(group.GetValue<ColorPalette>());

            EventHandler<PropertyChangedEventArgs<object>> changed = (s, e) => valueChanged?.Invoke(comboBox, e.NewValue);
            comboBox.SelectedValueChanged += changed;
            // The handler is kept in Tag so that Detach can remove the exact delegate instance
            // added here.
            comboBox.Tag = changed;
        }

        public override void Detach(C1ComboBox comboBox)
        {
            var changed = comboBox.Tag as EventHandler<PropertyChangedEventArgs<object>>;
            comboBox.SelectedValueChanged -= changed;
        }
    }
}
