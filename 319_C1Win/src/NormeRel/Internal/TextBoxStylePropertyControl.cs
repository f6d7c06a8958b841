/*
 * Style property editor made of a caption label, a value text box, an optional numeric-unit
 * control and an inherited-state icon. It plugs these into StylePropertyEditorControlBase through
 * the StateBox, NumericUnitControl and ControlToSetErrorFor overrides. It forwards their events to
 * the base handlers. When IsURL is set, values are moved between CSS url form and plain text
 * through ValuesConverter, and the raw text box content is used as PropertyValue.
 */
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    [System.ComponentModel.ToolboxItem(true)]
    internal class TextBoxStylePropertyControl : StylePropertyEditorControlBase
    {
        private bool _displayPropertyName = true;
        private bool _canBeNumeric;
        private bool _isURL;

        /// <summary>
        /// The controls must exist before events are hooked. RefreshGUI then hides the numeric
        /// panel, because _canBeNumeric starts as false.
        /// </summary>
        public TextBoxStylePropertyControl()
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
                this._labelPropertyName.Text = value;
            }
        }

        /// <summary>
        /// Shows or hides the top panel that holds the caption label.
        /// </summary>
        public bool DisplayPropertyName
        {
            get { return _displayPropertyName; }
            set
            {
                _displayPropertyName = value;
                _panelTop.Visible = _displayPropertyName;
            }
        }

        public TextBox TextBox { get { return _textBoxPropertyValue; } }

        /// <summary>
        /// Toggles the right panel that holds the numeric-unit control, through RefreshGUI.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public override bool CanBeNumeric
        {
            get { return _canBeNumeric; }
            set
            {
                _canBeNumeric = value;
                RefreshGUI();
            }
        }

		/// <summary>
		/// Only stored here. It is read by PropertyValue and TextPropertyValue to choose the URL
		/// conversion path.
		/// </summary>
		public bool IsURL
		{
			get { return _isURL; }
			set { _isURL = value; }
		}

        /// <summary>
        /// In URL mode the value is the raw text box text, bypassing the base class. Otherwise the
        /// base value is returned as a string.
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                if (_isURL)
                    return _textBoxPropertyValue.Text;
                else
                    return (string)base.PropertyValue;
            }
            set
            {
                // Assignments made before the base reports IsInitialized are dropped.
                if (!IsInitialized)
                    return;
                if (_isURL)
                {
                    // A null value shows an empty box. RefreshControlState then updates the
                    // control's state after the direct text change.
                    _textBoxPropertyValue.Text = value == null ? "" : value as string;
                    RefreshControlState();
                }
                else
                    base.PropertyValue = value;
            }
        }

        /// <summary>
        /// Current value of the associated property represented as a string
        /// </summary>
        public override string TextPropertyValue
        {
            get
            {
                string val = _textBoxPropertyValue.Text;
				// A non-empty URL is returned in CSS url form. An empty box is returned unchanged.
				if (_isURL && !string.IsNullOrEmpty(val))
                    return C1.Win.Util.ValuesConverter.UrlToCssUrl(val);
                return val;
            }
            set
            {
                if (IsInitialized)
                {
					// The reverse of the getter: a non-empty CSS url value is shown in plain form,
					// and null shows as an empty box. The setter does nothing before
					// initialization.
					if (_isURL && !string.IsNullOrEmpty(value))
                        _textBoxPropertyValue.Text = C1.Win.Util.ValuesConverter.UrlFromCssUrl(value);
                    else
                        _textBoxPropertyValue.Text = value == null ? "" : value;
                    RefreshControlState();
                }
            }
        }

        protected override InheritedStylePropertyStateBox StateBox
        {
            get { return _inheritedStylePropertyStateBox; }
        }

        protected override NumericUnitControl NumericUnitControl
        {
            get { return _numericUnitControl; }
        }

        protected override Control ControlToSetErrorFor
        {
            get { return _textBoxPropertyValue; }
        }

        /// <summary>
        /// Routes child-control events to the base class's handlers for keys, text changes, numeric
        /// changes and state-icon clicks.
        /// </summary>
        private void InitializeStylePropertyEditorControl()
        {
            _textBoxPropertyValue.KeyDown += new KeyEventHandler(OnKeyDown);
            _textBoxPropertyValue.KeyPress += new KeyPressEventHandler(OnKeyPress);
            _textBoxPropertyValue.TextChanged += (o, a) => OnTextPropertyValueChanged();
            _numericUnitControl.NumberChanged += (o, a) => OnNumericUnitControlNumberChanged();
            _inheritedStylePropertyStateBox.ImageClick += (o, a) => OnStateBoxClick();
        }

        private void RefreshGUI()
        {
            _panelRight.Visible = CanBeNumeric;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private Label _labelPropertyName;
        private TextBox _textBoxPropertyValue;
        private NumericUnitControl _numericUnitControl;
        private Panel _panelCommon;
        private Panel _panelLeft;
        private Panel _panelRight;
        private Panel _panelTop;
        private Panel panel2;
        private InheritedStylePropertyStateBox _inheritedStylePropertyStateBox;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelPropertyName = new System.Windows.Forms.Label();
            this._textBoxPropertyValue = new System.Windows.Forms.TextBox();
            this._numericUnitControl = new C1.Win.NormeRel.Internal.NumericUnitControl();
            this._panelCommon = new System.Windows.Forms.Panel();
            this._panelLeft = new System.Windows.Forms.Panel();
            this._panelRight = new System.Windows.Forms.Panel();
            this._panelTop = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this._inheritedStylePropertyStateBox = new C1.Win.NormeRel.Internal.InheritedStylePropertyStateBox();
            this._panelCommon.SuspendLayout();
            this._panelLeft.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelTop.SuspendLayout();
            this.panel2.SuspendLayout();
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
            // _textBoxPropertyValue
            // 
            this._textBoxPropertyValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._textBoxPropertyValue.Location = new System.Drawing.Point(0, 0);
            this._textBoxPropertyValue.Name = "_textBoxPropertyValue";
            this._textBoxPropertyValue.Size = new System.Drawing.Size(98, 20);
            this._textBoxPropertyValue.TabIndex = 0;
            // 
            // _numericUnitControl
            // 
            this._numericUnitControl.AllowNegativeNumbers = false;
            this._numericUnitControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._numericUnitControl.Location = new System.Drawing.Point(0, 0);
            this._numericUnitControl.Name = "_numericUnitControl";
            this._numericUnitControl.Size = new System.Drawing.Size(124, 21);
            this._numericUnitControl.TabIndex = 0;
            // 
            // _panelCommon
            // 
            this._panelCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._panelCommon.Controls.Add(this._panelLeft);
            this._panelCommon.Controls.Add(this._panelRight);
            this._panelCommon.Location = new System.Drawing.Point(21, 0);
            this._panelCommon.Name = "_panelCommon";
            this._panelCommon.Size = new System.Drawing.Size(222, 21);
            this._panelCommon.TabIndex = 1;
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._textBoxPropertyValue);
            this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelLeft.Location = new System.Drawing.Point(0, 0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Size = new System.Drawing.Size(98, 21);
            this._panelLeft.TabIndex = 0;
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._numericUnitControl);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(98, 0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Size = new System.Drawing.Size(124, 21);
            this._panelRight.TabIndex = 1;
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._labelPropertyName);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(243, 16);
            this._panelTop.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._inheritedStylePropertyStateBox);
            this.panel2.Controls.Add(this._panelCommon);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(243, 22);
            this.panel2.TabIndex = 1;
            // 
            // _inheritedStylePropertyStateBox
            // 
            this._inheritedStylePropertyStateBox.ImageInherited = global::C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            this._inheritedStylePropertyStateBox.ImageNone = null;
            this._inheritedStylePropertyStateBox.ImageOverridden = global::C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            this._inheritedStylePropertyStateBox.ImageSpecified = global::C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(3, 3);
            this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
            this._inheritedStylePropertyStateBox.State = C1.Win.NormeRel.Internal.InheritedStylePropertyStateBoxState.None;
            this._inheritedStylePropertyStateBox.TabIndex = 0;
            this._inheritedStylePropertyStateBox.TabStop = false;
            // 
            // TextBoxStylePropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this._panelTop);
            this.Name = "TextBoxStylePropertyControl";
            this.Size = new System.Drawing.Size(243, 38);
            this._panelCommon.ResumeLayout(false);
            this._panelLeft.ResumeLayout(false);
            this._panelLeft.PerformLayout();
            this._panelRight.ResumeLayout(false);
            this._panelTop.ResumeLayout(false);
            this._panelTop.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

     }
}
