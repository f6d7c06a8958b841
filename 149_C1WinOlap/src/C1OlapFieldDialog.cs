/*
 * Modal editor for one olap field's settings. The constructor copies the field's filter, format,
 * subtotal, weight field, caption and three styles into tabbed editors. The OK handler writes the
 * edited values back to the field between BeginUpdate and EndUpdate on the field's engine. The
 * filter is edited on a clone, so closing with Cancel leaves the field's filter unchanged. The
 * subtotal list and weight combo show text, and the OK handler maps that text back to values
 * through the label dictionary and the engine's field list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Olap;

namespace C1.Win.Olap
{
    /// <summary>
    /// Represents the dialog box allowing user to edit field settings.
    /// </summary>
    public class C1OlapFieldDialog : Form
    {
        /// <summary>
        /// Field being edited. Only the field constructor assigns it, and the OK handler reads it,
        /// so the dialog must be built with a field before OK is clicked.
        /// </summary>
        private C1.Olap.C1OlapField _field;
        private IContainer components;
        /// <summary>
        /// Maps each displayed subtotal label to its Subtotal value. The constructor fills it, and
        /// the OK handler looks up the selected list text here.
        /// </summary>
        private Dictionary<string, Subtotal> _subtotals = new Dictionary<string, Subtotal>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFieldDialog"/> class.
        /// </summary>
        public C1OlapFieldDialog()
        {
            InitializeComponent();
            // Gives every tab page the same inner padding after the designer code has created the
            // pages.
            foreach (TabPage tabPage in _tab.TabPages)
            {
                tabPage.Padding = new Padding(6, 6, 3, 3);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFieldDialog"/> class.
        /// </summary>
        /// <param name="field">Instance of <see cref="C1OlapField"/> class.</param>
        public C1OlapFieldDialog(C1.Olap.C1OlapField field)
            : this()
        {
            // Cube fields keep the subtotal page but it is disabled, so their subtotal and weight
            // cannot be edited here.
            if (field is C1CubeField)
            {
                _pgSubtotal.Enabled = false;
            }

            _field = field;
            // The title resource acts as a format string, and the field name fills its
            // placeholder.
            this.Text = string.Format(this.Text, field.Name);

            // copy filter: editor changes field filter directly 
            _filterEditor.Filter = field.Filter.Clone();

            // initialize format page
            if (Types.IsNumeric(field.Type) || field.Type == typeof(DateTime))
            {
                // Only numeric and DateTime fields get a format tab, and its editor receives the
                // field's type code and current format.
                _formatEditor.TypeCode = Type.GetTypeCode(field.Type);
                _formatEditor.Format = field.Format;
            }
            else
            {
                // Fields of any other type lose the format tab entirely.
                _tab.TabPages.Remove(_pgFormat);
            }

            // subtotals
            var labels = Properties.Resources.Subtotals.Split('\n');
            if (Types.IsNumeric(field.Type))
            {
                foreach (Subtotal subtotal in Enum.GetValues(typeof(Subtotal)))
                {
                    // Resource labels are one per line and indexed by the enum's integer value, so
                    // line n must describe Subtotal value n. Trim drops stray whitespace, such as
                    // a carriage return left by splitting on newline alone.
                    string description = labels[(int)subtotal].Trim();
                    _subtotals[description] = subtotal;
                }
            }
            else
            {
                // Non-numeric fields are offered Count as their only subtotal.
                var subtotal = Subtotal.Count;
                var description = labels[(int)subtotal].Trim();
                _subtotals[description] = subtotal;
            }
            _lstSubtotal.Items.Clear();
            foreach (var description in _subtotals.Keys)
            {
                _lstSubtotal.Items.Add(description);
                // Selects the entry that matches the field's current subtotal. If none matches,
                // for example a non-numeric field whose subtotal is not Count, the list starts
                // with no selection.
                if (_subtotals[description] == field.Subtotal)
                {
                    _lstSubtotal.SelectedItem = description;
                }
            }

            // weigh-by
            _cmbWeight.Items.Clear();
            // Index 0 is the none entry, and it stays selected unless a matching weight field is
            // found below.
            _cmbWeight.Items.Add(Properties.Resources.None);
            _cmbWeight.SelectedIndex = 0;
            foreach (C1OlapField item in field.OlapEngine.Fields)
            {
                // A field cannot weigh itself, and only numeric fields are offered as weights.
                if (item != field && Types.IsNumeric(item.Type))
                {
                    _cmbWeight.Items.Add(item.Name);
                    if (field.WeightField == item)
                    {
                        // The item just added is the last one, so its index is Count - 1.
                        _cmbWeight.SelectedIndex = _cmbWeight.Items.Count - 1;
                    }
                }
            }

            // caption
            _txtCaption.Text = field.GetCaption();

            // copy styles
            _edStyle.GetValues(field.Style);
            // The high and low editors load the field's conditional styles for the two conditional
            // tabs.
            _edStyleHigh.GetValues(field.StyleHigh);
            _edStyleLow.GetValues(field.StyleLow);
        }

        private void _btnOK_Click(object sender, EventArgs e)
        {
            C1OlapEngine engine = this._field.OlapEngine;
            // Every change below is made between BeginUpdate here and EndUpdate before the dialog
            // result is set.
            engine.BeginUpdate();

            // change field filter (contentss, not reference) 
            _field.Filter.Copy(_filterEditor.Filter);

            // apply format
            _field.Format = _formatEditor.Format;

            // apply subtotals
            Subtotal subtotal;
            // If the list text is not one of the labels, for example when nothing is selected, the
            // field keeps its current subtotal.
            if (_subtotals.TryGetValue(_lstSubtotal.Text, out subtotal))
            {
                _field.Subtotal = subtotal;
            }

            // apply weigh-by
            int i = engine.Fields.IndexOf(_cmbWeight.Text);
            // The weight field is looked up by the combo's text. The none entry normally finds no
            // field, giving index -1 and clearing the weight.
            _field.WeightField = i > -1 ? engine.Fields[i] : null;

            // apply caption
            string caption = _txtCaption.Text;
            // An empty caption, or one equal to the field name, is stored as null. Example: for
            // field Sales, the caption Sales stores null and the caption Revenue stores Revenue.
            _field.Caption = !string.IsNullOrEmpty(caption) && caption != _field.Name ? caption : null;

            // apply styles
            _edStyle.ApplyValues(_field.Style);
            _edStyleHigh.ApplyValues(_field.StyleHigh);
            _edStyleLow.ApplyValues(_field.StyleLow);

            // done
            engine.EndUpdate();
            // Setting DialogResult closes the modal dialog with OK. Cancel closes it through the
            // button's own DialogResult.
            DialogResult = DialogResult.OK;
        }

        private void CopyStyle(C1OlapFieldStyle fs, PropertyGrid pg)
        {
            // copy base options
            var src = pg.SelectedObject as C1OlapFieldStyle;
            fs.BackColor = src.BackColor;
            fs.ForeColor = src.ForeColor;
            fs.FontBold = src.FontBold;

            // copy conditional options, if any
            var cfs = fs as C1OlapConditionalFieldStyle;
            if (cfs != null)
            {
                var csrc = pg.SelectedObject as C1OlapConditionalFieldStyle;
                cfs.ConditionType = csrc.ConditionType;
                cfs.Value = csrc.Value;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Activated"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnActivated(EventArgs e)
        {
            // workaround cmbOperator focus problem
            _filterEditor.Focus();
            // Focus moves to the filter editor before the base class raises Activated.
            base.OnActivated(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The child controls go through the
            // base Form's disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Sizes, positions and texts come from the form's resource file
        /// through ApplyResources, while this code sets names, nesting, minimum editor sizes and
        /// button wiring.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapFieldDialog));
            this._tab = new System.Windows.Forms.TabControl();
            this._pgFilter = new System.Windows.Forms.TabPage();
            this._filterEditor = new C1.Win.Olap.C1OlapFilterEditor();
            this._pgSubtotal = new System.Windows.Forms.TabPage();
            this._lstSubtotal = new System.Windows.Forms.ListBox();
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._lblWeighBy = new System.Windows.Forms.ToolStripLabel();
            this._cmbWeight = new System.Windows.Forms.ToolStripComboBox();
            this._pgFormat = new System.Windows.Forms.TabPage();
            this._formatEditor = new C1.Win.Olap.C1FormatEditor();
            this._pgDisplay = new System.Windows.Forms.TabPage();
            this._edStyle = new C1.Win.Olap.C1FieldStyleEditor();
            this._txtCaption = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._pgHighValues = new System.Windows.Forms.TabPage();
            this._edStyleHigh = new C1.Win.Olap.C1ConditionalFieldStyleEditor();
            this._pgLowValues = new System.Windows.Forms.TabPage();
            this._edStyleLow = new C1.Win.Olap.C1ConditionalFieldStyleEditor();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._tab.SuspendLayout();
            this._pgFilter.SuspendLayout();
            this._pgSubtotal.SuspendLayout();
            this._toolStrip.SuspendLayout();
            this._pgFormat.SuspendLayout();
            this._pgDisplay.SuspendLayout();
            this._pgHighValues.SuspendLayout();
            this._pgLowValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tab
            // 
            resources.ApplyResources(this._tab, "_tab");
            this._tab.Controls.Add(this._pgFilter);
            this._tab.Controls.Add(this._pgSubtotal);
            this._tab.Controls.Add(this._pgFormat);
            this._tab.Controls.Add(this._pgDisplay);
            this._tab.Controls.Add(this._pgHighValues);
            this._tab.Controls.Add(this._pgLowValues);
            this._tab.Multiline = true;
            this._tab.Name = "_tab";
            this._tab.SelectedIndex = 0;
            // 
            // _pgFilter
            // 
            this._pgFilter.Controls.Add(this._filterEditor);
            resources.ApplyResources(this._pgFilter, "_pgFilter");
            this._pgFilter.Name = "_pgFilter";
            this._pgFilter.UseVisualStyleBackColor = true;
            // 
            // _filterEditor
            // 
            resources.ApplyResources(this._filterEditor, "_filterEditor");
            this._filterEditor.Filter = null;
            this._filterEditor.Name = "_filterEditor";
            // 
            // _pgSubtotal
            // 
            this._pgSubtotal.Controls.Add(this._lstSubtotal);
            this._pgSubtotal.Controls.Add(this._toolStrip);
            resources.ApplyResources(this._pgSubtotal, "_pgSubtotal");
            this._pgSubtotal.Name = "_pgSubtotal";
            this._pgSubtotal.UseVisualStyleBackColor = true;
            // 
            // _lstSubtotal
            // 
            this._lstSubtotal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._lstSubtotal, "_lstSubtotal");
            this._lstSubtotal.FormattingEnabled = true;
            this._lstSubtotal.Name = "_lstSubtotal";
            // 
            // _toolStrip
            // 
            resources.ApplyResources(this._toolStrip, "_toolStrip");
            this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._lblWeighBy,
            this._cmbWeight});
            this._toolStrip.Name = "_toolStrip";
            // 
            // _lblWeighBy
            // 
            this._lblWeighBy.Name = "_lblWeighBy";
            resources.ApplyResources(this._lblWeighBy, "_lblWeighBy");
            // 
            // _cmbWeight
            // 
            this._cmbWeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbWeight.Name = "_cmbWeight";
            resources.ApplyResources(this._cmbWeight, "_cmbWeight");
            // 
            // _pgFormat
            // 
            this._pgFormat.Controls.Add(this._formatEditor);
            resources.ApplyResources(this._pgFormat, "_pgFormat");
            this._pgFormat.Name = "_pgFormat";
            this._pgFormat.UseVisualStyleBackColor = true;
            // 
            // _formatEditor
            // 
            resources.ApplyResources(this._formatEditor, "_formatEditor");
            this._formatEditor.Name = "_formatEditor";
            // 
            // _pgDisplay
            // 
            this._pgDisplay.Controls.Add(this._edStyle);
            this._pgDisplay.Controls.Add(this._txtCaption);
            this._pgDisplay.Controls.Add(this.label1);
            resources.ApplyResources(this._pgDisplay, "_pgDisplay");
            this._pgDisplay.Name = "_pgDisplay";
            this._pgDisplay.UseVisualStyleBackColor = true;
            // 
            // _edStyle
            // 
            resources.ApplyResources(this._edStyle, "_edStyle");
            this._edStyle.MinimumSize = new System.Drawing.Size(223, 99);
            this._edStyle.Name = "_edStyle";
            // 
            // _txtCaption
            // 
            resources.ApplyResources(this._txtCaption, "_txtCaption");
            this._txtCaption.Name = "_txtCaption";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _pgHighValues
            // 
            this._pgHighValues.Controls.Add(this._edStyleHigh);
            resources.ApplyResources(this._pgHighValues, "_pgHighValues");
            this._pgHighValues.Name = "_pgHighValues";
            this._pgHighValues.UseVisualStyleBackColor = true;
            // 
            // _edStyleHigh
            // 
            resources.ApplyResources(this._edStyleHigh, "_edStyleHigh");
            this._edStyleHigh.MinimumSize = new System.Drawing.Size(380, 190);
            this._edStyleHigh.Name = "_edStyleHigh";
            // 
            // _pgLowValues
            // 
            this._pgLowValues.Controls.Add(this._edStyleLow);
            resources.ApplyResources(this._pgLowValues, "_pgLowValues");
            this._pgLowValues.Name = "_pgLowValues";
            this._pgLowValues.UseVisualStyleBackColor = true;
            // 
            // _edStyleLow
            // 
            resources.ApplyResources(this._edStyleLow, "_edStyleLow");
            this._edStyleLow.MinimumSize = new System.Drawing.Size(380, 190);
            this._edStyleLow.Name = "_edStyleLow";
            // 
            // _btnOK
            // 
            resources.ApplyResources(this._btnOK, "_btnOK");
            this._btnOK.Name = "_btnOK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // C1OlapFieldDialog
            // 
            this.AcceptButton = this._btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._tab);
            this.Name = "C1OlapFieldDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this._tab.ResumeLayout(false);
            this._pgFilter.ResumeLayout(false);
            this._pgSubtotal.ResumeLayout(false);
            this._pgSubtotal.PerformLayout();
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this._pgFormat.ResumeLayout(false);
            this._pgDisplay.ResumeLayout(false);
            this._pgDisplay.PerformLayout();
            this._pgHighValues.ResumeLayout(false);
            this._pgLowValues.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created controls. The tab pages host the filter, subtotal, format, display, and
        /// high and low value editors.
        /// </summary>
        private TabControl _tab;
        private TabPage _pgFilter;
        private TabPage _pgFormat;
        private Button _btnOK;
        private Button _btnCancel;
        private TabPage _pgSubtotal;
        private ListBox _lstSubtotal;
        private C1OlapFilterEditor _filterEditor;
        private ToolStrip _toolStrip;
        private ToolStripLabel _lblWeighBy;
        private ToolStripComboBox _cmbWeight;
        private TabPage _pgDisplay;
        private TextBox _txtCaption;
        private Label label1;
        private TabPage _pgHighValues;
        private TabPage _pgLowValues;
        private C1FieldStyleEditor _edStyle;
        private C1ConditionalFieldStyleEditor _edStyleHigh;
        private C1ConditionalFieldStyleEditor _edStyleLow;
        private C1FormatEditor _formatEditor;
    }
}
