using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.Accessibility.Items;
using C1.Win.Util;

namespace C1.Win.Accessibility
{
    /// <summary>
    /// Represents the base class for UI Automation items.
    /// </summary>
    public abstract class UiaItem : IRawElementProviderFragmentRoot
    {
        /// <summary>
        /// The UI Automation identifier that represents the type of control for an Automation element.
        /// </summary>
        protected abstract int UiaControlType { get; }

        /// <summary>
        /// Position of this item in its parent's child list, set once in Initialize; it becomes the
        /// last element of the runtime id, so it stays 0 for a root item.
        /// </summary>
        private int _uiaRuntimeId;
        private bool _initialized;
        private readonly Control _rootControl;
        private readonly Control _itemControl;
        /// <summary>
        /// Shared by every item in the process, so enabling or clearing it affects all trees at
        /// once.
        /// </summary>
        private static UiaItemsCache _uiaCache;
        private readonly ISupportUiaContainer _sourceContainer;
        private List<UiaItem> _uiaItems = new List<UiaItem>();

        internal virtual bool SuppressEvents { get; set; }
        internal List<UiaItem> ChildItems { get => _uiaItems; private set => _uiaItems = value; }

        /// <summary>
        /// Gets the items cache.
        /// </summary>
        protected static UiaItemsCache ItemsCache => _uiaCache ?? (_uiaCache = new UiaItemsCache());

        /// <summary>
        /// Gets the source item.
        /// </summary>
        protected ISupportUia SourceItem { get; }

        /// <summary>
        /// Gets the uia parent.
        /// </summary>
        internal UiaItem ParentItem { get; }

        /// <summary>
        /// Gets the control this element belongs to.
        /// </summary>
        protected Control RootControl
        {
            get
            {
                // A disposed or disposing control is reported as null, so callers fall back to
                // other coordinate sources instead of touching a dead handle.
                if (_rootControl == null || _rootControl.IsDisposed || _rootControl.Disposing)
                    return null;
                return _rootControl;
            }
        }

        /// <summary>
        /// Gets the control this element belongs to.
        /// </summary>
        protected Control ItemControl
        {
            get
            {
                if (_itemControl == null || _itemControl.IsDisposed || _itemControl.Disposing)
                    return null;
                return _itemControl;
            }
        }

        /// <summary>
        /// Gets or sets the UIA name.
        /// </summary>
        protected virtual string UiaName { get; set; }

        /// <summary>
        /// Gets a value that indicates whether a UI Automation element is off-screen.
        /// </summary>
        public bool IsOfscreen => SourceItem.IsOffscreen;

        /// <summary>
        /// Gets a value indicating whether this object has been initialized.
        /// </summary>
        public bool Initialized => _initialized;

        /// <summary>
        /// Gets or sets a value indicating whether the items cache is enabled.
        /// </summary>
        public bool ItemsCacheEnabled
        {
            get => ItemsCache.Enabled;
            set => ItemsCache.Enabled = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaItem"/> class.
        /// </summary>
        protected UiaItem(ISupportUia sourceItem, UiaItem uiaParent = null,
            Control rootControl = null, ISupportUiaContainer sourceContainer = null, string uiaName = null,
            Control itemControl = null, object objectToCache = null)
        {
            _sourceContainer = sourceContainer;

            _rootControl = rootControl;

            // A child without its own root control inherits the parent's, which lets
            // BoundingRectangle convert to screen coordinates through the same form.
            if (_rootControl == null && uiaParent != null)
                _rootControl = uiaParent.RootControl;

            _itemControl = itemControl;

            ParentItem = uiaParent;
            SourceItem = sourceItem;

            // An explicit name wins; otherwise a name already set by an overriding UiaName is
            // kept, and only an empty one falls back to the source item's name.
            if (uiaName != null)
                UiaName = uiaName;
            else if (string.IsNullOrEmpty(UiaName))
                UiaName = SourceItem.UiaName;

            // Registration happens in the constructor, before Initialize, so the item can be found
            // through the cache as soon as it exists.
            if (ItemsCache.Enabled && objectToCache != null)
                ItemsCache.AddOrUpdate(objectToCache, this);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Guards against double subscription: calling Initialize twice would attach every
            // event handler a second time.
            if (_initialized)
                return;

            DoInitialize();
            // The id is taken after DoInitialize but depends only on the parent's ChildItems, so
            // the parent must have added this item to its list before initializing it, as AddItems
            // does.
            if (ParentItem != null)
                _uiaRuntimeId = ParentItem.GetItemId(this);
            _initialized = true;
        }

        /// <summary>
        /// Uninitializes this instance.
        /// </summary>
        public void Uninitialize()
        {
            ClearItems();

            Unsubscribe();

            // An empty cache has nothing to search, so the lookup is skipped.
            if (ItemsCache.ItemCount == 0)
                return;

            var cachedItem = ItemsCache.FindKey(this);
            if (cachedItem != null)
                ItemsCache.RemoveItem(cachedItem);
        }

        /// <summary>
        /// Performs the initialization itself.
        /// </summary>
        protected virtual void DoInitialize()
        {
            Subscribe();

            if (!SuppressEvents)
                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.NameProperty, null, SourceItem.UiaName));

