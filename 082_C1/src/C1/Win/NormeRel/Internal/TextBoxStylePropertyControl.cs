using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel;

namespace C1.Win.NormeRel.Internal
{
#if WINFORMS
	[ToolboxItem(true)]
	internal class TextBoxStylePropertyControl : StylePropertyEditorControl
	{
		#region Fields

		private bool _displayPropertyName = true;
		private bool _canBeNumeric = false;
		private bool _isURL = false;

		private System.ComponentModel.IContainer components;
		[C1.Win.Localization.EndUserLocalizeOptions(true)]
		private Label _labelPropertyName;
		private TextBox _textBoxPropertyValue;
		private NumericUnitEditor _numericUnitControl;
		private Panel _panelCommon;
		private Panel _panelLeft;
		private Panel _panelRight;
		private Panel _panelTop;
		private Panel panel2;
		private StylePropertyStateBox _inheritedStylePropertyStateBox;

		#endregion Fields

		#region Constructors

		public TextBoxStylePropertyControl()
		{
			InitializeComponent();
			InitializeStylePropertyEditorControl();
			RefreshGUI();
		}

		#endregion Constructors

		#region Properties

		#region Caption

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

		#endregion Caption

		#region DisplayPropertyName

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

		#endregion DisplayPropertyName

		#region TextBox

		public TextBox TextBox
		{
			get
			{
				return _textBoxPropertyValue;
			}
		}

		#endregion TextBox

