/*
 * Edits a style property with one check box. PropertyValue maps Checked, Unchecked and
 * Indeterminate to true, false and null, and TextPropertyValue maps them to TrueValue, FalseValue
 * and an empty string. TreeState picks three-state mode, where Indeterminate means no value, or
 * two-state mode, where Unchecked is the default. The check box never toggles by itself:
 * _checkBox_Click sets each new state, and every state change raises CheckedChanged, whose
 * handlers may stop the write to PropertyValue. The state box beside it forwards image clicks to
 * the base OnStateBoxClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Summary description for CheckBoxStylePropertyControl.
	/// </summary>
	[ToolboxItem(true)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class CheckBoxStylePropertyControl : StylePropertyEditorControlBase
	{
		#region Fields

		private bool _displayStateBox;
		/// <summary>
		/// Space used by ContainsOrEqual to split a text value into tokens.
		/// </summary>
		private static char[] _valueSeparator = new char[] { ' ' };
		private System.ComponentModel.IContainer components;
		private InheritedStylePropertyStateBox _inheritedStylePropertyStateBox;
		[C1.Win.Localization.EndUserLocalizeOptions(true)]
		private CheckBox _checkBox;		
		#endregion
				
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the CheckBoxStylePropertyControl class.
		/// </summary>
		public CheckBoxStylePropertyControl()
		{
			// This call is required by the Windows.Forms Designer
			this.InitializeComponent();			

			// Must follow InitializeComponent, which creates the state box hooked here.
			this.InitializeStylePropertyEditorControl();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the descriptive caption for the control.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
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

		private string _overriddenPropertyStringValue = string.Empty;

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
			// PropertyName alone when TrueValue is empty, otherwise PropertyName, a space and
			// TrueValue; PropertyName "P" with TrueValue "on" gives "P on".
			get { return PropertyName + ((string.IsNullOrEmpty(TrueValue)) ? "" : " " + TrueValue); }
		}

		public override object PropertyValue
		{
			get
			{
				if ( _checkBox.CheckState == CheckState.Checked )
					return true;
				else if ( _checkBox.CheckState == CheckState.Unchecked )
					return false;
				else
					return null;
			}
			set
			{
				if (!IsInitialized)
					return;

				// Only a bool selects Checked or Unchecked; null or any other type falls back to
				// DefaultValue, which is Indeterminate in three-state mode and Unchecked
				// otherwise.
				if (value is bool && (bool)value)
					_checkBox.CheckState = CheckState.Checked;
				else if (value is bool && !(bool)value)
					_checkBox.CheckState = CheckState.Unchecked;
				else
					_checkBox.CheckState = this.DefaultValue;

				this.OnTextPropertyValueChanged();
			}
		}

		public override string TextPropertyValue
		{
			get
			{
				if (_checkBox.CheckState == CheckState.Checked)
					return _trueValue;
				else if (_checkBox.CheckState == CheckState.Unchecked)
					return _falseValue;
				return "";
			}
			set
			{
				if (!IsInitialized)
					return;

				// TrueValue is tested first, so a text holding both values checks the box; "bold
				// italic" with TrueValue "italic" gives Checked. Text matching neither falls back
				// to DefaultValue.
				if (ContainsOrEqual(value, _trueValue))
					_checkBox.CheckState = CheckState.Checked;
				else if (ContainsOrEqual(value, _falseValue))
					_checkBox.CheckState = CheckState.Unchecked;
				else
					_checkBox.CheckState = this.DefaultValue;

				this.OnTextPropertyValueChanged();
			}
		}

		public override bool HasValue
		{
			get
			{
				if (!base.HasValue)
					return false;

				object value = PropertyValue;
				// In two-state mode only a checked box counts as a value; in three-state mode
				// Checked and Unchecked both do, and only Indeterminate does not.
				if (value is bool && !TreeState)
					return (bool)value;
				return value != null;
			}
		}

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

		public bool DisplayStateBox
		{
			get
			{
				return _displayStateBox;
			}
			set
			{
				_displayStateBox = value;

				_inheritedStylePropertyStateBox.Visible = _displayStateBox;
			}
		}

		public CheckState Checked
		{
			get
			{
				return _checkBox.CheckState;
			}
			set
			{
				_checkBox.CheckState = value;
			}
		}

		private bool _treeState = true;
		public bool TreeState
		{
			get { return _treeState; }
			set
			{
				_treeState = value;
				// Moves the state into the new mode's range: Indeterminate becomes Unchecked when
				// leaving three-state mode, and Unchecked becomes Indeterminate when entering it.
				if (!_treeState && Checked == CheckState.Indeterminate)
					_checkBox.CheckState = CheckState.Unchecked;
				else if (_treeState && Checked == CheckState.Unchecked)
					_checkBox.CheckState = CheckState.Indeterminate;
			}
		}

		[Browsable(false)]
		public CheckState DefaultValue 
		{ 
			get
			{
				if (!TreeState)
					return CheckState.Unchecked;
				return CheckState.Indeterminate;
			} 
		}

		#endregion

		#region Events

		public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
		#endregion

		#region Private Properties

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
	
		protected override InheritedStylePropertyStateBox StateBox
		{
			get
			{
				return _inheritedStylePropertyStateBox;
			}
		}

		private string _trueValue = "true";
		private string _falseValue = "false";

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
				return _checkBox;
			}
		}

		#endregion

		/// <summary>
		/// True when value equals defaultValue ignoring case, or when value has several
		/// space-separated tokens and one of them equals it; two nulls compare equal.
		/// </summary>
		private bool ContainsOrEqual(string value, string defaultValue)
		{
			if (string.Compare(value, defaultValue, true) == 0)
				return true;
			if (!string.IsNullOrEmpty(value))
			{
				string[] arr = value.Split(_valueSeparator);
				if (arr.Length > 1)
				{
					foreach (string str in arr)
					{
						if (string.Compare(str, defaultValue, true) == 0)
							return true;
					}
				}
			}
			return false;
		}

		#region StylePropertyEditorControl Internals

		private void InitializeStylePropertyEditorControl()
		{						
			_inheritedStylePropertyStateBox.ImageClick += delegate(object sender, EventArgs e) { OnStateBoxClick(); };
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// With no subscribers the change always goes ahead; otherwise the
		/// PerformPropertyValueChange value left by the handlers decides.
		/// </summary>
		private bool OnCheckedChanged()
		{
			if (CheckedChanged != null)
			{
				CheckedChangedEventArgs e = new CheckedChangedEventArgs();
				CheckedChanged(this, e);
				return e.PerformPropertyValueChange;
			}
			return true;
		}

		private void _checkBox_CheckedChanged(object sender, EventArgs e)
		{
			// Hooked to CheckStateChanged; a refused change skips the PropertyValue setter, so
			// OnTextPropertyValueChanged is not called.
			if (!OnCheckedChanged())
				return;
			if (_checkBox.CheckState == CheckState.Indeterminate)
				PropertyValue = null;
			else
				PropertyValue = _checkBox.Checked;
		}

		private void _checkBox_Click(object sender, EventArgs e)
		{
			// Cycles Indeterminate to Checked to Unchecked to Checked; with an empty FalseValue,
			// Checked goes to Indeterminate instead, because Unchecked would give the same empty
			// text.
			if (_checkBox.CheckState == CheckState.Indeterminate)
				_checkBox.CheckState = CheckState.Checked;
			else if (_checkBox.CheckState == CheckState.Checked)
			{
				if (string.IsNullOrEmpty(FalseValue))
					_checkBox.CheckState = CheckState.Indeterminate;
				else
					_checkBox.CheckState = CheckState.Unchecked;
			}
			else if (_checkBox.CheckState == CheckState.Unchecked)
				_checkBox.CheckState = CheckState.Checked;
		}

		#endregion

		#region Windows Form Designer generated code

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
			this._inheritedStylePropertyStateBox = new C1.Win.NormeRel.Internal.InheritedStylePropertyStateBox();
			this._checkBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _inheritedStylePropertyStateBox
			// 
			this._inheritedStylePropertyStateBox.ImageInherited = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
			this._inheritedStylePropertyStateBox.ImageNone = null;
			this._inheritedStylePropertyStateBox.ImageOverridden = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
			this._inheritedStylePropertyStateBox.ImageSpecified = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
			this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(0,0);
			this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
			this._inheritedStylePropertyStateBox.ShowStateImage = true;
			this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16,16);
			this._inheritedStylePropertyStateBox.State = C1.Win.NormeRel.Internal.InheritedStylePropertyStateBoxState.None;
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
			this.Controls.Add(_checkBox);
			this.Controls.Add(this._inheritedStylePropertyStateBox);
			this.Name = "CheckBoxStylePropertyControl";
			this.Size = new System.Drawing.Size(112,16);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

	internal class CheckedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Defaults to true, so the value changes unless a handler clears it.
		/// </summary>
		private bool _performPropertyValueChange = true;

		public bool PerformPropertyValueChange
		{
			get { return _performPropertyValueChange; }
			set { _performPropertyValueChange = value; }
		}
	}
}
