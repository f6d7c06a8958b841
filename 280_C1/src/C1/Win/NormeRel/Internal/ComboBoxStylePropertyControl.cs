/*
 * Presents one style property as a combo box with an optional caption row and a state icon. A unit
 * editor on the right is shown only while the base class reports the control as editable. The list
 * entries come from _standartItems; each entry displays its ToString text but stores its Value.
 * TextPropertyValue translates between the two in both directions and falls back to raw text for
 * anything not in the list. Every change to the combo text commits through the base class, the
 * unit editor feeds its changes back through RefreshFromEditor, and a state change on the icon
 * reverts the property to its original value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Represents the String property editor.
    /// The class is compound of a combo box and a label which is used as a property name.  
    /// </summary>
    [ToolboxItem(true)]
    internal class ComboBoxStylePropertyControl : NumericEditorBase
    {
        #region Fields

        bool _displayPropertyName = true;

        /// <summary>
        /// Starts false; each assignment through CanBeNumeric re-runs RefreshGUI.
        /// </summary>
        bool _canBeNumeric;

        /// <summary>
        /// Created in InitializeStylePropertyEditorControl with this control as owner; it is null
        /// before that.
        /// </summary>
        ListDictionary _standartItems;

        #endregion

        /// <summary>
        /// Initializes new instance of the ComboBoxStylePropertyControl
        /// </summary>
        public ComboBoxStylePropertyControl()
            : base()
        {
            // Call For Windows Forms Designer
            InitializeComponent();

            // Initialize control.
            InitializeStylePropertyEditorControl();

            // Runs after the setup above, so the unit panel starts with the visibility
            // GetIsEditable gives.
            RefreshGUI();
        }

        //------------------------------------
        #region StylePropertyEditorControl

        /// <summary>
        /// Gets the caption to display in GUI.
        /// </summary>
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

        /// <summary>
        /// Gets or sets whether new values could be entered as a text by user, or they should be selected in combobox only.
        /// </summary>
        public bool AllowCustomValue
        {
            set
            {
                // DropDown lets the user type any text, while DropDownList limits input to the
                // list entries.
                _comboBoxStyleProperty.DropDownStyle = value
                    ? ComboBoxStyle.DropDown
                    : ComboBoxStyle.DropDownList;
            }
            get
            {
                return _comboBoxStyleProperty.DropDownStyle == ComboBoxStyle.DropDown;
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

        #endregion
        //------------------------------------

        /// <summary>
        /// Gets collection of standart items.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ListDictionary StandartItems
        {
            get
            {
                return _standartItems;
            }
        }

        /// <summary>
        /// Gets the Combobox control
        /// </summary>
        public ComboBox Combobox
        {
            get
            {
                return _comboBoxStyleProperty;
            }
        }

        /// <summary>
        /// Gets or setst whether this control could accept not processed numeric values.
        /// </summary>
        public override bool CanBeNumeric
        {
            get
            {
                return _canBeNumeric;
            }
            set
            {
                _canBeNumeric = value;
                RefreshGUI();
            }
        }

        /// <summary>
        /// Gets or sets an index value indicating the currently selected item.
        /// </summary>
        [DefaultValue(-1)]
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

        /// <summary>
        /// Gets or sets whether the state image should be displayed.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowStateImage
        {
            get
            {
                return _inheritedStylePropertyStateBox.PictureVisible;
            }
            set
            {
                _inheritedStylePropertyStateBox.PictureVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets the text property value.
        /// </summary>
        public override string TextPropertyValue
        {
            get
            {
                // The stored Value is returned only while the selected entry's display text still
                // equals the combo text; once the user edits the text, the raw text wins. For
                // example, an entry shown as "Bold" with Value "700" yields "700", but typing
                // "Bolder" yields "Bolder".
                return (_comboBoxStyleProperty.SelectedItem == null || _comboBoxStyleProperty.SelectedItem.ToString() != _comboBoxStyleProperty.Text)
                    ? _comboBoxStyleProperty.Text
                    : ((StandartItem)_comboBoxStyleProperty.SelectedItem).Value;
            }
            set
            {
                // Null or empty clears both text and selection, and no list search is done.
                if (string.IsNullOrEmpty(value))
                {
                    _comboBoxStyleProperty.Text = null;
                    _comboBoxStyleProperty.SelectedItem = null;
                    return;
                }

                bool itemFound = false;
                foreach (StandartItem item in _standartItems)
                {
                    // Entries match on Value, not on display text, ignoring case under the
                    // invariant culture; the first match wins.
                    if (string.Equals(item.Value, value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Each assignment is skipped when it is already in place, so TextChanged
                        // does not fire and commit without need.
                        if (_comboBoxStyleProperty.SelectedItem != item)
                            _comboBoxStyleProperty.SelectedItem = item;
                        if (_comboBoxStyleProperty.Text != item.ToString())
                            _comboBoxStyleProperty.Text = item.ToString();
                        itemFound = true;
                        break;
                    }
                }

                if (!itemFound)
                {
                    // Text with no matching entry is kept as given. The selection is cleared
                    // first, so the getter reports this text rather than an entry's Value.
                    if (_comboBoxStyleProperty.Text != value)
                    {
                        _comboBoxStyleProperty.Text = null;
                        _comboBoxStyleProperty.SelectedItem = null;
                        _comboBoxStyleProperty.Text = value;
                    }
                }
            }
        }

        protected override ValueStateHost StateBox
        {
            get { return _inheritedStylePropertyStateBox; }
        }

        protected override UnitEditor NumericUnitControl
        {
            // This editor, unlike the check box and color editors, gives the base class a real
            // unit editor.
            get { return _numericUnitControl; }
        }

        /// <summary>
        /// Returns the control to set error for.
        /// </summary>
        protected override Control ControlToSetErrorFor
        {
            get { return _comboBoxStyleProperty; }
        }

        private void InitializeStylePropertyEditorControl()
        {
            // This does not fill the combo's item list; RebuildList copies the entries into it.
            _standartItems = new ListDictionary(this);

            // Key input is handled by the base class handlers.
            _comboBoxStyleProperty.KeyDown += this.HandleKeyDown;
            _comboBoxStyleProperty.KeyPress += this.HandleKeyPress;
            // Every text change, whether typed or assigned, commits the value.
            _comboBoxStyleProperty.TextChanged += delegate(object sender, EventArgs e)
            {
                CommitValue();
            };

            _numericUnitControl.AddValueChanged(delegate(object sender, EventArgs e)
            {
                // Changes in the unit editor are pulled back into this control through the base
                // class.
                RefreshFromEditor();
            });

            _inheritedStylePropertyStateBox.AddStateChanged(delegate(object sender, EventArgs e)
            {
                RevertToOriginal();
            });
        }

        private void RefreshGUI()
        {
            // The unit panel is visible only while GetIsEditable reports true.
            _panelRight.Visible = GetIsEditable();
        }

        private void RebuildList()
        {
            // Clears the list first, then adds each entry in collection order; a null collection
            // leaves the list empty.
            _comboBoxStyleProperty.Items.Clear();
            if (_standartItems != null)
            {
                foreach (StandartItem item in _standartItems)
                {
                    _comboBoxStyleProperty.Items.Add(item);
                }
            }
        }

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel _panelCommon;
        private System.Windows.Forms.Panel _panelLeft;
        private System.Windows.Forms.ComboBox _comboBoxStyleProperty;
        private System.Windows.Forms.Panel _panelRight;
        private C1.Win.NormeRel.Internal.UnitEditor _numericUnitControl;
        private System.Windows.Forms.Label _labelPropertyName;
        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.Panel panel1;
        private C1.Win.NormeRel.Internal.ValueStateHost _inheritedStylePropertyStateBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._panelCommon = new System.Windows.Forms.Panel();
            this._panelLeft = new System.Windows.Forms.Panel();
            this._comboBoxStyleProperty = new System.Windows.Forms.ComboBox();
            this._panelRight = new System.Windows.Forms.Panel();
            this._numericUnitControl = new C1.Win.NormeRel.Internal.UnitEditor();
            this._labelPropertyName = new System.Windows.Forms.Label();
            this._panelTop = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this._inheritedStylePropertyStateBox = new C1.Win.NormeRel.Internal.ValueStateHost();
            this._panelCommon.SuspendLayout();
            this._panelLeft.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelTop.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelCommon
            // 
            this._panelCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._panelCommon.Controls.Add(this._panelLeft);
            this._panelCommon.Controls.Add(this._panelRight);
            this._panelCommon.Location = new System.Drawing.Point(21, 0);
            this._panelCommon.Name = "_panelCommon";
            this._panelCommon.Size = new System.Drawing.Size(235, 23);
            this._panelCommon.TabIndex = 1;
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._comboBoxStyleProperty);
            this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelLeft.Location = new System.Drawing.Point(0, 0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Size = new System.Drawing.Size(111, 23);
            this._panelLeft.TabIndex = 0;
            // 
            // _comboBoxStyleProperty
            // 
            this._comboBoxStyleProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxStyleProperty.FormattingEnabled = true;
            this._comboBoxStyleProperty.Location = new System.Drawing.Point(0, 0);
            this._comboBoxStyleProperty.Name = "_comboBoxStyleProperty";
            this._comboBoxStyleProperty.Size = new System.Drawing.Size(111, 21);
            this._comboBoxStyleProperty.TabIndex = 0;
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._numericUnitControl);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(111, 0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Size = new System.Drawing.Size(134, 23);
            this._panelRight.TabIndex = 1;
            // 
            // _numericUnitControl
            // 
            this._numericUnitControl.AllowNegative = false;
            this._numericUnitControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._numericUnitControl.Location = new System.Drawing.Point(0, 0);
            this._numericUnitControl.Name = "_numericUnitControl";
            this._numericUnitControl.Size = new System.Drawing.Size(134, 21);
            this._numericUnitControl.TabIndex = 0;
            // 
            // _labelPropertyName
            // 
            this._labelPropertyName.AutoSize = true;
            this._labelPropertyName.Location = new System.Drawing.Point(18, 0);
            this._labelPropertyName.Name = "_labelPropertyName";
            this._labelPropertyName.Size = new System.Drawing.Size(115, 13);
            this._labelPropertyName.TabIndex = 0;
            this._labelPropertyName.Text = "__PROPERTY NAME:";
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._labelPropertyName);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(256, 16);
            this._panelTop.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._inheritedStylePropertyStateBox);
            this.panel1.Controls.Add(this._panelCommon);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(256, 24);
            this.panel1.TabIndex = 1;
            // 
            // _inheritedStylePropertyStateBox
            // 
            this._inheritedStylePropertyStateBox.StateImageC = global::C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            this._inheritedStylePropertyStateBox.StateImageNone = null;
            this._inheritedStylePropertyStateBox.StateImageB = global::C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(3, 3);
            this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            this._inheritedStylePropertyStateBox.StateImageD = global::C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
            this._inheritedStylePropertyStateBox.State = ValidationState.Normal2;
            this._inheritedStylePropertyStateBox.TabIndex = 0;
            this._inheritedStylePropertyStateBox.TabStop = false;
            // 
            // ComboBoxStylePropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._panelTop);
            this.Name = "ComboBoxStylePropertyControl";
            this.Size = new System.Drawing.Size(256, 40);
            this._panelCommon.ResumeLayout(false);
            this._panelLeft.ResumeLayout(false);
            this._panelRight.ResumeLayout(false);
            this._panelTop.ResumeLayout(false);
            this._panelTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
