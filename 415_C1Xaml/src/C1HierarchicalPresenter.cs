/*
 * Builds a tree of presenters: each item in Items that is not already a C1HierarchicalPresenter
 * gets a new C1HierarchicalPresenter as its container, and that container can have items of its
 * own. PrepareContainerForItemOverride picks a setup routine by container type and copies this
 * presenter's template, template selector, DisplayMemberPath and container style to the container.
 * A nested presenter also receives ParentPresenter and RootPresenter links there, and
 * InitializeItem can set those links later by walking down from a root. ForEach, First, All,
 * ToList and GetContainers walk only realized containers, reached through GetContainer.
 * OnApplyTemplate looks up the optional HeaderPresenter part, copies Header into it, and picks the
 * visual state from IsEnabled and ForceMouseOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// Represents an object intended to serve as a container supporting hierarchical data sources.
    /// </summary>
    [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
    [TemplatePart(Name = HeaderPresenterElementName, Type = typeof(ContentPresenter))]
    public class C1HierarchicalPresenter : ItemsControl
    {
        /// <summary>
        /// Looked up in OnApplyTemplate and passed as not required; when found, it shows the Header
        /// value.
        /// </summary>
        internal const string HeaderPresenterElementName = "HeaderPresenter";

        /// <summary>
        /// Cached root of the tree. It stays null until InitializePresenter or
        /// PrepareHierarchicalPresenterForItem sets it, or until the RootPresenter getter finds it
        /// through ParentPresenter.
        /// </summary>
        private C1HierarchicalPresenter _rootPresenter;
        /// <summary>
        /// Buffer used by GetContainers. The same instance is cleared and refilled on every call,
        /// so a list returned earlier changes when GetContainers is called again.
        /// </summary>
        private IList _containers;

		/// <summary>
		/// Identifies the <see cref="ItemContainerStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(C1HierarchicalPresenter), null);
		
		/// <summary>
		/// Identifies the <see cref="ItemContainerStyleSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemContainerStyleSelectorProperty = DependencyProperty.Register("ItemContainerStyleSelector", typeof(C1StyleSelector), typeof(C1HierarchicalPresenter), null);
		
		/// <summary>
		/// Identifies the <see cref="ItemTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register("ItemTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1HierarchicalPresenter), null);
		

        /// <summary>
        /// Determines the style that is used when rendering the item in a data bound presenter.
        /// </summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }
        /// <summary>
        /// Provides the ability to select the style to apply for an item.
        /// </summary>
        public C1StyleSelector ItemContainerStyleSelector
        {
            get { return (C1StyleSelector)GetValue(ItemContainerStyleSelectorProperty); }
            set { SetValue(ItemContainerStyleSelectorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> class that is used to determine which
        /// <see cref="DataTemplate"/> to apply to an item.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

		/// <summary>
		/// Occurs when an item has been prepared for display.
		/// </summary>
		public event EventHandler<ItemPreparedEventArgs> ItemPrepared;

		/// <summary>
		/// Occurs when the <see cref="ItemPrepared"/> event is triggered. 
		/// </summary>
		/// <param name="e">
		/// Provides data for the <see cref="ItemPrepared"/> event.
		/// </param>
		protected internal virtual void OnItemPrepared(ItemPreparedEventArgs e)
		{
			if (ItemPrepared != null)
			{
				ItemPrepared(this, e);
			}
		}



   		/// <summary>
		/// Occurs when an item has been unprepared or cleared for display.
		/// </summary>
		public event EventHandler<ItemPreparedEventArgs> ItemCleared;

		/// <summary>
		/// Occurs when the <see cref="ItemCleared"/> event is triggered. 
		/// </summary>
		/// <param name="e">
		/// Provides data for the <see cref="ItemCleared"/> event.
		/// </param>
		protected internal virtual void OnItemCleared(ItemPreparedEventArgs e)
		{
			if (ItemCleared != null)
			{
				ItemCleared(this, e);
			}
		}

        /// <summary>
        /// Gets a value indicating whether <see cref="C1HierarchicalPresenter"/> contains items.
        /// </summary>
        public bool HasItems
        {
            // Counts every entry in Items, whether or not a container has been generated for it.
            get { return Items.Count > 0; }
        }

        /// <summary>
        /// Gets the collection this presenter is part of.
        /// </summary>
        public IList ParentCollection
        {
            get
            {
                // The LINQ ToList call builds a new List from the parent's Items on each get, so
                // changing the returned list does not change the parent. A presenter with no
                // ParentPresenter, such as the root or one not yet prepared, returns null.
                if (ParentPresenter != null) return ParentPresenter.Items.ToList();
                return null;
            }
        }
        /// <summary>
        /// Gets the source of items that belong to the the parent of this presenter. 
        /// </summary>
        public IEnumerable ParentItemsSource
        {
            get
            {
                // ItemsSource is typed as object; the as-cast returns null when the parent has no
                // source or the source is not enumerable.
                if (ParentPresenter != null) return ParentPresenter.ItemsSource as IEnumerable;
                return null;
            }
        }

        /// <summary>
        /// Determines if this presenter is an ancestor of the specified presenter.
        /// </summary>
        /// <param name="descendant">The presenter being checked against this presenter.</param>
        /// <returns>True if the specified <see cref="C1HierarchicalPresenter"/> is descendant from this instance.</returns>
        public bool IsAncestorOf(C1HierarchicalPresenter descendant)
        {
            // The answer is whether this instance is in the list GetAllParents returns for
            // descendant, not a walk over the ParentPresenter links of this class. descendant must
            // not be null.
            IList<FrameworkElement> ancestors = descendant.GetAllParents();
            return ancestors.Contains(this);
        }
        /// <summary>
        /// Initializes the hierarchy based at this instance.
        /// </summary>
        /// <param name="rootPresenter">The root hierarchical presenter.</param>
        public void InitializeItem(C1HierarchicalPresenter rootPresenter)
        {
            // Searches from rootPresenter down to this instance and sets ParentPresenter and
            // RootPresenter on every container it visits. The root is passed with a null parent,
            // and because root equals current on the first call, the root's own links are left as
            // they are.
            InitializeBranch(rootPresenter, null, this, rootPresenter);
        }
        /// <summary>
        /// Gets the flattened list of <see cref="C1HierarchicalPresenter"/> items.
        /// </summary>
        /// <typeparam name="T">The type of <see cref="C1HierarchicalPresenter"/>.</typeparam>
        /// <returns>A flattened list of <see cref="C1HierarchicalPresenter"/> items.</returns>
        public IList<T> ToList<T>() where T : C1HierarchicalPresenter
        {
            // Fills the list depth-first, with each container placed before its children. This
            // presenter itself is not in the result.
            IList<T> list = new List<T>();
            ToList(list, this);
            return list;
        }

        #region internal members
        /// <summary>
        /// Set by InitializePresenter and PrepareHierarchicalPresenterForItem; it stays null on the
        /// top presenter.
        /// </summary>
        internal C1HierarchicalPresenter ParentPresenter { get; set; }
        internal C1HierarchicalPresenter RootPresenter
        {
            get
            {
                // On the first get with no cached root, the lookup recurses up through the parents
                // until one has a root, then caches that result here. If no ancestor has a root,
                // null is returned and nothing is cached, so the lookup is tried again on the next
                // get.
                if (_rootPresenter == null && ParentPresenter != null)
                {
                    _rootPresenter = ParentPresenter.RootPresenter;
                }
                return _rootPresenter;
            }
            set { _rootPresenter = value; }
        }
        internal C1HierarchicalPresenter GetContainer(object item)
        {
            // The generated container wins. When there is none, an item that is itself a presenter
            // serves as its own container; anything else returns null, and callers skip that item.
            C1HierarchicalPresenter container = ItemContainerGenerator.ContainerFromItem(item) as C1HierarchicalPresenter;
            return container ?? item as C1HierarchicalPresenter;
        }
        /// <summary>
        /// action gets each container and the caller's tag. Containers are reached through
        /// GetContainer on their own parent, so children of a container are only visited once that
        /// container has been generated.
        /// </summary>
        internal void ForEach(Action<C1HierarchicalPresenter, object> action, object tag, C1HierarchicalPresenter startPresenter)
        {
            // Depth-first, parent before children. Items with no container from GetContainer are
            // skipped.
            foreach (var item in startPresenter.Items)
            {
                var container = startPresenter.GetContainer(item);
                if (container == null) continue;
                action(container, tag);
                ForEach(action, tag, container);
            }
        }
        /// <summary>
        /// Pre-order search that returns the first container for which criteria is true, or null
        /// when none matches. A container's subtree is searched only when the container itself
        /// fails. Example: with items A (child A1) and B, where only A1 matches, the order is A,
        /// then A1, which is returned, and B is never tested.
        /// </summary>
        internal object First(Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            object result = null;
            foreach (var item in startPresenter.Items)
            {
                var container = startPresenter.GetContainer(item);
                if (container == null) continue;
                if (criteria(container, tag))
                {
                    result = container;
                }
                else
                {
                    result = First(criteria, tag, container);
                }
                // Any non-null result, whether a direct match or one found deeper in the subtree,
                // ends the loop.
                if (result != null) break;
            }
            return result;
        }
        internal IList<C1HierarchicalPresenter> All(Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            // Unlike First, this keeps searching below a matching container, so a match and its
            // matching descendants are all returned, in pre-order.
            List<C1HierarchicalPresenter> list = new List<C1HierarchicalPresenter>();
            All(list, criteria, tag, startPresenter);
            return list;
        }
        /// <summary>
        /// Only stores the two links; it does not touch templates or Header.
        /// </summary>
        internal void InitializePresenter(C1HierarchicalPresenter root, C1HierarchicalPresenter parent)
        {
            ParentPresenter = parent;
            RootPresenter = root;
        }
        internal IList<T> GetParentContainers<T>()
        {
            // A presenter with no parent gets a fresh empty list. Otherwise the result is the
            // parent's shared _containers buffer, which holds this presenter and its siblings of
            // type T.
            if (ParentPresenter == null) return new List<T>();
            return ParentPresenter.GetContainers<T>();
        }
        #endregion

        #region protected
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // The base class clears the element first; ItemCleared is raised after, with the same
            // element and item.
            base.ClearContainerForItemOverride(element, item);
            OnItemCleared(new ItemPreparedEventArgs() { Element = element, Item = item });
        }
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // The checks run from most specific to most general, and the header case comes first,
            // so an element that would also pass a later check gets the header handling.
            var headeredContentControl = element as C1HeaderedContentControl;
            if (headeredContentControl != null)
            {
                PrepareHeaderedContentControlForItem(headeredContentControl, item);
            }
            else
            {
                var contentControl = element as ContentControl;
                if (contentControl != null)
                {
                    PrepareContentControlForItem(contentControl, item);
                }
                else
                {
                    var presenter = element as ContentPresenter;
                    if (presenter != null)
                    {
                        PrepareContentPresenterForItem(presenter, item);
                    }
                    else
                    {
                        var hierarchicalPresenter = element as C1HierarchicalPresenter;
                        if (hierarchicalPresenter != null)
                        {
                            // Called on the child with this presenter as parent, handing over this
                            // presenter's template, selectors and styles. Settings therefore move
                            // down one level each time a container is prepared.
                            hierarchicalPresenter.PrepareHierarchicalPresenterForItem(this, hierarchicalPresenter, item, ItemTemplate, ItemTemplateSelector, ItemContainerStyle, ItemContainerStyleSelector);
                        }
                        else
                        {
                            // Last case: any other ItemsControl only receives ItemTemplate.
                            var itemsControl = element as ItemsControl;
                            PrepareItemsControlForItem(itemsControl, item);
                        }
                    }
                }
            }

            // A Style already on the element is kept. ItemContainerStyle wins over the selector,
            // which is consulted only when there is no fixed style. If both are null, the element
            // is left unstyled.
            if (element.GetValue(FrameworkElement.StyleProperty) == null)
            {
                Style style = ItemContainerStyle;
                if (style == null && ItemContainerStyleSelector != null)
                {
                    style = ItemContainerStyleSelector.SelectStyle(item, element);
                }
                if (style != null)
                {
                    element.SetValue(FrameworkElement.StyleProperty, style);
                }
            }
            // Raised last, so handlers see the element with its content, template and style
            // already applied.
            OnItemPrepared(new ItemPreparedEventArgs() { Element = element, Item = item });
        }
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Together with GetContainerForItemOverride, every container in the tree is a
            // C1HierarchicalPresenter unless a derived class changes either override.
            return item is C1HierarchicalPresenter;
        }
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1HierarchicalPresenter();
        }
        #endregion

        internal void PrepareHierarchicalPresenterForItem(C1HierarchicalPresenter parent, C1HierarchicalPresenter container, object item, DataTemplate itemTemplate, C1DataTemplateSelector itemTemplateSelector, Style itemContainerStyle, C1StyleSelector itemContainerStyleSelector)
        {
            // Reading parent.RootPresenter may run the lazy lookup up the parent chain. The root
            // link is set before ParentPresenter.
            RootPresenter = parent != null ? parent.RootPresenter : null;
            ParentPresenter = parent;
            // Header and template setup is skipped when the item is the container itself, so a
            // presenter placed directly in Items keeps its own Header.
            if (container != item && this != item)
            {
                bool useDefaultBinding = true;
                if (itemTemplate != null)
                {
                    // SetElementTemplate may set ItemTemplate from a C1HierarchicalDataTemplate
                    // first. In that case the check below finds it non-null and the parent's
                    // template is not passed on to the next level.
                    SetElementTemplate(itemTemplate, this);
                    if (ItemTemplate == null)
                    {
                        ItemTemplate = itemTemplate;
                    }
                }
                else if (itemTemplateSelector != null)
                {
                    // The selected template becomes the header template, and the selector itself
                    // is stored so this presenter's own children can choose their templates the
                    // same way.
                    DataTemplate template = itemTemplateSelector.SelectTemplate(item, this);
                    SetElementTemplate(template, this);
                    ItemTemplateSelector = itemTemplateSelector;
                }
                else if (parent != null && !string.IsNullOrEmpty(parent.DisplayMemberPath))
                {
                    // The binding has no Source, so the path is resolved against this presenter's
                    // DataContext.
                    Binding binding = new Binding { Path = new PropertyPath(parent.DisplayMemberPath) };
                    SetBinding(HeaderProperty, binding);
                    useDefaultBinding = false;
                }
                // Reached for both template branches and when nothing applies, so Header is the
                // item itself unless the DisplayMemberPath binding was set.
                if (useDefaultBinding) Header = item;
            }

            // Style and selector are copied only when non-null, so a parent without them leaves
            // the child's own values in place.
            if (itemContainerStyle != null)
            {
                ItemContainerStyle = itemContainerStyle;
            }
            if (itemContainerStyleSelector != null)
            {
                ItemContainerStyleSelector = itemContainerStyleSelector;
            }
        }

        #region private members

        private void PrepareContentPresenterForItem(ContentPresenter container, object item)
        {
            // Precedence is ItemTemplate, then the selector, then a DisplayMemberPath binding. If
            // the selector returns null, ContentTemplate is left unchanged. Content is set to the
            // item in every case except the binding case.
            if (container != item)
            {
                bool useDefaultBinding = true;
                if (ItemTemplate != null)
                {
                    container.ContentTemplate = ItemTemplate;
                }
                else if (ItemTemplateSelector != null)
                {
                    DataTemplate template = ItemTemplateSelector.SelectTemplate(item, container);
                    if (template != null)
                    {
                        container.ContentTemplate = template;
                    }
                }
                else if (!string.IsNullOrEmpty(DisplayMemberPath))
                {
                    Binding binding = new Binding { Path = new PropertyPath(DisplayMemberPath) };
                    container.SetBinding(ContentPresenter.ContentProperty, binding);
                    useDefaultBinding = false;
                }
                if (useDefaultBinding) container.Content = item;
            }
        }

        private void PrepareContentControlForItem(ContentControl container, object item)
        {
            // Same precedence as for ContentPresenter, applied to ContentControl.ContentProperty.
            if (container != item)
            {
                bool useDefaultBinding = true;
                if (ItemTemplate != null)
                {
                    container.ContentTemplate = ItemTemplate;
                }
                else if (ItemTemplateSelector != null)
                {
                    DataTemplate template = ItemTemplateSelector.SelectTemplate(item, container);
                    if (template != null)
                    {
                        container.ContentTemplate = template;
                    }
                }
                else if (!string.IsNullOrEmpty(DisplayMemberPath))
                {
                    Binding binding = new Binding { Path = new PropertyPath(DisplayMemberPath) };
                    container.SetBinding(ContentControl.ContentProperty, binding);
                    useDefaultBinding = false;
                }
                if (useDefaultBinding) container.Content = item;
            }
        }

        private void PrepareHeaderedContentControlForItem(C1HeaderedContentControl container, object item)
        {
            // Templates go to HeaderTemplate, and DisplayMemberPath is not used here. Content and
            // Header are only filled when they are empty, so values already set on the container
            // are kept.
            if (container != item)
            {
                if (ItemTemplate != null)
                {
                    container.HeaderTemplate = ItemTemplate;
                }
                else if (ItemTemplateSelector != null)
                {
                    DataTemplate template = ItemTemplateSelector.SelectTemplate(item, container);
                    if (template != null)
                    {
                        container.HeaderTemplate = template;
                    }
                }
                if (container.Content == null)
                    container.Content = item;
                // An item that is a UIElement is used as Content only and never as Header.
                if (!(item is UIElement) && container.Header == null)
                    container.Header = item;
            }
        }

        private void PrepareItemsControlForItem(ItemsControl container, object item)
        {
            // Only ItemTemplate is copied. It is skipped when the item is the container or this
            // presenter.
            if (container != item && this != item && ItemTemplate != null)
            {
                container.ItemTemplate = ItemTemplate;
            }
        }

        private void SetElementTemplate(DataTemplate template, C1HierarchicalPresenter hp)
        {
            // A plain DataTemplate becomes the header template unchanged; a null template changes
            // nothing. A C1HierarchicalDataTemplate may also bind ItemsSource and set ItemTemplate
            // for the next level.
            if (template != null)
            {
                DataTemplate headerTemplate = template;
                if (template is C1HierarchicalDataTemplate)
                {
                    var hierarchicalTemplate = template as C1HierarchicalDataTemplate;
                    if (hierarchicalTemplate.ItemsSource != null)
                    {
                        // Binding ItemsSource this way is what gives a data item its child items
                        // in the tree.
                        hp.SetBinding(ItemsSourceProperty, hierarchicalTemplate.ItemsSource);
                    }
                    // LoadContent builds a new element tree that is used only as a non-empty check
                    // and then discarded. When the check fails, the hierarchical template itself
                    // becomes the header template.
                    if (hierarchicalTemplate.Template != null && hierarchicalTemplate.Template.LoadContent() != null)
                    {
                        headerTemplate = hierarchicalTemplate.Template;
                    }
                    if (hierarchicalTemplate.ItemTemplate != null)
                    {
                        hp.ItemTemplate = hierarchicalTemplate.ItemTemplate;
                    }
                }
                hp.HeaderTemplate = headerTemplate;
            }
        }

        private void SetCustomDefaultValues()
        {
        }

        private void All(List<C1HierarchicalPresenter> matchingItems, Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            // Recursion goes on below every container, matching or not, so matches are collected
            // in pre-order.
            foreach (var item in startPresenter.Items)
            {
                var container = startPresenter.GetContainer(item);
                if (container == null) continue;
                if (criteria(container, tag))
                {
                    matchingItems.Add(container);
                }
                All(matchingItems, criteria, tag, container);
            }
        }

        /// <summary>
        /// Returns true once target has been reached. Every container visited on the way is
        /// initialized, including branches that are searched and then left. Example: root has items
        /// A and B and the target is under B; A and its whole realized subtree are initialized
        /// before B is entered.
        /// </summary>
        private bool InitializeBranch(C1HierarchicalPresenter root, C1HierarchicalPresenter parent, C1HierarchicalPresenter target, C1HierarchicalPresenter current)
        {
            bool done = false;
            // Skips the root so its own ParentPresenter and RootPresenter are not overwritten.
            if (root != current)
            {
                current.InitializePresenter(root, parent);
            }
            if (current == target)
            {
                done = true;
            }
            else
            {
                foreach (var item in current.Items)
                {
                    var next = current.GetContainer(item); //target presenter may not have been initialized before this....ensure it is
                    if (next == null) continue;
                    done = InitializeBranch(root, current, target, next);
                    // Stops at the first branch that contains the target; later siblings are not
                    // visited.
                    if (done) break;
                }
            }
            return done;
        }

        private IList<T> GetContainers<T>()
        {
            if (_containers != null)
            {
                _containers.Clear();
            }
            else
            {
                // The buffer is created as List<T> for the T of the first call.
                _containers = new List<T>();
            }
            for (int i = 0; i < Items.Count; i++)
            {
                var container = GetContainer(Items[i]);
                // Items with no realized container, and containers that are not a T, are left out.
                if (container != null && container is T)
                {
                    // C# does not allow a direct cast from a class to an unconstrained type
                    // parameter, so the value is cast through object.
                    _containers.Add((T)(object)container);
                }
            }
            
            // The buffer itself is returned, not a copy.
            return (IList<T>)_containers;
        }

        private IList<T> ToList<T>(IList<T> list, C1HierarchicalPresenter presenter) where T : C1HierarchicalPresenter
        {
            // A null presenter gives back the list unchanged.
            if (presenter != null)
            {
                for (int i = 0; i < presenter.Items.Count; i++)
                {
                    var container = presenter.GetContainer(presenter.Items[i]);
                    if (container != null)
                    {
                        // Each container is added before its subtree, which gives the parent-first
                        // order ToList<T> promises.
                        list.Add(container as T);
                        ToList(list, container);
                    }
                }
            }
            return list;
        }

        #endregion

        #region combined

        /// <summary>
        /// Gets or sets the text to display in the header.
        /// </summary>
        public object Header
        {
            // Changes go through OnHeaderPropertyChanged, which copies the new value into the
            // header part.
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        // Identifies the Header dependency property.
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(object),
                typeof(C1HierarchicalPresenter),
                new PropertyMetadata(null, OnHeaderPropertyChanged));

        // Called when the Header property changes.
        protected virtual void OnHeaderChanged(object oldValue)
        {
            // Before a template has been applied the part is null and nothing happens here;
            // OnApplyTemplate copies Header later.
            if (_elementHeaderPresenter != null)
            {
                _elementHeaderPresenter.Content = Header;
            }
        }

        /// <summary>
        /// Set in OnApplyTemplate; it is null when the template has no HeaderPresenter part of type
        /// ContentPresenter.
        /// </summary>
        internal ContentPresenter _elementHeaderPresenter;

        private void InitializeHeaderPresenterPart()
        {
            _elementHeaderPresenter.Content = Header;
        }
        private void OnBeforeApplyTemplate()
        {
            // Releases Header from the old template's part before a new template is applied, since
            // a UIElement header can have only one parent in XAML.
            if (_elementHeaderPresenter != null)
            {
                _elementHeaderPresenter.Content = null;
            }
        }

        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Only one state is chosen: Disabled when disabled, otherwise MouseOver if
            // ForceMouseOver is set, otherwise Normal. IsMouseOver does not feed into this choice.
            if (!IsEnabled)
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
            if (IsEnabled && ForceMouseOver)
            {
                VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
            }
            if (IsEnabled && !ForceMouseOver)
            {
                VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }
        }

        private static void OnHeaderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it forwards to the instance virtual that derived classes
            // can override.
            C1HierarchicalPresenter ctl = (C1HierarchicalPresenter)d;
            object oldValue = e.OldValue;
            ctl.OnHeaderChanged(oldValue);
        }
        #endregion

        #region notvirtual
        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> used to display the content of the control's header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        // Identifies the HeaderTemplate dependency property.
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(
                "HeaderTemplate",
                typeof(DataTemplate),
                typeof(C1HierarchicalPresenter),
                null);
        #endregion

        /// <summary>
        /// Gets a value indicating whether the mouse is over the control.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        // Identifies the IsMouseOver dependency property.
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register(
            "IsMouseOver",
            typeof(bool),
            typeof(C1HierarchicalPresenter),
            new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

        /// <summary>
        /// Ocurs when <see cref="IsMouseOver"/> property value changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// IsMouseOverChanged is raised only when this flag is true and handlers are attached.
        /// </summary>
        private bool _throwIsMouseOverChanged;

        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HierarchicalPresenter ctrl = d as C1HierarchicalPresenter;
            // Handlers get the old and new values unboxed from the change arguments.
            if (ctrl.IsMouseOverChanged != null && ctrl._throwIsMouseOverChanged)
                ctrl.IsMouseOverChanged(ctrl, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
        }

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        /// <summary>
        /// Internal switch that drives the MouseOver visual state; each change re-evaluates the
        /// state with transitions.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register(
            "ForceMouseOver",
            typeof(bool),
            typeof(C1HierarchicalPresenter),
            new PropertyMetadata(false, OnForceMouseOverPropertyChanged));

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HierarchicalPresenter ctrl = d as C1HierarchicalPresenter;
            ctrl.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Initializes instance of class.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Runs before base.OnApplyTemplate, so the old part lets go of Header before the new
            // template's part is looked up.
            this.OnBeforeApplyTemplate();
            // Collects messages from VerifyTemplateChild; if it stays empty, the part lookup is
            // treated as passed.
            string errors = String.Empty;
            base.OnApplyTemplate();
            _elementHeaderPresenter = GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);
            if (_elementHeaderPresenter != null)
            {
                InitializeHeaderPresenterPart();
            }

            if (!String.IsNullOrEmpty(errors))
            {
                // With no template, the method returns without error and without setting a visual
                // state.
                if (Template == null)
                {
                    return;
                }

                // Errors throw only at run time; in design mode they are ignored. In both cases
                // the visual state is not set.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        String.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "Template cannot be applied to C1HierarchicalPresenter.\nDetails: {0}",
                            errors));
                }
            }
            else
            {
                // Without transitions, so the first state is applied at once.
                ChangeVisualStateCommon(false);
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Wraps the base lookup so VerifyTemplateChild records a message in errors when the
            // part does not meet its checks.
            DependencyObject templateChild = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks up the resource by key in root's own Resources and checks it the same way as a
            // template part.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }
        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Shortcut for looking up a Storyboard resource.
            return C1HierarchicalPresenter.GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Updates the visual state when a property changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The args.</param>
        private void OnVisualStatePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Handler that re-applies the visual state with transitions.
            this.ChangeVisualStateCommon(true);
        }
    }
}
