/*
 * Serves as the UI Automation fragment root for the column picker list view, whose children are
 * the search box provider, once attached, followed by one UiaCheckBoxButtonElement per grid column
 * item. Initialize subscribes to the list view's bounds, enabled, focus and scroll events, builds
 * the child providers and raises structure and property events; ReleaseResources undoes this and
 * lets Initialize run again. Because the search box provider is built lazily on its first
 * automation request, Initialize either attaches it at once or waits for UiaObjectCreated. The
 * Scroll pattern maps onto the list's vertical scroll bar only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Framework;
using C1.Win.Accessibility;

namespace C1.Win.BrateTra.ColumnPicker
{
    class UiaColumnPickerListView : IRawElementProviderFragmentRoot, IScrollProvider
    {
        /// <summary>
        /// Null until the search box provider exists and has been attached through
        /// SetUiaTextBoxSearch.
        /// </summary>
        private UiaTextBoxSearch _uiaTextBoxSearch;
        private ColumnPickerListView _columnPickerListView;
        /// <summary>
        /// Parent fragment for Navigate; while it is null the root reports an empty bounding
        /// rectangle.
        /// </summary>
        private IRawElementProviderFragment _uiaParent;
        /// <summary>
        /// Flipped on each EnabledChanged rather than read from the control, so it starts false
        /// whatever the control's state is.
        /// </summary>
        private bool _lastEnabled;
        /// <summary>
        /// All children in navigation order: the search box at index 0 once attached, then the
        /// column items.
        /// </summary>
        private List<IRawElementProviderFragment> _uiaItems;
        /// <summary>
        /// Column items only, used for offscreen checks, focus lookup and releasing their handlers.
        /// </summary>
        private List<UiaCheckBoxButtonElement> _columnUiaItems;

        /// <summary>
        /// True between a completed Initialize and the next ReleaseResources.
        /// </summary>
        internal bool Initialized { get; private set; }

        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        public IRawElementProviderSimple HostRawElementProvider
        {
            get
            {
                // After disposal there is no handle to ask for, so no host provider is returned.
                if (_columnPickerListView.IsDisposed)
                    return null;
                return AutomationInteropProvider.HostProviderFromHandle(_columnPickerListView.Handle);
            }
        }

        public Rect BoundingRectangle
        {
            get
            {
                if (_uiaParent == null)
                    return Rect.Empty;

                // Reports the list view's bounds converted to screen coordinates.
                return _columnPickerListView.RectangleToScreen(_columnPickerListView.Bounds).ToRect();
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot => this;

        public double HorizontalScrollPercent => -1;

        /// <summary>
        /// Scroll bar value as a percentage of its maximum, e.g. Value 50 with Maximum 200 gives
        /// 25.
        /// </summary>
        public double VerticalScrollPercent => (double)_columnPickerListView.ScrollPanel.ScrollBarVertical.Value / _columnPickerListView.ScrollPanel.ScrollBarVertical.Maximum * 100;

        public double HorizontalViewSize => 100;

        /// <summary>
        /// Visible share of the column list, e.g. a 150-pixel panel over a 300-pixel column area
        /// gives 50.
        /// </summary>
        public double VerticalViewSize => (double)_columnPickerListView.ScrollPanel.Height / _columnPickerListView.GridColumns.Height * 100;

        public bool HorizontallyScrollable => false;

        public bool VerticallyScrollable => true;

        internal UiaColumnPickerListView(ColumnPickerListView columnPickerListView, IRawElementProviderFragment uiaParent)
        {
            _uiaParent = uiaParent;
            _columnPickerListView = columnPickerListView;
            _columnUiaItems = new List<UiaCheckBoxButtonElement>();
            _uiaItems = new List<IRawElementProviderFragment>();
        }

        internal void Initialize()
        {
            // The guard makes repeated calls do nothing until ReleaseResources clears the flag.
            if (Initialized)
                return;

            // ReleaseResources removes these same five handlers.
            _columnPickerListView.BoundsChanged += ColumnPickerListView_BoundsChanged;
            _columnPickerListView.EnabledChanged += ColumnPickerListView_EnabledChanged;
            _columnPickerListView.LostFocus += ColumnPickerListView_LostFocus;
            _columnPickerListView.GotFocus += ColumnPickerListView_GotFocus;
            _columnPickerListView.ScrollChanged += ColumnPickerListView_ScrollChanged;

            //text box search
            if (_columnPickerListView.SearchPanel != null)
            {
                // The search box may not have received its first automation request yet, in which
                // case it has no provider to attach and the event subscription below attaches it
                // later.
                var textBoxSearch = _columnPickerListView.SearchPanel.TextBoxSearch;
                _uiaTextBoxSearch = textBoxSearch.UiaTextBoxSearch;
                if (_uiaTextBoxSearch != null)
                {
                    SetUiaTextBoxSearch(_uiaTextBoxSearch);
                }
                else
                {
                    textBoxSearch.UiaObjectCreated += TextBoxWithSearch_UiaObjectCreated;
                }
            }


            // Ids start at 1 and follow GridColumnItems order; each becomes the item's runtime id
            // suffix.
            var id = 1;

            //items
            foreach (var item in _columnPickerListView.GridColumnItems)
            {
                var ele = new UiaCheckBoxButtonElement(item.Value, this, id++);
                _columnUiaItems.Add(ele);
                _uiaItems.Add(ele);
                // Each added child is announced as a structure change, and its text as a name
                // change.
                this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildAdded, ele.GetRuntimeId()));

                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.NameProperty, null, item.Value.Text));

            }

            // Announces the root as now on screen once all children exist.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, true, false));
            Initialized = true;
        }

        

        private void ColumnPickerListView_GotFocus(object sender, EventArgs e)
        {
            // Gaining and losing focus both raise the same focus-changed event.
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent);
        }

        private void ColumnPickerListView_LostFocus(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent);
        }

        private void ColumnPickerListView_EnabledChanged(object sender, EventArgs e)
        {
            // Sends the tracked value and its negation, then flips it, because the event carries
            // no state.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, _lastEnabled, !_lastEnabled));
            _lastEnabled = !_lastEnabled;
        }

        private void ColumnPickerListView_BoundsChanged(object sender, BoundsChangedEventArgs e)
        {
            // The new rectangle is recomputed from the list view in screen coordinates rather than
            // taken from the event's NewValue.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty,
                e.OldValue.ToDouble(),
                _columnPickerListView.RectangleToScreen(_columnPickerListView.Bounds).ToDouble()));
        }

        private void TextBoxWithSearch_UiaObjectCreated(object sender, EventArgs e)
        {
            var textBoxWithSearch = (SearchTextBox)sender;
            // Detaching first makes the attach happen once even if the event is raised again.
            textBoxWithSearch.UiaObjectCreated -= TextBoxWithSearch_UiaObjectCreated;
            SetUiaTextBoxSearch(textBoxWithSearch.UiaTextBoxSearch);
        }

        private void SetUiaTextBoxSearch(UiaTextBoxSearch uiaTextBoxSearch)
        {
            _uiaTextBoxSearch = uiaTextBoxSearch;
            // Inserted at the front so navigation and hit testing meet the search box before the
            // column items.
            _uiaItems.Insert(0, _uiaTextBoxSearch);
            this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildAdded, _uiaTextBoxSearch.GetRuntimeId()));
            _uiaTextBoxSearch.SetUiaParent(this);
        }

        private void ColumnPickerListView_ScrollChanged(object sender, EventArgs e)
        {
            // Each item raises an IsOffscreen change only if its visibility flipped with this
            // scroll.
            _columnUiaItems.ForEach(x => x.CheckOffscreen());
        }

        internal IRawElementProviderFragment GetNextSibling(IRawElementProviderFragment current)
        {
            // Skips up to and including current, then returns the next item or null after the
            // last; with [search, A, B], A gives B and B gives null.
            return _uiaItems.SkipWhile(x => x != current).Skip(1).FirstOrDefault();
        }

        internal IRawElementProviderFragment GetPrevSibling(IRawElementProviderFragment current)
        {
            // Returns the last of the items before current; with [search, A, B], A gives search
            // and search gives null.
            return _uiaItems.TakeWhile(x => x != current).LastOrDefault();
        }

        internal IRawElementProviderFragment GetFirstChild()
        {
            return _uiaItems?.FirstOrDefault();
        }
        internal IRawElementProviderFragment GetLastChild()
        {
            return _uiaItems?.LastOrDefault();
        }

        internal Rectangle RectangleToScreen(Rectangle bounds)
        {
            return _columnPickerListView.RectangleToScreen(bounds);
        }

        internal bool IsElementOnScreen(C1.Framework.Element element)
        {
            return _columnPickerListView.IsElementOnScreen(element, true);
        }

        internal void ScrollToElement(CheckBoxButtonElement element)
        {
            _columnPickerListView.ScrollToElement(element);
        }

        internal void ReleaseResources()
        {
            // Removes the list-view handlers Initialize added.
            _columnPickerListView.BoundsChanged -= ColumnPickerListView_BoundsChanged;
            _columnPickerListView.EnabledChanged -= ColumnPickerListView_EnabledChanged;
            _columnPickerListView.LostFocus -= ColumnPickerListView_LostFocus;
            _columnPickerListView.GotFocus -= ColumnPickerListView_GotFocus;
            _columnPickerListView.ScrollChanged -= ColumnPickerListView_ScrollChanged;

            if (_columnPickerListView.SearchPanel != null)
            {
                // Clearing the text box's provider means its next automation request builds a new
                // one and raises UiaObjectCreated again.
                _columnPickerListView.SearchPanel.TextBoxSearch.UiaTextBoxSearch?.ReleaseResources();
                _columnPickerListView.SearchPanel.TextBoxSearch.UiaTextBoxSearch = null;
            }

            // Items detach from their check boxes before both lists are emptied.
            _columnUiaItems.ForEach(x => x.ReleaseResources());
            _columnUiaItems.Clear();
            _uiaItems.Clear();

            // Resetting lets Initialize run again, and the item lists are cleared, so a
            // re-initialize rebuilds them.
            Initialized = false;

        }

        public object GetPatternProvider(int patternId)
        {
            if(patternId == ScrollPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return "ColumnPicker";
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Group.Id;
            }
            if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
            {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.ClickablePointProperty.Id)
            {
                return new System.Windows.Point(0, 0);
            }
            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                return _columnPickerListView.Enabled;
            }
            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return true;
            }


            return null;
        }

        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            // Hit testing returns the first child whose screen rectangle contains the point,
            // checking the search box first; null when no child contains it.
            return _uiaItems.FirstOrDefault(z => z.BoundingRectangle.Contains(x, y));
        }


        public IRawElementProviderFragment GetFocus()
        {
            // The search box takes precedence; otherwise the first focused column item, or null
            // when neither has focus.
            if (_uiaTextBoxSearch != null && _uiaTextBoxSearch.Focused)
            {
                return _uiaTextBoxSearch;
            }
            return _columnUiaItems.FirstOrDefault(x => x.Focused);
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            // Only Parent, FirstChild and LastChild apply to the root; sibling directions return
            // null.
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return _uiaParent;
                case NavigateDirection.FirstChild:
                    return GetFirstChild();
                case NavigateDirection.LastChild:
                    return GetLastChild();
            }
            return null;
        }

        public int[] GetRuntimeId()
        {
            return null;
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            // Returns every child, search box included, as an array built from the current list.
            var secondaryProviders = _uiaItems.ToArray();
            return secondaryProviders;
        }

        public void SetFocus()
        {
            _columnPickerListView.Focus();
        }

        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            // The horizontal amount is ignored because the list scrolls only vertically, and
            // NoAmount leaves the position unchanged; e.g. Value 40 with SmallChange 10 becomes 50
            // on SmallIncrement.
            switch (verticalAmount)
            {
                case ScrollAmount.SmallIncrement:
                    _columnPickerListView.ScrollPanel.ScrollBarVertical.Value += _columnPickerListView.ScrollPanel.ScrollBarVertical.SmallChange;
                    break;
                case ScrollAmount.SmallDecrement:
                    _columnPickerListView.ScrollPanel.ScrollBarVertical.Value -= _columnPickerListView.ScrollPanel.ScrollBarVertical.SmallChange;
                    break;
                case ScrollAmount.LargeIncrement:
                    _columnPickerListView.ScrollPanel.ScrollBarVertical.Value += _columnPickerListView.ScrollPanel.ScrollBarVertical.LargeChange;
                    break;
                case ScrollAmount.LargeDecrement:
                    _columnPickerListView.ScrollPanel.ScrollBarVertical.Value -= _columnPickerListView.ScrollPanel.ScrollBarVertical.LargeChange;
                    break;
            }
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            // The horizontal percent is dropped; the vertical one goes to the list view as given.
            _columnPickerListView.SetScrollPercent(verticalPercent);
        }
    }
}
