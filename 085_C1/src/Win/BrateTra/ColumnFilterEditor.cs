/*
 * Hosts a value editor and a condition editor for one column filter and shows one of them at a
 * time. Toolbar buttons switch between the two. Initialize adapts the condition operator menu and
 * the button label to the column's type, hands each child editor its own sub-filter, and picks the
 * editor that matches the filter's current state. ApplyChanges commits only the visible editor and
 * resets the other sub-filter, so after a commit at most one of the two filters is active. When
 * the control is placed on a form that already has a ToolStrip, its buttons move into that strip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
    internal partial class ColumnFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        private ColumnFilter _columnFilter;

        public ColumnFilterEditor()
        {
            InitializeComponent();
            global::C1.Util.Localization.Localizer2.Localize(this);
        }

        #region IC1ColumnFilterEditor Members

        void IC1ColumnFilterEditor.Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            // The sub-filters of this ColumnFilter are the objects the child editors edit.
            _columnFilter = filter as ColumnFilter;
            Type type = FilterManager.GetColumnType(grid.Cols[columnIndex]);

            // The hidden numeric and date/time buttons serve only as a source of text and image
            // for relabeling the single condition button.
            if (ValueConverter.IsNumericType(type))
            {
                _btnTextFilter.Text = _btnNumericFilter.Text;
                _btnTextFilter.Image = _btnNumericFilter.Image;
            }
            else if (type == typeof(DateTime))
            {
                _btnTextFilter.Text = _btnDateTimeFilter.Text;
                _btnTextFilter.Image = _btnDateTimeFilter.Image;
            }

            // Text-matching operators are offered only for string columns.
            _mnuBeginsWith.Visible =
            _mnuEndsWith.Visible =
            _mnuContains.Visible =
            _mnuDoesNotContain.Visible = (type == typeof(string));

            // Comparison and range operators are offered for every other type.
            _mnuGreaterThan.Visible =
            _mnuGreaterThanOrEqualTo.Visible =
            _mnuLessThan.Visible =
            _mnuLessThanOrEqualTo.Visible =
            _mnuBetween.Visible = !(type == typeof(string));
            _mnuSep2.Visible = false;

            var editor1 = (IC1ColumnFilterEditor)_valueFilterEditor;
            var editor2 = (IC1ColumnFilterEditor)_conditionFilterEditor;

            editor1.Initialize(grid, columnIndex, _columnFilter.ValueFilter);
            editor2.Initialize(grid, columnIndex, _columnFilter.ConditionFilter);
            // Opens on the condition editor when a condition is already set; otherwise the value
            // list is shown.
            this.ActiveEditor = _columnFilter.ConditionFilter.IsActive
                ? editor2 : editor1;
        }

        void IC1ColumnFilterEditor.ApplyChanges()
        {
            // Only the visible editor writes into its sub-filter. The other sub-filter is then
            // cleared, so the two never constrain the column at the same time.
            ActiveEditor.ApplyChanges();
            if (ActiveEditor == _valueFilterEditor)
            {
                _columnFilter.ConditionFilter.Reset();
            }
            else
            {
                _columnFilter.ValueFilter.Reset();
            }
        }

        public IC1ColumnFilterEditor ActiveEditor
        {
            get
            {
                // Which editor is active depends only on visibility, so the getter and setter stay
                // consistent with what is shown.
                return _valueFilterEditor.Visible
                       ? (IC1ColumnFilterEditor)_valueFilterEditor
                       : _conditionFilterEditor;
            }
            set
            {
                SuspendLayout();
                bool valueFilter = value == _valueFilterEditor;
                _valueFilterEditor.Visible = valueFilter;
                _conditionFilterEditor.Visible = !valueFilter;
                _valueFilterEditor.Dock = DockStyle.Fill;
                _conditionFilterEditor.Dock = DockStyle.Fill;
                // Each mode shows only the button that switches to the other mode.
                _btnTextFilter.Visible = valueFilter;
                _btnValueFilter.Visible = !valueFilter;
                ResumeLayout();
            }
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return false; }
        }

        #endregion

        protected override void OnParentChanged(EventArgs e)
        {
            Form form = TopLevelControl as Form;
            if (form != null)
            {
                // replace internal ToolStrip by parent's ToolStrip
                foreach (Control parentControl in form.Controls)
                {
                    var ts = parentControl as ToolStrip;
                    if (ts != null)
                    {
                        _toolStrip.Visible = false;
                        // Each item is taken off the internal strip before it is added to the
                        // form's strip. Index 0 is read every pass because removal shifts the rest
                        // down.
                        while (_toolStrip.Items.Count > 0)
                        {
                            var item = _toolStrip.Items[0];
                            _toolStrip.Items.RemoveAt(0);
                            item.Font = ts.Font;
                            ts.Items.Add(item);
                        }
                        // Only the first ToolStrip found on the form receives the buttons.
                        break;
                    }
                }

                form.Deactivate += new EventHandler(parentForm_Deactivate);
            }
            base.OnParentChanged(e);
        }

        void parentForm_Deactivate(object sender, EventArgs e)
        {
            // Closes the operator menu when the host form loses focus.
            _btnTextFilter.DropDown.Close();
        }

        private void _btnTextFilter_ButtonClick(object sender, EventArgs e)
        {
            ActiveEditor = _conditionFilterEditor;
        }

        private void _btnTextFilter_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Each menu item's Tag holds the operator's numeric value as text, which is parsed and
            // cast to ConditionOperator.
            var op = (ConditionOperator)int.Parse((string)e.ClickedItem.Tag);
            _conditionFilterEditor.ApplyOperator(op);
            ActiveEditor = _conditionFilterEditor;
        }

        private void _btnValueFilter_Click(object sender, EventArgs e)
        {
            ActiveEditor = _valueFilterEditor;
        }
    }
}
