/*
 * Edits a C1ZoomUnit property value at design time through a PropertyValue set as the data
 * context. When the data context changes, the control subscribes to the property's changes and
 * copies the unit's type and value text into its fields. It then raises notifications for the
 * bound Type, Value and IsValueEnabled members. Edits to Type or Value flow back through
 * UpdateValue, which writes a new unit to the property.
 */
using C1.Xaml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.PropertyEditing;

namespace C1.Design
{
    /// <summary>
    /// Interaction logic for ZoomEditorControl.xaml
    /// </summary>
    public partial class ZoomEditorControl : UserControl, INotifyPropertyChanged
    {
        private C1ZoomUnitType _type;
        /// <summary>
        /// Keeps the last numeric text even while the type is not Absolute, so switching back to
        /// Absolute reuses it.
        /// </summary>
        private string _value = "1";

        public ZoomEditorControl()
        {
            InitializeComponent();
        }

        public IEnumerable<C1ZoomUnitType> Types
        {
            get
            {
                yield return C1ZoomUnitType.Fill;
                yield return C1ZoomUnitType.OneItem;
                yield return C1ZoomUnitType.Absolute;
            }
        }

        public C1ZoomUnitType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged(nameof(IsValueEnabled));
                // Writes back at once, so selecting Absolute applies the stored text.
                UpdateValue();
            }
        }

        public string Value
        {
            // Shows empty text for non-Absolute types while the stored _value is kept.
            get { return (_type == C1ZoomUnitType.Absolute) ? _value : ""; }
            set
            {
                _value = value;
                UpdateValue();
            }
        }

        public bool IsValueEnabled
        {
            get { return _type == C1ZoomUnitType.Absolute; }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PropertyValue p = DataContext as PropertyValue;
            if (p != null)
            {
                p.PropertyChanged += OnPropertyChanged;
            }
            UpdateControl();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateControl();
        }

        private void UpdateControl()
        {
            PropertyValue p = DataContext as PropertyValue;
            if (p != null)
            {
                C1ZoomUnit zoom = (C1ZoomUnit)p.Value;
                _type = zoom.Type;
                // Invariant formatting matches the invariant parse in UpdateValue, so 1.5 shows as
                // "1.5" under any UI culture.
                _value = zoom.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);

                // The fields are set directly rather than through the setters, so refreshing from
                // the property does not write back to it.
                RaisePropertyChanged(nameof(Type));
                RaisePropertyChanged(nameof(Value));
                RaisePropertyChanged(nameof(IsValueEnabled));
            }
        }

        private void UpdateValue()
        {
            PropertyValue p = DataContext as PropertyValue;
            if (p != null)
            {
                if (_type == C1ZoomUnitType.Absolute)
                {
                    double d;
                    // Text that fails to parse is ignored and the property keeps its previous
                    // value; AllowThousands lets "1,000.5" parse as 1000.5.
                    if (Double.TryParse(_value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                    {
                        p.Value = new C1ZoomUnit(d);
                    }
                }
                else
                {
                    // Any type other than Absolute or Fill maps to OneItem.
                    p.Value = (_type == C1ZoomUnitType.Fill) ? C1ZoomUnit.Fill : C1ZoomUnit.OneItem;
                }
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
