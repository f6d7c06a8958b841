/*
 * Edits a bound Number through up and down buttons that step its value by one and a drop-down list
 * that picks its unit. Binding a Number subscribes to its NumberChanged and syncs the unit list,
 * and each such change is re-raised as this control's NumberChanged. A _changing guard keeps the
 * list's own selection event from writing back while the list is set from code. With no Number
 * bound the unit list is disabled, and the first button click creates one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    internal partial class NumericUnitControl : UserControl
    {
        /// <summary>
        /// Pairs a display name with a unit; ToString returns the name, so the combo box shows it
        /// as the item text.
        /// </summary>
        class UnitComboBoxElement
        {
            private readonly string _displayName;
            private readonly StyleUnitType _unit;

            public UnitComboBoxElement(string displayName, StyleUnitType unit)
            {
                _displayName = displayName;
                _unit = unit;
            }

            public string DisplayName
            {
                get
                {
                    return _displayName;
                }
            }

            public StyleUnitType Unit
            {
                get
                {
                    return _unit;
                }
            }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Fixed order of units offered in the list; a Number whose unit is not in this array
        /// leaves the list disabled and blank.
        /// </summary>
        private static readonly UnitComboBoxElement[] s_unitMap = new UnitComboBoxElement[]
                                                                      {
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Points, StyleUnitType.pt), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Pixels, StyleUnitType.px), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Centimeters, StyleUnitType.cm), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Millimeters, StyleUnitType.mm), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Inches, StyleUnitType.@in), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Picas, StyleUnitType.pc), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Ems, StyleUnitType.em), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.XHeight, StyleUnitType.ex), 
                                                                          new UnitComboBoxElement(Const.CssUnitTypeName.Percentage, StyleUnitType.Percentage)
                                                                      };

        private bool _allowNegativeNumbers;
        /// <summary>
        /// Unit used when a button click has to create a Number because none is bound.
        /// </summary>
        private StyleUnitType _defaultUnitType = StyleUnitType.px;

        private bool _changing;
        private Number _number;
        private EventHandler _numberChanged;

        public NumericUnitControl()
        {
            InitializeComponent();
            _comboBoxUnit.Items.AddRange(s_unitMap);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Number Number
        {
            get
            {
                return _number;
            }
            set
            {
                // The handler moves from the old Number to the new one so only the bound instance
                // raises this control's event; null unbinds.
                if (_number != null)
                {
                    _number.NumberChanged -= this.OnNumberChanged;
                }
                _number = value;
                if (_number != null)
                {
                    _number.NumberChanged += this.OnNumberChanged;
                }
                this.UpdateControlData();
            }
        }

        public bool AllowNegativeNumbers
        {
            get
            {
                return _allowNegativeNumbers;
            }
            set
            {
                _allowNegativeNumbers = value;
            }
        }

        public StyleUnitType DefaultUnitType
        {
            get
            {
                return _defaultUnitType;
            }
            set
            {
                _defaultUnitType = value;
            }
        }

        public event EventHandler NumberChanged
        {
            add
            {
                _numberChanged += value;
            }
            remove
            {
                _numberChanged -= value;
            }
        }

        /// <summary>
        /// Forwards the bound Number's change with this control as sender and empty arguments.
        /// </summary>
        private void OnNumberChanged(object sender, EventArgs e)
        {
            if (_numberChanged != null)
            {
                _numberChanged(this, EventArgs.Empty);
            }
        }

        private void UpdateControlData()
        {
            _changing = true;
            try
            {
                bool found = false;
                if (_number != null)
                {
                    // Selects the first map entry whose unit equals the Number's unit and enables
                    // the list; with no Number or no match the list is disabled and its text
                    // cleared.
                    foreach (UnitComboBoxElement element in s_unitMap)
                    {
                        if (_number.Unit == element.Unit)
                        {
                            _comboBoxUnit.SelectedItem = element;
                            _comboBoxUnit.Enabled = true;
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    _comboBoxUnit.Enabled = false;
                    _comboBoxUnit.Text = null;
                }
            }
            finally
            {
                _changing = false;
            }
        }

        private void OnUpDownButtonsClick(object sender, UpDownButtonClickEventArgs e)
        {
            if (Number == null)
            {
                // Created through the property, so the new Number is subscribed and the unit list
                // synced before its value changes.
                Number = new Number(0, _defaultUnitType);
            }

            switch (e.ButtonType)
            {
                case UpDownButtonType.Up:
                    {
                        _number.Value += 1;
                    }
                    break;
                case UpDownButtonType.Down:
                    {
                        // Down lowers the value only when it is positive or negatives are allowed:
                        // 3 becomes 2, while 0 stays 0 and is assigned back to itself.
                        if (_number.Value > 0 || this._allowNegativeNumbers)
                        {
                            _number.Value -= 1;
                        }
                        else
                        {
                            _number.Value = _number.Value;
                        }
                    }
                    break;
            }
        }

        private void OnComboBoxUnitSelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes made by UpdateControlData.
            if (_changing)
            {
                return;
            }

            if (_number == null)
            {
                // Assigned to the field directly rather than through the Number property, so that
                // setter's subscription and list sync do not run here.
                _number = new Number();
            }

            // The as-cast gives null when nothing is selected, and the unit is then left
            // unchanged.
            UnitComboBoxElement element = _comboBoxUnit.SelectedItem as UnitComboBoxElement;
            if (element != null)
            {
                _number.Unit = element.Unit;
            }
        }
    }
}
