/*
 * Presents one style property as a color picker with an optional caption row and a state icon.
 * PropertyValue reads the picker's Color, while TextPropertyValue returns _color. That string
 * holds either the text last assigned or the CSS form of the picker's color after a change.
 * ColorChanged from the picker rewrites _color and commits, except while the TextPropertyValue
 * setter runs, when _isSettingValue suppresses it so the assigned text survives. Null or empty
 * input shows DefaultColor, and a state change on the icon reverts the property to its original
 * value.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System;

namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(true)]
    class ColorPickerStylePropertyControl : NumericEditorBase
    {
        Color _defaultColor;
        bool _displayPropertyName;
        string _color;
        /// <summary>
        /// True only inside the TextPropertyValue setter; it tells _colorPickerControl_ColorChanged
        /// to leave _color and the commit to that setter.
        /// </summary>
        bool _isSettingValue;

        /// <summary>
        /// Initializes new instance of the ColorPickerStylePropertyControl
        /// </summary>
        public ColorPickerStylePropertyControl()
            : base()
        {
            // Call For Windows Forms Designer
            InitializeComponent();

            // Initialize color.
            _defaultColor = Color.Empty;

            // The caption row starts visible.
            _displayPropertyName = true;

            // Initialize control.
            InitializeStylePropertyEditorControl();
        }

        //----------------------------------
        #region StylePropertyEditorControl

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

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                return _colorPickerControl.Color;
            }
            set
            {
                if (!AllowSettingValue)
                {
                    return;
                }

                // Null selects DefaultColor; any non-null value must be a Color, or the cast
                // throws InvalidCastException.
                _colorPickerControl.Color = (value != null) ? (Color)value : _defaultColor;
                // Called directly, so that _color is rebuilt from the new color and the value is
                // committed here.
                _colorPickerControl_ColorChanged(_colorPickerControl, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the text property value.
        /// </summary>
        public override string TextPropertyValue
        {
            get
            {
                return _color;
            }
            set
            {
                try
                {
                    _isSettingValue = true;
                    _color = value;

                    // Empty or null text shows DefaultColor, but _color keeps the assigned text,
                    // so TextPropertyValue returns it unchanged.
                    if (!string.IsNullOrEmpty(_color))
                    {
                        _colorPickerControl.Color = C1.Win.Util.ValuesConverter.ToColor(_color);
                    }
                    else
                    {
                        _colorPickerControl.Color = _defaultColor;
                    }
                }
                finally 
                {
                    // Cleared in finally, so an exception from ToColor cannot leave change
                    // handling switched off; CommitValue is then skipped because the exception
                    // propagates.
                    _isSettingValue = false;
                }

                CommitValue();
            }
        }

        /// <summary>
        /// Gets if the control has a value.
        /// </summary>
        public override bool HasValue
        {
            get
            {
                // A Color counts as a value only when it differs from DefaultColor; with the
                // default Color.Empty, a picked color such as Red counts.
                return (!base.HasValue) ? false : (PropertyValue is Color ? ((Color)PropertyValue != _defaultColor) : PropertyValue != null);
            }
        }

        /// <summary>
        /// Gets or setst whether this control could accept not processed numeric values.
        /// </summary>
        public override bool CanBeNumeric
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        #endregion
        //----------------------------------

        /// <summary>
        /// Gets the Default value.
        /// </summary>
        public Color DefaultColor
        {
            get
            {
                return _defaultColor;
            }
            set
            {
                _defaultColor = value;
            }
        }

        /// <summary>
        /// Gets or sets whether negative numbers are allowed.
        /// </summary>
        public override bool AllowNegativeNumbers
        {
            get
            {
                return base.IsNullAllowed();
            }
            set
            {
                base.SetNullAllowed(value);
            }
        }

        protected override ValueStateHost StateBox
        {
            get { return _inheritedStylePropertyStateBox; }
        }

        protected override UnitEditor NumericUnitControl
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the control to set error for.
        /// </summary>
        protected override Control ControlToSetErrorFor
        {
            get { return _colorPickerControl; }
        }

        private void InitializeStylePropertyEditorControl()
        {
            // Needs the state box from InitializeComponent; a state change on the icon restores
            // the original value.
            _inheritedStylePropertyStateBox.AddStateChanged(delegate(object sender, EventArgs e)
            {
                RevertToOriginal();
            });
        }

        private void _colorPickerControl_ColorChanged(object sender, EventArgs e)
        {
            if (_isSettingValue)
                return;

            // The CSS string replaces any text assigned earlier, so TextPropertyValue may come
            // back in a different form from the one that was set.
            _color = C1.Win.Util.ValuesConverter.ToCSSString(_colorPickerControl.Color);
            CommitValue();
        }

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label _labelPropertyName;
        private C1.Win.NormeRel.Internal.ColorPickerControl _colorPickerControl;
        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.Panel _panelCommon;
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
            this._labelPropertyName = new System.Windows.Forms.Label();
            this._colorPickerControl = new C1.Win.NormeRel.Internal.ColorPickerControl();
            this._panelTop = new System.Windows.Forms.Panel();
            this._panelCommon = new System.Windows.Forms.Panel();
            this._inheritedStylePropertyStateBox = new C1.Win.NormeRel.Internal.ValueStateHost();
            this._panelTop.SuspendLayout();
            this._panelCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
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
            // _colorPickerControl
            // 
            this._colorPickerControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._colorPickerControl.Color = System.Drawing.Color.Transparent;
            this._colorPickerControl.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._colorPickerControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._colorPickerControl.FormattingEnabled = true;
            this._colorPickerControl.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            ""});
            this._colorPickerControl.Location = new System.Drawing.Point(21, 0);
            this._colorPickerControl.Name = "_colorPickerControl";
            this._colorPickerControl.Size = new System.Drawing.Size(121, 21);
            this._colorPickerControl.TabIndex = 1;
            this._colorPickerControl.ColorChanged += new System.EventHandler(this._colorPickerControl_ColorChanged);
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._labelPropertyName);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(142, 16);
            this._panelTop.TabIndex = 0;
            // 
            // _panelCommon
            // 
            this._panelCommon.Controls.Add(this._inheritedStylePropertyStateBox);
            this._panelCommon.Controls.Add(this._colorPickerControl);
            this._panelCommon.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelCommon.Location = new System.Drawing.Point(0, 16);
            this._panelCommon.Name = "_panelCommon";
            this._panelCommon.Size = new System.Drawing.Size(142, 21);
            this._panelCommon.TabIndex = 1;
            // 
            // _inheritedStylePropertyStateBox
            // 
            this._inheritedStylePropertyStateBox.StateImageC = global::C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            this._inheritedStylePropertyStateBox.StateImageNone = null;
            this._inheritedStylePropertyStateBox.StateImageB = global::C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(3, 2);
            this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            this._inheritedStylePropertyStateBox.StateImageD = global::C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
            this._inheritedStylePropertyStateBox.State = ValidationState.Normal2;
            this._inheritedStylePropertyStateBox.TabIndex = 0;
            this._inheritedStylePropertyStateBox.TabStop = false;
            // 
            // ColorPickerStylePropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._panelCommon);
            this.Controls.Add(this._panelTop);
            this.Name = "ColorPickerStylePropertyControl";
            this.Size = new System.Drawing.Size(142, 37);
            this._panelTop.ResumeLayout(false);
            this._panelTop.PerformLayout();
            this._panelCommon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
