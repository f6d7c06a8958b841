using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using Grid.Editing;
using App.Drag;

namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    ///  The column list user interface.
    /// </summary>
    internal class ValueFilterEditor : UserControl, IFilterEditor
    {

        #region fields
        ///  receives the resulting filter.
        private IFilterResultSink _filterSink;

        ///  the column's data type.
        private Type _dataType;

        ///  my display format.
        private string _stringFormat;

        ///  If true, check states are being changed in code.
        private bool _doSelectAll;

        ///  values from datasource.
        private IFilterValues _valuesFromSource;

        // The display text for a column containing DBNull's.
        private string _nullValText;
        #endregion fields

        // constructor
        public ValueFilterEditor()
        {
            InitializeComponent();
        }

        #region private methods

        /// <summary>
        ///  Prepends spaces to the grid's null text until it differs from every value in the list.
        /// </summary>
        /// <param name="grid"> the grid</param>
        private void PadShallowStrings(IViewHost grid)
        {
            // Spaces are prepended so a real value cannot be mistaken for null. E.g. NullText
            // "N/A" in a column holding "N/A" becomes " N/A". This changes the grid's own
            // NullText.
            while (_valuesFromSource.ContainsValue(grid.NullText))
                grid.NullText = " " + grid.NullText;
            return;
        }

        void IFilterEditor.InitializeEditor(IViewHost grid, int col, IFilterState df)
        {
            // initialize values
            ControlBinder.ApplyStyle(this, grid.GetVisualStyle());
            SortableColumn column = grid.GetColumn(col);
            _dataType = ColumnClickHandler.GetDataType(column);
            _stringFormat = column.GetDisplayFormat();
            _filterSink = df as IFilterResultSink;
            _valuesFromSource = PopulateColumnFilter(grid, col);
            // Must run after the values are fetched and before _nullValText is captured.
            // FormatValueString uses that text for null and DBNull entries.
            PadShallowStrings(grid);
            _nullValText = grid.NullText;
            // Keyed by display text, so values that format identically collapse into one row, and
            // the last one's include flag wins.
            Dictionary<string, bool> values = PopulateColumnDistinctValues();

            // While set, check-change handlers skip the select-all recalculation during bulk
            // population.
            _doSelectAll = true;
            _lbValues.BeginUpdate();
            _lbValues.Items.Clear();
            // populate the value list, displaying the current status for each value

            foreach (string temp in values.Keys)
            {
                bool included = values[temp];
                _lbValues.Add(temp, included);
            }

            _lbValues.EndUpdate();
            _doSelectAll = false;
            // update the "select all" checkbox
            SetSelectAllCheckValue();
        }

        void IFilterEditor.SetFilter()
        {
            // When every row is checked, including the case of an empty list, null is passed
            // instead of a list of all values.
            if (IsAllChecked(true))
            {
                _filterSink.SetValue(null);
            }
            else
            {
                List<object> temp = new List<object>();
                // The loop walks raw source values, not rows, so every raw value whose formatted
                // text is checked is included.
                foreach (object o in _valuesFromSource)
                {
                    // Must produce the same text as PopulateColumnDistinctValues or checked rows
                    // will not match.
                    string val = FormatValueString(o);
                    if (_lbValues.GetVarLikeChecked(val))
                    {
                        temp.Add(o);
                    }
                }
                _filterSink.SetValue(temp.ToArray());
            }
        }

        bool IFilterEditor.HasEditorWindow
        {
            // False means the form closes as soon as it is deactivated.
            get { return false; }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Keeps the select-all box exactly one item high.
            _listBoxSelectAll.Height = _listBoxSelectAll.ItemHeight;
            base.OnLayout(e);
        }

        /// <summary>
        ///  Post-event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _listBoxSelectAll_Validate(object sender, CheckStateChangedArgs e)
        {
            // A single value change recomputes the select-all tri-state unless a bulk update is
            // running.
            if (!_doSelectAll)
                SetSelectAllCheckValue();
        }

        /// <summary>
        ///  Post-event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _lbSelectAll_VarLikeValidate(object sender, CheckStateChangedArgs e)
        {
            // Bulk changes below raise this event again, and the flag stops that reentry.
            if (_doSelectAll)
                return; // infinite reentry (since we're manipulating the controls here)
            {
                // Indeterminate and Unchecked old states both map to Checked.
                CheckState checkState = ((e.OldState == CheckState.Checked) ? CheckState.Unchecked :
                    CheckState.Checked);
                _doSelectAll = true;
                _lbValues.BeginUpdate();
                for (int n = 0; n < _lbValues.Items.Count; n++)
                {
                    _lbValues.SetItemCheckState(n, checkState);
                };
                _lbValues.EndUpdate();
                _doSelectAll = false;
            }
        }

        /// <summary>
        ///  Post-event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _lb_Leave(object sender, EventArgs e)
        {
            ((ListBox)sender).SelectedIndex = -1;
        }
        #endregion private methods

        #region private helper methods

        /// <summary>
        /// Formats a string (apply the DisplayFormat) accordingly.
        /// </summary>
        /// <param name="val"> my value </param>
        /// <returns> new string </returns>
        private string FormatValueString(object val)
        {
            // The display format applies only to IFormattable values. E.g. 1234.5 with "N2" gives
            // "1,234.50" under en-US, using the current culture.
            if (!string.IsNullOrEmpty(_stringFormat))
            {
                IFormattable f = val as IFormattable;
                if (f != null)
                {
                    return f.ToString(_stringFormat, System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            // Null and DBNull are not IFormattable, so they always reach this branch and show the
            // padded null text.
            if (val == null || val == DBNull.Value)
                return _nullValText;
            return val.ToString();
        }

        /// <summary>
        /// Adjusts the value of "select all" check box control.
        /// </summary>
        private void SetSelectAllCheckValue()
        {
            _doSelectAll = true;
            // All checked gives Checked, none gives Unchecked, and anything else gives
            // Indeterminate. An empty list gives Checked.
            CheckState state = IsAllChecked(true) ? CheckState.Checked :
                IsAllChecked(false) ? CheckState.Unchecked : CheckState.Indeterminate;
            _listBoxSelectAll.SetItemCheckState(0, state);
            _doSelectAll = false;
        }

        /// <summary>
        /// Populates list of values.
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, bool> PopulateColumnDistinctValues()
        {
            Dictionary<string, bool> values = new Dictionary<string, bool>();
            foreach (object o in _valuesFromSource)
            {
                string temp = FormatValueString(o);
                // if an existing value had been saved, reinstate the old settings
                values[temp] = _valuesFromSource.GetFilterInclude(o);
            };
            return values;
        }

        /// <summary>
        /// Instantiates the column filter.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private IFilterValues PopulateColumnFilter(IViewHost grid, int col)
        {
            return grid.GetColumnValues(col);
        }

        /// <summary>
        /// Checks if all of the values in the value list are checked or unchecked.
        /// </summary>
        /// <param name="on">
        /// true if checking if all are checked; false if checking if all are unchecked</param>
        /// <returns>
        /// True if the requested state (all checked or all unchecked) exists for all items in the list.
        /// </returns>
        private bool IsAllChecked(bool on)
        {
            // With zero items this returns true for both arguments.
            for (int n = 0; n < _lbValues.Items.Count; n++)
                if (_lbValues.IsChecked(n) != on)
                    return false;
            return true;
        }
        #endregion private helper methods

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Grid.Editing.FilterListBox _lbValues;

        private Grid.Editing.FilterListBox _listBoxSelectAll;

        ///  <summary>
        ///  Required method for Designer support; do not modify
        ///  the contents of this method with the code editor.
        ///  </summary>
        private void InitializeComponent()
        {
            this._lbValues = new Grid.Editing.FilterListBox();
            this._listBoxSelectAll = new Grid.Editing.FilterListBox();
            this.SuspendLayout();
            // 
            // _lbValues
            // 
            this._lbValues.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lbValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbValues.IntegralHeight = false;
            this._lbValues.ItemHeight = 22;
            this._lbValues.Location = new System.Drawing.Point(0, 22);
            this._lbValues.Margin = new System.Windows.Forms.Padding(4);
            this._lbValues.Name = "_lbValues";
            this._lbValues.ShowCheckBoxes = true;
            this._lbValues.Size = new System.Drawing.Size(382, 161);
            this._lbValues.TabIndex = 0;
            this._lbValues.VarLikeValidate += new Grid.Editing.ItemCheckHandler(this._listBoxSelectAll_Validate);
            this._lbValues.Leave += new System.EventHandler(this._lb_Leave);
            // 
            // _listBoxSelectAll
            // 
            this._listBoxSelectAll.BackColor = System.Drawing.SystemColors.Control;
            this._listBoxSelectAll.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listBoxSelectAll.Dock = System.Windows.Forms.DockStyle.Top;
            this._listBoxSelectAll.IsThreeState = false;
            this._listBoxSelectAll.IntegralHeight = false;
            this._listBoxSelectAll.ItemHeight = 22;
            this._listBoxSelectAll.Items.AddRange(new object[] {
            "(Select All)"});
            this._listBoxSelectAll.Location = new System.Drawing.Point(0, 0);
            this._listBoxSelectAll.Margin = new System.Windows.Forms.Padding(4);
            this._listBoxSelectAll.Name = "_lbSelectAll";
            this._listBoxSelectAll.ShowCheckBoxes = true;
            this._listBoxSelectAll.Size = new System.Drawing.Size(382, 22);
            this._listBoxSelectAll.TabIndex = 1;
            this._listBoxSelectAll.TabStop = false;
            this._listBoxSelectAll.VarLikeValidate += new Grid.Editing.ItemCheckHandler(this._lbSelectAll_VarLikeValidate);
            this._listBoxSelectAll.Leave += new System.EventHandler(this._lb_Leave);
            // 
            // ValueFilterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._lbValues);
            this.Controls.Add(this._listBoxSelectAll);
            this.Name = "ValueFilterEditor";
            this.Size = new System.Drawing.Size(382, 183);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

    }
}
