/*
 * Edits a grid column's filter in one of two modes: a checklist of the column's distinct values,
 * or two operator/operand conditions joined by And or Or. Once the template is applied and Filter
 * is set, UpdateUIFromFilter loads the controls from the filter; the checklist is rebuilt later
 * through the dispatcher, and the condition combos are set straight from operator values. Apply
 * writes both parts back from the controls, clears the part whose panel is hidden, and raises
 * CloseEditor. Clear empties the filter, and Cancel or Escape closes with Cancel set. _allValues
 * is filled while loading and read again while applying, so a load must happen before an apply.
 */
using System;
using C1.Silverlight.FlexGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.ComponentModel;
using MSWindows = System.Windows;
using System.Collections;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// Displays the custom AutoFilter dialog.
    /// </summary>
    public partial class ColumnFilterEditor : Control
    {
        #region Designer Fields

        /// <summary>
        /// The filter being edited; InitializeUI needs both this and the applied template, so the
        /// filter and the template may arrive in either order.
        /// </summary>
        ColumnFilter _filter;
        /// <summary>
        /// Rebuilt on every read of Operations; entry i stands for the ConditionOperator whose
        /// numeric value is i, because combo indexes are cast to and from operators.
        /// </summary>
        List<ColumnFilterEntry> _operators;
        /// <summary>
        /// Set at the end of OnApplyTemplate so a Filter assigned earlier is loaded only once every
        /// template part and handler exists.
        /// </summary>
        bool _templateApplied;

        /// <summary>
        /// Panel for the value checklist; ValueFilterVisible reports whether its MaxHeight is above
        /// zero.
        /// </summary>
        Grid _edtValue;
        CheckBox _chkSelectAll;
        /// <summary>
        /// Holds one CheckBox per distinct display string; every handler below casts each item to
        /// CheckBox.
        /// </summary>
        ListBox _lbValues;
        /// <summary>
        /// Panel for the two conditions; it is hidden by setting MaxHeight to 0, not through
        /// Visibility.
        /// </summary>
        Grid _edtCondition;
        ComboBox _cmbCond1;
        TextBox _txtCond1;
        ComboBox _cmbCond2;
        TextBox _txtCond2;
        /// <summary>
        /// Checked means And; its parent panel is expected to hold the And button at child 0 and
        /// the Or button at child 1.
        /// </summary>
        RadioButton _btnAnd;
        ContentControl _btnToggleFilter;

        #endregion

        #region Constructor.

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilterEditor"/> class.
        /// </summary>
        public ColumnFilterEditor()
        {
            // Ties the control to its default style, which supplies the template holding the named
            // parts fetched in OnApplyTemplate.
            DefaultStyleKey = typeof(ColumnFilterEditor);
        }

        #endregion

        #region Other.

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or 
        /// internal processes (such as a rebuilding layout pass) call 
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms,
        /// this means the method is called just before a UI element displays in an 
        /// application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Get values element

            _edtValue       = GetTemplateChild("_edtValue")     as Grid;
            // Parts are fetched by name with as, and later code uses them directly, so a custom
            // template has to supply every named part with the matching type.
            _chkSelectAll   = GetTemplateChild("_chkSelectAll") as CheckBox;
            _lbValues       = GetTemplateChild("_lbValues")     as ListBox;

            // Get condition element

            _edtCondition   = GetTemplateChild("_edtCondition") as Grid;
            _cmbCond1       = GetTemplateChild("_cmbCond1")     as ComboBox;
            _txtCond1       = GetTemplateChild("_txtCond1")     as TextBox;
            _cmbCond2       = GetTemplateChild("_cmbCond2")     as ComboBox;
            _txtCond2       = GetTemplateChild("_txtCond2")     as TextBox;
            _btnAnd         = GetTemplateChild("_btnAnd")       as RadioButton;
            _btnToggleFilter= GetTemplateChild("_btnToggleFilter") as ContentControl;

            // bind commands
            ConnectButton("_btnToggleFilter", _btnToggleFilter_Click);
            ConnectButton("_btnApply", _btnApply_Click);
            ConnectButton("_btnClear", _btnClear_Click);
            ConnectButton("_btnCancel", _btnCancel_Click);

            // Both combos bind to Operations and show each entry's Label; each read of Operations
            // builds a new list, so each combo gets its own list.
            _cmbCond1.DisplayMemberPath = "Label";
            _cmbCond1.SetBinding(ItemsControl.ItemsSourceProperty, new Binding()
            {
                Source = this,
                Path = new PropertyPath("Operations")
            });

            _cmbCond2.DisplayMemberPath = "Label";
            _cmbCond2.SetBinding(ItemsControl.ItemsSourceProperty, new Binding()
            {
                Source = this,
                Path = new PropertyPath("Operations")
            });

            // Index 0 is the None operator, so both conditions start empty; this runs before the
            // SelectionChanged handlers below are attached, so it moves no focus.
            _cmbCond1.SelectedIndex = 0;
            _cmbCond2.SelectedIndex = 0;

            _chkSelectAll.Click += _chkSelectAll_Click;

            _lbValues.KeyDown += _lbValues_KeyDown;
            _lbValues.TextInput += _lbValues_TextInput;

            _cmbCond1.SelectionChanged += _cmbCond1_SelectionChanged;
            _cmbCond2.SelectionChanged += _cmbCond2_SelectionChanged;

            // Set last, so loading a Filter that was assigned before the template finds every part
            // and handler in place.
            _templateApplied = true;
            if (_filter != null)
            {
                InitializeUI();
            }
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.KeyDown" /> event
        /// occurs.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape and Enter inside the editor act as Cancel and Apply; null sender and args are
            // passed because those handlers do not read them.
            switch (e.Key)
            {
                case System.Windows.Input.Key.Escape:
                    _btnCancel_Click(null, null);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Enter:
                    _btnApply_Click(null, null);
                    e.Handled = true;
                    break;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a filter object associated with this editor.
        /// </summary>
        public ColumnFilter Filter
        {
            get { return _filter; }
            set 
            { 
                // The UI reloads at once only when the template is ready; a null filter leaves the
                // controls as they were.
                _filter = value;
                InitializeUI();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value filter is visible 
        /// fpr <see cref="FilterType.ValueAndCondition"/>.
        /// </summary>
        public bool ValueFilterVisible
        {
            get
            {
                // Relies on the template parts, so it is usable only after OnApplyTemplate. The
                // hidden panel keeps its Visibility, which is why MaxHeight is read here.
                return _edtValue.MaxHeight > 0;
            }
            set
            {
                if (value)
                {
                    // The toggle button always shows the name of the mode it switches to:
                    // Conditions while values are shown, Values while conditions are shown.
                    _edtCondition.MaxHeight = 0;
                    _edtValue.MaxHeight = double.PositiveInfinity;
                    _edtValue.Visibility = Visibility.Visible;
                    _btnToggleFilter.Content = C1.Silverlight.FlexGrid.Resources.Strings.Conditions;
                }
                else
                {
                    _edtValue.MaxHeight = 0;
                    _edtCondition.MaxHeight = double.PositiveInfinity;
                    _edtCondition.Visibility = Visibility.Visible;
                    _btnToggleFilter.Content = C1.Silverlight.FlexGrid.Resources.Strings.Values;
                }
            }
        }

        /// <summary>
        /// Occurs when the editor will be closed.
        /// </summary>
        public event EventHandler<CancelEventArgs> CloseEditor;

        /// <summary>
        /// Raises the <see cref="CloseEditor"/> event.
        /// </summary>
        /// <param name="applyEdits">Value indicating whether changes should be applied.</param>
        protected virtual void OnCloseEditor(bool applyEdits)
        {
            if (CloseEditor!= null)
            {
                // Cancel is the inverse of applyEdits: the Cancel button passes false, so handlers
                // see Cancel true, while Apply and Clear pass true and handlers see Cancel false.
                CloseEditor(this, new CancelEventArgs(!applyEdits));
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initialize the UI from the filter.
        /// </summary>
        protected virtual void InitializeUI()
        {
            // Called from both the Filter setter and OnApplyTemplate; whichever of the two runs
            // second performs the load.
            if (_filter != null && _templateApplied)
            {
                UpdateUIFromFilter();
            }
        }

        /// <summary>
        /// Updates the value list from the filter.
        /// </summary>
        protected void UpdateValueList()
        {
            // Rebuilds only the checklist, and Filter must be non-null here.
            UpdateUIFromFilter(Filter.ValueFilter);
        }

        /// <summary>
        /// Add value item.
        /// </summary>
        /// <param name="content">Value to check</param>
        /// <param name="isChecked">Whether this value is checked</param>
        protected virtual void AddValueCheckBox(object content, bool isChecked)
        {
            // Boxes are added straight to the ListBox items, so each box's Parent is the ListBox,
            // which cb_Click relies on; the click handler keeps Select All in step.
            CheckBox item = new CheckBox();
            item.Content = content;
            item.IsChecked = isChecked;
            item.VerticalAlignment = VerticalAlignment.Center;
            item.Click +=new RoutedEventHandler(cb_Click);

            ((IList)_lbValues.Items).Add(item);
        }

        #endregion

        #region Event Handling

        void _btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Both parts are written from the controls before one is cleared, so only the visible
            // mode takes effect. For example, with the checklist showing, the condition filter is
            // emptied.
            UpdateFilterFromUI();
            if (ValueFilterVisible)
            {
                Filter.ConditionFilter.Clear();
            }
            else
            {
                Filter.ValueFilter.Clear();
            }
            OnCloseEditor(true);
        }

        void _btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Closes with applyEdits true, so the host sees Cancel false and keeps the now emptied
            // filter.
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

        void _chkSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // A null, mixed, state changes nothing; true or false is copied to every value box.
            if (_chkSelectAll.IsChecked != null)
            {
                bool isChecked = _chkSelectAll.IsChecked.Value;
                foreach (CheckBox item in _lbValues.Items)
                {
                    item.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// Handles a check box being clicked to changed the select all check box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        void cb_Click(object sender, RoutedEventArgs e)
        {
            // Select All is recomputed first. Then the list takes focus and the clicked box
            // becomes its selection, so Space, Enter and type-ahead carry on from that box.
            UpdateSelectAll();

            CheckBox cb = sender as CheckBox;
            ListBox lb = cb.Parent as ListBox;

            lb.Focus();
            lb.SelectedItem = cb;
        }

        void _lbValues_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter and Space flip the selected box and mark the key handled.
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Space)
            {
                CheckBox cb = _lbValues.SelectedItem as CheckBox;
                if (cb != null)
                {
                    cb.IsChecked = !cb.IsChecked.Value;
                    e.Handled = true;
                }
            }
        }

        void _lbValues_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            ListBox lb = sender as ListBox;
            
            // Type-ahead searches from the current selection, inclusive, and wraps around. For
            // example, with 5 items and index 3 selected, typing b checks 3, 4, 0, 1 and 2, and
            // selects the first one whose string content starts with b, ignoring case.
            int currentSelectedItem = lb.SelectedIndex > -1 ? lb.SelectedIndex : 0;

            for (int i = 0; i < lb.Items.Count; i++)
            {
                int index = (currentSelectedItem + i) % lb.Items.Count;
                CheckBox cb = lb.Items[index] as CheckBox;
          
                string cont = cb.Content as string;
                if (cont != null && cont.StartsWith(e.Text, StringComparison.OrdinalIgnoreCase))
                {                
                    lb.SelectedIndex = index;
                    break;
                }
            }
        }

        void _cmbCond1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // enable/disable the first operand
            _txtCond1.IsEnabled = !object.Equals(_cmbCond1.SelectedItem, ConditionOperator.None);
            // Focus moves to the operand so the user can type the parameter right after choosing
            // an operator.
            if (_txtCond1.IsEnabled)
            {
                _txtCond1.Focus();
            }
        }

        void _cmbCond2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // enable/disable the second operand
            _txtCond2.IsEnabled = !object.Equals(_cmbCond2.SelectedItem, ConditionOperator.None);
            if (_txtCond2.IsEnabled)
            {
                _txtCond2.Focus();
            }
        }

        #endregion
        
        #region Filters operations

        /// <summary>
        /// Get the filter operations.
        /// </summary>
        public List<ColumnFilterEntry> Operations
        {
            get
            {
                // The order here must match the ConditionOperator values: None at 0, then Equals,
                // DoesNotEqual and so on up to EndsWith at 10, because SelectedIndex is the
                // operator cast to int.
                _operators = new List<ColumnFilterEntry>();
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpNone});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpEquals});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpDoesNotEqual});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpIsGreaterThan});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpIsLessThan});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpIsGreaterThanOrEqualTo});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpIsLessThanOrEqualTo});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpContains});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpDoesNotContain});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpBeginsWith});
                _operators.Add(new ColumnFilterEntry(){ Label = C1.Silverlight.FlexGrid.Resources.Strings.OpEndsWith});

                return _operators;
            }
        }

        #endregion

        #region Updating the UI from the filter

        void UpdateUIFromFilter()
        {
            if (Filter != null)
            {
                var col = Filter.Column;

                var flex = col.Grid;
                // The grid's header colours, font and border go onto the editor and onto every
                // CheckBox and RadioButton in its visual tree, except where those elements have
                // local values.
                SetDefaultProperties(flex, this);
                foreach (var obj in C1.Util.Util.GetChildrenOfType<DependencyObject>(this))
                {
                    if (obj is CheckBox || obj is RadioButton)
                        SetDefaultProperties(flex, obj);
                }

                FilterType filterType = Filter.FilterType;

                // let the filter decide
                if (filterType == FilterType.Automatic)
                {
                    // Automatic picks the value list alone for bool, bool? and enum columns; every
                    // other type, and a null DataType, gets both modes.
                    var type = Filter.DataType;
                    filterType = (type != null && (type == typeof(bool) || type == typeof(bool?) || type.IsEnum)) ? FilterType.Value : FilterType.ValueAndCondition;
                }
                // The mode toggle appears only when both modes exist.
                _btnToggleFilter.Visibility = (filterType == FilterType.ValueAndCondition) ? MSWindows.Visibility.Visible : MSWindows.Visibility.Collapsed;

                // and assign the proper filter
                switch (filterType)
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
                        // Show either filter depending on whether there's condition currently set or not.
                        UpdateUIFromFilter(Filter.ValueFilter);
                        // In combined mode both panels are loaded; the condition panel is shown
                        // when the condition filter is active, and the checklist otherwise.
                        UpdateUIFromFilter(Filter.ConditionFilter);
                        ValueFilterVisible = !Filter.ConditionFilter.IsActive;
                        break;
                }
            }
        }

        void SetDefaultProperties(BrateTra flex, DependencyObject obj)
        {
            // The header foreground falls back to the grid foreground when it is null; the border
            // thickness is always 1,1,2,2.
            SetDefaultProperty(obj, ForegroundProperty, flex.ColumnHeaderForeground ?? flex.Foreground);
            SetDefaultProperty(obj, FontFamilyProperty, flex.FontFamily);
            SetDefaultProperty(obj, BackgroundProperty, flex.ColumnHeaderBackground);
            SetDefaultProperty(obj, BorderBrushProperty, flex.HeaderGridLinesBrush);
            SetDefaultProperty(obj, BorderThicknessProperty, new Thickness(1, 1, 2, 2));
        }
        void SetDefaultProperty(DependencyObject obj, DependencyProperty dp, object value)
        {
            // A local value on the editor overrides the grid's value, and the target is set only
            // when it has no local value of its own. For example, if the editor's Background is
            // set to White, each checkbox gets White unless it has its own local Background.
            var localValue = ReadLocalValue(dp);
            if (localValue != DependencyProperty.UnsetValue)
                value = localValue;

            if (obj.ReadLocalValue(dp) == DependencyProperty.UnsetValue)
                obj.SetValue(dp, value);
        }

        void UpdateUIFromFilter(ValueFilter f)
        {
            // show possible values
            _allValues = GetPossibleValues();
            // _allValues has just been refreshed, and GetCheckValues reads it, so the refresh has
            // to come first.
            var cbValues = GetCheckValues(f);
            // The list is rebuilt later on the dispatcher from the dictionary computed now.
            // UpdateLayout makes the item containers before ScrollIntoView returns the list to its
            // top, and UpdateSelectAll runs only after the boxes exist.
            Dispatcher.BeginInvoke(() =>
            {
                _lbValues.Items.Clear();
                foreach (var item in cbValues)
                {
                    AddValueCheckBox(item.Key, item.Value);
                }

                if (_lbValues.Items.Count > 0)
                {
                    _lbValues.UpdateLayout();
                    _lbValues.ScrollIntoView(_lbValues.Items[0]);
                }

                UpdateSelectAll();
            });
        }

        void UpdateUIFromFilter(ConditionFilter f)
        {
            // show condition filters
            _cmbCond1.SelectedIndex = (int)f.Condition1.Operator;
            // The operator's numeric value doubles as the combo index; "{0}" turns a null
            // parameter into an empty string.
            _txtCond1.Text = string.Format("{0}", f.Condition1.Parameter);
            _cmbCond2.SelectedIndex = (int)f.Condition2.Operator;
            _txtCond2.Text = string.Format("{0}", f.Condition2.Parameter);

            // And or Or is chosen by child position: 0 for And, 1 for Or. Checking one radio
            // button unchecks the others that share the same parent panel.
            Panel panel = _btnAnd.Parent as Panel;
            int index = f.AndConditions ? 0 : 1;
            RadioButton rb = panel.Children[index] as RadioButton;
            rb.IsChecked = true;
        }

        #endregion

        #region Updating the filter from the UI

        void UpdateFilterFromUI()
        {
            if (Filter != null)
            {
                // Both parts are written here, and the Apply handler then clears the one that is
                // not shown.
                UpdateFilterFromUI(Filter.ValueFilter);
                UpdateFilterFromUI(Filter.ConditionFilter);
            }
        }

        void UpdateFilterFromUI(ValueFilter f)
        {
            // get list of checked items
            Dictionary<object, bool> cbValues = new Dictionary<object, bool>();
            // Matching is done by display string: each checked box's text is compared with the
            // display string of every raw value. For example, 1.0 and 1.004 with format "F2" both
            // show "1.00", so checking that one box selects both raw values.
            string fmt = GetColumnFormat(Filter.Column);

            foreach (CheckBox item in _lbValues.Items)
            {
                if (item.IsChecked.Value)
                {
                    var itemContent = item.Content;
                    foreach (var val in _allValues.Keys)
                    {
                        // Raw values that have already matched are skipped, so each one is
                        // converted at most once after it matches.
                        if (!cbValues.ContainsKey(val))
                        {
                            var cnvValue = GetConvertedValue(val, Filter.Column);
                            var conv = GetDisplayValue(cnvValue, fmt);

                            if (object.Equals(conv, itemContent))
                            {
                                cbValues[val] = true;
                            }
                        }
                    }
                }
            }

            // set list of "good" values
            if (cbValues.Count == 0 || cbValues.Count == _allValues.Count)
            {
                // Checking none or all gives null Values, which GetCheckValues shows as every box
                // checked.
                f.Values = null;
            }
            else
            {
                f.Values = cbValues.Keys;
            }
        }

        void UpdateFilterFromUI(ConditionFilter f)
        {
            // update condition filters
            f.Condition1.Operator = (ConditionOperator)_cmbCond1.SelectedIndex;
            // The parameter is converted to the filter's DataType in the column's culture only
            // when an operator is chosen; ConvertType returns the raw text when conversion fails.
            f.Condition1.Parameter = f.Condition1.Operator != ConditionOperator.None ? ConvertType(_txtCond1.Text, f.DataType, Filter.Column.GetCultureInfo()) : null;
            f.Condition2.Operator = (ConditionOperator)_cmbCond2.SelectedIndex;
            f.Condition2.Parameter = f.Condition2.Operator != ConditionOperator.None ? ConvertType(_txtCond2.Text, f.DataType, Filter.Column.GetCultureInfo()) : null;
            // Or is implied whenever the And button is unchecked.
            f.AndConditions = _btnAnd.IsChecked.Value;
        }

        void UpdateSelectAll()
        {
            // All boxes checked gives true, none gives false, and a mix gives the null mixed
            // state. An empty list counts 0 of 0, so it shows true.
            int count = _lbValues.Items.Count;
            int selectedCount = 0;
            foreach (CheckBox item in _lbValues.Items)
            {
                if (item.IsChecked.Value)
                {
                    selectedCount++;
                }
            }

            if (selectedCount == count)
            {
                _chkSelectAll.IsChecked = true;
            }
            else if (selectedCount == 0)
            {
                _chkSelectAll.IsChecked = false;
            }
            else
            {
                _chkSelectAll.IsChecked = null;
            }
        }

        #endregion

        #region Gettings values from the list and grids

        Dictionary<object, bool> GetCheckValues(ValueFilter f)
        {
            // Builds one entry per distinct display string, sorted with the default string
            // ordering; each key is the display string and each value says whether its box starts
            // checked.
            var col = Filter.Column;
            var type = col.DataType;
            string fmt = GetColumnFormat(col);

            // get list of sorted (converted) values
            List<string> cnvValues = new List<string>();
            foreach (var val in _allValues.Keys)
            {
                var cnvValue = GetConvertedValue(val, col);
                cnvValues.Add(GetDisplayValue(cnvValue, fmt));
            }
            cnvValues = cnvValues.Distinct().OrderBy(x => x).ToList();
            
            var values = new Dictionary<object, bool>();
            


            foreach (var oV in cnvValues)
            {
                var cnvV = oV.IsLightSwitchEntity() ? oV.ToString() : oV ;
                
                // With null Values every entry starts checked. With a non-empty Values collection
                // an entry is checked only if some filter value has the same display string; an
                // empty collection leaves wasFound true, so every entry is checked.
                bool wasFound = true;
                if (f.Values != null) foreach (var fV in f.Values)
                {
                    wasFound = false;
                    // get filter's converted value
                    var fCnvValue = GetConvertedValue(fV, col);

                    // and if matches with col's value, then display it checked
                    var cfV = GetDisplayValue(fCnvValue, fmt);
                    if (cfV.IsLightSwitchEntity()) cfV = cfV.ToString();


                    if (object.Equals(cfV, cnvV))
                    {
                        wasFound = true;
                        break;
                    }
                }
                // For example, with filter values {5} and the column showing "5" and "7", the
                // result is "5" true and "7" false.
                values[oV] = wasFound;
            }

            return values;
        }

        /// <summary>
        /// Keys are the column's distinct raw values, with null replaced by NullValue.Value; only
        /// the presence of a key matters. Written at load time and read at apply time.
        /// </summary>
        Dictionary<object, bool> _allValues = new Dictionary<object,bool>();
        Dictionary<object, bool> GetPossibleValues()
        {
            var values = new Dictionary<object, bool>();
            
            var col = Filter.Column;
            var type= col.DataType;
            var binding = col.Binding;
            var flex = col.Grid;

            // With a collection view and a binding, every item in the source collection is read
            // through the binding, including items not currently shown; otherwise values come from
            // the grid's rows.
            var hasDataItem = flex.CollectionView != null;

            if (hasDataItem && binding != null)
            {
                // get values from all items
                var items = flex.CollectionView.SourceCollection;
                // Falls back to the view itself when it has no SourceCollection.
                if (items == null)
                    items = flex.CollectionView;

                if(items != null)
                foreach (var item in items)
                {
                    var val = BindingEx.Execute<object>(binding, item);

                    // A null value is recorded as the NullValue.Value marker, unless the item's
                    // hierarchical children supply non-null values, in which case those are added
                    // and the marker is skipped for that item.
                    if (NullValue.IsNull(val))
                    {
                        val = NullValue.Value;

                        if (TryGetValueFromHierarchical(flex, values, binding, item))
                            continue;
                    }

                    values[val] = true;
                }
            }
            else
            {
                // get values from visible items only
                foreach (var row in flex.Rows)
                {
                    // When a collection view exists, rows without a DataItem are skipped.
                    if (!hasDataItem || row.DataItem != null)
                    {
                        var val = row[col];

                        if (NullValue.IsNull(val))
                        {
                            val = NullValue.Value;
                        }

                        values[val] = true;
                    }
                }
            }

            return values;
        }
        
        bool TryGetValueFromHierarchical(BrateTra flex, Dictionary<object, bool> values, Binding binding, object item)
        {
            bool result = false;
            
            if (flex.CollectionView != null)
            {
                // The children are found by reflection, using ChildItemsPath as a property name,
                // only when ItemType is set; the property value must be an ICollectionView. The
                // search descends only into children whose own value is null, and it returns true
                // if a non-null value was added at any depth.
                var property = !string.IsNullOrEmpty(flex.ChildItemsPath) && flex.ItemType != null ? item.GetType().GetProperty(flex.ChildItemsPath) : null;
                if (property != null)
                {
                    ICollectionView childCollectionView = property.GetValue(item, null) as ICollectionView;
                    if (childCollectionView != null && childCollectionView.SourceCollection != null)
                    {
                        object val;
                        foreach (var child in childCollectionView.SourceCollection)
                        {
                            val = BindingEx.Execute<object>(binding, child);
                            if (!NullValue.IsNull(val))
                            {
                                result = true;
                                values[val] = true;
                            }
                            else if (TryGetValueFromHierarchical(flex, values, binding, child))
                            {
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The column's Format takes precedence; the binding's StringFormat is used only when
        /// Format is null or empty.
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

        object GetConvertedValue(object value, Column col)
        {
            var binding = col.Binding;
            // The binding's converter runs only on non-null values, with string as the target
            // type, and its output is what then gets formatted.
            if (binding != null && binding.Converter != null && value != NullValue.Value)
            {
                return binding.Converter.Convert(value, typeof(string), binding.ConverterParameter, binding.ConverterCulture);
            }

            return value;
        }

        string GetDisplayValue(object value, string fmt)
        {
            string s = null;

            if (NullValue.IsNull(value))
            {
                // Null shows as the owner's NullValueString when that is set, and as "(null)"
                // otherwise.
                s = _filter.Owner != null && !string.IsNullOrEmpty(_filter.Owner.NullValueString) ? _filter.Owner.NullValueString : "(null)"; // "(null)" to have same string as in FlexGrid UI
            }
            else if (!string.IsNullOrEmpty(fmt) && value is IFormattable)
            {
                // Formatting uses the column's culture; for example, a DateTime with format "d"
                // gets that culture's short date.
                IFormattable fmtble = value as IFormattable;
                s = fmtble.ToString(fmt, Filter.Column.GetCultureInfo());
            }
            else
            {
                s = value.ToString();
            }

            return s;
        }
        #endregion
        #region Utilities

        internal static object ConvertType(string text, Type dataType, CultureInfo culture)
        {
            try
            {
                // A nullable type is unwrapped so that "42" for int? becomes the int 42.
                if (Nullable.GetUnderlyingType(dataType) != null)
                {
                    dataType = Nullable.GetUnderlyingType(dataType);
                }

                return Convert.ChangeType(text, dataType, culture);
            }
            catch
            {
                // Any failed conversion keeps the text itself: "abc" for an int column stays the
                // string "abc".
                return text;
            }
        }

        /// <summary>
        /// Returns the first match in depth-first order, or null when there is none.
        /// </summary>
        static T GetFirstChildOfType<T>(FrameworkElement e) where T : DependencyObject
        {
            foreach (var item in GetChildrenOfType<T>(e)) return item;
            return null;
        }

        /// <summary>
        /// Walks the visual tree depth-first and yields each matching child before its own
        /// descendants, so nested matches are included too.
        /// </summary>
        static IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
        {
            if (e != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                {
                    var child = VisualTreeHelper.GetChild(e, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }
                    foreach (var item in GetChildrenOfType<T>(child)) yield return item;
                }
            }
        }

        #endregion
    }
}
