// Written from its callers (ColumnFilter, ColumnFilterEditor, BrateTraPrivate's filter persistence): the value part
// of a column filter, the list of values to show, and the two editors the column filter editor switches between.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// A filter that shows the rows whose value is in a list (all rows when the list is null).
    /// </summary>
    public class ValueFilter : IC1ColumnFilter
    {
        object[] _values;

        /// <summary>The values to show; null shows every value.</summary>
        public object[] ShowValues
        {
            get { return _values; }
            set { _values = value; }
        }

        public bool IsActive
        {
            get { return _values != null; }
        }

        public void Reset()
        {
            _values = null;
        }

        public bool Apply(object value)
        {
            if (_values == null)
                return true;
            foreach (object v in _values)
            {
                if (Equals(v, value) || IsNull(v) && IsNull(value))
                    return true;
                if (v != null && value != null && string.Equals(v.ToString(), value.ToString(), StringComparison.Ordinal))
                    return true;
            }
            return false;
        }

        static bool IsNull(object v)
        {
            return v == null || v is DBNull;
        }

        public IC1ColumnFilterEditor GetEditor()
        {
            return new ValueFilterEditor();
        }
    }

    /// <summary>Edits a <see cref="ValueFilter"/>: a check box for each distinct value of the column.</summary>
    [ToolboxItem(false)]
    public class ValueFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        readonly CheckedListBox _list = new CheckedListBox();
        readonly CheckBox _all = new CheckBox();
        readonly List<object> _values = new List<object>();
        ValueFilter _filter;
        bool _updating;

        public ValueFilterEditor()
        {
            _all.Text = "(Select All)";
            _all.Dock = DockStyle.Top;
            _all.CheckedChanged += delegate
            {
                if (_updating) return;
                _updating = true;
                for (int i = 0; i < _list.Items.Count; i++)
                    _list.SetItemChecked(i, _all.Checked);
                _updating = false;
            };
            _list.Dock = DockStyle.Fill;
            _list.CheckOnClick = true;
            _list.IntegralHeight = false;
            Controls.Add(_list);
            Controls.Add(_all);
            Size = new Size(150, 200);
        }

        void IC1ColumnFilterEditor.Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            _filter = (ValueFilter)filter;
            _values.Clear();
            _list.Items.Clear();
            HashSet<string> seen = new HashSet<string>();
            for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
            {
                object value = grid[r, columnIndex];
                string text = grid.GetDataDisplay(r, columnIndex);
                if (!seen.Add(text ?? string.Empty))
                    continue;
                _values.Add(value);
                bool show = _filter.ShowValues == null || _filter.Apply(value);
                _list.Items.Add(string.IsNullOrEmpty(text) ? RuntimeStrings.EmptyString : text, show);
            }
            _updating = true;
            _all.Checked = _list.CheckedItems.Count == _list.Items.Count;
            _updating = false;
        }

        void IC1ColumnFilterEditor.ApplyChanges()
        {
            if (_list.CheckedItems.Count == _list.Items.Count)
            {
                _filter.Reset();
                return;
            }
            List<object> show = new List<object>();
            foreach (int i in _list.CheckedIndices)
                show.Add(_values[i]);
            _filter.ShowValues = show.ToArray();
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return false; }
        }
    }

    /// <summary>Edits a <see cref="ConditionFilter"/>: two conditions joined by And or Or.</summary>
    [ToolboxItem(false)]
    public class ConditionFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        readonly ComboBox _op1 = new ComboBox(), _op2 = new ComboBox();
        Control _par1 = new TextBox(), _par2 = new TextBox();
        readonly TableLayoutPanel _table = new TableLayoutPanel();
        readonly RadioButton _and = new RadioButton(), _or = new RadioButton();
        ConditionFilter _filter;
        Type _type = typeof(string);

        public ConditionFilterEditor()
        {
            TableLayoutPanel t = _table;
            t.Dock = DockStyle.Fill;
            t.ColumnCount = 2;
            foreach (ComboBox c in new[] { _op1, _op2 })
            {
                c.DropDownStyle = ComboBoxStyle.DropDownList;
                c.Dock = DockStyle.Fill;
                c.Items.AddRange(RuntimeStrings.ConditionFilterEditorCmbItems.Split('|'));
            }
            _and.Text = "And";
            _or.Text = "Or";
            _and.Checked = true;
            t.Controls.Add(_op1, 0, 0);
            t.Controls.Add(_par1, 1, 0);
            t.Controls.Add(_and, 0, 1);
            t.Controls.Add(_or, 1, 1);
            t.Controls.Add(_op2, 0, 2);
            t.Controls.Add(_par2, 1, 2);
            Controls.Add(t);
            Size = new Size(260, 100);
        }

        /// <summary>Starts a new first condition with the given operator.</summary>
        internal void ApplyOperator(ConditionOperator op)
        {
            if ((int)op < _op1.Items.Count)
                _op1.SelectedIndex = (int)op;
            _par1.Focus();
        }

        void IC1ColumnFilterEditor.Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            _filter = (ConditionFilter)filter;
            RuntimeStrings.FillItemsFromLocalizedString(_op1, "ConditionFilterEditorCmbItems", grid);
            RuntimeStrings.FillItemsFromLocalizedString(_op2, "ConditionFilterEditorCmbItems", grid);
            _type = grid.Cols[columnIndex].DataType ?? typeof(string);
            // a date column's operands are picked on a calendar (087's DateTimeValueEditor)
            if ((Nullable.GetUnderlyingType(_type) ?? _type) == typeof(DateTime))
            {
                _par1 = Replace(_par1, 1, 0);
                _par2 = Replace(_par2, 1, 2);
            }
            Load(_filter.Condition1, _op1, _par1);
            Load(_filter.Condition2, _op2, _par2);
            _and.Checked = _filter.AndConditions;
            _or.Checked = !_filter.AndConditions;
        }

        Control Replace(Control old, int column, int row)
        {
            if (old is IConditionValueEditor) return old;
            var editor = new DateTimeValueEditor();
            editor.Dock = DockStyle.Fill;
            _table.Controls.Remove(old);
            old.Dispose();
            _table.Controls.Add(editor, column, row);
            return editor;
        }

        static void Load(Condition c, ComboBox op, Control par)
        {
            op.SelectedIndex = Math.Min((int)c.Operator, op.Items.Count - 1);
            IConditionValueEditor ve = par as IConditionValueEditor;
            if (ve != null)
            {
                // an operand kept as text (a filter definition read back) is shown when it reads as a date
                object value = c.Parameter;
                if (value != null && !(value is DateTime))
                {
                    DateTime date;
                    value = DateTime.TryParse(value.ToString(), out date) ? (object)date : null;
                }
                if (value != null) ve.SetValue(value);
                return;
            }
            par.Text = c.Parameter != null ? c.Parameter.ToString() : string.Empty;
        }

        void Store(Condition c, ComboBox op, Control par)
        {
            c.Operator = (ConditionOperator)Math.Max(0, op.SelectedIndex);
            IConditionValueEditor ve = par as IConditionValueEditor;
            if (ve != null)
            {
                c.Parameter = ve.GetValue();
                return;
            }
            object value = par.Text;
            if (_type != typeof(string) && par.Text.Length > 0)
            {
                try { value = Convert.ChangeType(par.Text, Nullable.GetUnderlyingType(_type) ?? _type); }
                catch (FormatException) { }
                catch (InvalidCastException) { }
            }
            c.Parameter = par.Text.Length > 0 ? value : null;
        }

        void IC1ColumnFilterEditor.ApplyChanges()
        {
            Store(_filter.Condition1, _op1, _par1);
            Store(_filter.Condition2, _op2, _par2);
            _filter.AndConditions = _and.Checked;
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            // open while a value editor's drop-down (the calendar) has the focus
            get { return IsDroppedDown(_par1) || IsDroppedDown(_par2); }
        }

        static bool IsDroppedDown(Control par)
        {
            IConditionValueEditor ve = par as IConditionValueEditor;
            return ve != null && ve.IsDroppedDown;
        }
    }
}
