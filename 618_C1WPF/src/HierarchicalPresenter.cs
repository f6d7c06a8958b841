using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics;
using System.Linq;
using C1.Util.Licensing;
using System.Collections;
using System.Collections.Generic;

namespace C1.WPF
{
    #region ItemPreparedEventArgs

    /// <summary>
    /// Provides data for the item event.
    /// </summary>
    public class ItemPreparedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the element in the current selection.
        /// </summary>
        public DependencyObject Element { get; set; }
        /// <summary>
        /// Gets or sets the item in the current selection.
        /// </summary>
        public object Item { get; set; }
    }

    #endregion ItemPreparedEventArgs

    /// <summary>
    /// A control that is used to structure hierarchical data.
    /// </summary>
    [TemplatePart(Name = HeaderPresenterElementName, Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    public class C1HierarchicalPresenter : ItemsControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HierarchicalPresenter"/> class.
        /// </summary>
        public C1HierarchicalPresenter()
        {
            // Loaded applies the state without transitions, while enable changes animate.
            this.Loaded += (a, b) =>
            {
                this.ChangeVisualStateCommon(false);
            };
            this.IsEnabledChanged += (s, a) =>
            {
                this.ChangeVisualStateCommon(true);
            };

            this.SetCustomDefaultValues();
        }

        #endregion Constructor

        #region Overrides
        
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application
        /// code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In
        /// simplest terms, this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // cleanup 
            this.OnBeforeApplyTemplate();
            // Template-part lookups append their messages here; a non-empty result means the
            // template failed verification.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // 1. Get required template parts
            _elementHeaderPresenter = this.GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);

            // init actual UI parts
            if (_elementHeaderPresenter != null)
                this.InitializeHeaderPresenterPart();

            if (!string.IsNullOrEmpty(errors))
            {
                // Errors are ignored when no template exists or in the designer; otherwise they
                // surface as an exception.
                if (this.Template == null || PlatformIndependent.IsInDesignMode(this))
                    return;
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1HierarchicalPresenter.\nDetails: {0}", errors));
            }
            else
            {
                // 2. Apply the current VisualState
                this.ChangeVisualStateCommon(false);
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        { // the resource should always be placed on the presenter.
            var child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }
        private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// ItemsControl.PrepareContainerForItemOverride(DependencyObject,object) prepares the specified element to display the specified item.
        /// This method is called to set the various templates (data template, template selector) for the
        /// specified item.
        /// </summary>
        /// <param name="element">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        ///
        protected override void PrepareContainerForItemOverride(
            DependencyObject element, object item)
        {
            // Containers are tried as headered content control, content control, content
            // presenter, nested presenter, then any other items control.
            base.PrepareContainerForItemOverride(element, item);

            C1HeaderedContentControl headeredContainer = element as C1HeaderedContentControl;
            if (headeredContainer != null)
            {
                PrepareHeaderedContentControlForItem(headeredContainer, item);
            }
            else
            {
                ContentControl contentControl = element as ContentControl;
                if (contentControl != null)
                {
                    PrepareContentControlForItem(contentControl, item);
                }
                else
                {
                    ContentPresenter contentPresenter = element as ContentPresenter;
                    if (contentPresenter != null)
                    {
                        PrepareContentPresenterForItem(contentPresenter, item);
                    }
                    else
                    {
                        C1HierarchicalPresenter hp = element as C1HierarchicalPresenter;
                        if (hp != null)
                        {
                            hp.PrepareHierarchicalPresenterForItem(this, hp, item, ItemTemplate, ItemTemplateSelector, ItemContainerStyle, ItemContainerStyleSelector);
                        }
                        else
                        {
                            ItemsControl itc = element as ItemsControl;
                            // Anything else is treated as an ItemsControl; a container that is not
                            // one arrives as null and only a set ItemTemplate dereferences it.
                            PrepareItemsControlForItem(itc, item);
                        }
                    }
                }
            }

            // A style already on the container wins; ItemContainerStyle takes precedence over the
            // selector.
            if (element.GetValue(FrameworkElement.StyleProperty) == null)
            {
                Style itemStyle = this.ItemContainerStyle;
                if (itemStyle == null && this.ItemContainerStyleSelector != null)
                {
                    itemStyle = this.ItemContainerStyleSelector.SelectStyle(item, element);
                }

                if (itemStyle != null)
                {
                    element.SetValue(FrameworkElement.StyleProperty, itemStyle);
                }
            }

            this.OnItemPrepared(new ItemPreparedEventArgs
            {
                Element = element,
                Item = item
            });
        }

        /// <summary>
        /// Only presenters are used directly as containers; every other item is wrapped in a new
        /// presenter.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1HierarchicalPresenter;
        }

        /// <summary>
        /// When implemented in a derived class, returns class-specific 
        /// <see cref="DependencyObject"/> item that is used 
        /// to display the contents of an item.
        /// </summary>
        /// <returns>
        /// A new container <see cref="DependencyObject"/> item used to display an item.
        /// </returns>
        /// <seealso cref="IsItemItsOwnContainerOverride"/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1HierarchicalPresenter();
        }

        /// <summary>
        /// ItemsControl.PrepareContainerForItemOverride(DependencyObject,object && PrepareContainer...
        /// prepare the specified element to display the specified item.
        /// This method is called to set the various templates (data template, template selector) for the
        /// specified item.
        /// </summary>
        /// <param name="container">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>

        internal void PrepareHierarchicalPresenterForItem(
            C1HierarchicalPresenter parent,
            C1HierarchicalPresenter container,
            object item, DataTemplate itemTemplate,
            DataTemplateSelector itemTemplateSelector,
            Style itemContainerStyle,
            StyleSelector itemContainerStyleSelector)
        {
            // The root comes from the parent, so a presenter prepared without a parent has no
            // root.
            this.RootPresenter = parent != null ? parent.RootPresenter : null;
            this.ParentPresenter = parent;
            // Items that are their own container keep their header and templates unchanged.
            if (container != item && this != item)
            {
                // Header precedence is item template, then template selector, then
                // DisplayMemberPath binding; in the first two cases the item itself is also the
                // header.
                bool setBinding = true;
                if (itemTemplate != null)
                {
                    this.SetElementTemplate(itemTemplate, this);

                    // An item template already set on this presenter is kept rather than
                    // overwritten by the parent's.
                    if (this.ItemTemplate == null)
                    {
                        this.ItemTemplate = itemTemplate;
                    }
                }
                else if (itemTemplateSelector != null)
                {
                    var dtt = itemTemplateSelector.SelectTemplate(item, this);
                    this.SetElementTemplate(dtt, this);
                    this.ItemTemplateSelector = itemTemplateSelector;
                }
                else if (parent != null && !string.IsNullOrEmpty(parent.DisplayMemberPath))
                {
                    Binding binding = new Binding(parent.DisplayMemberPath);
                    this.SetBinding(HeaderProperty, binding);
                    setBinding = false;
                }

                if (setBinding)
                {
                    this.Header = item;
                }
            }

            // Container styles propagate downward so every level of the tree uses the same
            // styling.
            if (itemContainerStyle != null)
            {
                this.ItemContainerStyle = itemContainerStyle;
            }

            if (itemContainerStyleSelector != null)
            {
                this.ItemContainerStyleSelector = itemContainerStyleSelector;
            }
        }

        /// <summary>
        /// ItemsControl.PrepareContainerForItemOverride(DependencyObject,object && PrepareContainer...
        /// prepare the specified element to display the specified item.
        /// This method is called to set the various templates (data template, template selector) for the
        /// specified item.
        /// </summary>
        /// <param name="container">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        private void PrepareContentPresenterForItem(ContentPresenter container, object item)
        {
            if (container != item)
            {
                bool setBinding = true;
                if (this.ItemTemplate != null)
                {
                    container.ContentTemplate = this.ItemTemplate;
                }
                else if (this.ItemTemplateSelector != null)
                {
                    var dtt = this.ItemTemplateSelector.SelectTemplate(item, container);
                    if (dtt != null)
                    {
                        container.ContentTemplate = dtt;
                    }
                }
                else if (!string.IsNullOrEmpty(this.DisplayMemberPath))
                {
                    Binding binding =
                        new Binding(this.DisplayMemberPath);
                    container.SetBinding(
                        ContentPresenter.ContentProperty, binding);
                    setBinding = false;
                }

                if (setBinding)
                {
                    container.Content = item;
                }
            }
        }

        /// <summary>
        /// ItemsControl.PrepareContainerForItemOverride(DependencyObject,object && PrepareContainer...
        /// prepare the specified element to display the specified item.
        /// This method is called to set the various templates (data template, template selector) for the
        /// specified item.
        /// </summary>
        /// <param name="container">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        private void PrepareContentControlForItem(ContentControl container, object item)
        {
            if (container != item)
            {
                bool setBinding = true;
                if (this.ItemTemplate != null)
                {
                    container.ContentTemplate = this.ItemTemplate;
                }
                else if (this.ItemTemplateSelector != null)
                {
                    var dtt = this.ItemTemplateSelector.SelectTemplate(item, container);
                    if (dtt != null)
                    {
                        container.ContentTemplate = dtt;
                    }
                }
                else if (!string.IsNullOrEmpty(this.DisplayMemberPath))
                {
                    Binding binding =
                        new Binding(this.DisplayMemberPath);
                    container.SetBinding(
                        ContentControl.ContentProperty, binding);
                    setBinding = false;
                }

                if (setBinding)
                {
                    container.Content = item;
                }
            }
        }

        /// <summary>
        /// ItemsControl.PrepareContainerForItemOverride(DependencyObject,object && PrepareContainer...
        /// prepare the specified element to display the specified item.
        /// This method is called to set the various templates (data template, template selector) for the
        /// specified item.
        /// </summary>
        /// <param name="container">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        private void PrepareHeaderedContentControlForItem(C1HeaderedContentControl container, object item)
        {
            if (container != item)
            {
                if (this.ItemTemplate != null)
                {
                    container.HeaderTemplate = this.ItemTemplate;
                }
                else if (this.ItemTemplateSelector != null)
                {
                    var dtt = this.ItemTemplateSelector.SelectTemplate(item, container);
                    if (dtt != null)
                    {
                        container.HeaderTemplate = dtt;
                    }
                }

                // Existing content and header are kept; a UIElement item becomes content only, so
                // it is never parented twice.
                if (container.Content == null)
                {
                    container.Content = item;
                }
                if (!(item is UIElement) && container.Header == null)
                {
                    container.Header = item;
                }
            }
        }

        /// <summary>
        /// ItemsControl.PrepareContainerForItemOverride(DependencyObject,object && PrepareContainer...
        /// prepare the specified element to display the specified item.
        /// This method is called to set the various templates (data template, template selector) for the
        /// specified item.
        /// </summary>
        /// <param name="container">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        private void PrepareItemsControlForItem(ItemsControl container, object item)
        {
            if (container != item && this != item)
            {
                if (this.ItemTemplate != null)
                {
                    container.ItemTemplate = this.ItemTemplate;
                }
            }
        }

        /// <summary>
        /// Applies the specified template as the header template of the presenter and,
        /// for hierarchical templates, binds the child items source and item template.
        /// </summary>
        /// <param name="template">The template to apply.</param>
        /// <param name="hp">The presenter that receives the template.</param>
        private void SetElementTemplate(DataTemplate template, C1HierarchicalPresenter hp)
        {
            // Hierarchical templates also drive the child items source and child template; a plain
            // DataTemplate only sets the header.
            if (template != null)
            {
                DataTemplate headerTemplate = template;

                C1HierarchicalDataTemplate customTemplate = template as C1HierarchicalDataTemplate;
                if (customTemplate != null)
                {
                    // The custom template's ItemsSource is cast to BindingBase, so it must hold a
                    // binding.
                    if (customTemplate.ItemsSource != null)
                        hp.SetBinding(ItemsControl.ItemsSourceProperty, (BindingBase)customTemplate.ItemsSource);
                    if (customTemplate.ItemTemplate != null)
                    {
                        hp.ItemTemplate = customTemplate.ItemTemplate;
                    }
                }

                HierarchicalDataTemplate hierarchicalTemplate = template as HierarchicalDataTemplate;
                if (hierarchicalTemplate != null)
                {
                    if (hierarchicalTemplate.ItemsSource != null)
                        hp.SetBinding(ItemsControl.ItemsSourceProperty, hierarchicalTemplate.ItemsSource);
                    if (hierarchicalTemplate.ItemTemplate != null)
                    {
                        hp.ItemTemplate = hierarchicalTemplate.ItemTemplate;
                    }
                }

                hp.HeaderTemplate = headerTemplate;
            }
        }

        /// <summary>
        /// The ClearContainerForItemOverride(DependencyObject, object) override. Undo the effects of the PrepareContainerForItemOverride(DependencyObject, object) method.
        /// </summary>
        /// <param name="element">
        /// Container element used to display the specified item.
        /// </param>
        /// <param tag="item">
        /// The specified item to display.
        /// </param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            this.OnItemCleared(new ItemPreparedEventArgs
            {
                Element = element,
                Item = item
            });
        }

        #endregion Overrides

        #region Helpers

        private void SetCustomDefaultValues()
        {
        }

        #endregion Helpers

        /// <summary>
        /// Occurs when an item in <see cref="C1HierarchicalPresenter"/> is prepared.
        /// </summary>
        public event EventHandler<ItemPreparedEventArgs> ItemPrepared;

        /// <summary>
        /// Occurs when an item is prepared for <see cref="C1HierarchicalPresenter"/>.
        /// </summary>
        /// <param name="e">The <see cref="ItemPreparedEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnItemPrepared(ItemPreparedEventArgs e)
        {
            if (this.ItemPrepared != null)
                this.ItemPrepared(this, e);
        }

        /// <summary>
        /// Occurs when an item in <see cref="C1HierarchicalPresenter"/> is cleared.
        /// </summary>
        public event EventHandler<ItemPreparedEventArgs> ItemCleared;

        /// <summary>
        /// Occurs when an item is cleared for <see cref="C1HierarchicalPresenter"/>.
        /// </summary>
        /// <param name="e">The <see cref="ItemPreparedEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnItemCleared(ItemPreparedEventArgs e)
        {
            if (this.ItemCleared != null)
                this.ItemCleared(this, e);
        }

        /// <summary>
        /// Gets the items collection of the parent presenter, or an empty collection
        /// when there is no parent presenter.
        /// </summary>
        public IList ParentCollection
        {
            get
            {
                // With no parent, a fresh empty collection is returned on every call.
                return this.ParentPresenter == null
                    ? new ItemsControl().Items
                    : this.ParentPresenter.Items;
            }
        }

        /// <summary>
        /// Gets the items source of the parent presenter, or null when there is no parent presenter.
        /// </summary>
        public IEnumerable ParentItemsSource
        {
            get
            {
                return this.ParentPresenter == null ? null : this.ParentPresenter.ItemsSource;
            }
        }

        /// <summary>
        /// Determines whether this presenter is an ancestor of the specified presenter.
        /// </summary>
        /// <param name="descendant">The presenter to test.</param>
        /// <returns>true if this presenter is among the parents of <paramref name="descendant"/>; otherwise false.</returns>
        public bool IsAncestorOf(C1HierarchicalPresenter descendant)
        {
            IList<FrameworkElement> parents = descendant.GetAllParents();
            return parents.Contains(this);
        }

        /// <summary>
        /// Initializes the root and parent presenters along the branch leading to this item.
        /// </summary>
        /// <param name="rootPresenter">The root presenter of the hierarchy.</param>
        public void InitializeItem(C1HierarchicalPresenter rootPresenter)
        {
            InitializeBranch(rootPresenter, null, this, rootPresenter);
        }

        #region internal

        internal C1HierarchicalPresenter ParentPresenter { get; set; }

        private C1HierarchicalPresenter _rootPresenter;
        internal C1HierarchicalPresenter RootPresenter
        {
            get
            {
                // The root is resolved lazily from the parent chain and cached on first read.
                if (_rootPresenter == null && ParentPresenter != null)
                {
                    _rootPresenter = ParentPresenter.RootPresenter;
                }
                return _rootPresenter;
            }
            set
            {
                _rootPresenter = value;
            }
        }

        /// <summary>
        /// Internal conversion from item to container.
        /// </summary>
        /// <param name="item">
        /// generator item to search for in the items list.
        /// </param>
        /// <returns>
        /// container item found.
        /// </returns>
        internal C1HierarchicalPresenter GetContainer(object item)
        {
            C1HierarchicalPresenter container
                = this.ItemContainerGenerator.ContainerFromItem(item)
                as C1HierarchicalPresenter;

            // Falls back to the item itself when it is its own container; null when the container
            // is not generated yet.
            return container ?? item as C1HierarchicalPresenter;
        }

        /// <summary>
        /// Depth-first pre-order walk; items with no container (not generated) are skipped.
        /// </summary>
        internal void ForEach(Action<C1HierarchicalPresenter, object> action, object tag, C1HierarchicalPresenter startPresenter)
        {
            foreach (object item in startPresenter.Items)
            {
                C1HierarchicalPresenter container = startPresenter.GetContainer(item);
                if (container == null) continue;
                action(container, tag);
                ForEach(action, tag, container);
            }
        }
        internal object First(Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            object result = null;
            foreach (object item in startPresenter.Items)
            {
                C1HierarchicalPresenter container = startPresenter.GetContainer(item);
                if (container == null) continue;

                // Depth-first; a node's subtree is searched before its later siblings.
                if (criteria(container, tag))
                {
                    result = container;
                }
                else
                {
                    // Search descendants for first matching container.
                    result = First(criteria, tag, container);
                }

                if (result != null)
                {
                    break;
                }
            }

            return result;
        }
        internal IList<C1HierarchicalPresenter> All(Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            var matches = new List<C1HierarchicalPresenter>();
            All(matches, criteria, tag, startPresenter);

            return matches;
        }

        internal void InitializePresenter(C1HierarchicalPresenter root, C1HierarchicalPresenter parent)
        {
            ParentPresenter = parent;
            RootPresenter = root;
        }

        #region private

        private void All(List<C1HierarchicalPresenter> matchingItems, Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            foreach (object item in startPresenter.Items)
            {
                // Containers are resolved through startPresenter's generator, as in ForEach and
                // First, so they resolve at every level.
                C1HierarchicalPresenter mp = startPresenter.GetContainer(item);
                if (mp == null) continue;

                if (criteria(mp, tag))
                {
                    matchingItems.Add(mp);
                }

                All(matchingItems, criteria, tag, mp);
            }
        }

        /// <summary>
        /// Sets root and parent along the path down to target and stops at the first branch
        /// containing it; the root node itself is left untouched.
        /// </summary>
        private bool InitializeBranch(C1HierarchicalPresenter root, C1HierarchicalPresenter parent, C1HierarchicalPresenter target, C1HierarchicalPresenter current)
        {
            bool found = false;

            if (root != current) // root was set from search root
                current.InitializePresenter(root, parent);

            if (current == target)
            {
                found = true;
            }
            else
            {
                foreach (object child in current.Items)
                {
                    C1HierarchicalPresenter c = current.GetContainer(child);
                    if (c == null) continue;
                    found = InitializeBranch(root, current, target, c);
                    if (found)
                        break;
                }
            }
            return found;
        }

        #endregion private


        /// <summary>
        /// Gets the first containers within the immediate branch.
        /// </summary>
        /// <returns></returns>
        internal IList<T> GetParentContainers<T>()
        {
            return this.ParentPresenter == null
            ? new List<T>()
            : this.ParentPresenter.GetContainers<T>();
        }
        /// <summary>
        /// Reused and cleared on each call, so a list returned earlier changes when GetContainers
        /// runs again.
        /// </summary>
        private IList _containers; // cache container collection

        private IList<T> GetContainers<T>()
        {
            if (this._containers != null)
            {
                this._containers.Clear();
            }
            else
            {
                this._containers = new List<T>();
            }

            for (int i = 0; i < this.Items.Count; i++)
            {
                object container = this.GetContainer(this.Items[i]);
                if (container != null && container is T)
                {
                    this._containers.Add((T)container);
                }
            }
            // The cast fails if the cache was first built for a different T.
            return (IList<T>)this._containers;
        }

        #endregion internal

        /// <summary>
        /// Returns a collection of C1HierarchicalPresenter objects 
        /// that contain all in the C1HierarchicalPresenter hierarchy.
        /// </summary>
        /// <returns>
        /// A collection of C1HierarchicalPresenter objects that contain all C1HierarchicalPresenter objects 
        /// in the hierarchy.
        /// </returns>
        public IList<T> ToList<T>() where T : C1HierarchicalPresenter
        {
            IList<T> list = new List<T>();
            ToList(list, this);
            return list;
        }

        #region Private

        private IList<T> ToList<T>(IList<T> list, C1HierarchicalPresenter presenter) where T : C1HierarchicalPresenter
        {
            if (presenter != null)
            {
                for (int i = 0; i < presenter.Items.Count; i++)
                {
                    var container = presenter.GetContainer(presenter.Items[i]);
                    if (container != null)
                    {
                        // Containers not of type T are added as null.
                        list.Add(container as T);
                        ToList(list, container);
                    }
                }
            }
            return list;
        }

        #endregion Private

        /// <summary>
        /// Gets or sets the data to display for this control.
        /// </summary>
        /// <returns>
        /// The data to display. The default value is null.
        /// </returns>
        public object Header
        {
            get { return GetValue(C1HierarchicalPresenter.HeaderProperty); }
            set { SetValue(C1HierarchicalPresenter.HeaderProperty, value); }
        }

        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the Header dependency property.
        /// </returns>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(C1HierarchicalPresenter),
            new PropertyMetadata(new PropertyChangedCallback(OnHeaderPropertyChanged)));

        /// <summary>
        /// Method invoked when Header changed.
        /// </summary>
        /// <param name="oldValue">Old header value</param>
        protected virtual void OnHeaderChanged(object oldValue)
        {
            // UI changed - sync
            if (this._elementHeaderPresenter != null)
                this._elementHeaderPresenter.Content = this.Header;
        }

        private static void OnHeaderPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1HierarchicalPresenter;
            Debug.Assert(target != null);
            var oldValue = e.OldValue as object;

            target.OnHeaderChanged(oldValue);
        }

        #region HeaderTemplateProperty

        /// <summary>
        /// Gets or sets the template that defines the visualization of 
        /// the data object.
        /// </summary>
        /// <returns>
        /// The template that specifies the visualization of the control's 
        /// header. The default is null.
        /// </returns>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(C1HierarchicalPresenter.HeaderTemplateProperty); }
            set { SetValue(C1HierarchicalPresenter.HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the HeaderTemplate dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the HeaderTemplate dependency property.
        /// </returns>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(
                "HeaderTemplate",
                typeof(DataTemplate),
                typeof(C1HierarchicalPresenter),
                null);

        #endregion HeaderTemplateProperty

        /// <summary>
        /// Occurs when the IsMouseOverProperty property changes, during the bubbling phase of the routed event.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        private static void OnIsMouseOverPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1HierarchicalPresenter;
            Debug.Assert(target != null);

            // _throwIsMouseOverChanged is never cleared here, so the event is raised whenever it
            // has subscribers.
            if (target.IsMouseOverChanged != null && target._throwIsMouseOverChanged)
            {
                target.IsMouseOverChanged(target, new PropertyChangedEventArgs<bool>()
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            }
        }

        private bool _throwIsMouseOverChanged = true;

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(C1HierarchicalPresenter.ForceMouseOverProperty); }
            set { SetValue(C1HierarchicalPresenter.ForceMouseOverProperty, value); }
        }

        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1HierarchicalPresenter),
            new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

        private static void OnForceMouseOverPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1HierarchicalPresenter;
            Debug.Assert(target != null);

            target.ChangeVisualStateCommon(true);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == UIElement.IsMouseOverProperty)
                OnIsMouseOverPropertyChanged(this, e);
        }

        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (this.IsEnabled)
            {
                // IsMouseDirectlyOver is false when the pointer is over a child, so hovering the
                // header content may not show MouseOver; ForceMouseOver overrides that.
                if (this.IsMouseDirectlyOver || ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        internal const string HeaderPresenterElementName = "HeaderPresenter";
        internal ContentPresenter _elementHeaderPresenter;

        private System.ComponentModel.TypeConverter _itemConverter;

        /// <summary>
        /// Sets the converter used to convert items to and from presenters.
        /// </summary>
        public TypeConverter ItemConverter
        {
            internal get
            {
                // Without an explicit converter, a new default converter is created on every read.
                if (this._itemConverter == null)
                    return new C1HierarchicalPresenterConverter();
                else
                    return this._itemConverter;
            }
            set
            {
                this._itemConverter = value;
            }
        }

        #region Singleton

        /// <summary>
        /// Static contructor - overrides the default style key.
        /// </summary>
        ///
        static C1HierarchicalPresenter()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HierarchicalPresenter),
                new FrameworkPropertyMetadata(typeof(C1HierarchicalPresenter)));
        }

        /// <summary>
        /// Releases the header from the old presenter before the new template takes it, since
        /// content can have only one parent.
        /// </summary>
        private void OnBeforeApplyTemplate()
        {
            if (this._elementHeaderPresenter != null)
                this._elementHeaderPresenter.Content = null;
        }

        private void InitializeHeaderPresenterPart()
        {
            // set actual UI
            this._elementHeaderPresenter.Content = this.Header;
        }

        #endregion Singleton
    }

    /// <summary>
    /// Converts between strings and <see cref="C1HierarchicalPresenter"/> objects.
    /// </summary>
    internal class C1HierarchicalPresenterConverter : StringTypeConverter
    {
        internal C1HierarchicalPresenterConverter()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(C1HierarchicalPresenter).IsAssignableFrom(sourceType)
                || typeof(string).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// Each string becomes a new presenter whose header is the text.
        /// </summary>
        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            C1HierarchicalPresenter presenter = new C1HierarchicalPresenter();
            presenter.Header = text;
            return presenter;
        }

        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            C1HierarchicalPresenter presenter = value as C1HierarchicalPresenter;
            // Presenters without a header, and non-presenter values, fall back to ToString of the
            // value.
            if (presenter != null && presenter.Header != null)
                return presenter.Header.ToString();
            else
                return value.ToString();
        }
    }
}
