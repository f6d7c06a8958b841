/*
 * Shows items as a tree in which every level is itself a C1HierarchicalPresenter that knows its
 * parent and root. For each generated container, PrepareContainerForItemOverride dispatches on the
 * container type and copies templates and styles one level down. It then sets a style when the
 * container has none and raises ItemPrepared; clearing a container raises ItemCleared. The
 * recursive helpers walk the tree depth first through GetContainer and skip items that have no
 * container. Header reaches the template's HeaderPresenter part via OnHeaderChanged and
 * InitializeUI, and enabled, focus and mouse changes pick one of four visual states.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// A common presenter that can be either hierarchical or flat.  This presenter
    /// can display a simple tree of items much as you would see in any other windowing library
    /// or it can display items that have a header and an item template which makes it easier
    /// for display in a mobile application.
    /// </summary>
    [C1Control(GenerateCommonApi = true)]
    [TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [C1TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
    public class C1HierarchicalPresenter : C1ItemsControl
    {
        /// <summary>
        /// Raised as the last step of PrepareContainerForItemOverride, after the container has its
        /// content, templates and style. Element is the container and Item is the data item; the
        /// two are the same object when the item is its own container.
        /// </summary>
        public event EventHandler<ItemPreparedEventArgs> ItemPrepared;
        //Occurs when an item is prepared for display.
        protected internal virtual void OnItemPrepared(ItemPreparedEventArgs e)
        {
            if (this.ItemPrepared != null)
            {
                this.ItemPrepared(this, e);
            }
        }

        /// <summary>
        /// Raised after the base class has cleared a container, with the container and the item
        /// being cleared.
        /// </summary>
        public event EventHandler<ItemPreparedEventArgs> ItemCleared;
        //Occurs when an item is un-prepared for display.
        protected internal virtual void OnItemCleared(ItemPreparedEventArgs e)
        {
            if (this.ItemCleared != null)
            {
                this.ItemCleared(this, e);
            }
        }

        /// <summary>
        /// Cached root. When it is unset, the RootPresenter getter fills it from the parent chain
        /// on first read.
        /// </summary>
        private C1HierarchicalPresenter _rootPresenter;
        /// <summary>
        /// Converter assigned by callers. When it is null, the ItemConverter getter hands out a
        /// default converter instead.
        /// </summary>
        private TypeConverter _itemConverter;
        /// <summary>
        /// Reused by GetContainers, which clears and refills this one list on every call.
        /// </summary>
        private IList _containers;

        /// <summary>
        /// Gets the single presenter instance used to represent the immediate item in the hierarchy collection
        /// </summary>
        internal C1HierarchicalPresenter ParentPresenter { get; set; }

        /// <summary>
        /// Gets or sets the root <see cref="C1HierarchicalPresenter"/>.
        /// </summary>
        internal C1HierarchicalPresenter RootPresenter
        {
            get
            {
                // Resolved lazily by asking the parent, which asks its own parent, so the root
                // found at the top is cached at every level that was read. A presenter with no
                // parent and no assigned root returns null. Once cached, the value is not
                // recomputed when ParentPresenter changes; only the setter replaces it.
                if (_rootPresenter == null)
                {
                    if (ParentPresenter != null)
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
        /// Gets the <see cref="C1.WPF.Core.C1HierarchicalPresenter"/> object used
        /// to represent the the specified item its in the hierarchy.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        internal C1HierarchicalPresenter GetContainer(object item)
        {
            // ContainerFromItem gives null when no container has been generated for the item. The
            // fallback covers items that are presenters themselves and so act as their own
            // container. Anything else yields null, which every walker below treats as a branch to
            // skip.
            return ItemContainerGenerator.ContainerFromItem(item) as C1HierarchicalPresenter ?? item as C1HierarchicalPresenter;
        }

        /// <summary>
        /// Gets the type descriptor that describes how to convert a string to
        /// a <see cref="C1.WPF.Core.C1HierarchicalPresenter" />.
        /// </summary>
        public TypeConverter ItemConverter
        {
            internal get
            {
                // No default is stored, so each read without an assigned converter creates a fresh
                // C1HierarchicalPresenterConverter.
                return _itemConverter == null ? new C1HierarchicalPresenterConverter() : _itemConverter;
            }
            set
            {
                _itemConverter = value;
            }
        }

        /// <summary>
        /// Gets the collection associated with this item's parent.
        /// </summary>
        public IList ParentCollection
        {
            get
            {
                if (this.ParentPresenter != null)
                {
                    return this.ParentPresenter.Items;
                }
                else
                {
                    // Without a parent, the collection of a new, unattached ItemsControl is
                    // returned: it is empty, and adding to it affects no presenter.
                    return new ItemsControl().Items;
                }
            }
        }

        /// <summary>
        /// Gets the items source for this item.
        /// </summary>
        public IEnumerable ParentItemsSource
        {
            get
            {
                // Null for a top-level presenter, unlike ParentCollection, which returns an empty
                // list in that case.
                return this.ParentPresenter != null ? this.ParentPresenter.ItemsSource : null;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="C1HierarchicalPresenter"/> is a direct ancestor
        /// of the specified descendant <see cref="C1HierarchicalPresenter"/>.
        /// </summary>
        /// <param name="descendant">The descendant <see cref="C1HierarchicalPresenter"/> object to verify.</param>
        /// <returns>true if this <see cref="C1HierarchicalPresenter"/> is a direct
        /// ancestor of the other <see cref="C1HierarchicalPresenter"/>; otherwise, false.</returns>
        public bool IsAncestorOf(C1.WPF.Core.C1HierarchicalPresenter descendant)
        {
            return ViewEx.GetParents(descendant, false, false).ToList().Contains(this);
        }

        /// <summary>
        /// Must be called at least once any time that any changes are made to the <see cref="C1HierarchicalPresenter"/> object.
        /// </summary>
        /// <param name="rootPresenter">The root item of this hierarchy.</param>
        public void InitializeItem(C1.WPF.Core.C1HierarchicalPresenter rootPresenter)
        {
            // Walks down from the root looking for this presenter and sets parent and root links
            // on each presenter it passes, except the root itself. The walk stops once this
            // presenter is reached. If this presenter has no generated container under the root,
            // the whole tree is walked and only the visited presenters are updated.
            InitializeBranch(rootPresenter, null, this, rootPresenter);
        }

        /// <summary>
        /// Gets a <see cref="IList(T)"/> of <see cref="C1HierarchicalPresenter"/>.
        /// </summary>
        /// <returns></returns>
        public IList<T> ToList<T>() where T : C1.WPF.Core.C1HierarchicalPresenter
        {
            IList<T> list = new List<T>();
            // Filled in pre-order: each child comes before its descendants, and siblings keep
            // their Items order.
            ToList<T>(list, this);
            return list;
        }

        /// <summary>
        /// Performs an action on all of the <see cref="C1HierarchicalPresenter"/> objects in the hierarchy.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="tag"></param>
        /// <param name="startPresenter"></param>
        internal void ForEach(Action<C1.WPF.Core.C1HierarchicalPresenter, object> action, object tag, C1.WPF.Core.C1HierarchicalPresenter startPresenter)
        {
            // Items with no generated container are skipped. Each child is passed to the action
            // and then descended into, so parents are visited before children.
            foreach (var item in startPresenter.Items)
            {
                var child = startPresenter.GetContainer(item);
                if (child == null) continue;
                action(child, tag);
                // The recursion always runs on this instance and only startPresenter changes, so
                // the walk covers the given start's subtree regardless of which presenter hosts
                // the call.
                this.ForEach(action, tag, child);
            }
        }

        /// <summary>
        /// Returns the first <see cref="C1HierarchicalPresenter"/> that matches the criteria.
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="tag"></param>
        /// <param name="startPresenter"></param>
        /// <returns></returns>
        internal object First(Func<C1.WPF.Core.C1HierarchicalPresenter, object, bool> criteria, object tag, C1.WPF.Core.C1HierarchicalPresenter startPresenter)
        {
            // The search runs depth first in pre-order: a child is tested, then its whole subtree,
            // before the next sibling. For children A (with child A1) and B, where both A1 and B
            // match, A1 is returned. Null means that no container matched.
            object returnValue = null;

            foreach (var item in startPresenter.Items)
            {
                var child = startPresenter.GetContainer(item);
                if (child == null) continue;
                if (criteria(child, tag))
                    returnValue = child;
                else
                    returnValue = this.First(criteria, tag, child);

                // A non-null result, from the child itself or from its subtree, ends the loop, so
                // later siblings are not searched.
                if (returnValue != null)
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a <see cref="IList(T)"/> of all <see cref="C1HierarchicalPresenter"/>
        /// in the hierarchy that match the criteria.
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="tag"></param>
        /// <param name="startPresenter"></param>
        /// <returns></returns>
        internal IList<C1.WPF.Core.C1HierarchicalPresenter> All(Func<C1.WPF.Core.C1HierarchicalPresenter, object, bool> criteria, object tag, C1.WPF.Core.C1HierarchicalPresenter startPresenter)
        {
            // Unlike First, a match does not stop descent. The descendants of a matching presenter
            // are still tested, so a match and its matching children all appear, in pre-order.
            List<C1.WPF.Core.C1HierarchicalPresenter> matchingItems = new List<C1.WPF.Core.C1HierarchicalPresenter>();
            this.All(matchingItems, criteria, tag, startPresenter);
            return matchingItems;
        }

        /// <summary>
        /// Sets up items in a  <see cref="C1HierarchicalPresenter"/>.
        /// </summary>
        /// <param name="root"></param>
        /// <param name="parent"></param>
        internal void InitializePresenter(C1.WPF.Core.C1HierarchicalPresenter root, C1.WPF.Core.C1HierarchicalPresenter parent)
        {
            // Only the two links are assigned; nothing else in the hierarchy is updated. A null
            // root lets the RootPresenter getter fall back to the parent chain on its next read.
            this.ParentPresenter = parent;
            this.RootPresenter = root;
        }

        internal IList<T> GetParentContainers<T>()
        {
            // A top-level presenter gets a new empty list. Otherwise the result is the parent's
            // shared list of its generated child containers of type T.
            if (this.ParentPresenter == null)
            {
                IList<T> empty = new List<T>();
                return empty;
            }
            else
                return this.ParentPresenter.GetContainers<T>();
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            this.OnItemCleared(new ItemPreparedEventArgs { Element = element, Item = item });
        }

        /// <summary>
        /// Called before an item is processed.  Override this method for more customized behavior.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="item"></param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // Only the first branch whose type test succeeds prepares the element.
            var headeredContainer = element as C1HeaderedContentControl;
            if (headeredContainer != null)
            {
                this.PrepareHeaderedContentControlForItem(headeredContainer, item);
            }
            else
            {
                ContentControl container = element as ContentControl;
                if (container != null)
                {
                    this.PrepareContentControlForItem(container, item);
                }
                else
                {
                    ContentPresenter presenter = element as ContentPresenter;
                    if (presenter != null)
                    {
                        this.PrepareContentPresenterForItem(presenter, item);
                    }
                    else
                    {
                        C1HierarchicalPresenter hierarchicalPresenter = element as C1HierarchicalPresenter;
                        if (hierarchicalPresenter != null)
                        {
                            // The child prepares itself with this presenter as parent. It receives
                            // this level's ItemTemplate, template selector and container styles,
                            // so they carry down the tree one level per preparation.
                            hierarchicalPresenter.PrepareHierarchicalPresenterForItem(this, hierarchicalPresenter, item,
                                this.ItemTemplate, this.ItemTemplateSelector, this.ItemContainerStyle, this.ItemContainerStyleSelector);
                        }
                        else
                        {
                            ItemsControl itemsControl = element as ItemsControl;
                            this.PrepareItemsControlForItem(itemsControl, item);
                        }
                    }
                }
            }

            // A style is applied only when the element has none yet, so a style already set on the
            // container is kept. ItemContainerStyle wins over the selector, which is asked only
            // when no fixed style exists; a null result leaves the element unstyled.
            if (element.GetValue(FrameworkElement.StyleProperty) == null)
            {
                Style itemContainerStyle = this.ItemContainerStyle;
                if (itemContainerStyle == null && this.ItemContainerStyleSelector != null)
                {
                    itemContainerStyle = this.ItemContainerStyleSelector.SelectStyle(item, element);
                }
                if (itemContainerStyle != null)
                {
                    element.SetValue(FrameworkElement.StyleProperty, itemContainerStyle);
                }
            }
            this.OnItemPrepared(new ItemPreparedEventArgs { Element = element, Item = item });
        }

        /// <summary>
        /// Determines if a requested item is an item that has no wrapper.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A presenter placed directly in Items is displayed as it is instead of being wrapped
            // in a new presenter.
            return item is C1HierarchicalPresenter;
        }

        /// <summary>
        /// Gets the container used to wrap the source item.
        /// </summary>
        /// <returns></returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every other item, data object or plain element alike, gets a new presenter as its
            // container.
            return new C1HierarchicalPresenter();
        }

        /// <summary>
        /// Prepares the specified element to display the specified item, this is automatically called.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="container"></param>
        /// <param name="item"></param>
        /// <param name="itemTemplate"></param>
        /// <param name="itemTemplateSelector"></param>
        /// <param name="itemContainerStyle"></param>
        /// <param name="itemContainerStyleSelector"></param>
        internal void PrepareHierarchicalPresenterForItem(C1HierarchicalPresenter parent, C1HierarchicalPresenter container, object item, DataTemplate itemTemplate, DataTemplateSelector itemTemplateSelector, Style itemContainerStyle, StyleSelector itemContainerStyleSelector)
        {
            // The links are taken from the parent on every preparation, replacing any cached root.
            // The child's root is the parent's root, which is null when the parent's own root
            // cannot be found.
            this.RootPresenter = parent != null ? parent.RootPresenter : null;
            this.ParentPresenter = parent;

            // When called from PrepareContainerForItemOverride, container and this are the same
            // presenter. Both tests therefore skip template and Header setup when the item is its
            // own container, and that presenter keeps its own Header and templates.
            if (container != item && this != item)
            {
                bool isHandled = true;
                // Only one source is used, in this priority: the parent's ItemTemplate, then its
                // selector, then its DisplayMemberPath. With none of them, no template is set and
                // Header is simply the item.
                if (itemTemplate != null)
                {
                    this.SetElementTemplate(itemTemplate, this);
                    // SetElementTemplate runs first and may already have given this level an
                    // ItemTemplate from a hierarchical template; the parent's template carries
                    // down only when it did not. Example: the parent's template H is a
                    // C1HierarchicalDataTemplate whose ItemTemplate is L, so this presenter uses H
                    // for its header and L for its children.
                    if (this.ItemTemplate == null)
                        this.ItemTemplate = itemTemplate;
                }
                else if (itemTemplateSelector != null)
                {
                    // The selector picks the header template for this item and is then copied down
                    // in every case, so grandchildren are chosen by the same selector. A null
                    // choice sets no template, but Header is still set to the item.
                    var template = itemTemplateSelector.SelectTemplate(item, this);
                    this.SetElementTemplate(template, this);
                    this.ItemTemplateSelector = itemTemplateSelector;
                }
                else if (parent != null && !string.IsNullOrEmpty(parent.DisplayMemberPath))
                {
                    // The binding has only a path and resolves against this presenter's
                    // DataContext. DisplayMemberPath is read from the parent and not copied to
                    // this presenter, so it affects only the parent's direct children.
                    var binding = new Binding
                    {
                        Path = new PropertyPath(parent.DisplayMemberPath)
                    };

                    this.SetBinding(C1HierarchicalPresenter.HeaderProperty, binding);
                    isHandled = false;
                }

                // Skipped when Header was bound to DisplayMemberPath, because assigning a local
                // value would replace that binding.
                if (isHandled)
                {
                    Header = item;
                }
            }

            // Container styles, when given, pass down one level so that this presenter applies
            // them to its own children. Null values leave the child's settings unchanged.
            if (itemContainerStyle != null)
            {
                this.ItemContainerStyle = itemContainerStyle;
            }

            if (itemContainerStyleSelector != null)
            {
                this.ItemContainerStyleSelector = itemContainerStyleSelector;
            }
        }

        private void PrepareContentPresenterForItem(ContentPresenter container, object item)
        {
            if (container != item)
            {
                bool handled = true;
                // The priority is the same as for presenters: ItemTemplate, then the selector,
                // then DisplayMemberPath. A selector that returns null leaves ContentTemplate as
                // it was, while Content is still set to the item.
                if (this.ItemTemplate != null)
                {
                    container.ContentTemplate = this.ItemTemplate;
                }
                else if (this.ItemTemplateSelector != null)
                {
                    var template = this.ItemTemplateSelector.SelectTemplate(item, container);
                    if (template != null)
                    {
                        container.ContentTemplate = template;
                    }
                }
                else if (!string.IsNullOrEmpty(this.DisplayMemberPath))
                {
                    var binding = new Binding
                    {
                        Path = new PropertyPath(this.DisplayMemberPath)
                    };
                    // Content is bound through DisplayMemberPath against the container's
                    // DataContext, and the handled flag keeps the assignment below from replacing
                    // that binding.
                    container.SetBinding(ContentPresenter.ContentProperty, binding);
                    handled = false;
                }
                if (handled)
                {
                    container.Content = item;
                }
            }
        }

        private void PrepareContentControlForItem(ContentControl container, object item)
        {
            if (container != item)
            {
                bool handled = true;
                if (this.ItemTemplate != null)
                {
                    container.ContentTemplate = this.ItemTemplate;
                }
                else if (this.ItemTemplateSelector != null)
                {
                    var template = this.ItemTemplateSelector.SelectTemplate(item, container);
                    if (template != null)
                    {
                        container.ContentTemplate = template;
                    }
                }
                else if (DisplayMemberPath != null && !string.IsNullOrEmpty(DisplayMemberPath))
                {
                    var binding = new Binding
                    {
                        Path = new PropertyPath(this.DisplayMemberPath)
                    };

                    container.SetBinding(ContentControl.ContentProperty, binding);
                    handled = false;
                }
                if (handled)
                {
                    container.Content = item;
                }
            }
        }

        private void PrepareHeaderedContentControlForItem(C1HeaderedContentControl container, object item)
        {
            if (container != item)
            {
                // Templates go to the header only, and DisplayMemberPath is not used for this
                // container type.
                if (this.ItemTemplate != null)
                {
                    container.HeaderTemplate = this.ItemTemplate;
                }
                else if (this.ItemTemplateSelector != null)
                {
                    var template = this.ItemTemplateSelector.SelectTemplate(item, container);
                    if (template != null)
                    {
                        container.HeaderTemplate = template;
                    }
                }
                // Content and Header are filled only when they are empty, so values already on the
                // container survive preparation.
                if (container.Content == null)
                {
                    container.Content = item;
                }
                // A UIElement item is placed only as Content. An element can have only one visual
                // parent, so it cannot also serve as Header.
                if (!(item is UIElement) && container.Header == null)
                {
                    container.Header = item;
                }
            }
        }

        private void PrepareItemsControlForItem(ItemsControl container, object item)
        {
            // Only the ItemTemplate carries over to such containers; the selector and
            // DisplayMemberPath are not applied.
            if (container != item && this != item)
            {
                if (this.ItemTemplate != null)
                {
                    container.ItemTemplate = this.ItemTemplate;
                }
            }
        }

        private void SetElementTemplate(DataTemplate template, C1HierarchicalPresenter hp)
        {
            // A null template, such as a selector returning none, leaves the presenter untouched.
            if (template != null)
            {
                DataTemplate dataTemplate = template;

                // A C1HierarchicalDataTemplate supplies the binding that fills this presenter's
                // children and the template for those children. A binding without a source of its
                // own resolves against the presenter's DataContext.
                var heirarchicalTemplate = template as C1.WPF.Core.C1HierarchicalDataTemplate;
                if (heirarchicalTemplate != null)
                {
                    if (heirarchicalTemplate.ItemsSource != null)
                    {
                        hp.SetBinding(ItemsControl.ItemsSourceProperty, heirarchicalTemplate.ItemsSource);
                    }
                    if (heirarchicalTemplate.ItemTemplate != null)
                    {
                        hp.ItemTemplate = heirarchicalTemplate.ItemTemplate;
                    }
                }

                // The WPF HierarchicalDataTemplate is handled the same way, so both kinds of
                // hierarchical template drive child generation. A plain DataTemplate only becomes
                // the header template.
                var hierarchicalDataTemplate = template as System.Windows.HierarchicalDataTemplate;
                if (hierarchicalDataTemplate != null)
                {
                    if (hierarchicalDataTemplate.ItemsSource != null)
                    {
                        hp.SetBinding(ItemsControl.ItemsSourceProperty, hierarchicalDataTemplate.ItemsSource);
                    }
                    if (hierarchicalDataTemplate.ItemTemplate != null)
                    {
                        hp.ItemTemplate = hierarchicalDataTemplate.ItemTemplate;
                    }
                }
                // In every case the template itself renders this presenter's header.
                hp.HeaderTemplate = dataTemplate;
            }
        }

        private void All(List<C1.WPF.Core.C1HierarchicalPresenter> matchingItems, Func<C1.WPF.Core.C1HierarchicalPresenter, object, bool> criteria, object tag, C1.WPF.Core.C1HierarchicalPresenter startPresenter)
        {
            foreach (var item in startPresenter.Items)
            {
                var child = startPresenter.GetContainer(item);
                if (child == null) continue;
                if (criteria(child, tag))
                {
                    matchingItems.Add(child);
                }
                this.All(matchingItems, criteria, tag, child);
            }
        }

        private bool InitializeBranch(C1HierarchicalPresenter root, C1HierarchicalPresenter parent, C1HierarchicalPresenter target, C1HierarchicalPresenter current)
        {
            bool returnValue = false;
            // The root keeps its existing links. Every other presenter visited gets the root, and
            // gets the presenter it was reached from as its parent, even in branches that turn out
            // not to contain the target.
            if (root != current)
            {
                current.InitializePresenter(root, parent);
            }
            if (current == target)
            {
                returnValue = true;
            }
            else
            {
                foreach (var item in current.Items)
                {
                    var child = current.GetContainer(item);
                    if (child == null) continue;
                    returnValue = this.InitializeBranch(root, current, target, child);
                    // True propagates up from the branch holding the target and stops every
                    // enclosing loop, so siblings after that branch are left unvisited.
                    if (returnValue)
                        break;
                }
            }

            return returnValue;
        }

        private IList<T> GetContainers<T>()
        {
            // The list is created as List<T> on the first call and reused afterwards. A list
            // returned earlier is therefore cleared and refilled by the next call, and callers
            // must copy it if they need it to last.
            if (this._containers != null)
                _containers.Clear();
            else
                _containers = new List<T>();

            for (int i = 0; i < this.Items.Count; i++)
            {
                object container = GetContainer(Items[i]);
                if (container != null && container is T)
                {
                    _containers.Add((T)container);
                }
            }

            return (IList<T>)_containers;
        }

        private IList<T> ToList<T>(IList<T> list, C1.WPF.Core.C1HierarchicalPresenter presenter) where T : C1.WPF.Core.C1HierarchicalPresenter
        {
            if (presenter != null)
            {
                for (int i = 0; i < presenter.Items.Count; i++)
                {
                    var child = presenter.GetContainer(presenter.Items[i]);
                    if (child != null)
                    {
                        list.Add(child as T);
                        this.ToList<T>(list, child);
                    }
                }
            }

            return list;
        }

        #region Header

        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyPropertyEx.Register<C1HierarchicalPresenter, object>(nameof(Header), null, null, (c, o, n) => c.OnHeaderChanged(), null, false);

        /// <summary>
        /// Gets or sets the Header for the first item in this list of item presenters.
        /// </summary>
        public object Header
        {
            get
            {
                return GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        #endregion

        #region HeaderTemplate

        /// <summary>
        /// Identifies the HeaderTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyPropertyEx.Register<C1HierarchicalPresenter, DataTemplate>(nameof(HeaderTemplate));

        /// <summary>
        /// Gets or sets the DataTemplate that is used to display the Header for the first item in this list of item presenters.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(HeaderTemplateProperty);
            }
            set
            {
                SetValue(HeaderTemplateProperty, value);
            }
        }

        #endregion

        private ContentPresenter _elementHeaderPresenter;

        /// <summary>
        /// Pushes the new Header into the template's HeaderPresenter part. Before a template is
        /// applied the part is null, and InitializeUI picks the value up later.
        /// </summary>
        protected virtual void OnHeaderChanged()
        {
            if (_elementHeaderPresenter != null)
                _elementHeaderPresenter.Content = this.Header;
        }

        /// <summary>
        /// Example: a presenter with Header "Fruit" and three items gives
        /// "C1.WPF.Core.C1HierarchicalPresenter Fruit Count=3".
        /// </summary>
        public override string ToString()
        {
            return $"{GetType()} {Header} Count={Items.Count}";
        }

        private bool IsUIInitialized { get; set; }
        #region ** initialize

        static C1HierarchicalPresenter()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HierarchicalPresenter), new FrameworkPropertyMetadata(typeof(C1HierarchicalPresenter)));
        }

        public C1HierarchicalPresenter()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1HierarchicalPresenter), this);
            // Every trigger recomputes the visual state from IsEnabled, IsFocused and IsMouseOver
            // together, with transitions.
            IsEnabledChanged += (s, e) => ChangeVisualStateCommon(true);
            MouseEnter += (s, e) => ChangeVisualStateCommon(true);
            MouseLeave += (s, e) => ChangeVisualStateCommon(true);
            // GotFocus and LostFocus are bubbling routed events, so these handlers also run when
            // focus enters or leaves a descendant. A parent presenter therefore shows Focused
            // while an element inside it has focus.
            GotFocus += (s, e) =>
            {
                this.IsFocused = true;
                ChangeVisualStateCommon(true);
            };
            LostFocus += (s, e) =>
            {
                this.IsFocused = false;
                ChangeVisualStateCommon(true);
            };
        }

        public override void OnApplyTemplate()
        {
            // When the template is applied again, the header part from the previous template is
            // emptied before the new part is looked up.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;
            _elementHeaderPresenter = GetTemplateChild("HeaderPresenter") as ContentPresenter;
            // The initial state is applied without transitions, so a freshly templated control
            // does not animate into it.
            ChangeVisualStateCommon(false);
            InitializeUI();
        }
        #endregion

        #region IsDisposed

        protected override void Dispose(bool disposing)
        {
            // The guard makes the release work run once, while the base Dispose(bool) is reached
            // on every call.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                    _elementHeaderPresenter = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region ** UI

        /// <summary>
        /// Initialize UI.
        /// </summary>
        void InitializeUI()
        {
            if (_elementHeaderPresenter != null)
                _elementHeaderPresenter.Content = this.Header;
        }

        /// <summary>
        /// This call is required prior to disposing the control.
        /// </summary>
        void FinalizeUI()
        {
            // Emptying the part removes the Header from the old template's visual tree, so a
            // UIElement used as Header loses that visual parent and can be shown by the next part.
            if (_elementHeaderPresenter != null)
                _elementHeaderPresenter.Content = null;
        }

        #endregion
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // States are checked in the order Disabled, Focused, MouseOver, Normal. For example,
            // an enabled presenter that is both focused and hovered shows Focused.
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            }
            else if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
            }
            else if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
        }

        /// <summary>
        /// Hides UIElement.IsFocused and is set only by the focus handlers in the constructor. It
        /// reports the last GotFocus or LostFocus seen from this presenter or any descendant.
        /// </summary>
        public bool IsFocused { get; private set; }

    }

    /// <summary>
    /// Provides data for the ItemPrepared and ItemCleared events.
    /// </summary>
    public class ItemPreparedEventArgs : EventArgs
    {
        public DependencyObject Element { get; set; }

        /// <summary>
        /// The data item, which is the same object as Element when the item is its own container.
        /// </summary>
        public object Item { get; set; }
    }
}
