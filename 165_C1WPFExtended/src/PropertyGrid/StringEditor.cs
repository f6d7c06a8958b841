/*
 * Edits string properties as text. Attach binds the C1Text property through a converter chosen by
 * the first property's type: a ThicknessConverter for Thickness, otherwise a StringValueConverter
 * for the non-nullable type. It then reports text changes as ValueChanged with the member name,
 * and Detach unhooks that handler.
 */
namespace C1.WPF.Extended.PropertyGrid
{
    using C1.WPF;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;

    public class StringEditor : C1TextBoxBase, ITypeMutipleEditorControl, ITypeEditorControl
    {
        // Events
        public event PropertyChangedEventHandler ValueChanged;

        // Methods
        public virtual ITypeEditorControl Create()
        {
            return new StringEditor();
        }

        public virtual bool Supports(PropertyAttribute Property)
        {
            // Exact match on string; needs a non-null PropertyInfo, so the attribute must have a
            // selected object.
            return Property.PropertyInfo.PropertyType == typeof(string);
        }

        public void Attach(PropertyGroup group)
        {
            this._selectedGroup = group;
            // Only the first property of the group decides which converter is used.
            if (_selectedGroup.Properties[0].PropertyInfo.PropertyType == typeof(System.Windows.Thickness))
            {
                BindingHelper.BindEditor(this, _valuePropertyName, C1TextBoxBase.C1TextProperty, group, new ThicknessConverter());
            }
            else
            {
                // Nullable types are unwrapped so the converter receives the underlying type.
                BindingHelper.BindEditor(this, _valuePropertyName, C1TextBoxBase.C1TextProperty, group, new StringValueConverter(TypeEx.GetNonNullableType(_selectedGroup.Properties[0].PropertyInfo.PropertyType)));
            }
            this.TextChanged += new TextChangedEventHandler(StringEditor_TextChanged);
        }

        public virtual void Attach(PropertyAttribute property)
        {
            // The current group is passed in with the attribute and replaced by what the helper
            // returns.
            this._selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        public virtual void Detach(PropertyAttribute property)
        {
            this.TextChanged -= new TextChangedEventHandler(StringEditor_TextChanged);
        }

        private void StringEditor_TextChanged(object sender, EventArgs e)
        {
            this.OnValueChanged();
        }
        private PropertyGroup _selectedGroup;
        private string _valuePropertyName = "C1Text";

        protected void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
            }
        }

        public void SetDefaultValue()
        {
            // Clears C1Text, the property the binding targets, rather than Text.
            this.C1Text = "";
        }
    }
}
