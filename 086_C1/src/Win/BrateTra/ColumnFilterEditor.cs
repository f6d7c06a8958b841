/*
 * Hosts two editors for one column filter, a value-list editor and a condition editor, and shows
 * one of them at a time, filling the control. Initialize fits the condition button and its
 * operator menu to the column's data type. It then initializes both editors with the matching
 * parts of the filter and opens whichever one already has an active condition. ApplyChanges
 * commits the visible editor and resets the other part, so only one kind of filter survives. Once
 * the control sits on a form, its toolstrip items move onto the form's own toolstrip.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
	internal class ColumnFilterEditor : System.Windows.Forms.UserControl, IC1ColumnFilterEditor
	{
		/// <summary>
		/// Set by Initialize from the filter passed in; its ValueFilter and ConditionFilter parts
		/// are handed to the two editors and reset by ApplyChanges.
		/// </summary>
		ColumnFilter _filter;
		private System.ComponentModel.IContainer components;
		ValueFilterEditor _valueFilterEditor;
		ConditionFilterEditor _conditionFilterEditor;
        private ToolStrip _toolStrip;
        private ToolStripSplitButton _btnTextFilter;
        private ToolStripSplitButton _btnDateTimeFilter;
        private ToolStripSplitButton _btnNumericFilter;
        private ToolStripButton _btnValueFilter;
        private ToolStripMenuItem _mnuEquals;
        private ToolStripMenuItem _mnuDoesNotEqual;
        private ToolStripSeparator _mnuSep1;
        private ToolStripMenuItem _mnuGreaterThan;
        private ToolStripMenuItem _mnuGreaterThanOrEqualTo;
        private ToolStripMenuItem _mnuLessThan;
        private ToolStripMenuItem _mnuLessThanOrEqualTo;
        private ToolStripSeparator _mnuSep2;
        private ToolStripMenuItem _mnuBeginsWith;
        private ToolStripMenuItem _mnuEndsWith;
        private ToolStripMenuItem _mnuContains;
        private ToolStripMenuItem _mnuDoesNotContain;
        private ToolStripMenuItem _mnuBetween;

		public ColumnFilterEditor()
		{
			InitializeComponent();
		}

		#region IC1ColumnFilterEditor Members

		void IC1ColumnFilterEditor.Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
		{
            C1.Util.Localization.LocalizationHelper.ApplyLocalization(grid, this);
			_filter = filter as ColumnFilter;

            // The split button keeps its text label unless the type is one IsNumericType accepts
            // or is DateTime, in which case it borrows the hidden numeric or date button's text
            // and image.
            Type coltype = FilterManager.GetColumnType(grid.Cols[columnIndex]);

            if (Util.GridValues.IsNumericType(coltype))
            {
                _btnTextFilter.Text = _btnNumericFilter.Text;
                _btnTextFilter.Image = _btnNumericFilter.Image;
            }
            else if (coltype == typeof(DateTime))
            {
                _btnTextFilter.Text = _btnDateTimeFilter.Text;
                _btnTextFilter.Image = _btnDateTimeFilter.Image;
            }

            // A string column shows the text operators and hides the comparison and Between items;
            // any other type does the reverse. Equals and Does Not Equal stay visible for every
            // type, and _mnuSep2 is hidden in both cases.
            _mnuBeginsWith.Visible = _mnuEndsWith.Visible = _mnuContains.Visible = _mnuDoesNotContain.Visible = coltype == typeof(string);
            _mnuBetween.Visible = _mnuLessThan.Visible = _mnuLessThanOrEqualTo.Visible = _mnuGreaterThan.Visible = _mnuGreaterThanOrEqualTo.Visible = coltype != typeof(string);
            _mnuSep2.Visible = false;

			// Both editors are initialized before one is chosen, so switching later finds each one
			// ready; a column with no active condition opens on the value list.
			IC1ColumnFilterEditor valueEditor = _valueFilterEditor;
			IC1ColumnFilterEditor conditionEditor = _conditionFilterEditor;
			valueEditor.Initialize(grid, columnIndex, _filter.ValueFilter);
			conditionEditor.Initialize(grid, columnIndex, _filter.ConditionFilter);
			ActiveEditor = _filter.ConditionFilter.IsActive ? conditionEditor : valueEditor;
		}

		void IC1ColumnFilterEditor.ApplyChanges()
		{
			// The visible editor commits first, then the other part is cleared; e.g. a condition
			// set earlier is dropped when the user finishes on the value list.
			ActiveEditor.ApplyChanges();
			if (ActiveEditor == _valueFilterEditor)
				_filter.ConditionFilter.Reset();
			else
				_filter.ValueFilter.Reset();
		}

		bool IC1ColumnFilterEditor.KeepFormOpen => false;

        #endregion

        /// <summary>
        /// The value editor's Visible flag is the only state; the setter also shows the button that
        /// switches to the other editor, never the one for the editor already shown.
        /// </summary>
        public IC1ColumnFilterEditor ActiveEditor
		{
		    get { return _valueFilterEditor.Visible ? _valueFilterEditor : _conditionFilterEditor; }
		    set
			{
				SuspendLayout();
				bool flag = value == _valueFilterEditor;

				_valueFilterEditor.Visible = flag;
				_conditionFilterEditor.Visible = !flag;
				_valueFilterEditor.Dock = DockStyle.Fill;
				_conditionFilterEditor.Dock = DockStyle.Fill;
				_btnTextFilter.Visible = flag;
				_btnValueFilter.Visible = !flag;
				ResumeLayout();
			}
		}

        /// <summary>
        /// On FilterEditorForm, TopLevelControl is that form, so the items join its
        /// Cancel/Clear/Apply strip, the first ToolStrip among its direct controls, and take its
        /// font. Each item is removed from index 0 and re-added until this strip is empty.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            var frm = TopLevelControl as Form;
            if (frm != null)
            {
                foreach (Control control in frm.Controls)
                {
                    var ts = control as ToolStrip;
                    if (ts != null)
                    {
                        _toolStrip.Visible = false;
                        while (_toolStrip.Items.Count > 0)
                        {
                            ToolStripItem item = _toolStrip.Items[0];
                            _toolStrip.Items.RemoveAt(0);
                            item.Font = ts.Font;
                            ts.Items.Add(item);
                        }
                        break;
                    }
                }
                frm.Deactivate += parentForm_Deactivate;
            }
            base.OnParentChanged(e);
        }

        private void parentForm_Deactivate(object sender, EventArgs e)
        {
            // the TextFilter dropdown has to be closed manually
            _btnTextFilter.DropDown.Close();
        }

        /// <summary>
        /// Also wired to the date and numeric buttons' ButtonClick.
        /// </summary>
        private void _btnTextFilter_ButtonClick(object sender, EventArgs e)
        {
            ActiveEditor = _conditionFilterEditor;
        }

        private void _btnTextFilter_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items whose Tag does not parse as an integer are ignored; for the others the
            // operator is applied before the condition editor is shown.
            int val;
            if (int.TryParse(e.ClickedItem.Tag as string, out val))
            {
                _conditionFilterEditor.ApplyOperator((ConditionOperator) val);
                ActiveEditor = _conditionFilterEditor;
            }
        }

        private void _btnValueFilter_Click(object sender, EventArgs e)
        {
            ActiveEditor = _valueFilterEditor;
        }

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnFilterEditor));
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._btnTextFilter = new System.Windows.Forms.ToolStripSplitButton();
            this._mnuEquals = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuDoesNotEqual = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuSep1 = new System.Windows.Forms.ToolStripSeparator();
            this._mnuBeginsWith = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuEndsWith = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuContains = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuDoesNotContain = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuSep2 = new System.Windows.Forms.ToolStripSeparator();
            this._mnuGreaterThan = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuGreaterThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuLessThan = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuLessThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuBetween = new System.Windows.Forms.ToolStripMenuItem();
            this._btnDateTimeFilter = new System.Windows.Forms.ToolStripSplitButton();
            this._btnNumericFilter = new System.Windows.Forms.ToolStripSplitButton();
            this._btnValueFilter = new System.Windows.Forms.ToolStripButton();
            this._conditionFilterEditor = new C1.Win.BrateTra.ConditionFilterEditor();
            this._valueFilterEditor = new C1.Win.BrateTra.ValueFilterEditor();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnTextFilter,
            this._btnDateTimeFilter,
            this._btnNumericFilter,
            this._btnValueFilter});
            this._toolStrip.Location = new System.Drawing.Point(0, 165);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._toolStrip.Size = new System.Drawing.Size(391, 27);
            this._toolStrip.TabIndex = 2;
            // 
            // _btnTextFilter
            // 
            this._btnTextFilter.AutoToolTip = false;
            this._btnTextFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mnuEquals,
            this._mnuDoesNotEqual,
            this._mnuSep1,
            this._mnuBeginsWith,
            this._mnuEndsWith,
            this._mnuContains,
            this._mnuDoesNotContain,
            this._mnuSep2,
            this._mnuGreaterThan,
            this._mnuGreaterThanOrEqualTo,
            this._mnuLessThan,
            this._mnuLessThanOrEqualTo,
            this._mnuBetween});
            this._btnTextFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnTextFilter.Image")));
            this._btnTextFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnTextFilter.Name = "_btnTextFilter";
            this._btnTextFilter.Size = new System.Drawing.Size(106, 24);
            this._btnTextFilter.Text = "Text &Filter";
            this._btnTextFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            this._btnTextFilter.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._btnTextFilter_DropDownItemClicked);
            // 
            // _mnuEquals
            // 
            this._mnuEquals.Name = "_mnuEquals";
            this._mnuEquals.Size = new System.Drawing.Size(246, 24);
            this._mnuEquals.Tag = "1";
            this._mnuEquals.Text = "&Equals...";
            // 
            // _mnuDoesNotEqual
            // 
            this._mnuDoesNotEqual.Name = "_mnuDoesNotEqual";
            this._mnuDoesNotEqual.Size = new System.Drawing.Size(246, 24);
            this._mnuDoesNotEqual.Tag = "2";
            this._mnuDoesNotEqual.Text = "Does &Not Equal...";
            // 
            // _mnuSep1
            // 
            this._mnuSep1.Name = "_mnuSep1";
            this._mnuSep1.Size = new System.Drawing.Size(243, 6);
            // 
            // _mnuBeginsWith
            // 
            this._mnuBeginsWith.Name = "_mnuBeginsWith";
            this._mnuBeginsWith.Size = new System.Drawing.Size(246, 24);
            this._mnuBeginsWith.Tag = "9";
            this._mnuBeginsWith.Text = "Begins W&ith...";
            // 
            // _mnuEndsWith
            // 
            this._mnuEndsWith.Name = "_mnuEndsWith";
            this._mnuEndsWith.Size = new System.Drawing.Size(246, 24);
            this._mnuEndsWith.Tag = "10";
            this._mnuEndsWith.Text = "Ends Wi&th...";
            // 
            // _mnuContains
            // 
            this._mnuContains.Name = "_mnuContains";
            this._mnuContains.Size = new System.Drawing.Size(246, 24);
            this._mnuContains.Tag = "7";
            this._mnuContains.Text = "Cont&ains...";
            // 
            // _mnuDoesNotContain
            // 
            this._mnuDoesNotContain.Name = "_mnuDoesNotContain";
            this._mnuDoesNotContain.Size = new System.Drawing.Size(246, 24);
            this._mnuDoesNotContain.Tag = "8";
            this._mnuDoesNotContain.Text = "&Does Not Contain...";
            // 
            // _mnuSep2
            // 
            this._mnuSep2.Name = "_mnuSep2";
            this._mnuSep2.Size = new System.Drawing.Size(243, 6);
            // 
            // _mnuGreaterThan
            // 
            this._mnuGreaterThan.Name = "_mnuGreaterThan";
            this._mnuGreaterThan.Size = new System.Drawing.Size(246, 24);
            this._mnuGreaterThan.Tag = "3";
            this._mnuGreaterThan.Text = "&Greater than...";
            // 
            // _mnuGreaterThanOrEqualTo
            // 
            this._mnuGreaterThanOrEqualTo.Name = "_mnuGreaterThanOrEqualTo";
            this._mnuGreaterThanOrEqualTo.Size = new System.Drawing.Size(246, 24);
            this._mnuGreaterThanOrEqualTo.Tag = "5";
            this._mnuGreaterThanOrEqualTo.Text = "Greater than &or Equal to...";
            // 
            // _mnuLessThan
            // 
            this._mnuLessThan.Name = "_mnuLessThan";
            this._mnuLessThan.Size = new System.Drawing.Size(246, 24);
            this._mnuLessThan.Tag = "4";
            this._mnuLessThan.Text = "&Less than...";
            // 
            // _mnuLessThanOrEqualTo
            // 
            this._mnuLessThanOrEqualTo.Name = "_mnuLessThanOrEqualTo";
            this._mnuLessThanOrEqualTo.Size = new System.Drawing.Size(246, 24);
            this._mnuLessThanOrEqualTo.Tag = "6";
            this._mnuLessThanOrEqualTo.Text = "Less than or E&qual to...";
            // 
            // _mnuBetween
            // 
            this._mnuBetween.Name = "_mnuBetween";
            this._mnuBetween.Size = new System.Drawing.Size(246, 24);
            this._mnuBetween.Tag = "-1";
            this._mnuBetween.Text = "Bet&ween...";
            // 
            // _btnDateTimeFilter
            // 
            this._btnDateTimeFilter.AutoToolTip = false;
            this._btnDateTimeFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnDateTimeFilter.Image")));
            this._btnDateTimeFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnDateTimeFilter.Name = "_btnDateTimeFilter";
            this._btnDateTimeFilter.Size = new System.Drawing.Size(149, 24);
            this._btnDateTimeFilter.Text = "Date/Time &Filter";
            this._btnDateTimeFilter.Visible = false;
            this._btnDateTimeFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            // 
            // _btnNumericFilter
            // 
            this._btnNumericFilter.AutoToolTip = false;
            this._btnNumericFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnNumericFilter.Image")));
            this._btnNumericFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnNumericFilter.Name = "_btnNumericFilter";
            this._btnNumericFilter.Size = new System.Drawing.Size(134, 24);
            this._btnNumericFilter.Text = "Numeric &Filter";
            this._btnNumericFilter.Visible = false;
            this._btnNumericFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            // 
            // _btnValueFilter
            // 
            this._btnValueFilter.AutoToolTip = false;
            this._btnValueFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnValueFilter.Image")));
            this._btnValueFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnValueFilter.Name = "_btnValueFilter";
            this._btnValueFilter.Size = new System.Drawing.Size(103, 24);
            this._btnValueFilter.Text = "&Value Filter";
            this._btnValueFilter.Click += new System.EventHandler(this._btnValueFilter_Click);
            // 
            // _conditionFilterEditor
            // 
            this._conditionFilterEditor.AutoSize = true;
            this._conditionFilterEditor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._conditionFilterEditor.BackColor = System.Drawing.Color.Transparent;
            this._conditionFilterEditor.Location = new System.Drawing.Point(0, 10);
            this._conditionFilterEditor.Margin = new System.Windows.Forms.Padding(0);
            this._conditionFilterEditor.Name = "_conditionFilterEditor";
            this._conditionFilterEditor.Size = new System.Drawing.Size(391, 117);
            this._conditionFilterEditor.TabIndex = 1;
            // 
            // _valueFilterEditor
            // 
            this._valueFilterEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._valueFilterEditor.Location = new System.Drawing.Point(0, 0);
            this._valueFilterEditor.Margin = new System.Windows.Forms.Padding(2);
            this._valueFilterEditor.Name = "_valueFilterEditor";
            this._valueFilterEditor.Size = new System.Drawing.Size(387, 165);
            this._valueFilterEditor.TabIndex = 0;
            // 
            // ColumnFilterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._conditionFilterEditor);
            this.Controls.Add(this._valueFilterEditor);
            this.Controls.Add(this._toolStrip);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ColumnFilterEditor";
            this.Size = new System.Drawing.Size(391, 192);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
