/*
 * Shows an enum property as a drop-down of the enum's constant names. Attach builds or takes a
 * property group, fills the items, binds SelectedItem through EnumValueConverter and starts
 * forwarding selection changes as ValueChanged named after the group's member. Detach unhooks that
 * handler and empties the list, so a later Attach refills it instead of adding duplicates.
 */
namespace C1.WPF.Extended.PropertyGrid
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;

    public class EnumEditor : ComboBox, ITypeMutipleEditorControl, ITypeEditorControl
    {
        // Events
        public event PropertyChangedEventHandler ValueChanged;

        // Methods
        public EnumEditor()
        {
            base.HorizontalContentAlignment = HorizontalAlignment.Left;
        }

        public virtual ITypeEditorControl Create()
        {
            return new EnumEditor();
        }

        /// <summary>
        /// Needs an attribute with a selected object, since PropertyInfo is null without one;
        /// nullable enums count because the Nullable wrapper is removed first.
        /// </summary>
        public virtual bool Supports(PropertyAttribute Property)
        {
            return TypeEx.GetNonNullableType(Property.PropertyInfo.PropertyType).IsEnum;
        }

        public virtual void Attach(PropertyAttribute property)
        {
            // The existing group is handed to the helper along with the attribute, and the
            // returned group replaces it.
            this._selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        public void Attach(PropertyGroup group)
        {
            this._selectedGroup = group;
            this.LoadValues();
            BindingHelper.BindEditor(this, _valuePropertyName, SelectedItemProperty, group, new EnumValueConverter(this));
            this.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
        }

        public virtual void Detach(PropertyAttribute property)
        {
            this.SelectionChanged -= new SelectionChangedEventHandler(OnSelectionChanged);
            this.Items.Clear();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            this.OnValueChanged();
        }
        internal PropertyGroup _selectedGroup;
        private string _valuePropertyName = "SelectedItem";

        private void LoadValues()
        {
            if (TypeEx.IsNullableType(_selectedGroup.Properties[0].PropertyInfo.PropertyType))
            {
                // For nullable enums a single-space entry comes before the names, giving a choice
                // besides the constants.
                this.Items.Add(" ");
            }
            foreach (FieldInfo info in TypeEx.GetNonNullableType(_selectedGroup.Properties[0].PropertyInfo.PropertyType).GetFields())
            {
                // The enum's backing value field is flagged special-name, so this check leaves
                // only the named constants.
                if (!info.IsSpecialName)
                {
                    this.Items.Add(info.Name);
                }
            }
        }

        protected void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
            }
        }

        public void SetDefaultValue()
        {
            // Clears the selection; on an attached editor that had a selection, this raises
            // SelectionChanged and so ValueChanged.
            this.SelectedIndex = -1;
        }
    }
}
