// Written from its callers (no part holds it): the UI Automation fragment of the column picker's search box
// (296's SearchTextBox creates it on WM_GETOBJECT; UiaColumnPickerListView lists it first among its children),
// made like its sibling UiaCheckBoxButtonElement: an edit with the Value pattern.
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility;

namespace C1.Win.BrateTra.ColumnPicker
{
    class UiaTextBoxSearch : IRawElementProviderFragment, IValueProvider
    {
        private readonly SearchTextBox _textBox;
        private UiaColumnPickerListView _uiaParent;

        internal bool Focused => _textBox.Focused;

        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        public IRawElementProviderSimple HostRawElementProvider => null;

        public IRawElementProviderFragmentRoot FragmentRoot => _uiaParent;

        public Rect BoundingRectangle
        {
            get
            {
                if (_textBox.HostControl == null)
                    return Rect.Empty;
                var rect = _textBox.HostControl.RectangleToScreen(_textBox.Bounds);
                return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public bool IsReadOnly => false;

        public string Value => _textBox.Text;

        internal UiaTextBoxSearch(SearchTextBox textBox)
        {
            _textBox = textBox;
            _textBox.GotFocus += TextBox_GotFocus;
            _textBox.TextChanged += TextBox_TextChanged;
        }

        internal void SetUiaParent(UiaColumnPickerListView parent)
        {
            _uiaParent = parent;
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent);
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ValuePatternIdentifiers.ValueProperty, null, _textBox.Text));
        }

        internal void ReleaseResources()
        {
            _textBox.GotFocus -= TextBox_GotFocus;
            _textBox.TextChanged -= TextBox_TextChanged;
        }

        public void SetValue(string value)
        {
            _textBox.Text = value;
        }

        public object GetPatternProvider(int patternId)
        {
            return patternId == ValuePatternIdentifiers.Pattern.Id ? this : null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
                return ControlType.Edit.Id;
            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
                return _textBox.Enabled;
            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id
                || propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id
                || propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id
                || propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id)
                return true;
            if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
                return BoundingRectangle;
            return null;
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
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
            // the check boxes count from 1
            return new[] { AutomationInteropProvider.AppendRuntimeId, 0 };
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        public void SetFocus()
        {
            _textBox.Focus();
        }
    }
}
