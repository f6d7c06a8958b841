/*
 * A control for choosing a .NET format string for numbers or dates. TypeCode picks which resource
 * list of formats is shown and which sample value is formatted. Format sets the current string,
 * and each setter refills the list and then reselects the matching entry. User changes to the
 * list, decimal spinner, thousands check box or custom text rebuild _format and redraw the sample
 * label. The numeric list is read by position as Number, Currency, Percentage, Exponential and
 * Custom, and the date list's last item is Custom.
 */
namespace C1.Win.Olap
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Design;
	using System.ComponentModel;

	using System.ComponentModel.Design;
	using C1.Win.Olap.Properties;
	using System.Globalization;

	[ToolboxItem(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class C1FormatEditor : UserControl
	{
		/// <summary>
		/// The current format string, read through Format and rebuilt by the event handlers.
		/// </summary>
		private string _format = string.Empty;
		private System.TypeCode _typeCode;
		/// <summary>
		/// The value shown in the sample label. It is null for types other than numeric and
		/// DateTime, and then the sample label reads "Invalid format", because the call on null
		/// throws and the catch handles it.
		/// </summary>
		private IFormattable _sampleValue;

		private System.ComponentModel.IContainer components = null;
		private ListBox _lstFormats;
		private GroupBox groupBox1;
		private Label _lblDec;
		private CheckBox _chkThousand;
		private NumericUpDown _numDec;
		private TextBox _txtCustom;
		private Label _lblSample;
		private Label _lblCustom;

		public C1FormatEditor()
		{
			InitializeComponent();
		}

		[DefaultValue(typeof(System.TypeCode), "Empty")]
		public System.TypeCode TypeCode
		{
			get
			{
				return _typeCode;
			}
			set
			{
				_typeCode = value;
				UpdateUIType();
				UpdateUIFormat();
			}
		}

		[DefaultValue("")]
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
				UpdateUIType();
				UpdateUIFormat();
			}
		}

		private void UpdateUIType()
		{
			_lstFormats.Items.Clear();
			_sampleValue = null;

			if (IsNumeric(_typeCode))
			{
				string[] items = Resources.NumberFormats.Split('|');
				foreach (string item in items)
				{
					_lstFormats.Items.Add(item);
				}

				_sampleValue = (IFormattable)1234.56789;
			}
			else if (_typeCode == TypeCode.DateTime)
			{
				string[] items = Resources.DateFormats.Split('|');
				foreach (string item in items)
				{
					_lstFormats.Items.Add(item);
				}

				_sampleValue = (IFormattable)DateTime.Today;
			}
		}

		private void UpdateUIFormat()
		{
			if (IsNumeric(_typeCode))
			{
				string format = _format;
				char formatType = '\x0';
				int dec = 0;
				// The first character selects the kind and the rest gives the decimals. For
				// example, "n2" gives 'n' and 2; a bare "n" fails TryParse and leaves 0. The count
				// must not exceed the spinner's maximum of 12, or the NumericUpDown.Value setter
				// throws. Only lowercase letters are recognised, so "N2" falls to Custom.
				if (!string.IsNullOrEmpty(format))
				{
					formatType = format[0];
					int.TryParse(format.Substring(1), out dec);
				}

				switch (formatType)
				{
					// number with thousands separators (#,##0.00), the default
					case 'n':
						// Setting SelectedIndex first fires the list handler, which rebuilds
						// _format from the old spinner and check box. The following assignments
						// then fire their own handlers, so _format ends up matching the parsed
						// string.
						_lstFormats.SelectedIndex = 0;
						_chkThousand.Checked = true;
						_numDec.Value = dec;
						break;
					// fixed point (0.00)
					case 'f':
						_lstFormats.SelectedIndex = 0;
						_chkThousand.Checked = false;
						_numDec.Value = dec;
						break;
					// currency (numeric part of the $#,##0.00)
					case 'c':
						_lstFormats.SelectedIndex = 1;
						_numDec.Value = dec;
						break;
					// percentage (numeric part of the %0.00)
					case 'p':
						_lstFormats.SelectedIndex = 2;
						_numDec.Value = dec;
						break;
					// exponential (0.MMMMe+XX)
					case 'e':
						_lstFormats.SelectedIndex = 3;
						_numDec.Value = dec;
						break;
					// custom format string
					default:
						_lstFormats.SelectedIndex = 4;
						_txtCustom.Text = format;
						break;
				}
			}
			else if (_typeCode == TypeCode.DateTime)
			{
				// A date format counts as standard only if it equals a list item exactly.
				// Otherwise it goes into the custom text, and the last item (Custom) is selected.
				int index = _lstFormats.Items.IndexOf(_format);
				if (index > -1)
				{
					_lstFormats.SelectedIndex = index;
				}
				else
				{
					_txtCustom.Text = _format;
					_lstFormats.SelectedIndex = _lstFormats.Items.Count - 1;
				}
			}
		}

		private void UpdateSample()
		{
			try
			{
				// Custom patterns that the formatter rejects raise an exception, which is caught
				// and shown as a message instead.
				_lblSample.Text = _sampleValue.ToString(_format, CultureInfo.CurrentCulture);
			}
			catch
			{
				_lblSample.Text = "Invalid format";
			}
		}

		private void UpdateNumericFormat()
		{
			switch (_lstFormats.SelectedIndex)
			{
				case 0: // Numeric
					// Example: thousands checked with 2 decimals gives "n2", and unchecked gives
					// "f2". A selection of 4 (Custom) or -1 leaves _format unchanged.
					_format = string.Format("{0}{1}", _chkThousand.Checked ? 'n' : 'f', _numDec.Value);
					break;
				case 1: // as Currency
					_format = string.Format("c{0}", _numDec.Value);
					break;
				case 2: // Percentage
					_format = string.Format("p{0}", _numDec.Value);
					break;
				case 3: // Exponential
					_format = string.Format("e{0}", _numDec.Value);
					break;
			}
		}

		/// <summary>
		/// Boolean, Char and every non-numeric TypeCode return false.
		/// </summary>
		public static bool IsNumeric(System.TypeCode t)
		{
			switch (t)
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		#region Event handlers

		private void _txtCustom_TextChanged(object sender, EventArgs e)
		{
			_format = _txtCustom.Text;
			UpdateSample();
		}

		private void _numDec_ValueChanged(object sender, EventArgs e)
		{
			UpdateNumericFormat();
			UpdateSample();
		}

		private void _chkThousand_CheckedChanged(object sender, EventArgs e)
		{
			UpdateNumericFormat();
			UpdateSample();
		}

		private void _lstFormats_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (IsNumeric(_typeCode))
			{
				// numeric: Number, Currency, Percentage, Exponential, Custom
				if (_lstFormats.SelectedIndex == 4)
				{
					_lblDec.Visible = _numDec.Visible = _chkThousand.Visible = false;
					_lblCustom.Visible = _txtCustom.Visible = true;
					_format = _txtCustom.Text;
				}
				else
				{
					_lblDec.Visible = _numDec.Visible = true;
					// The thousands separator applies only to the plain Number item.
					_chkThousand.Visible = (_lstFormats.SelectedIndex == 0);
					UpdateNumericFormat();
					_lblCustom.Visible = _txtCustom.Visible = false;
				}
			}
			else if (_typeCode == TypeCode.DateTime)
			{
				// date: Custom and standard (var len)
				_lblDec.Visible = _numDec.Visible = _chkThousand.Visible = false;
				// last item is Custom
				if (_lstFormats.SelectedIndex == _lstFormats.Items.Count - 1)
				{
					_format = _txtCustom.Text;
					_lblCustom.Visible = _txtCustom.Visible = true;
				}
				else
				{
					// The selected item's text is used as the format string itself, so date list
					// entries must be valid format strings.
					_format = _lstFormats.Text;
					_lblCustom.Visible = _txtCustom.Visible = false;
				}
			}
			else
			{ // all other types
				// For other types the list is empty and no control rewrites _format.
				_lblDec.Visible = _numDec.Visible = false;
				_lblCustom.Visible = _txtCustom.Visible = false;
				_chkThousand.Visible = false;
			}
			UpdateSample();
		}

		#endregion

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1FormatEditor));
			this._lstFormats = new System.Windows.Forms.ListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._lblSample = new System.Windows.Forms.Label();
			this._lblDec = new System.Windows.Forms.Label();
			this._chkThousand = new System.Windows.Forms.CheckBox();
			this._numDec = new System.Windows.Forms.NumericUpDown();
			this._txtCustom = new System.Windows.Forms.TextBox();
			this._lblCustom = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numDec)).BeginInit();
			this.SuspendLayout();
			// 
			// _lstFormats
			// 
			resources.ApplyResources(this._lstFormats, "_lstFormats");
			this._lstFormats.FormattingEnabled = true;
			this._lstFormats.Name = "_lstFormats";
			this._lstFormats.SelectedIndexChanged += new System.EventHandler(this._lstFormats_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this._lblSample);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// _lblSample
			// 
			resources.ApplyResources(this._lblSample, "_lblSample");
			this._lblSample.Name = "_lblSample";
			// 
			// _lblDec
			// 
			resources.ApplyResources(this._lblDec, "_lblDec");
			this._lblDec.Name = "_lblDec";
			// 
			// _chkThousand
			// 
			resources.ApplyResources(this._chkThousand, "_chkThousand");
			this._chkThousand.Name = "_chkThousand";
			this._chkThousand.UseVisualStyleBackColor = true;
			this._chkThousand.CheckedChanged += new System.EventHandler(this._chkThousand_CheckedChanged);
			// 
			// _numDec
			// 
			resources.ApplyResources(this._numDec, "_numDec");
			this._numDec.Maximum = new decimal(new int[] {
			12,
			0,
			0,
			0});
			this._numDec.Name = "_numDec";
			this._numDec.ValueChanged += new System.EventHandler(this._numDec_ValueChanged);
			// 
			// _txtCustom
			// 
			resources.ApplyResources(this._txtCustom, "_txtCustom");
			this._txtCustom.Name = "_txtCustom";
			this._txtCustom.TextChanged += new System.EventHandler(this._txtCustom_TextChanged);
			// 
			// _lblCustom
			// 
			resources.ApplyResources(this._lblCustom, "_lblCustom");
			this._lblCustom.Name = "_lblCustom";
			// 
			// C1FormatEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this._lblCustom);
			this.Controls.Add(this._numDec);
			this.Controls.Add(this._chkThousand);
			this.Controls.Add(this._lblDec);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this._lstFormats);
			this.Controls.Add(this._txtCustom);
			this.Name = "C1FormatEditor";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numDec)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
