using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
    /// <summary>
    /// Child elements written in XAML are added to Items.
    /// </summary>
    [ContentProperty(Name = nameof(Items))]
    public abstract class C1ItemsControl : Control
    {
        public C1ItemsControl()
        {
            DefaultStyleKey = typeof(C1ItemsControl);
            SetCustomDefaultValues();
        }

        private void SetCustomDefaultValues()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(C1ItemsControl), this);
            // The _items field initializer runs before the constructor body, so _items is non-null
            // here.
            _items.CollectionChanged += OnItemsChanged;
        }

        private C1VirtualizingPanel _panel;
        private C1ItemContainerGenerator _generator;
        private C1ItemCollection _items = new C1ItemCollection();

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // When ItemsPanel is null, _panel keeps its previous value.
            if (ItemsPanel != null)
            {
                // The ItemsPanel template must produce a C1VirtualizingPanel, or _panel is null
                // and item changes are not forwarded. The control template must contain a
                // ScrollViewer; the first one found receives the panel.
                _panel = ItemsPanel.LoadContent() as C1VirtualizingPanel;
                (this.GetChildren<ScrollViewer>()).FirstOrDefault().Content = _panel;
            }
        }

        ///  <summary>
        ///  Gets a collection of items in the items control.
        /// </summary>
        public C1ItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Gets the C1ItemContainerGenerator for this C1ItemsControl.
        /// </summary>
        public C1ItemContainerGenerator ItemContainerGenerator
        {
            get
            {
                // Created on first use. The same generator is returned afterwards.
                if (_generator == null)
                {
                    _generator = new C1ItemContainerGenerator(this);
                }
                return _generator;
            }
        }

        #region ItemStyle

        /// <summary>
        /// Gets or sets the Style that is applied to the container element generated for each item.
        /// </summary>
        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the ItemStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.Register(
                "ItemStyle",
                typeof(Style),
                typeof(C1ItemsControl),
                null);

        #endregion ItemStyle

        #region ItemTemplate

        /// <summary>
        /// Gets or sets the DataTemplate used to display each item.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the ItemTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(
                "ItemTemplate",
                typeof(DataTemplate),
                typeof(C1ItemsControl),
                null);

        #endregion ItemTemplate

        #region ItemTemplateSelector

        /// <summary>
        /// Gets or sets a template selector that can choose between different templates depending on the type of the item.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Identifies the ItemTemplateSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty =
            DependencyProperty.Register(
                "ItemTemplateSelector",
                typeof(C1DataTemplateSelector),
                typeof(C1ItemsControl),
                null);

        #endregion

        #region ItemsPanel

        /// <summary>
        /// Gets or sets the template that defines the panel that controls the layout of items.
        /// </summary>
        public DataTemplate ItemsPanel
        {
            get { return (DataTemplate)GetValue(ItemsPanelProperty); }
            set { SetValue(ItemsPanelProperty, value); }
        }

        /// <summary>
        /// Identifies the ItemsPanel dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsPanelProperty =
            DependencyProperty.Register(
                "ItemsPanel",
                typeof(DataTemplate),
                typeof(C1ItemsControl),
                null);

        #endregion ItemsPanel

        #region ItemsSource

        /// <summary>
        /// Gets or sets an enumerable collection that is used to generate the content of the ItemsControl.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1ItemsControl;
            IEnumerable oldValue = (IEnumerable)e.OldValue;
            ctl.OnItemsSourceChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ItemsSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                "ItemsSource",
                typeof(IEnumerable),
                typeof(C1ItemsControl),
                new PropertyMetadata(null, OnItemsSourcePropertyChanged));

        #endregion ItemsSource

        #region ItemContainerTransitions

        /// <summary>
        /// Gets or sets a collection of transitions that are applied to the control's item container.
        /// </summary>
        public TransitionCollection ItemContainerTransitions
        {
            get { return (TransitionCollection)GetValue(ItemContainerTransitionsProperty); }
            set { SetValue(ItemContainerTransitionsProperty, value); }
        }

        /// <summary>
        /// Identifies the ItemContainerTransitions dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemContainerTransitionsProperty =
            DependencyProperty.Register(
                "ItemContainerTransitions",
                typeof(TransitionCollection),
                typeof(C1ItemsControl),
                null);

        #endregion ItemContainerTransitions

        #region DisplayMemberPath

        /// <summary>
        /// Gets or sets a path to a value on the source object to serve as the visual representation of the object.
        /// </summary>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        private static void OnDisplayMemberPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1ItemsControl;
            string oldValue = (string)e.OldValue;
            ctl.OnDisplayMemberPathChanged(oldValue);
        }

        private void OnDisplayMemberPathChanged(string oldValue)
        {
            // Before the template is applied there is no panel and nothing to refresh. The path is
            // read when containers are prepared. After that, a Reset makes the panel re-realize
            // its items with the new path.
            if (_panel != null)
            {
                OnItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Identifies the DisplayMemberPath dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyProperty.Register(
                "DisplayMemberPath",
                typeof(string),
                typeof(C1ItemsControl),
                new PropertyMetadata(null, OnDisplayMemberPathPropertyChanged));

        #endregion DisplayMemberPath

        private void OnItemsSourceChanged(IEnumerable oldValue)
        {
            // Items wraps the source. Changes reach this control only through
            // Items.CollectionChanged, subscribed in SetCustomDefaultValues.
            _items.ItemsSource = ItemsSource;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The panel is told about the change and then re-measured so it realizes the affected
            // items. The subclass hook runs even when there is no panel.
            if (_panel != null)
            {
                _panel.NotifyItemsChanged(e);
                _panel.InvalidateMeasure();
            }
            OnItemsChanged(e);
        }

        protected virtual void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {

        }

        internal bool IsItemItsOwnContainer(object item)
        {
            return IsItemItsOwnContainerOverride(item);
        }

        internal DependencyObject GetContainerForItem()
        {
            return GetContainerForItemOverride();
        }

        internal void PrepareContainerForItem(DependencyObject element, object item)
        {
            PrepareContainerForItemOverride(element, item);
        }

        internal void ClearContainerForItem(DependencyObject element, object item)
        {
            ClearContainerForItemOverride(element, item);
        }

        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            // Default rule: a ContentControl item is shown directly instead of being wrapped.
            return item is ContentControl;
        }

        protected virtual DependencyObject GetContainerForItemOverride()
        {
            var container = new ContentControl();
            // A binding rather than a copy, so a later change to ItemStyle reaches containers that
            // already exist.
            container.SetBinding(ContentControl.StyleProperty,
                new Binding().From(this, x => x.ItemStyle));

            return container;
        }

        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // element == item means the item is its own container. Such items are left untouched
            // here and in ClearContainerForItemOverride.
            if (element != item)
            {
                var containerControl = element as ContentControl;

                var templateSelector = ItemTemplateSelector;
                // The template is chosen in this order: the selector's result, then ItemTemplate,
                // then a template generated from DisplayMemberPath. If none applies it stays null
                // and ContentControl shows the content by its default.
                var template = templateSelector?.SelectTemplate(item, element);
                if(template == null)
                {
                    // A generated template is built only when DisplayMemberPath is non-empty, and
                    // a new one is made on every prepare.
                    template = ItemTemplate ?? (string.IsNullOrEmpty(DisplayMemberPath) ? null : CreateDisplayMemberPathTemplate());
                }
                containerControl.ContentTemplate = template;

                containerControl.Content = item;

                // The container follows this control's Foreground. Items that are Controls are
                // bound as well.
                containerControl.SetBinding(Control.ForegroundProperty,
                    this, x => x.Foreground);

                if (item is Control)
                {
                    (item as Control).SetBinding(Control.ForegroundProperty,
                        this, x => x.Foreground);
                }
            }
        }

        protected virtual void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (element != item)
            {
                (element as ContentControl).ContentTemplate = null;
                (element as ContentControl).Content = null;
            }
        }

        private DataTemplate CreateDisplayMemberPathTemplate()
        {
            const string xaml =
                "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" +
                "<TextBlock Text=\"{{Binding {0}}}\"/>" +
                "</DataTemplate>";

            // Doubled braces in the format string become literal braces. Example:
            // DisplayMemberPath "Name" yields Text="{Binding Name}". The path is placed into the
            // markup text as given.
            var xml = string.Format(xaml, DisplayMemberPath);
            return XamlReader.Load(xml) as DataTemplate;
        }

        /// <summary>
        /// Returns the ItemsControl that owns a specified Panel, if such a relationship exists.
        /// </summary>
        /// <param name="panel">The items host to check.</param>
        /// <returns>The ItemsControl that owns this Panel.</returns>
        public static C1ItemsControl GetItemsOwner(Panel panel)
        {
            // Returns the first C1ItemsControl found by GetParents, or null when there is none.
            return panel.GetParents(true).FirstOrDefault(fe => fe is C1ItemsControl) as C1ItemsControl;
        }

        /// <summary>
        /// Returns the C1VirtualizingPanel of the ItemsControl.
        /// </summary>
        protected C1VirtualizingPanel GetItemsHost()
        {
            // Null until OnApplyTemplate has loaded a C1VirtualizingPanel from ItemsPanel.
            return _panel;
        }
    }

    /// <summary>
    /// Enables access to the panel of the ItemsControl that generates the items.
    /// </summary>
    public class C1ItemContainerGenerator
    {
        private C1ItemsControl _itemsControl;
        private GeneratorPosition _start;
        private GeneratorDirection _generatorDirection;
        private List<DependencyObject> _cache = null;

        public C1ItemContainerGenerator(C1ItemsControl itemsControl)
        {
            _itemsControl = itemsControl;
        }
        /// <summary>
        /// Built lazily with one null slot per entry of Items, so slot i always stands for item i
        /// and null means "not realized yet". Example: with 5 items the first read yields [null,
        /// null, null, null, null]. After _cache is set to null (Reset, RemoveAll), the next read
        /// rebuilds it at the current Items.Count.
        /// </summary>
        private List<DependencyObject> Cache
        {
            get
            {
                if (_cache == null)
                {
                    _cache = new List<DependencyObject>();
                    for (var i = 0; i < _itemsControl.Items.Count; i++)
                    {
                        _cache.Add(null);
                    }
                }
                return _cache;
            }
        }
        /// <summary>
        /// Returns the container that is generated for the specified index.
        /// </summary>
        /// <param name="index">The index of the container.</param>
        /// <returns>A DependencyObject.</returns>
        public DependencyObject ContainerFromIndex(int index)
        {
            // Reads _cache rather than Cache so a lookup never forces the list to be built.
            // Returns null when the cache is not built or the index is out of range.
            if (_cache != null && index >= 0 && index < _cache.Count)
            {
                return this.Cache[index];
            }
            return null;
        }

        /// <summary>
        /// Gets the container that is used to display the specified item.
        /// </summary>
        /// <returns>A DependencyObject.</returns>
        public DependencyObject ContainerFromItem(object item)
        {
            if (item == null)
            {
                return null;
            }
            // IndexOf returns the first match, so with duplicate items this returns the container
            // of the first occurrence.
            var idx = _itemsControl.Items.IndexOf(item);
            if (idx >= 0 && idx < this.Cache.Count)
            {
                return this.Cache[idx];
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the specified container.
        /// </summary>
        /// <param name="child">The container to return the index for.</param>
        /// <returns>An Index.</returns>
        public int IndexFromContainer(DependencyObject child)
        {
            // Compares by reference. Returns -1 when the container is not in the cache.
            for(var i = 0; i < this.Cache.Count; i++)
            {
                if (this.Cache[i] == child)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the item for the specified container.
        /// </summary>
        public object ItemFromContainer(DependencyObject child)
        {
            var idx = IndexFromContainer(child);
            if (idx >= 0 && idx < _itemsControl.Items.Count)
            {
                return _itemsControl.Items[idx];
            }
            return null;
        }

        /// <summary>
        /// Returns a value that indicates the position of an item generator based on the actual or projected position of the corresponding item.
        /// </summary>
        /// <param name="index">The actual or projected index of the item in an ItemsControl.</param>
        /// <returns>A GeneratorPosition.</returns>
        public GeneratorPosition GeneratorPositionFromIndex(int index)
        {
            // The offset is always 0. A negative index maps to position 0.
            if (index >= 0)
            {
                return new GeneratorPosition(index, 0);
            }
            return new GeneratorPosition(0, 0);
        }

        /// <summary>
        /// Starts generation from the specified position and direction and can only be used in a using statement.
        /// </summary>
        /// <returns>An IDisposable.</returns>
        public IDisposable StartAt(GeneratorPosition start, GeneratorDirection generatorDirection, bool p)
        {
            // The returned object's Dispose does nothing. Leaving the using block resets nothing,
            // and the position stays wherever GenerateNext left it.
            _start = start;
            _generatorDirection = generatorDirection;
            return new Generator();
        }

        /// <summary>
        /// Returns a DependencyObject.
        /// </summary>
        public DependencyObject GenerateNext(out bool isNewlyRealized)
        {
            // Each call moves _start forward by one, so successive calls realize consecutive
            // items. Example: after StartAt at index 3, three calls return the containers for
            // items 3, 4 and 5. A negative index or one at or past Items.Count throws.
            var pos = _start.Index;
            if (pos >= 0 && pos < _itemsControl.Items.Count)
            {
                _start = new GeneratorPosition(pos + 1, 0);
                // A cached container is returned with isNewlyRealized false, so the caller does
                // not prepare it again.
                if (this.Cache[pos] != null)
                {
                    isNewlyRealized = false;
                    return this.Cache[pos];
                }
                else
                {
                    var item = _itemsControl.Items[pos];
                    // An item that is its own container (any ContentControl by default) is cached
                    // as is and is not reported as newly realized.
                    if(_itemsControl.IsItemItsOwnContainer(item))
                    {
                        isNewlyRealized = false;
                        this.Cache[pos] = item as DependencyObject;
                        return item as DependencyObject;
                    }
                    // A new container is cached before it is returned, so PrepareItemContainer can
                    // find its index.
                    var container = _itemsControl.GetContainerForItem();
                    isNewlyRealized = true;
                    this.Cache[pos] = container;
                    return container;
                }
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Prepares the specified container to act as the user interface (UI) element for the current item.
        /// </summary>
        public void PrepareItemContainer(DependencyObject child)
        {
            // Finds the item by locating the container in the cache. A container that is not
            // cached is prepared with a null item.
            object item = null;
            for (var i = 0; i < this.Cache.Count; i++)
            {
                if (this.Cache[i] == child)
                {
                    item = _itemsControl.Items[i];
                    break;
                }
            }
            _itemsControl.PrepareContainerForItem(child, item);
        }

        /// <summary>
        /// Removes the generated items that the generator maintains at the specified position.
        /// </summary>
        public void Remove(GeneratorPosition generatorPosition, int p)
        {
            // When no container is cached at the index, child and item are both null.
            // ClearContainerForItemOverride then sees element == item and does nothing.
            var child = ContainerFromIndex(generatorPosition.Index);
            var item = ItemFromContainer(child);
            _itemsControl.ClearContainerForItem(child, item);
            if (child != null)
            {
                _cache[generatorPosition.Index] = null;
            }
        }

        /// <summary>
        /// Removes all of the generated containers maintained by the generator.
        /// </summary>
        public void RemoveAll()
        {
            if(_cache != null)
            {
                // ItemFromContainer reads Cache, which is non-null here, so the list is not
                // rebuilt while it is being enumerated.
                foreach(var child in _cache)
                {
                    if(child != null)
                    {
                        var item = ItemFromContainer(child);
                        _itemsControl.ClearContainerForItem(child, item);
                    }
                }
                _cache = null;
            }
        }

        /// <summary>
        /// Keeps the slots aligned with Items. Add inserts one empty slot, Remove drops one, and
        /// Replace empties the slot so the next GenerateNext builds a fresh container. Each event
        /// touches exactly one slot. Nothing happens while the cache is not built.
        /// </summary>
        internal void NotifyItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Uses <= so an insert at Count, an append, is accepted.
                    if(_cache != null && e.NewStartingIndex >= 0 && e.NewStartingIndex <= _cache.Count)
                    {
                        _cache.Insert(e.NewStartingIndex, null);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (_cache != null && e.OldStartingIndex >= 0 && e.OldStartingIndex < _cache.Count)
                    {
                        _cache.RemoveAt(e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if(_cache != null && e.NewStartingIndex >= 0 && e.NewStartingIndex < _cache.Count)
                    {
                        _cache[e.NewStartingIndex] = null;
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _cache = null;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike NotifyItemsChanged, Add stores the new items themselves as slot entries, one per
        /// item. An entry is null when the item is not a DependencyObject. Replace is not handled
        /// here.
        /// </summary>
        internal void ItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (_cache != null && e.NewStartingIndex >= 0 && e.NewStartingIndex <= _cache.Count)
                    {
                        for(var i = 0; i < e.NewItems.Count; i++)
                        {
                            _cache.Insert(e.NewStartingIndex + i, e.NewItems[i] as DependencyObject);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (_cache != null && e.OldStartingIndex >= 0 && e.OldStartingIndex < _cache.Count)
                    {
                        // Stops early once the cache runs short, so a removal that overruns the
                        // end does not throw.
                        for (var i = 0; i < e.OldItems.Count && e.OldStartingIndex < _cache.Count; i++)
                        {
                            _cache.RemoveAt(e.OldStartingIndex);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _cache = null;
                    break;
                default:
                    break;
            }
        }

        private class Generator: IDisposable
        {
            public void Dispose()
            {

            }
        }
    }
}
