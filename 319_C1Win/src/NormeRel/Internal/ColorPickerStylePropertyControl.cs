/*
 * Edits a color style property through a color picker, next to a state box and a caption label
 * that can be hidden. The value is held two ways: as the picker's Color and as text in _color. A
 * change in the picker rewrites _color as a CSS string and raises the text-changed notification.
 * Text assigned from outside is parsed into the picker, while a flag stops the picker handler from
 * replacing that text.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(true)]
    internal class ColorPickerStylePropertyControl : StylePropertyEditorControlBase
    {
        /// <summary>
        /// Used when a null value or empty text is assigned; HasValue treats a color equal to it as
        /// no value set.
        /// </summary>
        private Color _defaultColor = Color.Empty;
        /// <summary>
        /// Holds the exact string last assigned to TextPropertyValue, or the CSS string of the
        /// picker color after a picker change.
        /// </summary>
        private string _color;
        /// <summary>
        /// True only while TextPropertyValue pushes a parsed color into the picker, so
        /// _colorPickerControl_ColorChanged leaves _color as assigned.
        /// </summary>
        private bool _isSettingValue = false;

        private bool _displayPropertyName = true;

        private IContainer components = null;
        [EndUserLocalizeOptions(true)]
        private Label _labelPropertyName;
        private ColorPickerControl _colorPickerControl;
        private Panel _panelTop;
        private Panel _panelCommon;
        private InheritedStylePropertyStateBox _inheritedStylePropertyStateBox;

        /// <summary>
        /// InitializeComponent must run first, because the state-box subscription needs the box it
        /// creates.
        /// </summary>
        public ColorPickerStylePropertyControl()
        {
            InitializeComponent();
            InitializeStylePropertyEditorControl();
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

        public bool DisplayPropertyName
        {
            get
            {
                return _displayPropertyName;
            }
            set
            {
                this._displayPropertyName = value;
                // Hiding the top panel lets the fill-docked panel with the picker take the freed
                // height.
                _panelTop.Visible = _displayPropertyName;
            }
        }

        public override object PropertyValue
        {
            get
            {
                return _colorPickerControl.Color;
            }
            set
            {
                // Assignments made before initialization completes are dropped.
                if (!IsInitialized) return;

                // A non-null value must be a Color, or the cast throws InvalidCastException; null
                // falls back to DefaultColor.
                _colorPickerControl.Color = value != null ? (Color)value : _defaultColor;

                // Calling the handler directly updates _color to the new color and raises the
                // text-changed notification, unless a text assignment is in progress.
                _colorPickerControl_ColorChanged(_colorPickerControl, EventArgs.Empty);
            }
        }

        public override string TextPropertyValue
        {
            get
            {
                return _color;
            }
            set
            {
                // The finally clears the flag even when parsing throws; in that case _color
                // already holds the new text and no notification is raised.
                try
                {
                    _isSettingValue = true;

                    _color = value;

                    // Null or empty text resets the picker to DefaultColor; other text is parsed
                    // by ValuesConverter.ToColor.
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
                    _isSettingValue = false;
                }

                // Raised here once, after the flag is cleared, because the suppressed picker
                // handler raised nothing.
                OnTextPropertyValueChanged();
            }
        }

        public override bool HasValue
        {
            get
            {
                if (!base.HasValue)
                {
                    return false;
                }

                // With DefaultColor Empty, a picker showing Red gives true, and an empty text
                // assignment gives false.
                object color = PropertyValue;

                if (color is Color)
                {
                    return ((Color)color != _defaultColor);
                }
                else
                {
                    return color != null;
                }
            }
        }

        /// <summary>
        /// Colors have no numeric form: the getter always returns false and the setter ignores its
        /// value.
        /// </summary>
        [Browsable(false)]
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

        [Browsable(false)]
        public override bool AllowNegativeNumbers
        {
            get
            {
                return base.AllowNegativeNumbers;
            }
            set
            {
                base.AllowNegativeNumbers = value;
            }
        }

        protected override InheritedStylePropertyStateBox StateBox
        {
            get
            {
                return _inheritedStylePropertyStateBox;
            }
        }

        /// <summary>
        /// There is no numeric unit editor here, so null is returned.
        /// </summary>
        [Browsable(false)]
        protected override NumericUnitControl NumericUnitControl
        {
            get
            {
                return null;
            }
        }

        protected override Control ControlToSetErrorFor
        {
            get
            {
                return _colorPickerControl;
            }
        }

        private void InitializeStylePropertyEditorControl()
        {
            // Clicks on the state image are forwarded to OnStateBoxClick.
            _inheritedStylePropertyStateBox.ImageClick += (sender, e) => { this.OnStateBoxClick(); };
        }

        private void _colorPickerControl_ColorChanged(object sender, EventArgs e)
        {
            // Skipped during a TextPropertyValue assignment, so the assigned text is not replaced
            // by its CSS form.
            if (_isSettingValue) return;

            _color = C1.Win.Util.ValuesConverter.ToCSSString(_colorPickerControl.Color);
            OnTextPropertyValueChanged();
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
        /// Builds the layout: a top-docked panel with the caption label, and a fill-docked panel
        /// with the state box and the picker, whose ColorChanged event is wired to
        /// _colorPickerControl_ColorChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelPropertyName = new Label();
            this._colorPickerControl = new ColorPickerControl();
            this._panelTop = new Panel();
            this._panelCommon = new Panel();
            this._inheritedStylePropertyStateBox = new InheritedStylePropertyStateBox();
            this._panelTop.SuspendLayout();
            this._panelCommon.SuspendLayout();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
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
            // _colorPickerControl
            // 
            this._colorPickerControl.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this._colorPickerControl.Color = Color.Transparent;
            this._colorPickerControl.DrawMode = DrawMode.OwnerDrawVariable;
            this._colorPickerControl.DropDownStyle = ComboBoxStyle.DropDownList;
            this._colorPickerControl.FormattingEnabled = true;
            this._colorPickerControl.Items.AddRange(new object[] { "", "", "", "", "", "" });
            this._colorPickerControl.Location = new Point(21, 0);
            this._colorPickerControl.Name = "_colorPickerControl";
            this._colorPickerControl.Size = new Size(121, 21);
            this._colorPickerControl.TabIndex = 1;
            this._colorPickerControl.ColorChanged += new EventHandler(this._colorPickerControl_ColorChanged);
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._labelPropertyName);
            this._panelTop.Dock = DockStyle.Top;
            this._panelTop.Location = new Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new Size(142, 16);
            this._panelTop.TabIndex = 0;
            // 
            // _panelCommon
            // 
            this._panelCommon.Controls.Add(this._inheritedStylePropertyStateBox);
            this._panelCommon.Controls.Add(this._colorPickerControl);
            this._panelCommon.Dock = DockStyle.Fill;
            this._panelCommon.Location = new Point(0, 16);
            this._panelCommon.Name = "_panelCommon";
            this._panelCommon.Size = new Size(142, 21);
            this._panelCommon.TabIndex = 1;
            // 
            // _inheritedStylePropertyStateBox
            // 
            this._inheritedStylePropertyStateBox.ImageInherited = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            this._inheritedStylePropertyStateBox.ImageNone = null;
            this._inheritedStylePropertyStateBox.ImageOverridden = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            this._inheritedStylePropertyStateBox.ImageSpecified = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            this._inheritedStylePropertyStateBox.Location = new Point(3, 2);
            this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            this._inheritedStylePropertyStateBox.Size = new Size(16, 16);
            this._inheritedStylePropertyStateBox.State = InheritedStylePropertyStateBoxState.None;
            this._inheritedStylePropertyStateBox.TabIndex = 0;
            this._inheritedStylePropertyStateBox.TabStop = false;
            // 
            // ColorPickerStylePropertyControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this._panelCommon);
            this.Controls.Add(this._panelTop);
            this.Name = "ColorPickerStylePropertyControl";
            this.Size = new Size(142, 37);
            this._panelTop.ResumeLayout(false);
            this._panelTop.PerformLayout();
            this._panelCommon.ResumeLayout(false);
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
