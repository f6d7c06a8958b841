/*
 * Edits one C1OlapConditionalFieldStyle with three parts: a drop-down for the condition type, a
 * text box for the threshold value, and an embedded C1FieldStyleEditor for the rest of the style.
 * GetValues copies a style into the controls, and ApplyValues writes them back; both hand the
 * style part to the inner editor. The text box is checked on Validating, which also turns percent
 * input into a fraction before ApplyValues parses it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Olap;

namespace C1.Win.Olap
{
    [EditorBrowsable(EditorBrowsableState.Never), ToolboxItem(false)]
    class C1ConditionalFieldStyleEditor : UserControl
    {
        // ** fields
        private IContainer components = null;
        private GroupBox groupBox1;
        private TextBox _txtValue;
        private ComboBox _cmbType;
        private C1FieldStyleEditor _styleEditor;

        // ** ctor
        public C1ConditionalFieldStyleEditor()
        {
            InitializeComponent();

            // load condition type names
            string[] types = Properties.Resources.StyleConditions.Split('\n');
            foreach (ConditionType t in Enum.GetValues(typeof(ConditionType)))
            {
                // Items are added by enum value, so each combo index equals its enum value.
                // GetValues and ApplyValues rely on this when they cast between the two; Trim
                // removes any stray whitespace or carriage return left by the split.
                string text = types[(int)t].Trim();
                _cmbType.Items.Add(text);
            }
             
        }

        // ** properties
        [Localizable(true)]
        public string Caption
        {
            get { return groupBox1.Text; }
            set { groupBox1.Text = value; }
        }

        // ** methods
        public void GetValues(C1OlapConditionalFieldStyle style)
        {
            _cmbType.SelectedIndex = (int)style.ConditionType;
            _txtValue.Text = style.Value.ToString();
            _styleEditor.GetValues(style);
        }
        public void ApplyValues(C1OlapConditionalFieldStyle style)
        {
            style.ConditionType = (ConditionType)_cmbType.SelectedIndex;
            double val;
            // Text that does not parse leaves the style's existing Value unchanged instead of
            // failing.
            if (double.TryParse(_txtValue.Text, out val)) style.Value = val;
            _styleEditor.ApplyValues(style);
        }

        private void _txtValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double val;
            bool asPercent = false;
            string text = _txtValue.Text.Trim();
            // A trailing percent sign marks a percentage: "25%" is parsed as 25 and then stored as
            // 0.25.
            if (text.EndsWith(@"%"))
            {
                asPercent = true;
                text = text.Substring(0, text.Length - 1);
            }

            // try to parse
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
            {
                if (asPercent) val /= 100.0;
                // The normalized number is written back, so ApplyValues later sees plain numeric
                // text without the percent sign.
                _txtValue.Text = val.ToString();
            }

            // invalid!
            else
            {
                // Cancelling keeps focus in the text box until the entry parses.
                e.Cancel = true;
            }
            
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
            this.groupBox1 = new GroupBox();
            this._txtValue = new TextBox();
            this._cmbType = new ComboBox();
            this._styleEditor = new C1FieldStyleEditor();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this._txtValue);
            this.groupBox1.Controls.Add(this._cmbType);
            this.groupBox1.Dock = DockStyle.Top;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(335, 50);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Apply to Values Above";
            //
            // _txtValue
            //
            this._txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._txtValue.Location = new Point(34, 19);
            this._txtValue.Name = "_txtValue";
            this._txtValue.Size = new Size(115, 20);
            this._txtValue.TabIndex = 3;
            this._txtValue.Validating += new CancelEventHandler(this._txtValue_Validating);
            //
            // _cmbType
            //
            this._cmbType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbType.FormattingEnabled = true;
            this._cmbType.Location = new Point(155, 19);
            this._cmbType.Name = "_cmbType";
            this._cmbType.Size = new Size(161, 21);
            this._cmbType.TabIndex = 1;
            //
            // _styleEditor
            //
            this._styleEditor.Dock = DockStyle.Fill;
            this._styleEditor.Location = new Point(0, 50);
            this._styleEditor.Margin = new Padding(4);
            this._styleEditor.Name = "_styleEditor";
            this._styleEditor.Size = new Size(335, 114);
            this._styleEditor.TabIndex = 1;
            //
            // C1ConditionalFieldStyleEditor
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this._styleEditor);
            this.Controls.Add(this.groupBox1);
            this.Name = "C1ConditionalFieldStyleEditor";
            this.Size = new Size(335, 164);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
