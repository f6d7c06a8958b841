/*
 * Implements the column filter pop-up, a templated control that edits a ColumnFilter in one of two
 * ways: as a checklist of distinct column values, or as two operator/parameter conditions joined
 * by And or Or. Filter can be set before or after the template is applied, because InitializeUI
 * copies the filter into the controls only once both exist. The value list collects raw values
 * from the grid's data source or rows, passes them through the column's converter and format, and
 * removes duplicate display strings. Apply writes the UI back into the filter, clears whichever
 * half is hidden, and raises CloseEditor; Clear and Cancel also raise CloseEditor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using C1.WPF.FlexGrid.Resources;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Globalization;
using C1.Util;

namespace C1.WPF.FlexGrid
{
    public class ColumnFilterEditor : Control
    {
        /// <summary>
        /// Filter being edited; stays null until the Filter property is set, and most handlers
        /// assume it has been set.
        /// </summary>
        private ColumnFilter _filter;
        private List<ColumnFilterEntry> _operators;
        /// <summary>
        /// Set at the end of OnApplyTemplate; InitializeUI waits for it so that the template parts
        /// have been looked up before the UI is filled.
        /// </summary>
        private bool _templateApplied;
        /// <summary>
        /// _edtValue and _edtCondition are the two editor panels; whichever one has MaxHeight 0 is
        /// hidden (see ValueFilterVisible).
        /// </summary>
        private Grid _edtValue;
        private CheckBox _chkSelectAll;
        private ListBox _lbValues;
        private Grid _edtCondition;
        private ComboBox _cmbCond1;
        private TextBox _txtCond1;
        private ComboBox _cmbCond2;
        private TextBox _txtCond2;
        /// <summary>
        /// The And radio button; the child at index 1 of the same parent panel is used as the Or
        /// option.
        /// </summary>
        private RadioButton _btnAnd;
        private ContentControl _btnToggleFilter;

        /// <summary>
        /// Gets the list of operators that will be used when editing conditions.
        /// </summary>
        public List<ColumnFilterEntry> Operations
        {
            // Builds a new list on every read. Each label's position must match its
            // ConditionOperator value, because combo SelectedIndex is cast to and from that enum;
            // for example, index 0 is None, which disables the parameter box.
            get
            {
                _operators = new List<ColumnFilterEntry>();
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpNone});
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpEquals });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpDoesNotEqual });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpIsGreaterThan });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpIsLessThan });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpIsGreaterThanOrEqualTo });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpIsLessThanOrEqualTo });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpContains });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpDoesNotContain });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpBeginsWith });
                _operators.Add(new ColumnFilterEntry { Label = Strings.OpEndsWith });
                return _operators;
            }
        }

        /// <summary>
        /// Maps each distinct raw value found in the column to true, with null-like values folded
        /// into NullValue.Value; only the keys are used. It is refreshed when the checklist is
        /// built and read again on Apply to map checked captions back to raw values.
        /// </summary>
        private Dictionary<object, bool> _allValues = new Dictionary<object, bool>();

        public ColumnFilterEditor()
        {
            // Makes the control use the default template keyed by this type.
            this.DefaultStyleKey = typeof(ColumnFilterEditor);
        }

        #region ** overrides

        /// <summary>
        /// Looks up the named template parts, wires buttons and events, then initializes the UI if
        /// a filter was assigned before the template existed. Any part wired through ConnectButton
        /// throws if it is missing or is not a Button or HyperlinkButton.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // get template parts
            _edtValue = GetTemplateChild("_edtValue") as Grid;
            _chkSelectAll = GetTemplateChild("_chkSelectAll") as CheckBox;
            _lbValues = GetTemplateChild("_lbValues") as ListBox;
            _edtCondition = GetTemplateChild("_edtCondition") as Grid;
            _cmbCond1 = GetTemplateChild("_cmbCond1") as ComboBox;
            _txtCond1 = GetTemplateChild("_txtCond1") as TextBox;
            _cmbCond2 = GetTemplateChild("_cmbCond2") as ComboBox;
            _txtCond2 = GetTemplateChild("_txtCond2") as TextBox;
            _btnAnd = GetTemplateChild("_btnAnd") as RadioButton;
            _btnToggleFilter = GetTemplateChild("_btnToggleFilter") as ContentControl;

            // connect buttons to common event handlers
            ConnectButton("_btnToggleFilter", _btnToggleFilter_Click);
            ConnectButton("_btnApply", _btnApply_Click);
            ConnectButton("_btnClear", _btnClear_Click);
            ConnectButton("_btnCancel", _btnCancel_Click);

            // edit condition combos
            _cmbCond1.DisplayMemberPath = "Label";
            // Both combos bind to Operations on this control, so each reads its own freshly built
            // list.
            _cmbCond1.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Path = new PropertyPath("Operations"), Source = this });
            _cmbCond2.DisplayMemberPath = "Label";
            _cmbCond2.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Path = new PropertyPath("Operations"), Source = this });

            // set default operators (not really necessary, since binding
            // doesn't depend on the default indices).
            _cmbCond1.SelectedIndex = (int)ConditionOperator.None;
            _cmbCond2.SelectedIndex = (int)ConditionOperator.None;

            // attach events
            _chkSelectAll.Click += _chkSelectAll_Click;
            _lbValues.KeyDown += _lbValues_KeyDown;
            _lbValues.TextInput += _lbValues_TextInput;
            _cmbCond1.SelectionChanged += _cmbCond1_SelectionChanged;
            _cmbCond2.SelectionChanged += _cmbCond2_SelectionChanged;

            // focus (needs template applied)
            FocusManager.SetFocusedElement(this, _chkSelectAll);

            // done; continue to initialize
            _templateApplied = true;
            // Handles the case where Filter was set first; when the template is applied first, the
            // Filter setter does the initialization instead.
            if (_filter != null)
            {
                InitializeUI();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // The handlers ignore their arguments, so they can be called here with nulls.
                    _btnCancel_Click(null, null);
                    e.Handled = true;
                    break;
                case Key.Return:
                    _btnApply_Click(null, null);
                    e.Handled = true;
                    break;
            }
        }

        #endregion

        #region ** object model

        
        public ColumnFilter Filter
        {
            get { return _filter; }
            // Every assignment reinitializes the UI; this does nothing until the template has been
            // applied.
            set
            {
                _filter = value;
                InitializeUI();
            }
        }
        /// <summary>
        /// True when the value checklist panel is shown. Panels are hidden with MaxHeight 0 rather
        /// than Visibility, and the toggle button's caption names the other panel to switch to. It
        /// reads template parts, so it needs the template to be applied.
        /// </summary>
        public bool ValueFilterVisible
        {
            get { return _edtValue.MaxHeight > 0; }
            set
            {
                if (value)
                {
                    _edtCondition.MaxHeight = 0;
                    _edtValue.MaxHeight = double.PositiveInfinity;
                    _edtValue.Visibility = Visibility.Visible;
                    _btnToggleFilter.Content = Strings.Conditions;
                }
                else
                {
                    _edtValue.MaxHeight = 0;
                    _edtCondition.MaxHeight = double.PositiveInfinity;
                    _edtCondition.Visibility = Visibility.Visible;
                    _btnToggleFilter.Content = Strings.Values;
                }
            }
        }

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when the editor is about to be closed.
        /// </summary>
        public event EventHandler<CancelEventArgs> CloseEditor;
        /// <summary>
        /// Raises the <see cref="CloseEditor"/> event.
        /// </summary>
        /// <param name="applyEdits">Whether the editor is closing because edits should be applied.</param>
        protected virtual void OnCloseEditor(bool applyEdits)
        {
            // The CancelEventArgs has Cancel = true when edits are discarded; for example, the
            // Cancel button calls OnCloseEditor(false), which produces Cancel = true.
            if (CloseEditor != null)
            {
                CloseEditor(this, new CancelEventArgs(!applyEdits));
            }
        }

        #endregion

        #region ** value list

        /// <summary>
        /// Calls UpdateUIFromFilter only when both the filter and the template parts exist, so the
        /// Filter setter and OnApplyTemplate can run in either order.
        /// </summary>
        protected virtual void InitializeUI()
        {
            if (_filter != null && _templateApplied)
            {
                UpdateUIFromFilter();
            }
        }
        /// <summary>
        /// Parses condition text into the filter's data type, unwrapping Nullable&lt;T&gt; first;
        /// for example, for int? the text "5" becomes the int 5. Any conversion failure returns the
        /// original string instead of throwing.
        /// </summary>
        internal static object ConvertType(string text, Type dataType, CultureInfo culture)
        {
            try
            {
                if (Nullable.GetUnderlyingType(dataType) != null)
                {
                    dataType = Nullable.GetUnderlyingType(dataType);
                }
                return Convert.ChangeType(text, dataType, culture);
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// Returns the first match of a depth-first walk of the visual tree, or null when nothing
        /// matches.
        /// </summary>
        static T GetFirstChildOfType<T>(FrameworkElement e) where T : DependencyObject
        {
            foreach (T child in GetChildrenOfType<T>(e))
            {
                return child;
            }
            return null;
        }
        /// <summary>
        /// Recursive depth-first walk that yields each visual descendant of type T before that
        /// descendant's own children; a null root yields nothing.
        /// </summary>
        static IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
        {
            if (e != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(e, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }
                    foreach (T t in GetChildrenOfType<T>(child))
                    {
                        yield return t;
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the checklist from the current filter's ValueFilter; Filter must already be
        /// set.
        /// </summary>
        protected void UpdateValueList()
        {
            UpdateUIFromFilter(Filter.ValueFilter);
        }
        /// <summary>
        /// Each value becomes one CheckBox placed directly in the ListBox, so the rest of this
        /// class treats every item in Items as a CheckBox. cb_Click keeps the Select all box in
        /// sync with the items.
        /// </summary>
        protected virtual void AddValueCheckBox(object content, bool isChecked)
        {
            CheckBox cb = new CheckBox();
            cb.Content = content;
            cb.IsChecked = isChecked;
            cb.VerticalAlignment = VerticalAlignment.Center;
            cb.Click += cb_Click;
            _lbValues.Items.Add(cb);
        }

        #endregion

        #region ** event handlers

        /// <summary>
        /// Writes both halves back to the filter, then clears the half that is not on screen, so
        /// only the visible editor's settings stay in effect. It closes with applyEdits set to
        /// true.
        /// </summary>
        void _btnApply_Click(object sender, RoutedEventArgs e)
        {
            UpdateFilterFromUI();
            if (ValueFilterVisible)
            {
                this.Filter.ConditionFilter.Clear();
            }
            else
            {
                this.Filter.ValueFilter.Clear();
            }
            OnCloseEditor(true);
        }

        /// <summary>
        /// Resets the whole filter and closes as applied, so the empty filter takes effect.
        /// </summary>
        void _btnClear_Click(object sender, RoutedEventArgs e)
        {
            Filter.Clear();
            OnCloseEditor(true);
        }

        void _btnCancel_Click(object sender, RoutedEventArgs e)
        {
            OnCloseEditor(false);
        }

        void _btnToggleFilter_Click(object sender, RoutedEventArgs e)
        {
            ValueFilterVisible = !ValueFilterVisible;
        }

        /// <summary>
        /// An indeterminate (null) state leaves the items unchanged; otherwise every item checkbox
        /// takes the new checked state.
        /// </summary>
        void _chkSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (_chkSelectAll.IsChecked != null)
            {
                bool v = _chkSelectAll.IsChecked.Value;
                foreach (CheckBox cb in _lbValues.Items)
                {
                    cb.IsChecked = v;
                }
            }
        }

        void cb_Click(object sender, RoutedEventArgs e)
        {
            // update the "select all" checkbox considering
            // the state of the other checkboxes
            UpdateSelectAll();

            // make the item containing the 
            // check selected too (so when you use the keyboard to
            // navigate the list the current item will be sync'ed
            // with the focused checkbox).
            var cb = sender as CheckBox;
            // The checkbox's Parent is the ListBox because AddValueCheckBox adds it directly to
            // Items.
            var lb = cb.Parent as ListBox;
            lb.Focus();
            lb.SelectedItem = cb;
        }

        void _lbValues_KeyDown(object sender, KeyEventArgs e)
        {
            // Return or Space flips the selected item's checkbox; the event is marked handled only
            // when an item is selected.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                var cb = _lbValues.SelectedItem as CheckBox;
                if (cb != null)
                {
                    cb.IsChecked = !cb.IsChecked.Value;
                    e.Handled = true;
                }
            }
        }

        void _lbValues_TextInput(object sender, TextCompositionEventArgs e)
        {
            // check for item that starts with the text the user has typed so far
            var list = sender as ListBox;
            // Jumps to the first item whose string caption starts with the typed text, ignoring
            // case. The search starts at the current selection and wraps around: with 5 items and
            // selection 3, it checks 3, 4, 0, 1, 2. Because the current item is checked first,
            // typing its own initial keeps the selection where it is.
            int i0 = list.SelectedIndex > -1 ? list.SelectedIndex : 0;
            for (int i = 0; i < list.Items.Count; i++)
            {
                int j = (i0 + i) % list.Items.Count;
                var item = list.Items[j] as CheckBox;
                var text = item.Content as string;
                if (text != null && text.StartsWith(e.Text, StringComparison.OrdinalIgnoreCase))
                {
                    list.SelectedIndex = j;
                    break;
                }
            }
        }

        void _cmbCond1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The parameter box is enabled only for a real operator (index 0 is None), and it gets
            // focus so the user can start typing right away.
            _txtCond1.IsEnabled = _cmbCond1.SelectedIndex != (int)ConditionOperator.None;
            if (_txtCond1.IsEnabled)
            {
                _txtCond1.Focus();
            }
        }

        void _cmbCond2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _txtCond2.IsEnabled = _cmbCond2.SelectedIndex != (int)ConditionOperator.None;
            if (_txtCond2.IsEnabled)
            {
                _txtCond2.Focus();
            }
        }

        #endregion

        #region ** helpers

        /// <summary>
        /// Hooks the Click event of a named template part, accepting either a Button or a
        /// HyperlinkButton; throws when the part is missing or is some other type.
        /// </summary>
        void ConnectButton(string name, RoutedEventHandler handler)
        {
            var element = GetTemplateChild(name);
            if (element is Button)
            {
                (element as Button).Click += handler;
            }
            else if (element is HyperlinkButton)
            {
                (element as HyperlinkButton).Click += handler;
            }
            else
            {
                throw new Exception(string.Format("Can't find element '{0}' in template.", name));
            }
        }
        /// <summary>
        /// Styles this editor and its checkboxes and radio buttons with the grid's header colors
        /// and font, then resolves the filter type and loads the matching halves. The toggle button
        /// appears only for ValueAndCondition, where the condition panel opens first only when the
        /// condition filter is already active.
        /// </summary>
        void UpdateUIFromFilter()
        {
            if (this.Filter != null)
            {
                // get default properties from grid
                var col = Filter.Column;
                var flex = col.Grid;
                SetDefaultProperties(flex, this);
                foreach (var e in C1.Util.Util.GetChildrenOfType<DependencyObject>(this))
                {
                    if ((e is CheckBox || e is RadioButton))
                    {
                        SetDefaultProperties(flex, e);
                    }
                }

                // update UI with filter content
                var ft = Filter.FilterType;
                // Automatic resolves to Value for bool, bool? and enum columns and to
                // ValueAndCondition otherwise; for example, a bool? column gets only the checklist
                // and no toggle button, while a string column gets both panels.
                if (ft == FilterType.Automatic)
                {
                    var dataType = Filter.DataType;
                    ft = dataType != null &&
                        (dataType == typeof(bool) ||
                        dataType == typeof(bool?) ||
                        dataType.IsEnum)
                        ? FilterType.Value
                        : FilterType.ValueAndCondition;
                }
                _btnToggleFilter.Visibility = ft == FilterType.ValueAndCondition
                    ? Visibility.Visible : Visibility.Collapsed;
                switch (ft)
                {
                    case FilterType.Condition:
                        UpdateUIFromFilter(Filter.ConditionFilter);
                        ValueFilterVisible = false;
                        break;
                    case FilterType.Value:
                        UpdateUIFromFilter(Filter.ValueFilter);
                        ValueFilterVisible = true;
                        break;
                    case FilterType.ValueAndCondition:
                        UpdateUIFromFilter(Filter.ValueFilter);
                        UpdateUIFromFilter(Filter.ConditionFilter);
                        ValueFilterVisible = !Filter.ConditionFilter.IsActive;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Applies grid defaults to obj: the header foreground, or the grid foreground when none is
        /// set, plus font, header background, header grid-line brush and a 1,1,2,2 border.
        /// </summary>
        void SetDefaultProperties(C1.WPF.FlexGrid.BrateTra flex, DependencyObject obj)
        {
            SetDefaultProperty(obj, Control.ForegroundProperty,
                flex.ColumnHeaderForeground ?? flex.Foreground);
            SetDefaultProperty(obj, Control.FontFamilyProperty,
                flex.FontFamily);
            SetDefaultProperty(obj, Control.BackgroundProperty,
                flex.ColumnHeaderBackground);
            SetDefaultProperty(obj, Control.BorderBrushProperty,
                flex.HeaderGridLinesBrush);
            SetDefaultProperty(obj, Control.BorderThicknessProperty,
                new Thickness(1, 1, 2, 2));
        }
        /// <summary>
        /// Priority rules: a local value on the editor overrides the grid default, and nothing is
        /// written if obj already has a local value of its own. For example, if the editor has a
        /// local red Foreground and a checkbox has none, the checkbox becomes red, while a checkbox
        /// with its own Foreground keeps it.
        /// </summary>
        void SetDefaultProperty(DependencyObject obj, DependencyProperty dp, object value)
        {
            var localValue = this.ReadLocalValue(dp);
            if (localValue != DependencyProperty.UnsetValue)
            {
                value = localValue;
            }
            if (obj.ReadLocalValue(dp) == DependencyProperty.UnsetValue)
            {
                obj.SetValue(dp, value);
            }
        }
        /// <summary>
        /// Computes _allValues and the check states immediately, then rebuilds the ListBox items in
        /// work queued on the dispatcher, so the list content changes only after this method has
        /// returned.
        /// </summary>
        void UpdateUIFromFilter(ValueFilter f)
        {
            // get possible values from the grid
            _allValues = GetPossibleValues();

            // get the list of values to select
            var cbValues = GetCheckValues(f);

            // update the list
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _lbValues.Items.Clear();
                foreach (var kv in cbValues)
                {
                    AddValueCheckBox(kv.Key, kv.Value);
                }
                if (_lbValues.Items.Count > 0)
                {
                    // Forces layout first so the new items have containers before the list is
                    // scrolled back to the top.
                    _lbValues.UpdateLayout();
                    _lbValues.ScrollIntoView(_lbValues.Items[0]);
                }
                UpdateSelectAll();
            }));
        }
        /// <summary>
        /// Operator enum values are used directly as combo indices, and a null parameter is shown
        /// as an empty string. And/Or is chosen by index inside the radio buttons' shared panel (0
        /// for And, 1 for Or), so the template must place them in that order.
        /// </summary>
        void UpdateUIFromFilter(ConditionFilter f)
        {
            // get values
            _cmbCond1.SelectedIndex = (int)f.Condition1.Operator;
            _txtCond1.Text = string.Format("{0}", f.Condition1.Parameter);
            _cmbCond2.SelectedIndex = (int)f.Condition2.Operator;
            _txtCond2.Text = string.Format("{0}", f.Condition2.Parameter);

            // enable/disable
            var panel = _btnAnd.Parent as Panel;
            int andNdx = f.AndConditions ? 0 : 1;
            var rb = panel.Children[andNdx] as RadioButton;
            rb.IsChecked = true;
        }
        /// <summary>
        /// Writes both halves back to the filter; the caller decides afterwards which half to
        /// clear.
        /// </summary>
        void UpdateFilterFromUI()
        {
            if (this.Filter != null)
            {
                UpdateFilterFromUI(Filter.ValueFilter);
                UpdateFilterFromUI(Filter.ConditionFilter);
            }
        }
        /// <summary>
        /// Maps each checked caption back to raw values: every key in _allValues whose converted
        /// and formatted text equals the caption is selected. One caption can therefore select
        /// several raw values; for example, with format "0", checking "1" selects both 1.2 and 0.8.
        /// </summary>
        void UpdateFilterFromUI(ValueFilter f)
        {
            // get selected values
            var values = new Dictionary<object, bool>();
            var fmt = GetColumnFormat(Filter.Column);
            foreach (CheckBox cb in _lbValues.Items)
            {
                if (cb.IsChecked.Value)
                {
                    var txt = cb.Content;
                    foreach (var v in _allValues.Keys)
                    {
                        if (!values.ContainsKey(v))
                        {
                            var vConv = GetConvertedValue(v, Filter.Column);
                            var disp = GetDisplayValue(vConv, fmt);
                            if (object.Equals(disp, txt))
                            {
                                values[v] = true;
                            }
                        }
                    }
                }
            }

            // update filter
            if (values.Count == 0 || values.Count == _allValues.Count)
            {
                f.Values = null;
            }
            else
            {
                f.Values = values.Keys;
            }
        }
        /// <summary>
        /// The operator comes straight from the combo index. The parameter is parsed with the
        /// column culture into the filter's data type, or set to null when the operator is None. Or
        /// applies whenever _btnAnd is not checked.
        /// </summary>
        void UpdateFilterFromUI(ConditionFilter f)
        {
            // get values
            f.Condition1.Operator = (ConditionOperator)_cmbCond1.SelectedIndex;
            f.Condition1.Parameter = f.Condition1.Operator != ConditionOperator.None
                ? ConvertType(_txtCond1.Text, f.DataType, Filter.Column.GetCultureInfo())
                : null;
            f.Condition2.Operator = (ConditionOperator)_cmbCond2.SelectedIndex;
            f.Condition2.Parameter = f.Condition2.Operator != ConditionOperator.None
                ? ConvertType(_txtCond2.Text, f.DataType, Filter.Column.GetCultureInfo())
                : null;
            f.AndConditions = _btnAnd.IsChecked.Value;
        }
        /// <summary>
        /// Tri-state summary of the items: all checked gives true, none checked gives false, and a
        /// mix gives null (indeterminate). An empty list counts as all checked, because both counts
        /// are 0.
        /// </summary>
        void UpdateSelectAll()
        {
            int count = _lbValues.Items.Count;
            int count1 = 0;
            foreach (CheckBox cb in _lbValues.Items)
            {
                if (cb.IsChecked.Value) count1++;
            }
            if (count1 == count)
            {
                _chkSelectAll.IsChecked = true;
            }
            else if (count1 == 0)
            {
                _chkSelectAll.IsChecked = false;
            }
            else
            {
                _chkSelectAll.IsChecked = null;
            }
        }
        /// <summary>
        /// Builds the checklist entries: display strings of all raw values, with duplicates
        /// removed, sorted by default string order, and each mapped to its checked state. An entry
        /// is checked when the filter's Values contains a value with the same display text; when
        /// Values yields nothing, every entry stays checked.
        /// </summary>
        Dictionary<object, bool> GetCheckValues(ValueFilter f)
        {
            // get possible values
            var col = Filter.Column;
            var dataType = col.DataType;
            var fmt = GetColumnFormat(col);

            // convert and sort the result
            var list = new List<string>();
            foreach (var v in _allValues.Keys)
            {
                var valID = GetConvertedValue(v, col);
                list.Add(GetDisplayValue(valID, fmt));
            }
            list = list.Distinct().OrderBy(x => x).ToList();

            // build dictionary
            var dct = new Dictionary<object, bool>();
            foreach (var k in list)
            {
                // Values for which IsLightSwitchEntity is true are compared by their ToString
                // text, on both sides of the comparison.
                var k1 = k.IsLightSwitchEntity() ? k.ToString() : k;
                bool check = true;
                foreach (var v in f.Values)
                {
                    check = false;
                    var vID = GetConvertedValue(v, col);
                    var dv = GetDisplayValue(vID, fmt);
                    if (dv.IsLightSwitchEntity())
                    {
                        dv = dv.ToString();
                    }
                    if (object.Equals(dv, k1))
                    {
                        check = true;
                        break;
                    }
                }
                dct[k] = check;
            }

            // done
            return dct;
        }

        /// <summary>
        /// Collects distinct raw values for the column, folding all null-like values into the
        /// single NullValue.Value key. Bound columns read each item of the view's SourceCollection
        /// when it exists, otherwise the view itself, through the column binding. All other cases
        /// read row cells, skipping rows without a data item whenever a collection view exists.
        /// </summary>
        Dictionary<object, bool> GetPossibleValues()
        {
            var dct = new Dictionary<object, bool>();

            // get column/grid
            var col = Filter.Column;
            var dataType = col.DataType;
            var binding = col.Binding;
            var flex = col.Grid;

            // for bound grids, use the data source
            if (flex.CollectionView != null && binding != null)
            {
                // use the collection view's source, if possible, otherwise use the collection view itself
                var cv = flex.CollectionView.SourceCollection ?? flex.CollectionView;
                if (cv != null)
                {
                    foreach (var o in cv)
                    {
                        var v = BindingEx.Execute<object>(binding, o);
                        if (NullValue.IsNull(v))
                        {
                            v = NullValue.Value;
                        }
                        dct[v] = true;
                    }
                }
            }

            // ... or for unbound grids, use the content
            else
            {
                foreach (var r in flex.Rows)
                {
                    if (flex.CollectionView == null || r.DataItem != null)
                    {
                        var v = r[col];
                        if (NullValue.IsNull(v))
                        {
                            v = NullValue.Value;
                        }
                        dct[v] = true;
                    }
                }
            }
            return dct;
        }
        /// <summary>
        /// Uses the column Format first and falls back to the binding's StringFormat when Format is
        /// null or empty; the result may be null.
        /// </summary>
        static string GetColumnFormat(Column col)
        {
            var fmt = col.Format;
            if (string.IsNullOrEmpty(fmt) && col.Binding != null)
            {
                fmt = col.Binding.StringFormat;
            }
            return fmt;
        }
        /// <summary>
        /// Runs the binding converter, with string as the target type, on real values; the null
        /// marker is passed through unchanged so it still displays as the null caption.
        /// </summary>
        object GetConvertedValue(object value, Column col)
        {
            var binding = col.Binding;
            if (binding != null && binding.Converter != null && value != NullValue.Value)
            {
                return binding.Converter.Convert(value, typeof(string),
                    binding.ConverterParameter, binding.ConverterCulture);
            }
            return value;
        }
        /// <summary>
        /// Null-like values show the owner's NullValueString, or "(null)" when none is set;
        /// IFormattable values with a format use the column culture; everything else uses ToString.
        /// Underscores are doubled, so "a_b" becomes "a__b", which keeps WPF from treating a single
        /// underscore in CheckBox content as an access-key marker. Both sides of every caption
        /// comparison go through this method, so the doubling stays consistent.
        /// </summary>
        string GetDisplayValue(object value, string fmt)
        {
            string result = null;
            if (NullValue.IsNull(value))
            {
                result = _filter.Owner != null
                    && !string.IsNullOrEmpty(_filter.Owner.NullValueString)
                    ? _filter.Owner.NullValueString : "(null)";
            }
            else if (!string.IsNullOrEmpty(fmt) && value is IFormattable)
            {
                var fmtVal = (value as IFormattable);
                result = fmtVal.ToString(fmt, this.Filter.Column.GetCultureInfo());
            }
            else
            {
                result = value.ToString();
            }
            if (result != null)
            {
                var tmp = result as string;
                if (!string.IsNullOrEmpty(tmp))
                {
                    result = tmp.Replace("_", "__");
                }
            }
            return result;
        }

        #endregion
    }
}