		#region CanBeNumeric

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
				RefreshGUI();
			}
		}

		#endregion CanBeNumeric

		#region IsURL

		public bool IsURL
		{
			get
			{
				return _isURL;
			}
			set
			{
				_isURL = value;
			}
		}

		#endregion IsURL

		#region PropertyValue

		public override object PropertyValue
		{
			get
			{
				if (_isURL)
				{
					return _textBoxPropertyValue.Text;
				}

				return (string)base.PropertyValue;
			}
			set
			{
				if(!IsInitialized)
				{
					return;
				}

				if (_isURL)
				{
					_textBoxPropertyValue.Text = value == null ? "" : value as string;
					UpdateStateBox();
					return;
				}

				base.PropertyValue = value;
			}
		}


		#endregion PropertyValue

		#region TextPropertyValue
		public override string TextPropertyValue
		{
			get
			{
				string val = _textBoxPropertyValue.Text;

				if (_isURL && !string.IsNullOrEmpty(val))
				{
					return StyleHelper.ToCssUrl(val);
				}

				return val;
			}
			set
			{
				if(IsInitialized)
				{
					if (_isURL && !string.IsNullOrEmpty(value))
					{
						_textBoxPropertyValue.Text = StyleHelper.FromCssUrl(value);
					}
					else
					{
						_textBoxPropertyValue.Text = value ?? "";
					}

					UpdateStateBox();
				}
			}
		}
		#endregion TextPropertyValue

		protected override StylePropertyStateBox StateBox
		{
			get
			{
				return _inheritedStylePropertyStateBox;
			}
		}

		protected override NumericUnitEditor NumericUnitControl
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
				return _textBoxPropertyValue;
			}
		}
		#endregion Properties

		#region Methods

		#region Private implementation

		void InitializeStylePropertyEditorControl()
		{
			_textBoxPropertyValue.KeyDown += FilterKeyDown;
			_textBoxPropertyValue.KeyPress += FilterKeyPress;
			_textBoxPropertyValue.TextChanged += delegate(object sender, EventArgs e) { NotifyValueChanged(); };
			_numericUnitControl.ValueChanged += delegate(object sender, EventArgs e) { SyncTextFromNumeric(); };
			_inheritedStylePropertyStateBox.ImageClicked += delegate(object sender, EventArgs e) { ResetToStoredValue(); };
		}

		void RefreshGUI()
		{
			_panelRight.Visible = CanBeNumeric;
		}

		#endregion Private implementation

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this._labelPropertyName = new Label();
			this._textBoxPropertyValue = new TextBox();
			this._numericUnitControl = new NumericUnitEditor();
			this._panelCommon = new Panel();
			this._panelLeft = new Panel();
			this._panelRight = new Panel();
			this._panelTop = new Panel();
			this.panel2 = new Panel();
			this._inheritedStylePropertyStateBox = new StylePropertyStateBox();
			this._panelCommon.SuspendLayout();
			this._panelLeft.SuspendLayout();
			this._panelRight.SuspendLayout();
			this._panelTop.SuspendLayout();
			this.panel2.SuspendLayout();
			((ISupportInitialize)this).BeginInit();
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
			// _textBoxPropertyValue
			// 
			this._textBoxPropertyValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._textBoxPropertyValue.Location = new Point(0, 0);
			this._textBoxPropertyValue.Name = "_textBoxPropertyValue";
			this._textBoxPropertyValue.Size = new Size(98, 20);
			this._textBoxPropertyValue.TabIndex = 0;
			// 
			// _numericUnitControl
			// 
			this._numericUnitControl.AllowNegative = false;
			this._numericUnitControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._numericUnitControl.Location = new Point(0, 0);
			this._numericUnitControl.Name = "_numericUnitControl";
			this._numericUnitControl.Size = new Size(124, 21);
			this._numericUnitControl.TabIndex = 0;
			// 
			// _panelCommon
			// 
			this._panelCommon.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._panelCommon.Controls.Add(this._panelLeft);
			this._panelCommon.Controls.Add(this._panelRight);
			this._panelCommon.Location = new Point(21, 0);
			this._panelCommon.Name = "_panelCommon";
			this._panelCommon.Size = new Size(222, 21);
			this._panelCommon.TabIndex = 1;
			// 
			// _panelLeft
			// 
			this._panelLeft.Controls.Add(this._textBoxPropertyValue);
			this._panelLeft.Dock = DockStyle.Fill;
			this._panelLeft.Location = new Point(0, 0);
			this._panelLeft.Name = "_panelLeft";
			this._panelLeft.Size = new Size(98, 21);
			this._panelLeft.TabIndex = 0;
			// 
			// _panelRight
			// 
			this._panelRight.Controls.Add(this._numericUnitControl);
			this._panelRight.Dock = DockStyle.Right;
			this._panelRight.Location = new Point(98, 0);
			this._panelRight.Name = "_panelRight";
			this._panelRight.Size = new Size(124, 21);
			this._panelRight.TabIndex = 1;
			// 
			// _panelTop
			// 
			this._panelTop.Controls.Add(this._labelPropertyName);
			this._panelTop.Dock = DockStyle.Top;
			this._panelTop.Location = new Point(0, 0);
			this._panelTop.Name = "_panelTop";
			this._panelTop.Size = new Size(243, 16);
			this._panelTop.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this._inheritedStylePropertyStateBox);
			this.panel2.Controls.Add(this._panelCommon);
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Location = new Point(0, 16);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(243, 22);
			this.panel2.TabIndex = 1;
			// 
			// _inheritedStylePropertyStateBox
			// 
			this._inheritedStylePropertyStateBox.InheritedImage = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
			this._inheritedStylePropertyStateBox.NoneImage = null;
			this._inheritedStylePropertyStateBox.OverriddenImage = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
			this._inheritedStylePropertyStateBox.LocalImage = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
			this._inheritedStylePropertyStateBox.Location = new Point(3, 3);
			this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
			this._inheritedStylePropertyStateBox.Size = new Size(16, 16);
			this._inheritedStylePropertyStateBox.State = StateBoxAlignment.Default2;
			this._inheritedStylePropertyStateBox.TabIndex = 0;
			this._inheritedStylePropertyStateBox.TabStop = false;
			// 
			// TextBoxStylePropertyControl
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this._panelTop);
			this.Name = "TextBoxStylePropertyControl";
			this.Size = new Size(243, 38);
			this._panelCommon.ResumeLayout(false);
			this._panelLeft.ResumeLayout(false);
			this._panelLeft.PerformLayout();
			this._panelRight.ResumeLayout(false);
			this._panelTop.ResumeLayout(false);
			this._panelTop.PerformLayout();
			this.panel2.ResumeLayout(false);
			((ISupportInitialize)this).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code

		#endregion Methods
	}
#endif
}
