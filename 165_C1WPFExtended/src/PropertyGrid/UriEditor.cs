/*
 * Edits a Uri property as text, binding Text through UriValueConverter on Attach and reporting
 * each text change as ValueChanged named after the group's member until Detach removes the
 * handler.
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

    public class UriEditor : C1TextBoxBase, ITypeMutipleEditorControl, ITypeEditorControl
    {
        // Events
        public event PropertyChangedEventHandler ValueChanged;

        // Methods
        public virtual ITypeEditorControl Create()
        {
            return new UriEditor();
        }

        public virtual bool Supports(PropertyAttribute Property)
        {
            // Exact type match on Uri; like the other editors it needs an attribute with a
            // selected object, or PropertyInfo is null.
            return (Property.PropertyInfo.PropertyType == typeof(Uri));
        }

        public virtual void Attach(PropertyAttribute property)
        {
            // The group from the helper replaces the stored one before the group overload binds
            // it.
            this._selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        public void Attach(PropertyGroup group)
        {
            this._selectedGroup = group;
            BindingHelper.BindEditor(this, _valuePropertyName, TextBox.TextProperty, _selectedGroup, new UriValueConverter());
            this.TextChanged += new TextChangedEventHandler(UriEditor_TextChanged);
        }

        public virtual void Detach(PropertyAttribute property)
        {
            this.TextChanged -= new TextChangedEventHandler(UriEditor_TextChanged);
        }

        private void UriEditor_TextChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private PropertyGroup _selectedGroup;
        private string _valuePropertyName = "Text";

        protected void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                // The member name comes from the group set in Attach, the only place the text
                // handler is added.
                this.ValueChanged(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
            }
        }

        public void SetDefaultValue()
        {
            // Empties the text; when attached this raises TextChanged and so ValueChanged.
            this.Text = "";
        }
    }
}
