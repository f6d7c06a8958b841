/*
 * Builds the drop-down editor panels for the filter types: a checklist with search, select-all and
 * a More/Less toggle, a host for a user-supplied control, and date and numeric range panels that
 * pair two editors with a two-handle slider. Each panel keeps a reference to its filter model,
 * subscribes to the model's PropertyChanged in its constructor and rebuilds or re-syncs its child
 * elements when the model changes. User input goes the other way: the panels call back into the
 * model (SelectAll, UnselectAll, SetLowerValue, SetUpperValue) so the model stays the single
 * source of the applied filter. Themes are pushed in through ApplyStyle, which must run before
 * themed drawing. GetVisibleElements lists, in top-to-bottom order, the elements each panel
 * currently shows.
 */
using C1.DataFilter;
using C1.Framework;
using C1.Win.C1Themes;
using static C1.Win.DataFilter.Localization.RtStrings;
using C1.Win.DataFilter.Styles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace C1.Win.DataFilter
{
    #region ChecklistFilterPanel

    /// <summary>
    /// Checklist panel, stacked vertically: search box, select-all row, scrollable item list, and a
    /// row holding the More/Less button.
    /// </summary>
    internal class ChecklistFilterPanel : ColumnPanel, IFilterPanel, IFilterElement
    {
        private readonly SearchBox _searchBar;
        private readonly ItemList _checkListBox;
        private readonly SelectAllControl _selectAllElement;
        /// <summary>
        /// The More/Less button; clicking it switches the list between a capped number of rows and
        /// every matching item.
        /// </summary>
        private readonly ButtonElement _justifier;
        /// <summary>
        /// Scroll container that wraps the item list and limits its height to the owner's
        /// MaxHeight.
        /// </summary>
        private readonly ScrollContainer _heightTracker;
        private readonly ChecklistFilter _owner;
        /// <summary>
        /// These four styles stay null until ApplyStyle creates them, and UpdateStyle reads them
        /// for the "MoreLessButton" style.
        /// </summary>
        private Style _buttonStyle;
        private Style _hotButtonStyle;
        private Style _pressedButtonStyle;
        private Style _moreLessButtonFocusStyle;

        public ChecklistFilterPanel(ChecklistFilter owner)
        {
            _owner = owner;
            _owner.PropertyChanged += _owner_PropertyChanged;
            _owner.SummaryChanged += _owner_FilterSummaryChanged;
            Style = new Style()
            {
                HorizontalAlignment = Alignment.Near,
                ChildSpacing = new Size(0, 6)
            };

            _searchBar = new SearchBox()
            {
                Visible = _owner.ShowSearchBox
            };
            _searchBar.TextValueChanged += _searchBar_SearchCommand;
            Children.Add(_searchBar);

            // The list shows checkboxes only in Multiple selection mode, and it flows items into
            // columns only for the Flow layout.
            _checkListBox = new ItemList()
            {
                MultiColumn = _owner.LayoutType == LayoutType.Flow,
                IsInteractive = _owner.SelectionMode == SelectionMode.Multiple,
            };
            _checkListBox.ItemSelectionChanged += _checkListBox_FilterChanged;
            _checkListBox.VisibleItemCountChanged += _checkListBox_Scrolled;

            // The select-all element is given the list so it can work with the list's items.
            _selectAllElement = new SelectAllElement(_checkListBox);
            // Set before the CheckChanged handler is attached, so this initial text does not
            // trigger a selection command.
            UpdateSelectAllText();
            _selectAllElement.CheckChanged += _selectAllElement_SelectAllCommand;
            Children.Add(_selectAllElement);

            _heightTracker = new ScrollContainer()
            {
                ContentElement = _checkListBox,
                MaxHeight = _owner.MaxHeight
            };
            Children.Add(_heightTracker);

            RowPanel buttonsElement = new RowPanel();
            _justifier = new ButtonElement()
            {
                Focusable = true,
                HitTestable = true,
                Text = RuntimeStrings.More,
                Style = new Style(this)
                {
                    Name = "MoreLessButton"
                }
            };
            _justifier.GetTextElement().Style = new Style()
            {
                FontPadding = true
            };
            _justifier.Click += _justifier_Click;
            buttonsElement.Children.Add(_justifier);
            Children.Add(buttonsElement);

            // Items are loaded after every child exists, because the Update methods below read the
            // list's counts and children.
            _checkListBox.LoadItems(_owner, _owner.DisplayedItems);

            UpdateJustifier();
            UpdateSelectAllVisible();
            UpdateSelectAllChecked();
        }

        /// <summary>
        /// Shows the More/Less button only when toggling would change what is visible. In the
        /// capped state it requires more items than rows shown, the shown count to have reached
        /// DisplayedItems, and more matching items than shown. For example, with 20 items,
        /// DisplayedItems 5 and 5 rows shown, the button appears; a search that leaves 3 matches
        /// hides it. In the expanded state it stays visible while the matches exceed either the
        /// rows shown or DisplayedItems, so the user can collapse again.
        /// </summary>
        private void UpdateJustifier()
        {
            int initHeightItemsCount = _checkListBox.VisibleCount;
            int maxRowCount = _checkListBox.CountMatchingItems();

            if (_checkListBox.ShowAll)
            {
                _justifier.Visible = (maxRowCount > initHeightItemsCount || maxRowCount > _owner.DisplayedItems);
            }
            else
            {
                _justifier.Visible = _owner.Items.Count > initHeightItemsCount && initHeightItemsCount == _owner.DisplayedItems && maxRowCount > initHeightItemsCount;
            }
        }

        /// <summary>
        /// Derives the select-all check state from the list rows. isAllChecked becomes true when
        /// any row is selected, and isAllUnchecked becomes true when any row is not.
        /// </summary>
        private void UpdateSelectAllChecked()
        {
            bool isAllUnchecked = false;
            bool isAllChecked = false;
            foreach (SelectAllElement item in _checkListBox.Children)
            {
                if (item.Item.Selected)
                {
                    isAllChecked = true;
                }

                if (!item.Item.Selected)
                {
                    isAllUnchecked = true;
                }
            }

            // With checkboxes, a mix of selected and unselected rows gives Indeterminate, any
            // selected row with no unselected one gives Checked, and the rest give Unchecked.
            if (_checkListBox.IsInteractive)
            {
                if (isAllUnchecked && isAllChecked)
                {
                    _selectAllElement.CheckState = System.Windows.Forms.CheckState.Indeterminate;
                }
                else if (isAllChecked)
                {
                    _selectAllElement.CheckState = System.Windows.Forms.CheckState.Checked;
                }
                else
                {
                    _selectAllElement.CheckState = System.Windows.Forms.CheckState.Unchecked;
                }
            }
            else
            {
                // In single-selection mode the element acts as an "All" option. It is checked only
                // while no row is selected.
                if (isAllChecked)
                {
                    _selectAllElement.CheckState = System.Windows.Forms.CheckState.Unchecked;
                }
                else
                {
                    _selectAllElement.CheckState = System.Windows.Forms.CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// In Multiple mode the label names the action the next click will perform. In other modes
        /// it is the fixed "All" text.
        /// </summary>
        private void UpdateSelectAllText()
        {
            if (_owner.SelectionMode == SelectionMode.Multiple)
            {
                _selectAllElement.Text = _selectAllElement.Checked
                    ? RuntimeStrings.UnselectAll
                    : RuntimeStrings.SelectAll;
            }
            else
            {
                _selectAllElement.Text = RuntimeStrings.All;
            }
        }

        /// <summary>
        /// Select-all is shown only when the owner allows it and no list row is hidden. When a
        /// search filter or the row cap hides items, selecting "all" would be ambiguous.
        /// </summary>
        private void UpdateSelectAllVisible()
        {
            int visibleCount = 0;
            foreach (Element item in _checkListBox.Children)
            {
                if (item.Visible)
                {
                    visibleCount++;
                }
            }

            bool isAllVisible = _checkListBox.Children.Count == visibleCount;

            _selectAllElement.Visible = _owner.ShowSelectAll && isAllVisible;
        }

        /// <summary>
        /// Resolves the More/Less button's look. It starts from the themed button style, and then
        /// the first matching state wins: focus border, then pressed, then hot. Every branch
        /// returns true, which claims the style for this panel instead of the base class. IsPressed
        /// and IsHot are read from this panel, not from the button.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle style, Element element)
        {
            if (style.Name == "MoreLessButton")
            {
                style.BackBrushProvider = _buttonStyle.BackBrushProvider;
                style.BorderBrush = _buttonStyle.BorderBrush;
                style.Border = _buttonStyle.Border;
                style.ForeColor = _buttonStyle.ForeColor;

                // The themed focus border is painted only when the button draws no focus
                // rectangle. ApplyStyle sets that when the theme enables ShowFocusBorder.
                if (element.ShowFocusRectangle == false && (_justifier.Focused || _justifier.ContainsFocus))
                {
                    style.BorderBrush = _moreLessButtonFocusStyle.BorderBrush;
                    style.Border = _moreLessButtonFocusStyle.Border;
                    return true;
                }

                if (IsPressed)
                {
                    style.BackBrushProvider = _pressedButtonStyle.BackBrushProvider;
                    style.BorderBrush = _pressedButtonStyle.BorderBrush;
                    style.ForeColor = _pressedButtonStyle.ForeColor;
                    return true;
                }

                if (IsHot)
                {
                    style.BackBrushProvider = _hotButtonStyle.BackBrushProvider;
                    style.BorderBrush = _hotButtonStyle.BorderBrush;
                    style.ForeColor = _hotButtonStyle.ForeColor;
                    return true;
                }

                return true;
            }
            return base.UpdateStyle(style, element);
        }

        /// <summary>
        /// Expects a DataFilterTheme. It refreshes the cached button state styles, creating each
        /// one on first use, and then cascades the theme to every child.
        /// </summary>
        public void ApplyStyle(BaseTheme theme)
        {
            DataFilterTheme t = theme as DataFilterTheme;

            t.Button.ApplyToStyle(_justifier.Style);

            if (_buttonStyle == null)
            {
                _buttonStyle = new Style();
            }
            t.Button.ApplyToStyle(_buttonStyle);

            if (_hotButtonStyle == null)
            {
                _hotButtonStyle = new Style();
            }
            t.Button.Hot.ApplyToStyle(_hotButtonStyle);

            if (_pressedButtonStyle == null)
            {
                _pressedButtonStyle = new Style();
            }
            t.Button.Pressed.ApplyToStyle(_pressedButtonStyle);

            if (_moreLessButtonFocusStyle == null)
            {
                _moreLessButtonFocusStyle = new Style();
            }
            // The focus style reuses the normal button look but uses the theme's focus color and a
            // 2-pixel border.
            t.Button.ApplyToStyle(_moreLessButtonFocusStyle);
            _moreLessButtonFocusStyle.BorderColor = t.FocusBorderColor;
            _moreLessButtonFocusStyle.Border = (Thickness)2;

            // Only one focus cue is used at a time: either the element's focus rectangle or the
            // themed border from UpdateStyle.
            _justifier.ShowFocusRectangle = !(t.ShowFocusBorder);
            _justifier.SetDirty();

            _searchBar.ApplyTheme(t);
            _checkListBox.ApplyTheme(t);
            _selectAllElement.ApplyStyle(t);
            _heightTracker.ApplyTheme(t);

            SetDirty();
        }

        private void _owner_FilterSummaryChanged(object sender, EventArgs e)
        {
            _checkListBox.RefreshSummaries();
        }

        private void _owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Reacts to the model changes that affect this panel. Names not listed here are
                // ignored.
                case "FilterSummary":
                    _checkListBox.RefreshSummaries();
                    break;
                case "LayoutType":
                    _checkListBox.MultiColumn = _owner.LayoutType == LayoutType.Flow;
                    return;
                case "SelectionMode":
                    _checkListBox.IsInteractive = _owner.SelectionMode == SelectionMode.Multiple;
                    UpdateSelectAllVisible();
                    UpdateSelectAllChecked();
                    _selectAllElement.SetDirty();
                    break;
                case "ShowSelectAll":
                    UpdateSelectAllVisible();
                    break;
                case "ShowSearchBox":
                    _searchBar.Visible = _owner.ShowSearchBox;
                    // When the search box is hidden, its text and the list filter are cleared, so
                    // a hidden query cannot keep items filtered out.
                    if (!_searchBar.Visible)
                    {
                        _searchBar.Text = string.Empty;
                        _checkListBox.ClearFilterText();
                        UpdateJustifier();
                    }
                    break;
                case "MaxHeight":
                    _heightTracker.MaxHeight = _owner.MaxHeight;
                    break;
                case "Items":
                case "ItemsSource":
                case "DisplayMemberPath":
                case "ValueMemberPath":
                    // Any change to the item source reloads the list and recomputes the button and
                    // select-all visibility, because the item counts may have changed.
                    _checkListBox.LoadItems(_owner, _owner.DisplayedItems);
                    UpdateJustifier();
                    UpdateSelectAllVisible();
                    break;
            }
        }

        /// <summary>
        /// Raised when the number of visible list rows changes. Both the More/Less button and
        /// select-all visibility depend on that count.
        /// </summary>
        private void _checkListBox_Scrolled(object sender, EventArgs e)
        {
            UpdateJustifier();
            UpdateSelectAllVisible();
        }

        /// <summary>
        /// Runs after the user toggles select-all. With checkboxes, Unchecked clears the selection
        /// and Checked selects everything. In single-selection mode, checking "All" clears the
        /// selection, which means no value restriction. Indeterminate does nothing.
        /// </summary>
        private void _selectAllElement_SelectAllCommand(object sender, EventArgs e)
        {
            UpdateSelectAllText();

            var state = _selectAllElement.CheckState;

            if (state == System.Windows.Forms.CheckState.Unchecked && _checkListBox.IsInteractive)
            {
                _owner.UnselectAll();
            }
            else if (state == System.Windows.Forms.CheckState.Checked && _checkListBox.IsInteractive)
            {
                _owner.SelectAll();
            }
            else if (state == System.Windows.Forms.CheckState.Checked)
            {
                _owner.UnselectAll();
            }
        }

        private void _checkListBox_FilterChanged(object sender, EventArgs e)
        {
            UpdateSelectAllChecked();
        }

        private void _searchBar_SearchCommand(object sender, EventArgs e)
        {
            // Typing filters the list. This changes the matching and visible counts, so the button
            // and select-all visibility are recomputed.
            _checkListBox.SetFilterText(_searchBar.Text);
            UpdateJustifier();
            UpdateSelectAllVisible();
        }

        private void _justifier_Click(object sender, EventArgs e)
        {
            // The toggle flips first, so the label and select-all state below reflect the new
            // mode.
            _checkListBox.SetShowAll(! _checkListBox.ShowAll);

            _justifier.Text = _checkListBox.ShowAll
                ? RuntimeStrings.Less
                : RuntimeStrings.More;

            UpdateSelectAllChecked();
            UpdateSelectAllVisible();
        }

        /// <summary>
        /// Collects the focusable parts top to bottom: search box, select-all, the visible and
        /// enabled list rows, then the More/Less button. Hidden parts are skipped.
        /// </summary>
        public List<Element> GetVisibleElements()
        {
            List<Element> result = new List<Element>();

            if (_searchBar.Visible)
            {
                result.Add(_searchBar);
            }

            if (_selectAllElement.Visible)
            {
                result.Add(_selectAllElement);
            }

            var items = _checkListBox.Children.ToArray().Cast<Element>()
                .Where(e => e.Visible && e.Enabled).ToList();

            result.AddRange(items);

            if (_justifier.Visible)
            {
                result.Add(_justifier);
            }

            return result;
        }
    }

    #endregion

    #region CustomFilterHost

    /// <summary>
    /// Hosts the control supplied by a CustomFilter and keeps its own height equal to that
    /// control's height plus its style's margins and padding.
    /// </summary>
    internal class CustomFilterHost : ControlHostElement, IFilterElement
    {
        private readonly CustomFilter _owner;
        public CustomFilterHost(CustomFilter owner)
        {
            HitTestable = true;
            Focusable = true;

            _owner = owner;
            _owner.PropertyChanged += _owner_PropertyChanged;

            Style = new Style();
            RefreshControl();
        }

        /// <summary>
        /// Swaps in the owner's current control. The size handler is removed from the previous
        /// control first, so a replaced control no longer resizes this host and never gets the
        /// handler twice. A null control is allowed and leaves no handler attached.
        /// </summary>
        public void RefreshControl()
        {
            if (Control != null)
            {
                Control.SizeChanged -= _customFilterPanel_SizeChanged;
            }

            Control = _owner.Control;

            if (Control != null)
            {
                Control.SizeChanged += _customFilterPanel_SizeChanged;
            }
        }

        private void _customFilterPanel_SizeChanged(object sender, EventArgs e)
        {
            // Height tracks the hosted control. For example, a 120-pixel control with vertical
            // margins of 4 and padding of 6 gives a height of 130.
            Height = Control.Height + Style.Margins.Height + Style.Padding.Height;
        }

        private void _owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any owner property change re-reads the control, not only a change of Control itself.
            RefreshControl();
        }

        /// <summary>
        /// When keyboard focus reaches this host, it scrolls the host into view in the containing
        /// view and passes focus to the hosted control.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            ((XView)HostControl).ScrollIntoView(this);

            Control?.Focus();
        }

        /// <summary>
        /// Layout is skipped unless the element is dirty. After the base layout, the height is
        /// reapplied from the hosted control.
        /// </summary>
        public override void Layout(Graphics graphics)
        {
            if (IsDirty)
            {
                base.Layout(graphics);

                if (Control != null)
                {
                    Height = Control.Height + Style.Margins.Height + Style.Padding.Height;
                }
            }
        }

        public List<Element> GetVisibleElements()
        {
            return new List<Element> { this };
        }
    }

    #endregion

    #region DateRangeFilterPanel

    /// <summary>
    /// Date range panel: "From"/"To" date editors above a two-handle slider. The slider works in
    /// whole days counted from the owner's Minimum, and the methods below convert between days and
    /// dates.
    /// </summary>
    internal class DateRangeFilterPanel : ColumnPanel, IFilterPanel, IThemeAware, IFilterElement
    {
        private readonly DatePickerElementBase _lowerDateEditor;
        private readonly DatePickerElementBase _upperDateEditor;
        private readonly TextElement _lowerLabel;
        private readonly TextElement _upperLabel;

        private readonly Slider _slider;

        private readonly RowPanel _editorsPanel;
        private readonly DateRangeFilter _owner;

        public DateRangeFilterPanel(DateRangeFilter owner)
        {
            _owner = owner;
            _owner.PropertyChanged += _owner_PropertyChanged;

            Style = new Style()
            {
                HorizontalAlignment = Alignment.Near,
                ChildSpacing = new Size(0, 6)
            };

            _lowerDateEditor = new DateRangePickerElement(owner, false)
            {
                Width = owner.EditorWidth
            };
            _lowerDateEditor.ValueChanged += _lowerDateEditor_ValueChanged;

            _upperDateEditor = new DateRangePickerElement(owner, true)
            {
                Width = owner.EditorWidth
            };
            _upperDateEditor.ValueChanged += _upperDateEditor_ValueChanged;

            _lowerLabel = new TextElement()
            {
                Style = new Style(),
                Text = RuntimeStrings.From
            };

            _upperLabel = new TextElement()
            {
                Style = new Style(),
                Text = RuntimeStrings.To
            };

            _editorsPanel = new RowPanel();
            _editorsPanel.Children.Add(_lowerLabel);
            _editorsPanel.Children.Add(_lowerDateEditor);
            _editorsPanel.Children.Add(_upperLabel);
            _editorsPanel.Children.Add(_upperDateEditor);
            Children.Add(_editorsPanel);

            // The handles only know which end they are; the owner reference is used to format
            // their tooltips as dates.
            var lowerPointer = new DateRangeSliderAdapter(owner, false);
            var upperPointer = new DateRangeSliderAdapter(owner, true);

            _slider = new Slider(lowerPointer, upperPointer)
            {
                Style = new Style()
            };
            // The Changing events fire while a handle moves and only update the editors. The
            // Changed events commit the value to the owner.
            _slider.LowerChanging += _slider_LowerValueChanged;
            _slider.UpperChanging += _slider_UpperValueChanged;
            _slider.LowerChanged += _slider_LowerInputValueChanged;
            _slider.UpperChanged += _slider_UpperInputValueChanged;
            Children.Add(_slider);

            Update();
        }

        public void ApplyStyle(BaseTheme theme)
        {
            DataFilterTheme t = theme as DataFilterTheme;
            _slider.ApplyTheme(t);
            _lowerLabel.Style.FontPadding = true;
            _lowerLabel.Style.Padding = new Thickness(4, 2);
            _upperLabel.Style.FontPadding = true;
            _upperLabel.Style.Padding = new Thickness(4, 2);
            _lowerDateEditor.ApplyStyle(t);
            _upperDateEditor.ApplyStyle(t);
            _lowerLabel.SetDirty();
            _upperLabel.SetDirty();
            SetDirty();
        }

        /// <summary>
        /// Passes the theme provider on to both date pickers. Labels and the slider are styled
        /// through ApplyStyle instead.
        /// </summary>
        public void ApplyTheme(BaseThemeProvider provider)
        {
            this._lowerDateEditor.ApplyTheme(provider);
            this._upperDateEditor.ApplyTheme(provider);
        }

        /// <summary>
        /// Converts a date to a slider position in whole days from Minimum, dropping any partial
        /// day. For example, 10 days and 6 hours after Minimum gives 10.
        /// </summary>
        private double GetIndex(DateTime value)
        {
            return (value - _owner.Minimum).Days;
        }

        /// <summary>
        /// Inverse of GetIndex. Index 10 gives Minimum plus 10 days, with Minimum's time of day.
        /// </summary>
        private DateTime GetValue(double index)
        {
            return _owner.Minimum.AddDays(index);
        }

        private void _owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        private void _slider_LowerValueChanged(object sender, EventArgs e)
        {
            _lowerDateEditor.SelectedDate = GetValue(_slider.LowerValue);
        }
        private void _slider_UpperValueChanged(object sender, EventArgs e)
        {
            _upperDateEditor.SelectedDate = GetValue(_slider.UpperValue);
        }

        /// <summary>
        /// The typed date moves the handle, and then the editor is reset from the handle. The
        /// editor ends up showing the day-aligned value the slider kept rather than the raw input.
        /// </summary>
        private void _upperDateEditor_ValueChanged(object sender, EventArgs e)
        {
            _slider.UpperValue = GetIndex(_upperDateEditor.SelectedDate);
            _upperDateEditor.SelectedDate = GetValue(_slider.UpperValue);
        }

        private void _lowerDateEditor_ValueChanged(object sender, EventArgs e)
        {
            _slider.LowerValue = GetIndex(_lowerDateEditor.SelectedDate);
            _lowerDateEditor.SelectedDate = GetValue(_slider.LowerValue);
        }

        /// <summary>
        /// A finished drag of the lower handle writes the date to both the editor and the owner.
        /// Passing true to SetLowerValue follows the model's signature for user-driven changes.
        /// </summary>
        private void _slider_LowerInputValueChanged(object sender, EventArgs e)
        {
            System.DateTime value = GetValue(_slider.LowerValue);

            _lowerDateEditor.SelectedDate = value;

            _owner.SetLowerValue(value, true);
        }

        private void _slider_UpperInputValueChanged(object sender, EventArgs e)
        {
            System.DateTime value = GetValue(_slider.UpperValue);

            _upperDateEditor.SelectedDate = value;

            _owner.SetUpperValue(value, true);
        }

        /// <summary>
        /// Re-syncs everything from the owner. The slider range is the whole-day span, so Minimum
        /// and Maximum 30 days apart give positions 0 to 30.
        /// </summary>
        private void Update()
        {
            _slider.MaximumValue = (_owner.Maximum - _owner.Minimum).Days;
            _slider.MinimumValue = 0;

            _slider.Visible = _owner.SliderVisible;

            _upperDateEditor.SelectedDate = _owner.UpperValue;
            _lowerDateEditor.SelectedDate = _owner.LowerValue;
            _lowerDateEditor.Width = _owner.EditorWidth;
            _upperDateEditor.Width = _owner.EditorWidth;
            _editorsPanel.Visible = _owner.EditorsVisible;
            _upperDateEditor.DateText.SetText(_owner.CustomFormat);
            _lowerDateEditor.DateText.SetText(_owner.CustomFormat);
        }

        /// <summary>
        /// Only the two date text fields are reported, and only while the editors are shown. The
        /// slider is never listed.
        /// </summary>
        public List<Element> GetVisibleElements()
        {
            List<Element> result = new List<Element>();

            if (_owner.EditorsVisible)
            {
                result.Add(_lowerDateEditor.DateText);
                result.Add(_upperDateEditor.DateText);
            }

            return result;
        }
    }

    /// <summary>
    /// Slider handle for the date panel. Its tooltip shows the handle's day position as a date,
    /// Minimum plus Value days.
    /// </summary>
    internal class DateRangeSliderAdapter : SliderHandle
    {
        private readonly DateRangeFilter _owner;
        public DateRangeSliderAdapter(DateRangeFilter owner, bool upper = false)
            : base(upper)
        {
            _owner = owner;
        }

        public override object GetToolTipTarget()
        {
            return _owner.Minimum.AddDays(Value);
        }
    }

    #endregion

    #region RangeFilterPanel

    /// <summary>
    /// Numeric range panel: two number editors above a two-handle slider that uses the owner's
    /// Minimum and Maximum directly. Values are rounded to the owner's Digits before they are shown
    /// or committed.
    /// </summary>
    internal class RangeFilterPanel : ColumnPanel, IFilterPanel, IFilterElement
    {
        private readonly NumericSpinner _lowerNumericEditor;
        private readonly NumericSpinner _upperNumericEditor;
        private readonly TextElement _lowerLabel;
        private readonly TextElement _upperLabel;
        private readonly Slider _slider;
        private readonly RowPanel _editorsPanel;
        private readonly RangeFilter _owner;

        public RangeFilterPanel(RangeFilter owner)
        {
            _owner = owner;
            _owner.PropertyChanged += _owner_PropertyChanged;

            Style = new Style()
            {
                HorizontalAlignment = Alignment.Near,
                ChildSpacing = new Size(0, 6)
            };

            _lowerNumericEditor = new NumericSpinner()
            {
                Width = owner.EditorWidth,
                ShowSpinButtons = true
            };
            _lowerNumericEditor.ValueChanged2 += _lowerNumericEditor_ValueChanged;

            _upperNumericEditor = new NumericSpinner()
            {
                Width = owner.EditorWidth,
                ShowSpinButtons = true,
            };
            _upperNumericEditor.ValueChanged2 += _upperNumericEditor_ValueChanged;

            _lowerLabel = new TextElement()
            {
                Style = new Style(),
                Text = RuntimeStrings.From,
            };

            _upperLabel = new TextElement()
            {
                Style = new Style(),
                Text = RuntimeStrings.To
            };

            _editorsPanel = new RowPanel();
            _editorsPanel.Children.Add(_lowerLabel);
            _editorsPanel.Children.Add(_lowerNumericEditor);
            _editorsPanel.Children.Add(_upperLabel);
            _editorsPanel.Children.Add(_upperNumericEditor);
            Children.Add(_editorsPanel);

            var pointer1 = new RangeSliderAdapter(owner, false);
            var pointer2 = new RangeSliderAdapter(owner, true);

            _slider = new Slider(pointer1, pointer2)
            {
                Style = new Style()
            };
            // As in the date panel, the Changing events update only the editors, and the Changed
            // events also commit to the owner.
            _slider.LowerChanging += _slider_PropertyChanged;
            _slider.UpperChanging += _slider_UpperValueChanged;
            _slider.LowerChanged += _slider_LowerInputValueChanged;
            _slider.UpperChanged += _slider_UpperInputValueChanged;
            Children.Add(_slider);

            Update();
        }

        /// <summary>
        /// Re-syncs the slider range, both editor values, visibility, step and width from the
        /// owner.
        /// </summary>
        private void Update()
        {
            _slider.MaximumValue = _owner.Maximum;
            _slider.MinimumValue = _owner.Minimum;

            _slider.Visible = _owner.SliderVisible;

            _upperNumericEditor.Value = _owner.UpperValue;
            _lowerNumericEditor.Value = _owner.LowerValue;

            _editorsPanel.Visible = _owner.EditorsVisible;

            _lowerNumericEditor.Step = _owner.Increment;
            _upperNumericEditor.Step = _owner.Increment;

            _lowerNumericEditor.Width = _owner.EditorWidth;
            _upperNumericEditor.Width = _owner.EditorWidth;

            // LineEdit hides the spin buttons and SpinEditor shows them. Any other value leaves
            // them as they are.
            switch (_owner.EditorsType)
            {
                case EditorsType.LineEdit:
                    _lowerNumericEditor.ShowSpinButtons = false;
                    _upperNumericEditor.ShowSpinButtons = false;
                    break;
                case EditorsType.SpinEditor:
                    _lowerNumericEditor.ShowSpinButtons = true;
                    _upperNumericEditor.ShowSpinButtons = true;
                    break;
            }
        }

        public void ApplyStyle(BaseTheme theme)
        {
            DataFilterTheme t = theme as DataFilterTheme;
            _slider.ApplyTheme(t);
            _lowerLabel.Style.FontPadding = true;
            _lowerLabel.Style.Padding = new Thickness(4, 2);
            _upperLabel.Style.FontPadding = true;
            _upperLabel.Style.Padding = new Thickness(4, 2);
            _lowerNumericEditor.ApplyTheme(t);
            _upperNumericEditor.ApplyTheme(t);
            _lowerLabel.SetDirty();
            _upperLabel.SetDirty();
            SetDirty();
        }

        private void _owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Mirrors the moving lower handle into its editor, rounded to Digits. For example, Digits
        /// 2 turns 3.14159 into 3.14. Math.Round rounds midpoints to even by default.
        /// </summary>
        private void _slider_PropertyChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.LowerValue, _owner.Digits);
            _lowerNumericEditor.Value = value;
        }
        private void _slider_UpperValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.UpperValue, _owner.Digits);
            _upperNumericEditor.Value = value;
        }

        private void _upperNumericEditor_ValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_upperNumericEditor.Value, _owner.Digits);

            _slider.UpperValue = value;
            _upperNumericEditor.Value = _slider.UpperValue;
        }

        /// <summary>
        /// The rounded input is given to the slider and then read back, so the editor shows the
        /// value the slider kept.
        /// </summary>
        private void _lowerNumericEditor_ValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_lowerNumericEditor.Value, _owner.Digits);

            _slider.LowerValue = value;
            _lowerNumericEditor.Value = _slider.LowerValue;
        }

        /// <summary>
        /// Commits a finished lower-handle drag. The rounded value is written to the editor, the
        /// slider and the owner, so all three agree.
        /// </summary>
        private void _slider_LowerInputValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.LowerValue, _owner.Digits);

            _lowerNumericEditor.Value = value;
            _slider.LowerValue = value;

            _owner.SetLowerValue(value, true);
        }

        private void _slider_UpperInputValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.UpperValue, _owner.Digits);

            _upperNumericEditor.Value = value;
            _slider.UpperValue = value;

            _owner.SetUpperValue(value, true);
        }

        /// <summary>
        /// Reports the editors' text boxes only while the editors are shown.
        /// </summary>
        public List<Element> GetVisibleElements()
        {
            List<Element> result = new List<Element>();
            if (_owner.EditorsVisible)
            {
                result.Add(_lowerNumericEditor.TextBox);
                result.Add(_upperNumericEditor.TextBox);
            }

            return result;
        }
    }

    /// <summary>
    /// Slider handle for the numeric panel. Its tooltip shows the handle value rounded to the
    /// owner's Digits.
    /// </summary>
    internal class RangeSliderAdapter : SliderHandle
    {
        private readonly RangeFilter _owner;
        public RangeSliderAdapter(RangeFilter owner, bool upper = false)
            : base(upper)
        {
            _owner = owner;
        }

        public override object GetToolTipTarget()
        {
            return Math.Round(Value, _owner.Digits);
        }
    }
    #endregion
}
