// Written for the build from its callers (C1PropertyGrid adds it to the available editors; ColorPaletteConverter reads
// its group and finds its palettes by name), after the grid's EnumEditor (165_C1WPFExtended/src/PropertyGrid): the
// editor of a ColorPalette property, a combo box of the built-in Office palettes.
namespace C1.WPF.Extended.PropertyGrid
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;

    public class ColorPaletteEditor : ComboBox, ITypeMutipleEditorControl, ITypeEditorControl
    {
        internal PropertyGroup _selectedGroup;
        private string _valuePropertyName = "SelectedItem";

        public event PropertyChangedEventHandler ValueChanged;

        public virtual ITypeEditorControl Create()
        {
            return new ColorPaletteEditor();
        }

        public virtual bool Supports(PropertyAttribute Property)
        {
            return Property.PropertyInfo.PropertyType == typeof(ColorPalette);
        }

        public virtual void Attach(PropertyAttribute property)
        {
            this._selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        public void Attach(PropertyGroup group)
        {
            this._selectedGroup = group;
            this.DisplayMemberPath = "ThemeName";
            foreach (var theme in TypeEx.GetEnumValues<Office2007ColorTheme>(typeof(Office2007ColorTheme)))
                this.Items.Add(ColorPalette.GetColorPalette(theme));
            BindingHelper.BindEditor(this, _valuePropertyName, SelectedItemProperty, group, new ColorPaletteConverter(this));
            this.SelectionChanged += OnSelectionChanged;
        }

        public virtual void Detach(PropertyAttribute property)
        {
            this.SelectionChanged -= OnSelectionChanged;
            this.Items.Clear();
        }

        // the palette of the list with the given theme name, null when none has it
        internal ColorPalette FindPalette(string paletteName)
        {
            return this.Items.OfType<ColorPalette>().FirstOrDefault(p => p.ThemeName == paletteName);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
        }

        public void SetDefaultValue()
        {
            this.SelectedIndex = -1;
        }
    }
}
