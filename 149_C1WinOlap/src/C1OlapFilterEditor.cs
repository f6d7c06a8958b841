/*
 * Lets the user edit one C1OlapFilter through a checked list of the field's distinct values and a
 * drop-down of condition types. Assigning Filter rebuilds the list through Initialize. Clicks in
 * the list update the check boxes, clear both conditions and set _changed, and the Validating
 * handler later turns the checked items into ShowValues. Menu choices instead edit a clone in
 * CustomFilterDialog and copy it back only on OK, after which the list is rebuilt. The _updating
 * flag stops ItemCheck from reacting to checks the code sets itself, and the toolbar button's
 * display style shows whether a condition filter is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;

namespace C1.Win.Olap
{
    [ToolboxItem(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal partial class C1OlapFilterEditor : UserControl
    {
        #region constructors
        /// <summary>
        /// With no filter, Initialize only trims the list to its first item and sets the indicator
        /// to image only.
        /// </summary>
        public C1OlapFilterEditor() : this(null) { }
        public C1OlapFilterEditor(C1.Olap.C1OlapFilter filter)
        {
            InitializeComponent();
            // Gives the tool strip the control's font so the menu matches the list text.
            _toolStrip.Font = Font;
            Filter = filter;
        }
        #endregion

        #region properties

        // C1OlapFilter being edited
        public C1.Olap.C1OlapFilter Filter
        {
            get { return _filter; }
            set 
            { 
                // Any assignment, even of the same filter, rebuilds the list and menu from it.
                _filter = value;
                Initialize();
            }
        }
#endregion

        #region implementation

        // initialize UI from current filter
        void Initialize()
        {
            // Item 0 is the root "select all" item loaded by the designer and is kept; only the
            // value items after it are removed.
            while (_listValues.Items.Count > 1)
            {
                _listValues.Items.RemoveAt(1);
            }
            if (_filter != null)
            {
                Type type = _filter.Field.Type;
                // Boolean and enum fields get checked-value filtering only, so the condition menu
                // is hidden for them.
                _toolStrip.Visible = type != typeof(bool) && !type.IsEnum;
                // The resource string holds one caption per line: numeric at index 0, date at 1,
                // text at 2. A type matching none of these keeps the caption the button already
                // had.
                string[] filterTypes = C1.Win.Olap.Properties.Resources.FilterTypes.Split('\n');
                if(C1.Olap.Types.IsNumeric(type))
                {
                    _mnuFilter.Text = filterTypes[0].Trim();
                }
                else if(type == typeof(DateTime))
                {
                    _mnuFilter.Text = filterTypes[1].Trim();
                }
                else if (type == typeof(string)) 
                {
                    _mnuFilter.Text = filterTypes[2].Trim();
                }
                // Text operators show only for string fields and range operators only for other
                // types; Equals and DoesNotEqual stay visible for every type.
                _mnuBeginsWith.Visible = _mnuEndsWith.Visible = _mnuContains.Visible = _mnuDoesNotContain.Visible = _mnuSep2.Visible = type == typeof(string);
                _mnuLessThanOrEqualTo.Visible = _mnuLessThan.Visible = _mnuGreaterThanOrEqualTo.Visible = _mnuGreaterThan.Visible = _mnuBetween.Visible = _mnuSep3.Visible = type != typeof(string);
                // Set before adding items so the checks made by AddItem and SetItemCheckState skip
                // the ItemCheck logic and do not mark the list as changed.
                _updating = true;
                _listValues.BeginUpdate();

                // update listbox with unique values and their current status
                int cntChecked = 0;

                // Each key is an item's text and its value tells whether it starts checked. The
                // root then becomes Checked when every value is checked, Unchecked when none is,
                // Indeterminate otherwise: 3 values with 1 checked give Count 4 and an
                // Indeterminate root. With no values, 0 >= 0 makes the root Checked.
                var dct = _filter.GetListBoxValues();
                foreach (var text in dct.Keys)
                {
                    bool check = dct[text];
                    _listValues.AddItem(text, check);
                    if (check) cntChecked++;
                }

                // update checkbox state of root node
                _listValues.SetItemCheckState(0, cntChecked >= _listValues.Items.Count - 1 ? CheckState.Checked : cntChecked == 0 ? CheckState.Unchecked : CheckState.Indeterminate);
                
                _listValues.EndUpdate();
                _updating = false;
            }
            UpdateFilterStateIndicator();
        }

        void UpdateFilterStateIndicator()
        {
            // Text appears beside the icon only while a condition filter is active, so it serves
            // as the active-filter marker.
            _mnuFilter.DisplayStyle = _filter != null && _filter.IsCustomFilterActive ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
        }

        // user checked an item in the listbox.
        void _listValues_ItemCheck(object sender, C1ItemCheckEventArgs e)
        {
            // Events raised while _updating is set come from this handler's own checks and are
            // ignored, which also stops the root and value items from re-triggering each other.
            if (e.NewValue != e.CurrentValue && !_updating)
            {
                _changed = true;
                _updating = true;
                // Checking or clearing the root applies the same state to every value item.
                if (e.Index == 0)
                {
                    for (int i = 1; i < _listValues.Items.Count; i++)
                    {
                        _listValues.SetItemChecked(i, e.NewValue == CheckState.Checked);
                    }
                }
                else
                {
                    // The clicked item's state is not read from the list; its NewValue is counted
                    // instead. With 4 values, 3 others checked and the click checking the fourth,
                    // cnt is 4, equal to Count - 1, so the root becomes Checked.
                    int cnt = 0;
                    for (int i = 1; i < _listValues.Items.Count; i++)
                    {
                        if (i != e.Index && _listValues.GetItemChecked(i)) cnt++;
                    }
                    if (e.NewValue == CheckState.Checked) cnt++;
                    _listValues.SetItemCheckState(0, cnt == _listValues.Items.Count - 1 ? CheckState.Checked : cnt == 0 ? CheckState.Unchecked : CheckState.Indeterminate);
                }

                // Editing the checked values discards both conditions, so a value selection
                // replaces any condition filter.
                _filter.Condition1.Clear();
                _filter.Condition2.Clear();
                UpdateFilterStateIndicator();
                _updating = false;
            }
        }

        // user selected an item in the filter menu
        void _mnuFilter_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Equals(_mnuClear))
            {
                // Clear acts on the live filter directly and skips the dialog.
                _filter.Clear();
                UpdateFilterStateIndicator();
                return;
            }
            // The dialog works on a clone, so Cancel leaves the filter untouched. Only operators
            // are preset here; the custom filter item matches no branch and opens the clone's
            // conditions as they are.
            C1.Olap.C1OlapFilter cf = _filter.Clone();
            C1.Olap.FilterCondition c1 = cf.Condition1;
            C1.Olap.FilterCondition c2 = cf.Condition2;
            if (e.ClickedItem.Equals(_mnuBetween))
            {
                // Between becomes two conditions joined by AND: at least the first operand and at
                // most the second.
                c1.Operator = C1.Olap.ConditionOperator.GreaterThanOrEqualTo;
                cf.AndConditions = true;
                c2.Operator = C1.Olap.ConditionOperator.LessThanOrEqualTo;
            }
            else if (e.ClickedItem.Equals(_mnuBeginsWith))
            {
                c1.Operator = C1.Olap.ConditionOperator.BeginsWith;
                // Each single-operator choice sets Condition2 to None and leaves AndConditions as
                // the clone had it.
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuContains))
            {
                c1.Operator = C1.Olap.ConditionOperator.Contains;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuDoesNotContain))
            {
                c1.Operator = C1.Olap.ConditionOperator.DoesNotContain;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuDoesNotEqual))
            {
                c1.Operator = C1.Olap.ConditionOperator.NotEquals;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuEndsWith))
            {
                c1.Operator = C1.Olap.ConditionOperator.EndsWith;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuEquals))
            {
                c1.Operator = C1.Olap.ConditionOperator.Equals;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuGreaterThan))
            {
                c1.Operator = C1.Olap.ConditionOperator.GreaterThan;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuGreaterThanOrEqualTo))
            {
                c1.Operator = C1.Olap.ConditionOperator.GreaterThanOrEqualTo;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuLessThan))
            {
                c1.Operator = C1.Olap.ConditionOperator.LessThan;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }
            else if (e.ClickedItem.Equals(_mnuLessThanOrEqualTo))
            {
                c1.Operator = C1.Olap.ConditionOperator.LessThanOrEqualTo;
                c2.Operator = C1.Olap.ConditionOperator.None;
            }

            CustomFilterDialog dlg = new CustomFilterDialog(cf);
            dlg.Font = Font;    // so the dialog fits the control (and not the other way around)
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The conditions are copied in first, then ShowValues is reset and the list rebuilt.
                // The list is therefore built with the new conditions, which take over from any
                // checked values.
                _filter.Copy(cf);
                _filter.ShowValues = null;
                Initialize();
                // Marks the list as edited so the next Validating pass writes the rebuilt check
                // states back into ShowValues.
                _changed = true;
            }
            // Runs after both OK and Cancel.
            UpdateFilterStateIndicator();
        }

        // update filter if listbox has changed (and we're losing
        // focus) so changes will take effect in the pivot view
        void _listValues_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing is written unless the list was edited since the last pass.
            if (_changed)
            {
                _changed = false;
                // A checked root means every value is shown, stored as a null ShowValues rather
                // than a full list.
                if (_listValues.GetItemCheckState(0) == CheckState.Checked)
                {
                    _filter.ShowValues = null;
                    return;
                }

                var coll = new List<object>();
                // Values come from the filter's own Values when set, otherwise from the field's
                // full value list.
                IEnumerable values = _filter.Values == null ? (IEnumerable)_filter.Field.Values : _filter.Values;
                var format = _filter.Field != null ? _filter.Field.Format : null;
                foreach (var value in values)
                {
                    // Items are found by display text, so a value is formatted with the field's
                    // Format in the current culture when a format is set and the value is
                    // IFormattable, otherwise with ToString; a value whose text matches no item is
                    // left out.
                    var text = string.IsNullOrEmpty(format) || !(value is IFormattable) ? value.ToString() : ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture);
                    int nodeIndex = _listValues.Items.IndexOf(text);
                    // Index 0 is the root and -1 means no match, so both are skipped; Contains
                    // stops a value from being added twice when the source lists it more than
                    // once.
                    if (nodeIndex > 0 && _listValues.GetItemChecked(nodeIndex) && !coll.Contains(value))
                    {
                        coll.Add(value);
                    }
                }
                // An empty array is stored when no value item is checked.
                _filter.ShowValues = coll.ToArray();
            }
        }

        #endregion

        #region fields

        C1.Olap.C1OlapFilter _filter;
        /// <summary>
        /// _updating blocks re-entrant ItemCheck handling; _changed records list edits not yet
        /// written to the filter.
        /// </summary>
        bool _updating, _changed;

        #endregion

    }
}
