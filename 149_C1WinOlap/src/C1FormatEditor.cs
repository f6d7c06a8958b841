/*
 * Lets the user build a .NET format string for values of a given TypeCode and shows a live
 * preview. Setting TypeCode or Format refills the list with preset formats from resources (for
 * numbers or dates; other types get an empty list) and then selects the entry matching the current
 * format. After that, the control events rebuild _format: numeric presets combine a letter with
 * the decimal count and thousands option, date presets use the list text, and the custom entry
 * takes free text. Every change reformats a fixed sample value with the current culture into the
 * sample label.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.Olap
{
    [EditorBrowsable(EditorBrowsableState.Never), ToolboxItem(false)]
    class C1FormatEditor : UserControl
    {
        // ** fields
        private TypeCode _typeCode;
        /// <summary>
        /// The current format string; the control events keep it in step with what the UI shows.
        /// </summary>
        private string _format = string.Empty;
        /// <summary>
        /// Sample value formatted by UpdateSample; null for types that are neither numeric nor
        /// DateTime.
        /// </summary>
        private IFormattable _sampleValue;
        private IContainer components = null;
        private ListBox _lstFormats;
        private GroupBox groupBox1;
        private Label _lblDec;
        private CheckBox _chkThousand;
        private NumericUpDown _numDec;
        private TextBox _txtCustom;
        private Label _lblSample;
        private Label _lblCustom;

        // ** ctor
        public C1FormatEditor()
        {
            InitializeComponent();
        }

        // ** properties
        [DefaultValue(TypeCode.Empty)]
        public TypeCode TypeCode
        {
            get { return _typeCode; }
            set
            {
                _typeCode = value;
                // The list must be refilled before UpdateUIFormat runs, because that method
                // selects entries by index in the new list.
                UpdateUIType();
                UpdateUIFormat();
            }
        }
        [DefaultValue("")]
        public string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                UpdateUIType();
                UpdateUIFormat();
            }
        }

        // ** methods
        private void UpdateUIType()
        {
            _lstFormats.Items.Clear();
            _sampleValue = null;
            if (IsNumeric(_typeCode))
            {
                // Numeric items are treated by position elsewhere: 0 number, 1 currency, 2
                // percent, 3 exponent, 4 custom.
                foreach (string item in Properties.Resources.NumberFormats.Split('|'))
                {
                    _lstFormats.Items.Add(item);
                }
                _sampleValue = 1234.56789;
            }
            else if (_typeCode == TypeCode.DateTime)
            {
                // For dates, the last list entry is treated as the custom choice.
                foreach (string item in Properties.Resources.DateFormats.Split('|'))
                {
                    _lstFormats.Items.Add(item);
                }
                _sampleValue = DateTime.Today;
            }
        }
        private void UpdateUIFormat()
        {
            if (IsNumeric(_typeCode))
            {
                string f = _format;
                char ch = '\0';
                int dec = 0;
                // A standard numeric format is one letter followed by an optional digit count.
                // "n2" gives ch 'n' and dec 2, while "n" alone or a non-numeric tail leaves dec at
                // 0.
                if (!string.IsNullOrEmpty(f))
                {
                    ch = f[0];
                    int.TryParse(f.Substring(1), out dec);
                }
                // Matching is case sensitive, so "N2" falls through to custom. Each assignment
                // below fires its control's change event when the value changes, and that event
                // rebuilds _format from the controls. The decimal count has to fit the up-down's 0
                // to 12 range.
                switch (ch)
                {
                    case 'n': // number
                        _lstFormats.SelectedIndex = 0;
                        _chkThousand.Checked = true;
                        _numDec.Value = dec;
                        break;
                    case 'f': // fixed
                        _lstFormats.SelectedIndex = 0;
                        _chkThousand.Checked = false;
                        _numDec.Value = dec;
                        break;
                    case 'c': // currency
                        _lstFormats.SelectedIndex = 1;
                        _numDec.Value = dec;
                        break;
                    case 'p': // percent
                        _lstFormats.SelectedIndex = 2;
                        _numDec.Value = dec;
                        break;
                    case 'e': // exponent
                        _lstFormats.SelectedIndex = 3;
                        _numDec.Value = dec;
                        break;
                    default:
                        _lstFormats.SelectedIndex = 4; // custom
                        _txtCustom.Text = f;
                        break;
                }
            }
            else if (_typeCode == TypeCode.DateTime)
            {
                // An exact match with a preset selects that preset; otherwise the format goes into
                // the custom box and the last entry is selected.
                int i = _lstFormats.Items.IndexOf(_format);
                if (i > -1)
                {
                    _lstFormats.SelectedIndex = i;
                }
                else
                {
                    // The text is set before the custom entry is selected, because the selection
                    // handler copies _txtCustom.Text into _format.
                    _txtCustom.Text = _format;
                    _lstFormats.SelectedIndex = _lstFormats.Items.Count - 1;
                }
            }
            // others don't need formatting...
        }
        private void UpdateSample()
        {
            try
            {
                // In a culture that groups with commas and uses a period for decimals, format "n2"
                // renders the numeric sample 1234.56789 as 1,234.57.
                _lblSample.Text = _sampleValue.ToString(_format, CultureInfo.CurrentCulture);
            }
            catch
            {
                // Any exception, including one from a format the sample type rejects, ends up as
                // this fallback text.
                _lblSample.Text = "Invalid format";
            }
        }
        private void UpdateNumericFormat()
        {
            // Builds a letter plus the decimal count: thousands checked with 3 decimals gives
            // "n3", and unchecked gives "f3". Custom (index 4) or no selection leaves _format as
            // it is.
            switch (_lstFormats.SelectedIndex)
            {
                case 0: // number
                    _format = string.Format(@"{0}{1}", _chkThousand.Checked ? 'n' : 'f', _numDec.Value);
                    break;
                case 1: // currency
                    _format = string.Format(@"c{0}", _numDec.Value);
                    break;
                case 2: // percent
                    _format = string.Format(@"p{0}", _numDec.Value);
                    break;
                case 3: // exponent
                    _format = string.Format(@"e{0}", _numDec.Value);
                    break;
            }
        }
        public static bool IsNumeric(TypeCode t)
        {
            // Char, Boolean, String and DateTime do not count as numeric here.
            return t == TypeCode.Single || t == TypeCode.Double ||
                t == TypeCode.Decimal || t == TypeCode.Int16 || t == TypeCode.Int32 ||
                t == TypeCode.Int64 || t == TypeCode.SByte || t == TypeCode.UInt16 ||
                t == TypeCode.UInt32 || t == TypeCode.UInt64 || t == TypeCode.Byte;
        }

        // ** event handlers
        private void _txtCustom_TextChanged(object sender, EventArgs e)
        {
            // Custom text is taken verbatim as the format, valid or not; UpdateSample reports bad
            // ones.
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
            if (IsNumeric(_typeCode)) // numeric types
            {
                if (_lstFormats.SelectedIndex == 4) // custom
                {
                    _lblDec.Visible = false;
                    _numDec.Visible = false;
                    _chkThousand.Visible = false;
                    _lblCustom.Visible = _txtCustom.Visible = true;
                    // Switching to custom reuses whatever text is already in the custom box as the
                    // format.
                    _format = _txtCustom.Text;
                    _lblCustom.Visible = _txtCustom.Visible = true;
                }
                else // extended
                {
                    _lblDec.Visible = true;
                    _numDec.Visible = true;
                    _lblCustom.Visible = _txtCustom.Visible = false;
                    // The thousands option applies only to the number preset at index 0.
                    _chkThousand.Visible = _lstFormats.SelectedIndex == 0;
                    // Rebuilds _format for the newly chosen preset from the current decimal count
                    // and thousands option.
                    UpdateNumericFormat();
                    _lblCustom.Visible = _txtCustom.Visible = false;
                }
            }
            else if (_typeCode == TypeCode.DateTime) // date types
            {
                _lblDec.Visible = false;
                _numDec.Visible = false;
                _chkThousand.Visible = false;
                // The final entry is the custom choice for dates; for any other entry, its text is
                // itself the format string.
                if (_lstFormats.SelectedIndex == _lstFormats.Items.Count - 1) // custom
                {
                    _format = _txtCustom.Text;
                    _lblCustom.Visible = _txtCustom.Visible = true;
                }
                else
                {
                    _format = _lstFormats.Text;
                    _lblCustom.Visible = _txtCustom.Visible = false;
                }
            }
            else // other types
            {
                // Types without presets show none of the editing controls.
                _lblDec.Visible = false;
                _numDec.Visible = false;
                _lblCustom.Visible = _txtCustom.Visible = false;
                _chkThousand.Visible = false;
            }
            UpdateSample();
        }

        // ** designer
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(C1FormatEditor));
            this._lstFormats = new ListBox();
            this.groupBox1 = new GroupBox();
            this._lblSample = new Label();
            this._lblDec = new Label();
            this._chkThousand = new CheckBox();
            this._numDec = new NumericUpDown();
            this._txtCustom = new TextBox();
            this._lblCustom = new Label();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this._numDec)).BeginInit();
            this.SuspendLayout();
            //
            // _lstFormats
            //
            resources.ApplyResources(this._lstFormats, "_lstFormats");
            this._lstFormats.FormattingEnabled = true;
            this._lstFormats.Name = "_lstFormats";
            this._lstFormats.SelectedIndexChanged += new EventHandler(this._lstFormats_SelectedIndexChanged);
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
            this._chkThousand.CheckedChanged += new EventHandler(this._chkThousand_CheckedChanged);
            //
            // _numDec
            //
            resources.ApplyResources(this._numDec, "_numDec");
            this._numDec.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this._numDec.Name = "_numDec";
            this._numDec.ValueChanged += new EventHandler(this._numDec_ValueChanged);
            //
            // _txtCustom
            //
            resources.ApplyResources(this._txtCustom, "_txtCustom");
            this._txtCustom.Name = "_txtCustom";
            this._txtCustom.TextChanged += new EventHandler(this._txtCustom_TextChanged);
            //
            // _lblCustom
            //
            resources.ApplyResources(this._lblCustom, "_lblCustom");
            this._lblCustom.Name = "_lblCustom";
            //
            // C1FormatEditor
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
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
            ((ISupportInitialize)(this._numDec)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
