using System;
using System.Linq;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Windows;
using C1.Win.Accessibility;

namespace C1.Win.GaldaZo.UIAutomation
{
    /// <summary>
    /// Provider for one toolbar item. Items are not controls, so this class carries its own events
    /// and properties and uses the host toolbar for coordinates and the tree.
    /// </summary>
    internal class HighlightingToolBarItemProvider : IRawElementProviderFragment, IInvokeProvider
    {
        internal HighlightingToolBarItem Item;
        private HighlightingToolBar _host;
        internal int ItemIndex;
        internal HighlightingToolBarItemProvider(HighlightingToolBarItem item, HighlightingToolBar tb, int index)
        {
            Item = item;
            _host = tb;
            ItemIndex = index;
        }
        /// <summary>
        /// These flags work like the base class flags: once detached, the provider stays detached.
        /// </summary>
        internal bool IsAttached { get; private set; }
        internal bool IsDetached { get; private set; }

        internal void Attach()
        {
            if (IsAttached)
            {
                return;
            }

            // The flag is set first, so a re-entrant call made while raising the name event
            // returns early.
            IsAttached = true;
            Item.GotFocus += OnFocusedChanged;
            Item.LostFocus += OnFocusedChanged;
            Item.VisibleChanged += OnItem_VisibleChanged;
            Item.EnabledChanged += OnItem_EnabledChanged;
            Item.Click += OnOpenerClick;
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.NameProperty, null, Item.Name));
        }
        internal void Detach()
        {
            if (IsDetached)
            {
                return;
            }
            Item.GotFocus -= OnFocusedChanged;
            Item.LostFocus -= OnFocusedChanged;
            Item.VisibleChanged -= OnItem_VisibleChanged;
            Item.EnabledChanged -= OnItem_EnabledChanged;
            Item.Click -= OnOpenerClick;
            IsDetached = true;
        }

        private void OnItem_EnabledChanged(object sender, EventArgs e)
        {
            var value = Item.Enabled;
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(
                AutomationElementIdentifiers.IsEnabledProperty,
                !value,
                value));
        }


        private void OnItem_VisibleChanged(object sender, EventArgs e)
        {
            var value = Item.Visible;
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(
                AutomationElementIdentifiers.IsOffscreenProperty,
                value,
                !value));
        }
        private void OnFocusedChanged(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
        }
        private void OnOpenerClick(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(InvokePatternIdentifiers.InvokedEvent, null);
        }

        #region ** IRawElementProviderFragment
        public object GetPatternProvider(int patternId)
        {
            if (patternId == InvokePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
            {
                return BoundingRectangle;
            }
            else if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
            {
                return Item.GetType().ToString();
            }
            else if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id
                || propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                return true;
            }
            else if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                return Item.Enabled;
            }
            else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                // CanSelect is used because the item is given focus through Select.
                return Item.CanSelect;
            }
            else if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
            {
                return !Item.Visible;
            }
            else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return Item.Name;
            }
            else if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Button.Id;
            }
            return null;
        }


        /// <summary>
        /// Set the keyboard focus to this element. If the element accepts the 
        /// keyboard focus (as determined by the IsKeyboardFocusable property) 
        /// and no other element already has the focus, the element should give 
        /// keyboard focus to itself.
        /// </summary>
        public virtual void SetFocus()
        {
            Item.Select();
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }


        /// <summary>
        /// Returns an array of 32-bit integers providing a unique identifier 
        /// for the element, so that elements can be uniquely identified and 
        /// compared with other elements.
        /// </summary>
        /// <returns></returns>
        public int[] GetRuntimeId()
        {
            // The id is a fixed prefix of 3 plus the item index; for example, item 2 gives {3, 2}.
            // Two items with the same index on different toolbars get the same id.
            return new int[] { 
            3, ItemIndex
            };
        }

        /// <summary>
        /// Move in the specified direction from a user interface element. 
        /// If the eldest sibling is requested while the current fragment is 
        /// the eldest fragment in the sibling navigation scheme, null is 
        /// returned.
        /// </summary>
        /// <param name="direction">Navigation direction.</param>
        /// <returns>The next element in the specified direction within the 
        /// navigation scheme.</returns>
        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            // Siblings are taken from the host's fragment roots by item position, so this relies
            // on those roots being listed in the same order as Items.
            var b = ((IRawElementProviderFragment)_host.UiaElement).GetEmbeddedFragmentRoots();
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return (IRawElementProviderFragment)_host.UiaElement;
                case NavigateDirection.NextSibling:
                    for (int i = 0; i < _host.Items.Count; i++)
                    {
                        if (_host.Items[i] == Item)
                        {
                            // At either end of the Items list there is no sibling, so null is
                            // returned without reading the array.
                            if (i == _host.Items.Count - 1)
                            {
                                return null;
                            }
                            else
                            {
                                // The roots may be fewer than the items, for example when some are
                                // hidden, so the index is checked against the array length.
                                if (i + 1 >= b.Length)
                                {
                                    return null;
                                }
                                return b[i + 1] as IRawElementProviderFragment;
                            }
                        }
                    }
                    break;
                case NavigateDirection.PreviousSibling:
                    for (int i = 0; i < _host.Items.Count; i++)
                    {
                        if (_host.Items[i] == Item)
                        {
                            if (i == 0)
                            {
                                return null;
                            }
                            else
                            {
                                if (i - 1 >= b.Length)
                                {
                                    return null;
                                }
                                return b[i - 1] as IRawElementProviderFragment;
                            }
                        }
                    }
                    break;
            }
            return null;


        }

        /// <summary>
        /// Gets a bounding rectangle including only the element's "clickable" space. If an element is rotated
        /// (if the GetClickablePoint method can return false), the element's bounds should be rotated
        /// to the same degree.
        /// </summary>
        public System.Windows.Rect BoundingRectangle
        {
            get
            {
                // Item bounds are relative to the host toolbar, so the host converts them to
                // screen coordinates.
                var rc = _host.RectangleToScreen(Item.Bounds);
                return new System.Windows.Rect(rc.X, rc.Y, rc.Width, rc.Height);
            }
        }

        /// <summary>
        /// Gets the provider of the hosting toolbar.
        /// </summary>
        public IRawElementProviderSimple HostRawElementProvider
        {
            get
            {
                return _host.UiaElement;
            }
        }

        /// <summary>
        /// Gets an element that is the root of a logical tree of elements, such as a web frame; 
        /// or a null reference if the current fragment omits the root property.
        /// </summary>
        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get
            {
                return (IRawElementProviderFragmentRoot)_host.UiaElement;
            }
        }
        #endregion

        #region ** IInvokeProvider
        public void Invoke()
        {
            Item.PerformClick();
        }

        #endregion

        #region ** IRawElementProviderSimple
        public ProviderOptions ProviderOptions
        {
            get
            {
                return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
            }
        }
        #endregion
    }
}