            // Validation runs before children are collected so a derived class can check its state
            // before AddItems reads the container.
            ValidateItems();
            AddItems();
        }

        /// <summary>
        /// Subscribes to related events.
        /// </summary>
        protected virtual void Subscribe()
        {
            SourceItem.BoundsChanged += _BoundsChanged;
            SourceItem.EnabledChanged += _EnabledChanged;
            SourceItem.LostFocus += _LostFocus;
            SourceItem.GotFocus += _GotFocus;
            SourceItem.VisibleChanged += _VisibleChanged;
        }

        /// <summary>
        /// Unsubscribes the related events.
        /// </summary>
        protected virtual void Unsubscribe()
        {
            SourceItem.BoundsChanged -= _BoundsChanged;
            SourceItem.EnabledChanged -= _EnabledChanged;
            SourceItem.LostFocus -= _LostFocus;
            SourceItem.GotFocus -= _GotFocus;
            SourceItem.VisibleChanged -= _VisibleChanged;
        }

        /// <summary>
        /// Checks for possible errors with child items.
        /// </summary>
        protected virtual void ValidateItems()
        {
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        protected int GetItemId(UiaItem uiaItem)
        {
            // Returns -1 when the item is not a child; the index shifts if earlier children are
            // removed, so ids are only stable between refreshes.
            return ChildItems.IndexOf(uiaItem);
        }

        private void AddItems()
        {
            // Items without a container are leaves and never get children or structure events.
            if (_sourceContainer == null)
                return;

            // get inner uia items
            ChildItems.AddRange(_sourceContainer.GetInnerItems(this));

            // initialize
            foreach (UiaItem uiaItem in ChildItems)
            {
                // Children are initialized only after the whole range is added, so each GetItemId
                // call sees its final index.
                uiaItem.Initialize();
            }

            // raise adding items event
            if (ChildItems.Count == 1 && !SuppressEvents)
                this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildAdded, GetRuntimeId()));
            else if (ChildItems.Count > 1 && !SuppressEvents)
                this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildrenBulkAdded, GetRuntimeId()));
        }

        /// <summary>
        /// Refreshes all inner Uia items.
        /// </summary>
        public void RefreshInnerItems()
        {
            ClearItems();

            // reanalyze items
            _initialized = false;
            AddItems();
            _initialized = true;
        }

        private void ClearItems()
        {
            // remove cached items
            if (ItemsCache.Enabled)
                RemoveCachedItems(ChildItems);

            // Handlers are detached across the whole subtree, not just direct children, so
            // descendants stop raising events for elements that no longer exist.
            UnsubscribeInnerItems(ChildItems);

            // raise removing items event
            var length = ChildItems.Count;
            // The list is emptied before the event so a client that queries the tree in response
            // already sees the removal.
            ChildItems.Clear(); // clear before event raising

            // No event is raised for a disposed control or one that is not on a form; a source
            // item that is not a Control at all also returns here, so such items never report
            // removals.
            if (SourceItem is Control control && control.IsDisposed ||
                 (_itemControl != null && _itemControl.IsDisposed) ||
                 !(SourceItem is Control fcontrol && fcontrol.FindForm() != null))
                return;

            if (length == 1 && !SuppressEvents)
                this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildRemoved, GetRuntimeId()));
            else if (length > 1 && !SuppressEvents)
                this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildrenBulkRemoved, GetRuntimeId()));
        }

        private void UnsubscribeInnerItems(List<UiaItem> items)
        {
            foreach (UiaItem item in items)
            {
                item.Unsubscribe();
                UnsubscribeInnerItems(item.ChildItems);
            }
        }

        private void RemoveCachedItems(List<UiaItem> items)
        {
            foreach (UiaItem item in items)
            {
                // Descendants are removed first, depth-first, before the item itself.
                RemoveCachedItems(item.ChildItems);

                // Stops the whole walk, including remaining siblings, once the cache is empty.
                if (ItemsCache.ItemCount == 0)
                    return;

                var cachedItem = ItemsCache.FindKey(item);
                if (cachedItem != null)
                    ItemsCache.RemoveItem(cachedItem);
            }
        }

        #region IRawElementProviderFragmentRoot

        /// <summary>
        /// Returns an IRawElementProviderFragment object that represents the element in this fragment that's used to set UI Automation focus.
        /// </summary>
        /// <param name="x">The screen coordinate x.</param>
        /// <param name="y">The screen coordinate y.</param>
        public virtual IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            foreach (UiaItem uiaItem in ChildItems)
            {
                if (uiaItem.SourceItem.Visible)
                {
                    // Hit-testing recurses into each visible child first so the deepest matching
                    // element wins; the child's own bounds are checked only if no descendant
                    // matched.
                    var fragmentRoot = uiaItem as IRawElementProviderFragmentRoot;
                    if (fragmentRoot is UiaItem result)
                    {
                        result = (UiaItem)fragmentRoot.ElementProviderFromPoint(x, y);
                        if (result != null && !result.IsOfscreen)
                            return result;
                    }

                    // Children are tested in list order, so with overlapping bounds the earlier
                    // child is returned.
                    if (uiaItem.BoundingRectangle.Contains(x, y) && !uiaItem.IsOfscreen)
                        return uiaItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the element that has UI Automation focus within this fragment.
        /// </summary>
        public IRawElementProviderFragment GetFocus()
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Finds the <see cref="UiaItem"/> in the cache according to passed source item.
        /// </summary>
        public static UiaItem FindUiaItemInCache(object sourceItem)
        {
            if (!ItemsCache.Enabled)
                throw new NotSupportedException("Cache is disabled.");

            return ItemsCache.GetItem(sourceItem);
        }

        #region event handlers

        /// <summary>
        /// The old value is taken as the inverse of the current one, because the source item does
        /// not report its previous visibility.
        /// </summary>
        private void _VisibleChanged(object sender, EventArgs e)
        {
            if (!SuppressEvents)
                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, SourceItem.Visible, !SourceItem.Visible));
        }

        private void _GotFocus(object sender, EventArgs e)
        {
            if (!SuppressEvents)
                this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent);
        }

        private void _LostFocus(object sender, EventArgs e)
        {
            if (!SuppressEvents)
                this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent);
        }

        private void _EnabledChanged(object sender, EventArgs e)
        {
            if (!SuppressEvents)
                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, !SourceItem.Enabled, SourceItem.Enabled));
        }

        private void _BoundsChanged(object sender, BoundsChangedEventArgs e)
        {
            // Bounds changes of off-screen items are not reported.
            if (!SuppressEvents && !IsOfscreen)
                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, e.OldValue.ToDouble(), e.NewValue.ToDouble()));
        }

        #endregion

        #region IRawElementProviderFragment

        /// <summary>
        /// Gets the bounding rectangle information for this element.
        /// </summary>
        public virtual Rect BoundingRectangle
        {
            get
            {
                // Coordinate base: the root control first, then the form of the item's own
                // control; with neither, source coordinates are used as given.
                Control form = RootControl;

                if (form == null && ItemControl != null)
                    form = ItemControl.FindForm();

                if (form == null || RootControl == SourceItem)
                    return new Rectangle(SourceItem.Location, SourceItem.Size).ToRect();
                
                // SourceItem provides the coordinates relative to its parent
                if (RootControl == null && ItemControl != null && ItemControl.Parent != null)
                    return ItemControl.Parent.RectangleToScreen(new Rectangle(SourceItem.Location, SourceItem.Size)).ToRect();

                // Parent offsets are summed up the source chain. For example, location (5,5) under
                // a parent at (10,20) under one at (100,0) gives (115,25) relative to the form.
                var point = SourceItem.Location;
                GetLocation(SourceItem, ref point);
                return form.RectangleToScreen(new Rectangle(point, SourceItem.Size)).ToRect();
            }
        }

        private void GetLocation(ISupportUia sourceItem, ref System.Drawing.Point point)
        {
            if (sourceItem.Parent == null)
                return;

            point.Offset(sourceItem.Parent.Location);
            GetLocation(sourceItem.Parent, ref point);
        }

        /// <summary>
        /// Gets the root node of the fragment.
        /// </summary>
        public virtual IRawElementProviderFragmentRoot FragmentRoot
        {
            get
            {
                IRawElementProviderFragmentRoot root = ParentItem;
                // A root item is its own fragment root; a child reports only its direct parent,
                // not the topmost item.
                return root ?? this;
            }
        }

        /// <summary>
        /// Gets the UI Automation provider for the host window or frame of this element.
        /// </summary>
        public virtual IRawElementProviderSimple HostRawElementProvider
        {
            get
            {
                // Only items backed by their own window, or the topmost item, provide a host
                // provider; other children return null and are reached through their parent.
                if (ItemControl != null)
                    return AutomationInteropProvider.HostProviderFromHandle(ItemControl.Handle);

                if (ParentItem == null && RootControl != null)
                    return AutomationInteropProvider.HostProviderFromHandle(RootControl.Handle);

                return null;
            }
        }

        /// <summary>
        /// Returns all child elements.
        /// </summary>
        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            // Reports all direct children, not only ones that are fragment roots themselves.
            return ChildItems.OfType<IRawElementProviderSimple>().ToArray();
        }

        #endregion

        #region IRawElementProviderSimple

        /// <summary>
        /// Gets a control pattern that is supported by the automation element or helper provider.
        /// </summary>
        public virtual object GetPatternProvider(int patternId)
        {
            return null;
        }

        /// <summary>
        /// Gets property values supported by the automation element or helper provider.
        /// </summary>
        public virtual object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
                return UiaName;

            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
                return UiaControlType;

            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
                return SourceItem.Enabled;

            if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
                return true;

            if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
                return true;

            if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
                return BoundingRectangle;

            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
                return true;

            if (propertyId == AutomationElementIdentifiers.IsTogglePatternAvailableProperty.Id)
                return false;

            if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
                return SourceItem.IsOffscreen;

            return null;
        }

        /// <summary>
        /// Gets the element identifiers.
        /// </summary>
        public virtual int[] GetRuntimeId()
        {
            // Every root item gets the same id {3}. For example, the third child of the second
            // child of a root has id {3, 1, 2}.
            if (ParentItem == null)
                return new[] { 3 };

            var id = ParentItem.GetRuntimeId();

            Array.Resize(ref id, id.Length + 1);
            id[id.Length - 1] = _uiaRuntimeId;

            return id;
        }

        /// <summary>
        /// Navigates from the current element to another element in the Microsoft UI Automation tree.
        /// </summary>
        public virtual IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return ParentItem;
                case NavigateDirection.PreviousSibling:
                    return ParentItem?.GetPrevSibling(this);
                case NavigateDirection.NextSibling:
                    return ParentItem?.GetNextSibling(this);
                case NavigateDirection.FirstChild:
                    // Navigation reads the current child list, so it reflects changes only after
                    // RefreshInnerItems.
                    return ChildItems?.FirstOrDefault();
                case NavigateDirection.LastChild:
                    return ChildItems?.LastOrDefault();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Requests that all events be sent to the proxy object for this element.
        /// </summary>
        public ProviderOptions ProviderOptions
        {
            get
            {
                return ProviderOptions.ServerSideProvider
                | ProviderOptions.UseComThreading;
            }
        }

        /// <summary>
        /// Requests that the element set the focus to itself.
        /// </summary>
        public virtual void SetFocus()
        {
            SourceItem.SetFocus();
        }

        #endregion

        /// <summary>
        /// Gets the sibling that follows the specified element.
        /// </summary>
        public virtual IRawElementProviderFragment GetNextSibling(IRawElementProviderFragment current)
        {
            // Returns null when current is the last child or not in the list.
            return ChildItems.SkipWhile(x => x != current)
                .Skip(1)
                .FirstOrDefault();
        }

        /// <summary>
        /// Gets the sibling that precedes the specified element.
        /// </summary>
        public virtual IRawElementProviderFragment GetPrevSibling(IRawElementProviderFragment current)
        {
            // When current is not a child, TakeWhile runs through the whole list and the last
            // child is returned.
            return ChildItems.TakeWhile(x => x != current)
                .LastOrDefault();
        }
    }

    #region UiaExt - helper class
    /// <summary>
    /// Some useful extension methods.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class UiAutomationExt
    {
        /// <summary>
        /// Raises a UIAutomation event.
        /// </summary>
        public static void RaiseUiaEvent(this IRawElementProviderSimple provider, AutomationEvent uiaEvent, AutomationEventArgs uiaArgs = null)
        {
            // Skipping the raise when nobody listens avoids building event arguments for no
            // client.
            if (!AutomationInteropProvider.ClientsAreListening)
                return;

            AutomationInteropProvider.RaiseAutomationEvent(uiaEvent, provider, uiaArgs ?? new AutomationEventArgs(uiaEvent));
        }

        /// <summary>
        /// Raises a UIAutomation property changed event.
        /// </summary>
        public static void RaiseUiaEvent(this IRawElementProviderSimple provider, AutomationPropertyChangedEventArgs uiaArgs)
        {
            if (!AutomationInteropProvider.ClientsAreListening)
                return;

            AutomationInteropProvider.RaiseAutomationPropertyChangedEvent(provider, uiaArgs);
        }

        /// <summary>
        /// Raises a UIAutomation structure changed event.
        /// </summary>
        public static void RaiseUiaEvent(this IRawElementProviderSimple provider, StructureChangedEventArgs uiaArgs)
        {
            if (!AutomationInteropProvider.ClientsAreListening)
                return;

            AutomationInteropProvider.RaiseStructureChangedEvent(provider, uiaArgs);
        }

        /// <summary>
        /// Converts rectangle to double array.
        /// </summary>
        public static double[] ToDouble(this Rectangle value)
        {
            return new double[] { value.X, value.Y, value.Width, value.Height };
        }

        /// <summary>
        /// Converts rectangle to double array.
        /// </summary>
        public static double[] ToDouble(this Rect value)
        {
            return new[] { value.X, value.Y, value.Width, value.Height };
        }

        /// <summary>
        /// Converts rectangle to <see cref="Rect"/>.
        /// </summary>
        public static Rect ToRect(this Rectangle value)
        {
            return new Rect(value.X, value.Y, value.Width, value.Height);
        }

        /// <summary>
        /// Converts <see cref="Rect"/> to rectangle.
        /// </summary>
        public static Rectangle ToRectangle(this Rect value)
        {
            // Casting truncates toward zero, so fractional screen coordinates lose their fraction;
            // 10.7 becomes 10.
            return new Rectangle((int)value.X, (int)value.Y, (int)value.Width, (int)value.Height);
        }
    }
    #endregion
}
