/*
 * Exposes one check-box item of the column picker list to UI Automation as a list-item fragment
 * with the Toggle and ScrollItem patterns. UiaColumnPickerListView creates it with a numeric id,
 * and it sends parent and sibling navigation, on-screen checks and scrolling back to that list
 * provider while reading state straight from the CheckBoxButtonWithEvents it wraps. The
 * constructor subscribes to the item's focus and enabled events to raise UIA events, and
 * ReleaseResources detaches those handlers again. CheckOffscreen is driven by the list provider
 * each time the list scrolls.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Framework;
using C1.Win.Accessibility;

namespace C1.Win.BrateTra.ColumnPicker
{
    class UiaCheckBoxButtonElement : IRawElementProviderFragment, IToggleProvider, IScrollItemProvider
    {
        private UiaColumnPickerListView _uiaParent;
        private CheckBoxButtonWithEvents _checkBoxButtonElement;
        /// <summary>
        /// Tracked locally because the change event carries no value; assumes each event means the
        /// state flipped and that it starts at the item's state when this provider is created.
        /// </summary>
        private bool _lastEnabled;
        /// <summary>
        /// Numbered from 1 in item order by the list provider and appended to the root's runtime id
        /// in GetRuntimeId.
        /// </summary>
        private int _id;
        /// <summary>
        /// Starts false, so the first CheckOffscreen raises an event only if the item is then off
        /// screen.
        /// </summary>
        private bool _lastOffscreen;

        internal bool Focused => _checkBoxButtonElement.Focused;
        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Null because this item has no window of its own; the fragment root supplies the host
        /// provider.
        /// </summary>
        public IRawElementProviderSimple HostRawElementProvider => null;

        /// <summary>
        /// Maps Checked to On or Off; Indeterminate is never reported.
        /// </summary>
        public ToggleState ToggleState => _checkBoxButtonElement.Checked ? ToggleState.On : ToggleState.Off;

        public Rect BoundingRectangle
        {
            get
            {
                // An item not placed in a host control has no screen position, so an empty
                // rectangle is reported.
                if (_checkBoxButtonElement.HostControl == null)
                    return Rect.Empty;

                // Bounds is relative to the host control's client area and is converted to screen
                // coordinates; e.g. Bounds at (10,20) in a control whose client origin sits at
                // screen (300,400) gives (310,420).
                var rect = _checkBoxButtonElement.HostControl.RectangleToScreen(_checkBoxButtonElement.Bounds);
                return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot => _uiaParent;



        public UiaCheckBoxButtonElement(CheckBoxButtonWithEvents checkBoxButtonElement, UiaColumnPickerListView parent, int id)
        {
            _checkBoxButtonElement = checkBoxButtonElement;
            _lastEnabled = _checkBoxButtonElement.Enabled;
            _checkBoxButtonElement.FocusChanged += CheckBoxButtonElement_FocusChanged;
            _checkBoxButtonElement.EnabledChanged += CheckBoxButtonElement_EnabledChanged;
            _id = id;
            _uiaParent = parent;
        }

        private void CheckBoxButtonElement_EnabledChanged(object sender, EventArgs e)
        {
            // The event sends the tracked old value and its negation because the source event
            // carries no state of its own.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, _lastEnabled, !_lastEnabled));
            _lastEnabled = !_lastEnabled;
        }

        private void CheckBoxButtonElement_FocusChanged(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent);
        }

        internal void ReleaseResources()
        {
            _checkBoxButtonElement.FocusChanged -= CheckBoxButtonElement_FocusChanged;
            _checkBoxButtonElement.EnabledChanged -= CheckBoxButtonElement_EnabledChanged;
        }

        internal void CheckOffscreen()
        {
            // Off screen is the inverse of the list view's on-screen test for this element; the
            // event fires only when that result differs from the value of the previous call.
            var newValue = !_uiaParent.IsElementOnScreen(_checkBoxButtonElement);
            if (newValue != _lastOffscreen)
            {
                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, _lastOffscreen, newValue));
                _lastOffscreen = newValue;
            }
        }

        public object GetPatternProvider(int patternId)
        {
            // Both supported patterns are implemented by this object itself; any other pattern id
            // gets null.
            if (patternId == TogglePatternIdentifiers.Pattern.Id || patternId == ScrollItemPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            // Property ids not matched below return null, leaving UI Automation to use its default
            // for them.
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return _checkBoxButtonElement.Text;
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                // Reported as a list item, while the item-type property carries the check-box
                // control type id.
                return ControlType.ListItem.Id;
            }
            if (propertyId == AutomationElementIdentifiers.ItemTypeProperty.Id)
            {
                return ControlType.CheckBox.Id;
            }
            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                return _checkBoxButtonElement.Enabled;
            }
            if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
            {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
            {
                return BoundingRectangle;
            }
            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.IsTogglePatternAvailableProperty.Id)
            {
                return true;
            }

            return null;
        }

        public void Toggle()
        {
            // Flips Checked directly; ToggleState is then read back from the same property.
            _checkBoxButtonElement.Checked = !_checkBoxButtonElement.Checked;
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                // Only Parent and the two sibling directions are handled; FirstChild and LastChild
                // fall through to null because the item has no children, and siblings are null
                // when there is no parent.
                case NavigateDirection.Parent:
                    return FragmentRoot;
                case NavigateDirection.PreviousSibling:
                    return _uiaParent?.GetPrevSibling(this);
                case NavigateDirection.NextSibling:
                    return _uiaParent?.GetNextSibling(this);
            }
            return null;
        }

        public int[] GetRuntimeId()
        {
            // AppendRuntimeId makes the item's runtime id extend the fragment root's, so items
            // differ only by _id.
            return new[] { AutomationInteropProvider.AppendRuntimeId, _id };
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        public void SetFocus()
        {
            _checkBoxButtonElement.Focus();
        }

        /// <summary>
        /// Scrolling is done by the list view, which owns the scroll panel.
        /// </summary>
        public void ScrollIntoView()
        {
            _uiaParent.ScrollToElement(_checkBoxButtonElement);
        }


    }
}
