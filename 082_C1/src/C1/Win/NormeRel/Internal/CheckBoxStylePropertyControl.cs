/*
 * Wraps a WinForms CheckBox, with AutoCheck off, as a style-property editor that maps its three
 * check states to a bool-or-null PropertyValue and to configurable true/false text values. A click
 * goes to _checkBox_Click, which picks the next state itself. The resulting CheckStateChanged asks
 * CheckedChanged subscribers for permission and, if they allow it, writes the state back through
 * PropertyValue. TreeState decides whether Indeterminate is the default "no value" state or is
 * folded into Unchecked. A state box beside the check box reports its clicks through
 * NotifyHasLocalValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(true)]
    internal class CheckBoxStylePropertyControl : StylePropertyEditorControl
    {
        #region Public Events

        /// <summary>
        /// Raised before each check-state change is pushed into PropertyValue. A handler that sets
        /// Allow to false stops that push, but the check box keeps its new state.
        /// </summary>
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        #endregion

        #region Constructor

        public CheckBoxStylePropertyControl()
        {
            // InitializeComponent must run first, because InitializeStylePropertyEditorControl
            // subscribes to the state box that it creates.
            InitializeComponent();
            InitializeStylePropertyEditorControl();
        }

        #endregion

        #region Public Properties

        [Localizable(true)]
        [DefaultValue("")]
        public override string Caption
        {
            get { return _checkBox.Text; }
            set { _checkBox.Text = value; }
        }

        [DefaultValue("true")]
        public string TrueValue
        {
            get { return _trueValue; }
            set { _trueValue = value; }
        }

        [DefaultValue("false")]
        public string FalseValue
        {
            get { return _falseValue; }
            set { _falseValue = value; }
        }

        [Browsable(false)]
        public override string PropertyKeyName
        {
            // For example, PropertyName "Font" with TrueValue "bold" gives "Font bold"; an empty
            // TrueValue leaves just the property name.
            get { return PropertyName + (string.IsNullOrEmpty(TrueValue) ? "" : " " + TrueValue); }
        }

        public override object PropertyValue
        {
            get
            {
                // Checked maps to true, Unchecked to false, and Indeterminate to null.
                if (_checkBox.CheckState == CheckState.Checked)
                    return true;
                else if (_checkBox.CheckState == CheckState.Unchecked)
                    return false;
                return null;
            }
            set
            {

                // Assignments made before initialization are dropped, not deferred.
                if (!IsInitialized)
                    return;

                // Only a real bool selects Checked or Unchecked. Null, or any other type such as
                // the string "true", falls back to DefaultValue, which is Indeterminate while
                // TreeState is on.
                if (value is bool && (bool)value)
                {
                    _checkBox.CheckState = CheckState.Checked;
                }
                else if (value is bool && !(bool)value)
                {
                    _checkBox.CheckState = CheckState.Unchecked;
                }
                else
                {
                    _checkBox.CheckState = this.DefaultValue;
                }

                // When the state really changes, the CheckStateChanged handler re-enters this
                // setter with the same value (if CheckedChanged allows it), so NotifyValueChanged
                // can run there and again here.
                this.NotifyValueChanged();
            }
        }

        public override string TextPropertyValue
        {
            get
            {
                if (_checkBox.CheckState == CheckState.Checked)
                {
                    return _trueValue;
                }
                else if (_checkBox.CheckState == CheckState.Unchecked)
                {
                    return _falseValue;
                }

                // An Indeterminate box yields an empty string, not null.
                return "";
            }
            set
            {
                if (!IsInitialized)
                    return;

                // TrueValue is tested first, so a text holding both values checks the box. For
                // example, with TrueValue "bold", the text "Bold" or "italic bold" sets Checked.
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
                    _checkBox.CheckState = this.DefaultValue;
                }

                this.NotifyValueChanged();
            }
        }

        public override bool HasValue
        {
            get
            {
                // Requires the base condition first. With TreeState off, only a checked box
                // counts, because Unchecked is false; with TreeState on, Checked and Unchecked
                // both count and only Indeterminate does not.
                if (!base.HasValue)
                    return false;

                var val = PropertyValue;

                if (val is bool && !TreeState)
                    return (bool)val;

                return val != null;
            }
        }

        [Browsable(false)]
        public override bool CanBeNumeric
        {
            get
            {
                return false;
            }
            // Assignments are ignored, so this control is never numeric.
            set
            {
            }
        }

        public bool DisplayStateBox
        {
            get { return _displayStateBox; }
            set
            {
                _displayStateBox = value;
                _inheritedStylePropertyStateBox.Visible = _displayStateBox;
            }
        }

        public CheckState Checked
        {
            get { return _checkBox.CheckState; }
            // Unlike the PropertyValue setters, this ignores IsInitialized, yet it still raises
            // CheckStateChanged and so runs the same handler.
            set { _checkBox.CheckState = value; }
        }

        public bool TreeState
        {
            get
            {
                return _treeState;
            }
            set
            {
                _treeState = value;
                // Turning TreeState off converts Indeterminate to Unchecked; turning it on
                // converts Unchecked to Indeterminate. Either conversion raises CheckStateChanged.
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

        [Browsable(false)]
        public CheckState DefaultValue
        {
            get
            {
                // This is the state used when a value cannot be mapped to true or false.
                if (!TreeState)
                    return CheckState.Unchecked;
                else
                    return CheckState.Indeterminate;
            }
        }

        public string OverriddenPropertyStringValue
        {
            get { return _overriddenPropertyStringValue; }
            set { _overriddenPropertyStringValue = value; }
        }

        #endregion

        #region Protected Properties

        protected override StylePropertyStateBox StateBox
        {
            get { return _inheritedStylePropertyStateBox; }
        }

        [Browsable(false)]
        protected override NumericUnitEditor NumericUnitControl
        {
            // This editor has no numeric unit part.
            get { return null; }
        }

        protected override Control ControlToSetErrorFor
        {
            get
            {
                return _checkBox;
            }
        }
        #endregion

        #region Private Methods

        private bool ContainsOrEqual(string value, string defaultValue)
        {
            // Compares the whole string first, ignoring case, so two nulls also match. Otherwise
            // the text is split on single spaces, and each token is compared only when there are
            // two or more. For example, "x BOLD" matches "bold", but "bold," does not.
            if (string.Compare(value, defaultValue, true) == 0)
                return true;

            if (!string.IsNullOrEmpty(value))
            {
                var values = value.Split(_valueSeparator);
                if (values.Length > 1)
                {
                    foreach (var val in values)
                    {
                        if (string.Compare(val, defaultValue, true) == 0)
                            return true;
                    }
                }
            }
            return false;
        }

        private void InitializeStylePropertyEditorControl()
        {
            // Clicking the state box only reports a local value; it does not change the check
            // state.
            _inheritedStylePropertyStateBox.StateClick += (sender, e) => this.NotifyHasLocalValue();
        }

        private bool OnCheckedChanged()
        {
            // Returns true when there are no subscribers; otherwise it returns Allow after all
            // handlers have run, starting from true.
            if (CheckedChanged != null)
            {
                CheckedChangedEventArgs e = new CheckedChangedEventArgs();
                CheckedChanged(this, e);
                return e.Allow;
            }
            return true;
        }

        #endregion

        #region Control Event Handlers
        /// <summary>
        /// Wired to CheckStateChanged, so it runs for every state change, including those made by
        /// the property setters and by TreeState.
        /// </summary>
        private void _checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!OnCheckedChanged())
                return;

            if (_checkBox.CheckState == CheckState.Indeterminate)
                PropertyValue = null;
            else
                PropertyValue = _checkBox.Checked;
        }

        /// <summary>
        /// Because AutoCheck is off, this sets the click cycle. Indeterminate and Unchecked both go
        /// to Checked. Checked goes to Unchecked, or to Indeterminate when FalseValue is empty.
        /// TreeState is not consulted here.
        /// </summary>
        private void _checkBox_Click(object sender, EventArgs e)
        {
            if (_checkBox.CheckState == CheckState.Indeterminate)
            {
                _checkBox.CheckState = CheckState.Checked;
            }
            else if (_checkBox.CheckState == CheckState.Checked)
            {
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
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the 16×16 state box at the left edge and the check box at x = 22, and wires the
        /// CheckStateChanged and Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            _inheritedStylePropertyStateBox = new StylePropertyStateBox();
            _checkBox = new CheckBox();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // _inheritedStylePropertyStateBox
            // 
            _inheritedStylePropertyStateBox.InheritedImage = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            _inheritedStylePropertyStateBox.DefaultImage = null;
            _inheritedStylePropertyStateBox.OverriddenImage = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            _inheritedStylePropertyStateBox.SpecifiedImage = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            _inheritedStylePropertyStateBox.Location = new Point(0, 0);
            _inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            _inheritedStylePropertyStateBox.ShowState = true;
            _inheritedStylePropertyStateBox.Size = new Size(16, 16);
            _inheritedStylePropertyStateBox.Alignment = StateBoxAlignment.Default2;
            _inheritedStylePropertyStateBox.TabIndex = 0;
            _inheritedStylePropertyStateBox.TabStop = false;
            // 
            // _checkBox
            // 
            _checkBox.AutoCheck = false;
            _checkBox.AutoSize = true;
            _checkBox.Location = new Point(22, 0);
            _checkBox.Name = "_checkBox";
            _checkBox.Size = new Size(80, 17);
            _checkBox.TabIndex = 1;
            _checkBox.Text = "checkBox1";
            _checkBox.UseVisualStyleBackColor = true;
            _checkBox.CheckStateChanged += new EventHandler(_checkBox_CheckedChanged);
            _checkBox.Click += new EventHandler(_checkBox_Click);
            // 
            // CheckBoxStylePropertyControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(_checkBox);
            this.Controls.Add(_inheritedStylePropertyStateBox);
            this.Name = "CheckBoxStylePropertyControl";
            this.Size = new Size(112, 16);
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Fields
        private bool _displayStateBox;
        private IContainer components;
        private StylePropertyStateBox _inheritedStylePropertyStateBox;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox _checkBox;
        /// <summary>
        /// Single-space separator used by ContainsOrEqual to split multi-value text.
        /// </summary>
        private static char[] _valueSeparator = new char[] { ' ' };
        private string _overriddenPropertyStringValue = string.Empty;
        private string _trueValue = "true";
        private string _falseValue = "false";
        /// <summary>
        /// Starts true, so a new control's default state is Indeterminate.
        /// </summary>
        private bool _treeState = true;
        #endregion
    }
}
