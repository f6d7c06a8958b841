using System;
using System.ComponentModel;
using System.Windows.Controls;
using C1.WPF.ColorPicker;
using C1.WPF.Core;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// C1Color Control
    /// </summary>
    public class ColorEditor : C1ColorPicker, ITypeMutipleEditorControl, ITypeEditorControl
    {
        private PropertyGroup _selectedGroup;
        private string _valuePropertyName = "SelectedColor";

        // <summary>
        // Create a new instance of <see cref="ITypeEditorControl"/> for editing a property.
        // </summary>
        // <returns>Create a new instance of <see cref="ITypeEditorControl"/></returns>
        public virtual ITypeEditorControl Create()
        {
            // Each call returns a fresh editor, so one instance is never shared between two
            // properties.
            return new ColorEditor();
        }

        /// <summary>
        /// Whether this editor supports to edit a property.
        /// </summary>
        /// <param name="Property">property to be supported to edit.</param>
        /// <returns>True or False</returns>
        public virtual bool Supports(PropertyAttribute Property)
        {
            // Nullable<Color> is unwrapped first, so Color? properties are handled by this editor
            // too.
            Type valueType = TypeEx.GetNonNullableType(Property.PropertyInfo.PropertyType);
            return valueType == typeof(Color);
        }

        // <summary>
        // Attaches the editor instance to the editing property.
        // </summary>
        // <param name="property">The editing property.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            // The single property is wrapped in a group so both Attach paths share one binding and
            // default-value route.
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            ((ITypeMutipleEditorControl)this).Attach(_selectedGroup);
        }

        // <summary>
        // Attaches the editor instance to the editing property.
        // </summary>
        // <param name="group">The editing group.</param>
        public virtual void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // Defaults are written before the binding is made, so the editor first shows the value
            // it has just written.
            SetDefaultValue();
            BindingHelper.BindEditor(this, _valuePropertyName, C1ColorPicker.SelectedColorProperty, group, null);
            // The handler is added on every Attach; Detach removes one copy, so repeated Attach
            // calls without Detach make ValueChanged fire more than once per change.
            this.SelectedColorChanged += new EventHandler<PropertyChangedEventArgs<Color>>(ColorEditor_SelectedColorChanged);
        }

        // <summary>
        // Detaches the editor instance to the editing property.
        // </summary>
        // <param name="property">The editing property.</param>
        public virtual void Detach(PropertyAttribute property)
        {
            // A new delegate over the same method compares equal, so this removes the handler
            // added in Attach.
            this.SelectedColorChanged -= new EventHandler<PropertyChangedEventArgs<Color>>(ColorEditor_SelectedColorChanged);
        }

        public event PropertyChangedEventHandler ValueChanged;

        private void ColorEditor_SelectedColorChanged(object sender, PropertyChangedEventArgs<Color> e)
        {

            OnValueChanged();
        }

        private void SetDefaultValue()
        {
            // An empty group skips defaulting and raises no ValueChanged.
            if (_selectedGroup.Properties.Count > 0)
            {
                // Convert the Default Value.
                if (_selectedGroup.DefaultValue != null)
                {
                    // The default is turned into text before conversion, so it may be a Color or a
                    // color name string.
                    var sc = WebColor.ToColor(_selectedGroup.DefaultValue.ToString());
                    for (int i = 0; i < _selectedGroup.Properties.Count; i++)
                    {
                        // A property whose setter throws is skipped, so the remaining objects in
                        // the group still get the default.
                        try
                        {
                            if (_selectedGroup.Properties[i].PropertyInfo.CanWrite)
                                _selectedGroup.Properties[i].PropertyInfo.SetValue(_selectedGroup.Properties[i].SelectedObject, sc, null);
                        }
                        catch { }
                    }
                    // Raised once after the whole group is written, not once per object.
                    OnValueChanged();
                }
            }
        }

        void ITypeMutipleEditorControl.SetDefaultValue()
        {
            // Used when a group has no shared value; Transparent stands for "no common color".
            SelectedColor = Colors.Transparent;
        }

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        protected void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                // MemberName comes from the group, so every property in a multi-selection reports
                // the same name.
                ValueChanged(this, new PropertyChangedEventArgs(_selectedGroup.MemberName));
            }
        }
    }
}
