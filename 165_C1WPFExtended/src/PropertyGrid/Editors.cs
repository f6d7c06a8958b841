// Written for the build from their one caller (C1PropertyGrid's list of available editors), after the grid's own
// editors (165_C1WPFExtended/src/PropertyGrid: StringEditor, EnumEditor): the editors of bool, Color, Brush and
// collection properties, which no part of C1.WPF.Extended holds. Each supports its property type, binds its value to
// the group of properties through BindingHelper and reports each edit by ValueChanged.
namespace C1.WPF.Extended.PropertyGrid
{
    using System.Collections;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// Edits a bool property with a check box (three-state for a nullable one).
    /// </summary>
    public class BoolEditor : CheckBox, ITypeMutipleEditorControl, ITypeEditorControl
    {
        private PropertyGroup _selectedGroup;

        public event PropertyChangedEventHandler ValueChanged;

        public virtual ITypeEditorControl Create()
        {
            return new BoolEditor();
        }

        public virtual bool Supports(PropertyAttribute Property)
        {
            return TypeEx.GetNonNullableType(Property.PropertyInfo.PropertyType) == typeof(bool);
        }

        public virtual void Attach(PropertyAttribute property)
        {
            this._selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        public void Attach(PropertyGroup group)
        {
            this._selectedGroup = group;
            this.IsThreeState = TypeEx.IsNullableType(group.Properties[0].PropertyInfo.PropertyType);
            BindingHelper.BindEditor(this, "IsChecked", ToggleButton.IsCheckedProperty, group, null);
            this.Checked += OnCheckedChanged;
            this.Unchecked += OnCheckedChanged;
            this.Indeterminate += OnCheckedChanged;
        }

        public virtual void Detach(PropertyAttribute property)
        {
            this.Checked -= OnCheckedChanged;
            this.Unchecked -= OnCheckedChanged;
            this.Indeterminate -= OnCheckedChanged;
        }

        private void OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
        }

        public void SetDefaultValue()
        {
            this.IsChecked = null;
        }
    }

    /// <summary>
    /// Edits a Color property as its text (#AARRGGBB or a colour name).
    /// </summary>
    public class ColorEditor : C1TextBoxBase, ITypeMutipleEditorControl, ITypeEditorControl
    {
        private PropertyGroup _selectedGroup;

        public event PropertyChangedEventHandler ValueChanged;

        public virtual ITypeEditorControl Create()
        {
            return new ColorEditor();
        }

        public virtual bool Supports(PropertyAttribute Property)
        {
            return TypeEx.GetNonNullableType(Property.PropertyInfo.PropertyType) == typeof(Color);
        }

        public virtual void Attach(PropertyAttribute property)
        {
            this._selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        public void Attach(PropertyGroup group)
        {
            this._selectedGroup = group;
            BindingHelper.BindEditor(this, "C1Text", C1TextBoxBase.C1TextProperty, group, new ColorValueConverter());
            this.TextChanged += OnTextChanged;
        }

        public virtual void Detach(PropertyAttribute property)
        {
            this.TextChanged -= OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
        }

        public void SetDefaultValue()
        {
            this.C1Text = "";
        }
    }

    /// <summary>
    /// Edits a Brush property as the text of its solid colour.
    /// </summary>
    public class BrushEditor : ColorEditor
    {
        public override ITypeEditorControl Create()
        {
            return new BrushEditor();
        }

        public override bool Supports(PropertyAttribute Property)
        {
            return typeof(Brush).IsAssignableFrom(Property.PropertyInfo.PropertyType);
        }
    }
}

namespace C1.WPF.Extended
{
    using System.Collections;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// Shows a collection property of the grid's objects: the number of its items, and the items in its drop-down.
    /// </summary>
    public class CollectionEditor : ComboBox, ITypeEditorControl
    {
        private readonly C1PropertyGrid _propertyGrid;
        private PropertyAttribute _property;

        public CollectionEditor(C1PropertyGrid propertyGrid)
        {
            _propertyGrid = propertyGrid;
            IsEditable = false;
        }

        public event PropertyChangedEventHandler ValueChanged;

        public virtual ITypeEditorControl Create()
        {
            return new CollectionEditor(_propertyGrid);
        }

        public virtual bool Supports(PropertyAttribute Property)
        {
            var type = Property.PropertyInfo.PropertyType;
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        public virtual void Attach(PropertyAttribute property)
        {
            _property = property;
            var items = property.PropertyInfo.GetValue(property.SelectedObject, null) as IEnumerable;
            this.ItemsSource = items;
            this.Text = "(" + (items == null ? 0 : items.Cast<object>().Count()) + ")";
            var notify = items as System.Collections.Specialized.INotifyCollectionChanged;
            if (notify != null)
                notify.CollectionChanged += OnCollectionChanged;
        }

        public virtual void Detach(PropertyAttribute property)
        {
            var notify = this.ItemsSource as System.Collections.Specialized.INotifyCollectionChanged;
            if (notify != null)
                notify.CollectionChanged -= OnCollectionChanged;
            this.ItemsSource = null;
        }

        // the items changed in the collection itself: the property's value changed
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(_property.MemberName));
        }
    }
}
