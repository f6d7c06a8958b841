/*
 * Edits properties of type FontFamily whose names end in FontFamily, offering the system's font
 * families in a combo box drawn with a shared item template. Attach selects the current family and
 * forwards each selection change through valueChanged, and Detach removes that handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;
using C1.WPF.Input;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    public class FontFamilyEditor : BaseEditor<object, C1ComboBox>
    {
        public override bool Supports(PropertyInfo property)
        {
            // Both tests must pass, so a FontFamily property named Typeface, or a string property
            // named FontFamily, is not handled here.
            return property.Name.EndsWith("FontFamily") && property.PropertyType == typeof(FontFamily);
        }

        public override C1ComboBox Create(C1PropertyGrid parent)
        {
            ResourceDictionary dictionary = new ResourceDictionary();
            // The dictionary is loaded from the library's theme resource on every Create call only
            // to fetch the item template.
            dictionary.Source = new System.Uri("pack://application:,,,/C1.WPF.PropertyGrid;component/themes/C1PropertyGrid.xaml");
            var cb = new C1.WPF.Input.C1ComboBox
            {
                ItemTemplate = dictionary["FontFamilyEditorDataTemplate"] as DataTemplate,
            };
            ApplyEditorStyleProperties(parent, cb);
            return cb;
        }

        public override void Attach(C1ComboBox comboBox, PropertyGroup group, Action<C1ComboBox, object> valueChanged)
        {
            comboBox.IsEnabled = !group.IsReadOnly;

            comboBox.ItemsSource = Fonts.SystemFontFamilies;

            comboBox.SelectedItems.Clear();
            // SelectedItems is cleared before adding, so only the current family ends up selected.
            comboBox.SelectedItems.Add(group.GetValue<FontFamily>());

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
