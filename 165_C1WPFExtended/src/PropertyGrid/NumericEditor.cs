/*
 * Edits numeric properties in a numeric box. Attach configures the box from the group, setting
 * whether null is allowed, the range and the display format, before binding Value through
 * NumericValueConverter. It then relays the box's own ValueChanged as a ValueChanged event named
 * after the member.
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

    public class NumericEditor : C1NumericBox, ITypeMutipleEditorControl, ITypeEditorControl
    {
        // Events
        public event PropertyChangedEventHandler ValueChanged;

        // Methods
        public virtual ITypeEditorControl Create()
        {
            return new NumericEditor();
        }

        public virtual bool Supports(PropertyAttribute Property)
        {
            // Nullable numeric types are accepted because the Nullable wrapper is stripped before
            // the numeric test.
            return TypeEx.IsNumeric(TypeEx.GetNonNullableType(Property.PropertyInfo.PropertyType));
        }

        public virtual void Attach(PropertyAttribute property)
        {
            this._selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        public void Attach(PropertyGroup group)
        {
            this._selectedGroup = group;
            // Format and limits are set before the binding is made, so they are already in place
            // when the bound value arrives.
            this.SetFormat();
            BindingHelper.BindEditor(this, _valuePropertyName, C1NumericBox.ValueProperty, this._selectedGroup, new NumericValueConverter());
            base.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.NumericEditor_ValueChanged);
        }

        public virtual void Detach(PropertyAttribute property)
        {
            base.ValueChanged -= new EventHandler<PropertyChangedEventArgs<double>>(this.NumericEditor_ValueChanged);
        }

        private void NumericEditor_ValueChanged(object sender, EventArgs e)
        {
            this.OnValueChanged();
        }
        private PropertyGroup _selectedGroup;
        private string _valuePropertyName = "Value";

        private void SetFormat()
        {
            Type type = this._selectedGroup.Properties[0].PropertyInfo.PropertyType;
            // Only float and double, plain or nullable, may be left empty; nullable integers such
            // as int? still need a number.
            base.AllowNull = ((((type.Equals(typeof(double)) || type.Equals(typeof(float))) || type.Equals(typeof(double?))) || type.Equals(typeof(float?))));
            if (!double.IsNaN(this._selectedGroup.MinimumValue))
            {
                base.Minimum = this._selectedGroup.MinimumValue;
            }
            // Runs after the group minimum, so unsigned integral types always get a floor of 0,
            // even if the group asked for -5 or 10.
            if (TypeEx.IsNumericIntegralUnsigned(TypeEx.GetNonNullableType(this._selectedGroup.Properties[0].PropertyInfo.PropertyType)))
            {
                base.Minimum = 0.0;
            }
            // NaN, the default from PropertyAttribute, means no maximum was given, and the box
            // keeps its own limit.
            if (!double.IsNaN(this._selectedGroup.MaximumValue))
            {
                base.Maximum = this._selectedGroup.MaximumValue;
            }
            bool flag = false;
            if (!string.IsNullOrEmpty(this._selectedGroup.Format))
            {
                // A format the box rejects by throwing is ignored, and the type-based default
                // below is used instead.
                try
                {
                    base.Format = this._selectedGroup.Format;
                    flag = true;
                }
                catch (Exception)
                {
                }
            }
            if (!flag)
            {
                // With no usable format, a non-integral type such as double shows two decimals
                // (F2), while an int shows none (F0).
                if (TypeEx.IsNumericNonIntegral(TypeEx.GetNonNullableType(this._selectedGroup.Properties[0].PropertyInfo.PropertyType)))
                {
                    base.Format = "F2";
                }
                else
                {
                    base.Format = "F0";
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
            // Resets to 0 rather than null, also for types that allow null.
            base.Value = 0.0;
        }
    }
}
