/*
 * Edits a style property through a combo box of standard values, with an optional numeric-unit
 * control on the right and a state image on the left. The standard items in StandartItems show
 * their display names in the box. TextPropertyValue maps a selected item back to its stored Value,
 * while free text typed into the box passes through unchanged. Every text change in the box raises
 * OnTextPropertyValueChanged. CanBeNumeric shows or hides the numeric part through RefreshGUI.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class ComboBoxStylePropertyControl : StylePropertyEditorControlBase
    {
        private bool _canBeNumeric;
        private StylePropertyStandartValueItems _standartItems;

        public ComboBoxStylePropertyControl()
        {
            InitializeComponent();
            InitializeStylePropertyEditorControl();
            // Applies the initial CanBeNumeric of false, so the numeric panel starts hidden.
            RefreshGUI();
        }

        public override string Caption
        {
            get
            {
                return _labelPropertyName.Text;
            }
            set
            {
                _labelPropertyName.Text = value; 
            }
        }

        public bool AllowCustomValue
        {
            get
            {
                // DropDown lets the user type any text, and DropDownList limits the box to its
                // listed items.
                return _comboBoxStyleProperty.DropDownStyle == ComboBoxStyle.DropDown;
            }
            set
            {
                _comboBoxStyleProperty.DropDownStyle = (value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList);
            }
        }

        public bool DisplayPropertyName
        {
            get
            {
                return _displayPropertyName;
            }
            set
            {
                _displayPropertyName = value;
                _panelTop.Visible = _displayPropertyName;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StylePropertyStandartValueItems StandartItems
        {
            // Items added through this collection also go into the combo box (see
            // StylePropertyStandartValueItems.Add).
            get
            {
                return _standartItems;
            }
        }

        public ComboBox Combobox
        {
            get
            {
                // Exposed so the standard-items collection can add entries to the box directly.
                return _comboBoxStyleProperty;
            }
        }

        [DefaultValueAttribute(false)]
        public override bool CanBeNumeric
        {
            get
            {
                return _canBeNumeric;
            }
            set
            {
                _canBeNumeric = value;
                // Each change re-evaluates whether the numeric panel is visible.
                RefreshGUI();
            }
        }

        [DefaultValueAttribute(-1)]
        [Browsable(false)]
        public int SelectedIndex
        {
            get
            {
                return _comboBoxStyleProperty.SelectedIndex;
            }
            set
            {
                _comboBoxStyleProperty.SelectedIndex = value;
            }
        }

        [DefaultValueAttribute(true)]
        public bool ShowStateImage
        {
            get
            {
                return _inheritedStylePropertyStateBox.ShowStateImage;
            }
            set
            {
                _inheritedStylePropertyStateBox.ShowStateImage = value;
            }
        }


        [Bindable(BindableSupport.Yes)]
        public override string TextPropertyValue
        {
            get
            {
                // Raw text is returned when nothing is selected or the user has edited the text
                // away from the selected item's display name. For example, with an item shown as
                // "Bold" that stores "700", the text "Bold" yields "700" and the text "Bolder"
                // yields "Bolder".
                if(_comboBoxStyleProperty.SelectedItem == null || _comboBoxStyleProperty.SelectedItem.ToString() != _comboBoxStyleProperty.Text)
                    return _comboBoxStyleProperty.Text;

                return ((StylePropertyStandartValueItem)_comboBoxStyleProperty.SelectedItem).Value;
            }
            set
            {
                // Null and empty both clear the text and the selection.
                if(string.IsNullOrEmpty(value))
                {
                    _comboBoxStyleProperty.Text = null;
                    _comboBoxStyleProperty.SelectedItem = null;
                    return;
                }

                bool wasFound = false;
                foreach(StylePropertyStandartValueItem item in _standartItems)
                {
                    // Matches on the stored Value, ignoring case, so "BOLD" selects an item whose
                    // Value is "bold" and the box then shows that item's display name.
                    if(string.Equals(item.Value, value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Only what differs is set, so the box never passes through an empty
                        // text and an unchanged value raises no change notification.
                        if (_comboBoxStyleProperty.SelectedItem != item)
                            _comboBoxStyleProperty.SelectedItem = item;
                        if (_comboBoxStyleProperty.Text != item.ToString())
                            _comboBoxStyleProperty.Text = item.ToString();
                        wasFound = true;
                        break;
                    }
                }

                // For a value outside the standard list, the old selection is dropped before the
                // raw text is written, so no earlier item stays selected under free text. If the
                // text already equals the value, nothing is touched.
                if(!wasFound && _comboBoxStyleProperty.Text != value)
                {
                    _comboBoxStyleProperty.Text = null;
                    _comboBoxStyleProperty.SelectedItem = null;
                    _comboBoxStyleProperty.Text = value;
                }
            }
        }

        protected override InheritedStylePropertyStateBox StateBox
        {
            get
            {
                return _inheritedStylePropertyStateBox;
            }
        }

        protected override NumericUnitControl NumericUnitControl
        {
            get
            {
                // The base class works with this control when CanBeNumeric is on.
                return _numericUnitControl;
            }
        }

        protected override Control ControlToSetErrorFor
        {
            get
            {
                return _comboBoxStyleProperty;
            }
        }

        private void InitializeStylePropertyEditorControl()
        {
            // The collection needs this control to reach the combo box, so it is created after
            // InitializeComponent.
            _standartItems = new StylePropertyStandartValueItems(this);
            _comboBoxStyleProperty.KeyDown += OnKeyDown;
            _comboBoxStyleProperty.KeyPress += OnKeyPress;
            _comboBoxStyleProperty.TextChanged += (sender, e) => OnTextPropertyValueChanged();
            // Number edits in the numeric part go to the base class's
            // OnNumericUnitControlNumberChanged.
            _numericUnitControl.NumberChanged += (sender, e) => OnNumericUnitControlNumberChanged();
            _inheritedStylePropertyStateBox.ImageClick += (sender, e) => OnStateBoxClick();
        }

        private void RefreshGUI()
        {
            // The right-docked numeric panel is visible only when CanBeNumeric is true; otherwise
            // the combo box fills the row.
            _panelRight.Visible = this.CanBeNumeric;
        }

        private void RebuildList()
        {
            // Refills the box from StandartItems in list order; a null or empty collection leaves
            // the box empty.
            _comboBoxStyleProperty.Items.Clear();
            if(_standartItems !=  null)
            {
                foreach(StylePropertyStandartValueItem item in _standartItems)
                {
                    _comboBoxStyleProperty.Items.Add(item);
                }
            }
        }
    }
}
