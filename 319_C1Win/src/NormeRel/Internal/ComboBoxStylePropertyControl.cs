/*
 * Edits a style property through a combo box of standard values that can also accept typed text,
 * with an optional numeric unit editor on the right and a state box on the left.
 * StylePropertyStandartValueItem pairs a display name, shown in the list, with the value the
 * property stores. StylePropertyStandartValueItems holds these items and copies each added item
 * into the combo box. TextPropertyValue maps between the two: reading returns the selected item's
 * Value or the raw typed text, and writing selects an item with a matching Value or falls back to
 * raw text. Every text change in the combo box raises the text-changed notification.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;
using System.Resources;
using C1.Win.NormeRel.Resources;


namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(true)]
    internal class ComboBoxStylePropertyControl : StylePropertyEditorControlBase
    {
        /// <summary>
        /// False until set, so the constructor's RefreshGUI call hides the numeric editor.
        /// </summary>
        private bool _canBeNumeric;
        /// <summary>
        /// Created in InitializeStylePropertyEditorControl with this control as parent, so items
        /// added to it reach the combo box.
        /// </summary>
        private StylePropertyStandartValueItems _standartItems;

        private bool _displayPropertyName = true;

        private IContainer components = null;
        private Panel _panelCommon;
        private Panel _panelLeft;
        private System.Windows.Forms.ComboBox _comboBoxStyleProperty;
        [EndUserLocalizeOptions(true)]
        private Label _labelPropertyName;
        private Panel _panelRight;
        private NumericUnitControl _numericUnitControl;
        private Panel _panelTop;
        private Panel panel1;
        private InheritedStylePropertyStateBox _inheritedStylePropertyStateBox;

        /// <summary>
        /// Order matters: InitializeComponent creates the child controls, the next call builds the
        /// item list and hooks their events, and RefreshGUI then applies the numeric panel
        /// visibility.
        /// </summary>
        public ComboBoxStylePropertyControl()
        {
            InitializeComponent();
            InitializeStylePropertyEditorControl();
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
                // DropDown lets the user type any text; DropDownList limits the choice to listed
                // items.
                return this._comboBoxStyleProperty.DropDownStyle == ComboBoxStyle.DropDown;
            }
            set
            {
                this._comboBoxStyleProperty.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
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
                this._displayPropertyName = value;
                _panelTop.Visible = _displayPropertyName;
            }
        }

        /// <summary>
        /// Only Add on this list also adds to the combo box. Other List methods, or Add called
        /// through a List-typed reference, change the list alone; RebuildList brings the combo box
        /// back in line.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StylePropertyStandartValueItems StandartItems
        {
            get
            {
                return _standartItems;
            }
        }

        public System.Windows.Forms.ComboBox Combobox
        {
            get { return this._comboBoxStyleProperty; }
        }

        [DefaultValue(false)]
        public override bool CanBeNumeric
        {
            get
            {
                return _canBeNumeric;
            }
            set
            {
                _canBeNumeric = value;
                // Shows or hides the right panel; the fill-docked combo box panel takes the freed
                // width.
                RefreshGUI();
            }
        }

        [Browsable(false)]
        [DefaultValue(-1)]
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

        [DefaultValue(true)]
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
                // The item's Value is returned only while the selected item's display name still
                // equals the combo text. Example: an item shown as Bold with value 700 yields 700
                // while selected; after the user types bolder, the texts differ and bolder is
                // returned.
                if (_comboBoxStyleProperty.SelectedItem == null || _comboBoxStyleProperty.SelectedItem.ToString() != _comboBoxStyleProperty.Text)
                {
                    return _comboBoxStyleProperty.Text;
                }
                else
                {
                    return ((StylePropertyStandartValueItem)_comboBoxStyleProperty.SelectedItem).Value;                    
                }
            }
            set
            {
                // Null or empty clears both the text and the selection.
                if (string.IsNullOrEmpty(value))
                {
                    this._comboBoxStyleProperty.Text = null;
                    this._comboBoxStyleProperty.SelectedItem = null;
                    return;
                }

                bool isfind = false;
                // Items are matched by Value, not display name, ignoring case: assigning BOLD
                // selects an item whose Value is bold. Only the first match is used.
                foreach (StylePropertyStandartValueItem item in _standartItems)
                {
                    if (string.Equals(item.Value, value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        this._comboBoxStyleProperty.Text = null;
                        this._comboBoxStyleProperty.SelectedItem = item;
                        isfind = true;
                        break;
                    }
                }

                // With no matching item, the raw text is shown, unless the combo box already shows
                // exactly this text. Each Text change raises TextChanged and so the text-changed
                // notification.
                if (!isfind && this._comboBoxStyleProperty.Text != value)
                {
                    this._comboBoxStyleProperty.Text = null;
                    this._comboBoxStyleProperty.SelectedItem = null;
                    this._comboBoxStyleProperty.Text = value;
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
            this._standartItems = new StylePropertyStandartValueItems(this);

            // Key input and text edits in the combo box, number edits in the numeric editor and
            // state image clicks are forwarded to this control's handlers.
            _comboBoxStyleProperty.KeyDown += new KeyEventHandler(this.OnKeyDown);
            _comboBoxStyleProperty.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            _comboBoxStyleProperty.TextChanged += (sender, e) => { this.OnTextPropertyValueChanged(); };
            _numericUnitControl.NumberChanged += (sender, e) => { this.OnNumericUnitControlNumberChanged(); };
            _inheritedStylePropertyStateBox.ImageClick += (sender, e) => { this.OnStateBoxClick(); };
        }

        private void RefreshGUI()
        {
            // _panelRight holds the numeric unit editor.
            _panelRight.Visible = this.CanBeNumeric;
        }

        /// <summary>
        /// Clears the combo box and refills it from _standartItems in list order.
        /// </summary>
        private void RebuildList()
        {
            _comboBoxStyleProperty.Items.Clear();

            if (this._standartItems != null)
            {
                foreach (StylePropertyStandartValueItem item in this._standartItems)
                {
                    _comboBoxStyleProperty.Items.Add(item);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the caption label in a top-docked panel, and below it a fill-docked
        /// panel holding the state box and a panel where the combo box fills the left and the
        /// numeric editor docks right.
        /// </summary>
        private void InitializeComponent()
        {
            this._panelCommon = new Panel();
            this._panelLeft = new Panel();
            this._comboBoxStyleProperty = new System.Windows.Forms.ComboBox();
            this._panelRight = new Panel();
            this._numericUnitControl = new NumericUnitControl();
            this._labelPropertyName = new Label();
            this._panelTop = new Panel();
            this.panel1 = new Panel();
            this._inheritedStylePropertyStateBox = new InheritedStylePropertyStateBox();
            this._panelCommon.SuspendLayout();
            this._panelLeft.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelTop.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelCommon
            // 
            this._panelCommon.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this._panelCommon.Controls.Add(this._panelLeft);
            this._panelCommon.Controls.Add(this._panelRight);
            this._panelCommon.Location = new Point(21, 0);
            this._panelCommon.Name = "_panelCommon";
            this._panelCommon.Size = new Size(235, 23);
            this._panelCommon.TabIndex = 1;
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._comboBoxStyleProperty);
            this._panelLeft.Dock = DockStyle.Fill;
            this._panelLeft.Location = new Point(0, 0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Size = new Size(111, 23);
            this._panelLeft.TabIndex = 0;
            // 
            // _comboBoxStyleProperty
            // 
            this._comboBoxStyleProperty.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this._comboBoxStyleProperty.FormattingEnabled = true;
            this._comboBoxStyleProperty.Location = new Point(0, 0);
            this._comboBoxStyleProperty.Name = "_comboBoxStyleProperty";
            this._comboBoxStyleProperty.Size = new Size(111, 21);
            this._comboBoxStyleProperty.TabIndex = 0;
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._numericUnitControl);
            this._panelRight.Dock = DockStyle.Right;
            this._panelRight.Location = new Point(111, 0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Size = new Size(134, 23);
            this._panelRight.TabIndex = 1;
            // 
            // _numericUnitControl
            // 
            this._numericUnitControl.AllowNegativeNumbers = false;
            this._numericUnitControl.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this._numericUnitControl.Location = new Point(0, 0);
            this._numericUnitControl.Name = "_numericUnitControl";
            this._numericUnitControl.Size = new Size(134, 21);
            this._numericUnitControl.TabIndex = 0;
            // 
            // _labelPropertyName
            // 
            this._labelPropertyName.AutoSize = true;
            this._labelPropertyName.Location = new Point(18, 0);
            this._labelPropertyName.Name = "_labelPropertyName";
            this._labelPropertyName.Size = new Size(115, 13);
            this._labelPropertyName.TabIndex = 0;
            this._labelPropertyName.Text = "__PROPERTY NAME:";
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._labelPropertyName);
            this._panelTop.Dock = DockStyle.Top;
            this._panelTop.Location = new Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new Size(256, 16);
            this._panelTop.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._inheritedStylePropertyStateBox);
            this.panel1.Controls.Add(this._panelCommon);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(256, 24);
            this.panel1.TabIndex = 1;
            // 
            // _inheritedStylePropertyStateBox
            // 
            this._inheritedStylePropertyStateBox.ImageInherited = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            this._inheritedStylePropertyStateBox.ImageNone = null;
            this._inheritedStylePropertyStateBox.ImageOverridden = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            this._inheritedStylePropertyStateBox.ImageSpecified = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            this._inheritedStylePropertyStateBox.Location = new Point(3, 3);
            this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            this._inheritedStylePropertyStateBox.Size = new Size(16, 16);
            this._inheritedStylePropertyStateBox.State = InheritedStylePropertyStateBoxState.None;
            this._inheritedStylePropertyStateBox.TabIndex = 0;
            this._inheritedStylePropertyStateBox.TabStop = false;
            // 
            // ComboBoxStylePropertyControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._panelTop);
            this.Name = "ComboBoxStylePropertyControl";
            this.Size = new Size(256, 40);
            this._panelCommon.ResumeLayout(false);
            this._panelLeft.ResumeLayout(false);
            this._panelRight.ResumeLayout(false);
            this._panelTop.ResumeLayout(false);
            this._panelTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Add hides List.Add so that each item goes into both this list and the parent's combo box.
    /// </summary>
    internal class StylePropertyStandartValueItems : List<StylePropertyStandartValueItem>
    {
        private ComboBoxStylePropertyControl _parent;

        public StylePropertyStandartValueItems(ComboBoxStylePropertyControl parent)
        {
            _parent = parent;
        }

        public new void Add(StylePropertyStandartValueItem item)
        {
            base.Add(item);

            // The item object itself is added, so the combo box shows its ToString result.
            _parent.Combobox.Items.Add(item);
        }
    }

    internal class StylePropertyStandartValueItem
    {
        private string _displayValueName;
        private string _value;

        /// <summary>
        /// One string serves as both the display name and the stored value.
        /// </summary>
        public StylePropertyStandartValueItem(string value)
            : this(value, value)
        {
        }

        public StylePropertyStandartValueItem(string displayValueName, string value)
        {
            _displayValueName = displayValueName;
            _value = value;
        }

        public string DisplayValueName
        {
            get
            {
                return _displayValueName;
            }
            set
            {
                _displayValueName = value;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// The combo box displays this text, and TextPropertyValue compares it with the combo text.
        /// </summary>
        public override string ToString()
        {
            return _displayValueName; 
        }
    }
}
