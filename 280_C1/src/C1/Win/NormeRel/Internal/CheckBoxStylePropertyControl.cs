/*
 * Presents one style property as a check box with a state icon. Its three check states map to a
 * boolean or null PropertyValue, and to configurable true and false strings for TextPropertyValue.
 * The box has AutoCheck turned off, so each click goes through _checkBox_Click, which picks the
 * next state itself. The resulting CheckStateChanged runs _checkBox_CheckedChanged, which first
 * asks CheckedChanged subscribers to accept and then writes PropertyValue, whose setter commits
 * through the base class. TreeState decides whether Indeterminate is the default state or is
 * folded into Unchecked, and a state change on the icon reverts the property to its original
 * value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(true)]
    class CheckBoxStylePropertyControl : NumericEditorBase
    {
        #region Private

        string _overriddenPropertyStringValue = String.Empty;

        /// <summary>
        /// Returned by TextPropertyValue for the checked state and matched, ignoring case, when
        /// text is assigned; _falseValue plays the same part for the unchecked state.
        /// </summary>
        string _trueValue = "true";
        string _falseValue = "false";

        /// <summary>
        /// Starts in three-state mode, so DefaultValue is Indeterminate until TreeState is cleared.
        /// </summary>
        bool _treeState = true;

        bool _displayStateBox;

        /// <summary>
        /// Raised before each check state change is committed; if a handler does not accept the
        /// AcceptEventArgs, the commit is skipped, though the box keeps its new state.
        /// </summary>
        public event EventHandler<AcceptEventArgs> CheckedChanged;

        /// <summary>
        /// Space is the only separator ContainsOrEqual splits on, so tabs or commas stay inside a
        /// token.
        /// </summary>
        private static char[] _valueSeparator = new char[] { ' ' };

        #endregion

        /// <summary>
        /// Initializes new instance of the <see cref="CheckBoxStylePropertyControl"/>.
        /// </summary>
        public CheckBoxStylePropertyControl()
            : base()
        {
            // Call For Windows Forms Designer
            InitializeComponent();

            // Initialize control.
            InitializeStylePropertyEditorControl();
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
                return _checkBox.Text;
            }
            set
            {
                _checkBox.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the true value.
        /// </summary>
        /// <remarks>Value could be sorted-out separated by space.</remarks>
        [DefaultValue("true")]
        public String TrueValue
        {
            get
            {
                return _trueValue;
            }
            set
            {
                _trueValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the false value.
        /// </summary>
        [DefaultValue("false")]
        public String FalseValue
        {
            get
            {
                return _falseValue;
            }
            set
            {
                _falseValue = value;
            }
        }

        /// <summary>
        /// Gets the key name of the property value.
        /// </summary>
        public override string PropertyKeyName
        {
            get
            {
                // If GetCaptionText returns "Bold" and TrueValue is "bold", the key is "Bold
                // bold"; an empty or null TrueValue leaves only the caption text.
                return GetCaptionText() +
                    (string.IsNullOrEmpty(TrueValue) ? "" : " " + TrueValue);
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                if (_checkBox.CheckState == CheckState.Checked)
                {
                    return true;
                }
                if (_checkBox.CheckState == CheckState.Unchecked)
                {
                    return false;
                }
                // Indeterminate is reported as null.
                return null;
            }
            set
            {
                // When the base class disallows setting, the call is dropped without changing the
                // box or committing.
                if (!AllowSettingValue)
                {
                    return;
                }

                if (value is bool && ((bool)value)==true)
                {
                    _checkBox.CheckState = CheckState.Checked;
                }
                else if (value is bool && ((bool)value)==false)
                {
                    _checkBox.CheckState = CheckState.Unchecked;
                }
                else
                {
                    // Null and any non-bool, such as the string "true", fall back to DefaultValue:
                    // Unchecked in two-state mode, Indeterminate in three-state mode.
                    _checkBox.CheckState = DefaultValue;
                }

                // Commits even when the assigned state equals the current one.
                CommitValue();
            }
        }

        /// <summary>
        /// Gets or sets the text property value.
        /// </summary>
        public override string TextPropertyValue
        {
            get
            {
                if (_checkBox.CheckState == CheckState.Checked)
                {
                    return _trueValue;
                }
                if (_checkBox.CheckState == CheckState.Unchecked)
                {
                    return _falseValue;
                }
                // Indeterminate yields an empty string, not FalseValue.
                return "";
            }
            set
            {
                if (!AllowSettingValue)
                {
                    return;
                }

                // TrueValue is tested first, so text containing both the true and the false token
                // checks the box.
                if (ContainsOrEqual(value, _trueValue))
                {
                    _checkBox.CheckState = CheckState.Checked;
                }
                else if (ContainsOrEqual(value, _falseValue))
                {
                    _checkBox.CheckState = CheckState.Unchecked;
                }
                else
                {
                    // Text matching neither token falls back to DefaultValue.
                    _checkBox.CheckState = DefaultValue;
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
                if (!base.HasValue)
                {
                    return false;
                }
                object propertyValue = PropertyValue;
                // In two-state mode the bool itself is the answer, so Unchecked counts as no
                // value; in three-state mode both Checked and Unchecked count, and only
                // Indeterminate (null) does not.
                return (propertyValue is bool && !_treeState)
                    ? (bool)propertyValue
                    : propertyValue != null;
            }
        }

        /// <summary>
        /// Gets or setst whether this control could accept not processed numeric values.
        /// </summary>
        public override bool CanBeNumeric
        {
            get
            {
                // Always false, and the setter ignores its input, so this editor never takes
                // numeric values.
                return false;
            }
            set
            {
            }
        }

        #endregion
        //------------------------------------

        /// <summary>
        /// Gets or sets wheter the state icon should be displayed.
        /// </summary>
        public bool DisplayStateBox
        {
            get
            {
                return _displayStateBox;
            }
            set
            {
                _displayStateBox = value;
                // The icon is shown or hidden at once; the field only remembers the choice.
                _inheritedStylePropertyStateBox.Visible = _displayStateBox;
            }
        }

        /// <summary>
        /// Gets or sets Checked state.
        /// </summary>
        public CheckState Checked
        {
            get
            {
                return _checkBox.CheckState;
            }
            set
            {
                // The change raises CheckStateChanged, so it runs through _checkBox_CheckedChanged
                // like a click: subscribers are asked first, then the value is committed.
                _checkBox.CheckState = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating if the control is in Tree State (has 3 states).
        /// </summary>
        public bool TreeState
        {
            get
            {
                return _treeState;
            }
            set
            {
                _treeState = value;
                // Switching modes moves the box out of the state the new mode does not use as its
                // default. Two-state turns Indeterminate into Unchecked, and three-state turns
                // Unchecked into Indeterminate. Each such change goes through
                // _checkBox_CheckedChanged like a click.
                if (!_treeState && Checked == CheckState.Indeterminate)
                {
                    _checkBox.CheckState = CheckState.Unchecked;
                }
                else if (_treeState && Checked == CheckState.Unchecked)
                {
                    _checkBox.CheckState = CheckState.Indeterminate;
                }
            }
        }

        /// <summary>
        /// Gets the default value according to the TreeState property.
        /// </summary>
        [Browsable(false)]
        public CheckState DefaultValue
        {
            get
            {
                return !TreeState ? CheckState.Unchecked : CheckState.Indeterminate;
            }
        }

        /// <summary>
        /// Gets or sets the string value to display in control when PropertyValue is not set (null).
        /// If PropertyValue is not null, this property value will be ignored.
        /// Default value is String.Empty.
        /// </summary>
        public string OverriddenPropertyStringValue
        {
            get
            {
                return _overriddenPropertyStringValue;
            }
            set
            {
                _overriddenPropertyStringValue = value;
            }
        }

        protected override ValueStateHost StateBox
        {
            get { return _inheritedStylePropertyStateBox; }
        }

        protected override UnitEditor NumericUnitControl
        {
            // No unit editor is attached to a check box.
            get { return null; }
        }

        /// <summary>
        /// Returns the control to set error for.
        /// </summary>
        protected override Control ControlToSetErrorFor
        {
            get { return _checkBox; }
        }

        private bool ContainsOrEqual(string value, string defaultValue)
        {
            // The whole string is compared first, ignoring case, so "TRUE" matches "true".
            if (string.Compare(value, defaultValue, true) == 0)
                return true;

            if (!String.IsNullOrEmpty(value))
            {
                string[] values = value.Split(_valueSeparator);
                // Splitting is tried only for text with more than one token. For example, "bold
                // italic" matched against "italic" succeeds on its second token, while a single
                // "bolder" against "bold" fails.
                if (values.Length > 1)
                {
                    foreach (string v in values)
                    {
                        if (string.Compare(v, defaultValue, true) == 0)
                            return true;
                    }
                }
            }

            return false;
        }

        private void InitializeStylePropertyEditorControl()
        {
            // Must run after InitializeComponent, which creates the state box; a state change on
            // the icon restores the original property value.
            _inheritedStylePropertyStateBox.AddStateChanged(delegate(object sender, EventArgs e)
            {
                RevertToOriginal();
            });
        }

        private bool OnCheckedChanged()
        {
            // With no subscribers the change is always accepted; otherwise the result is whatever
            // GetIsAccepted reports after all handlers have run.
            if (CheckedChanged != null)
            {
                AcceptEventArgs e = new AcceptEventArgs();
                CheckedChanged(this, e);
                return e.GetIsAccepted();
            }
            return true;
        }

        private void _checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!OnCheckedChanged())
            {
                return;
            }

            // The PropertyValue assignment that follows commits the value. In two-state mode with
            // an empty FalseValue, a click from Checked gives Indeterminate, and this null
            // assignment then turns it into Unchecked through DefaultValue.
            if (_checkBox.CheckState == CheckState.Indeterminate)
            {
                PropertyValue = null;
            }
            else
            {
                PropertyValue = _checkBox.Checked;
            }
        }

        private void _checkBox_Click(object sender, EventArgs e)
        {
            // With AutoCheck off, the state changes on a click only here. Indeterminate goes to
            // Checked, Checked goes to Unchecked, and Unchecked goes back to Checked.
            if (_checkBox.CheckState == CheckState.Indeterminate)
            {
                _checkBox.CheckState = CheckState.Checked;
            }
            else if (_checkBox.CheckState == CheckState.Checked)
            {
                // An empty FalseValue sends Checked to Indeterminate instead of Unchecked.
                if (string.IsNullOrEmpty(FalseValue))
                {
                    _checkBox.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    _checkBox.CheckState = CheckState.Unchecked;
                }
            }
            else if (_checkBox.CheckState == CheckState.Unchecked)
            {
                _checkBox.CheckState = CheckState.Checked;
            }
        }

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The icon left of the box; it shows the inherited, specified or overridden image, and its
        /// state change reverts the value.
        /// </summary>
        private C1.Win.NormeRel.Internal.ValueStateHost _inheritedStylePropertyStateBox;
        private System.Windows.Forms.CheckBox _checkBox;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._inheritedStylePropertyStateBox = new C1.Win.NormeRel.Internal.ValueStateHost();
            this._checkBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _inheritedStylePropertyStateBox
            // 
            this._inheritedStylePropertyStateBox.StateImageC = global::C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            this._inheritedStylePropertyStateBox.StateImageNone = null;
            this._inheritedStylePropertyStateBox.StateImageB = global::C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(0, 0);
            this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            this._inheritedStylePropertyStateBox.StateImageD = global::C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            this._inheritedStylePropertyStateBox.PictureVisible = true;
            this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
            this._inheritedStylePropertyStateBox.State = ValidationState.Normal2;
            this._inheritedStylePropertyStateBox.TabIndex = 0;
            this._inheritedStylePropertyStateBox.TabStop = false;
            // 
            // _checkBox
            // 
            this._checkBox.AutoCheck = false;
            this._checkBox.AutoSize = true;
            this._checkBox.Location = new System.Drawing.Point(22, 0);
            this._checkBox.Name = "_checkBox";
            this._checkBox.Size = new System.Drawing.Size(80, 17);
            this._checkBox.TabIndex = 1;
            this._checkBox.Text = "checkBox1";
            this._checkBox.UseVisualStyleBackColor = true;
            this._checkBox.CheckStateChanged += new System.EventHandler(this._checkBox_CheckedChanged);
            this._checkBox.Click += new System.EventHandler(this._checkBox_Click);
            // 
            // CheckBoxStylePropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._checkBox);
            this.Controls.Add(this._inheritedStylePropertyStateBox);
            this.Name = "CheckBoxStylePropertyControl";
            this.Size = new System.Drawing.Size(112, 16);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
