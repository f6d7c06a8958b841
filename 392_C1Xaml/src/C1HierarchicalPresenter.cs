using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using System.Linq;
using System.Globalization;
using Windows.UI.Core;
using System.ComponentModel;
using Windows.UI.Popups;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
namespace C1.Xaml
{
    /// <summary>
    /// Basic presenter for any hierarchical data item.
    /// </summary>
    [TemplatePart(Name = HeaderPresenterElementName, Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = VisualStates.StateMouseOver, GroupName = VisualStates.GroupCommon)]
    [TemplateVisualState(Name = VisualStates.StateDisabled, GroupName = VisualStates.GroupCommon)]
    [TemplateVisualState(Name = VisualStates.StateNormal, GroupName = VisualStates.GroupCommon)]
    public class C1HierarchicalPresenter : ItemsControl
    {
		/// <summary>
        /// Occurs when a container has been prepared for an item.
        /// </summary>
		public event EventHandler<ItemPreparedEventArgs> ItemPrepared;
		/// <summary>
        /// Raises the ItemPrepared CustomEvent
        /// </summary>
		protected internal virtual void OnItemPrepared(ItemPreparedEventArgs e)
		{
			// Copying the delegate is not done here, so a handler removed on another thread
			// between the check and the call could leave a null invoke; raising happens on the UI
			// thread in practice.
			if(ItemPrepared != null)
				ItemPrepared(this, e);
		}
		/// <summary>
        /// Occurs when a container has been cleared of its item.
        /// </summary>
		public event EventHandler<ItemPreparedEventArgs> ItemCleared;
		/// <summary>
        /// Raises the ItemCleared CustomEvent
        /// </summary>
		protected internal virtual void OnItemCleared(ItemPreparedEventArgs e)
		{
			// Raised after the base clear, so handlers see the container already detached from its
			// item.
			if(ItemCleared != null)
				ItemCleared(this, e);
		}
        /// <summary>
        /// Holds root <see cref="C1HierarchicalPresenter"/>.
        /// </summary>
        private C1HierarchicalPresenter _rootPresenter;
		/// <summary>
        /// List to hold child containers of this presenter
        /// </summary>
		private IList _containers;
		/// <summary>
        /// Stores the HeaderPresenter provided by the template.
        /// </summary>
		internal ContentPresenter _elementHeaderPresenter;
		/// <summary>
        /// The name of the header presenter template part.
        /// </summary>
		internal const string HeaderPresenterElementName = "HeaderPresenter";
		/// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
	    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header",
		    typeof(object), typeof(C1HierarchicalPresenter), new PropertyMetadata(null, OnHeaderPropertyChanged));
		/// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(C1HierarchicalPresenter),
            null);

		/// <summary>
        /// Identifies the <see cref="IsMouseOver"/> dependency property.
        /// </summary>
	    public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver",
            typeof(Boolean), typeof(C1HierarchicalPresenter), new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

        /// <summary>
        /// Starts false and is never set true in this class, so IsMouseOverChanged is only raised
        /// once a derived or internal caller sets this flag.
        /// </summary>
        private bool _throwIsMouseOverChanged = false;

        /// <summary>
        /// Identifies the <see cref="ForceMouseOver"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver",
            typeof(Boolean), typeof(C1HierarchicalPresenter), new PropertyMetadata(false, OnForceMouseOverPropertyChanged));

        /// <summary>
        /// Changes to the correct visual state of <see cref="C1HierarchicalPresenter"/>. 
        /// </summary>
        /// <param name="useTransitions">
        /// True to use transitions when updating the visual state, false to 
        /// snap directly to the new visual state.
        /// </param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Disabled wins over every other state; mouse-over and the forced flag are ignored
            // while IsEnabled is false.
            if (IsEnabled)
            {
                // ForceMouseOver lets code keep the hover look on, for example while a related
                // element is hovered, without touching IsMouseOver itself.
                if (IsMouseOver || ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, VisualStates.StateMouseOver, useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, VisualStates.StateNormal, useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(
                            this, VisualStates.StateDisabled, useTransitions);
            }
        }

        /// <summary>
        /// Gets a value indicating whether contains any items.
        /// </summary>
        public bool HasItems
        {
            get { return Items.Count > 0; }
        }

        /// <summary>
        /// Gets parent data collection.
        /// </summary>
        public IList ParentCollection
        {
            get
            {
                // Returns a fresh copy of the parent's items, so changes to the returned list
                // never reach the parent; null for a presenter with no parent.
                return ParentPresenter != null ? ParentPresenter.Items.ToList() : null;
            }
        }

        /// <summary>
        /// Gets parent data collection.
        /// </summary>
        public IEnumerable ParentItemsSource
        {
            get
            {
                return ParentPresenter != null ? ParentPresenter.ItemsSource as IEnumerable : null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether presenter determines whether given descendant belongs to this presenter
        /// </summary>
        /// <param name="descendant">given descendant</param>
        /// <returns>True, if given descentand belongs to this presenter</returns>
        public bool IsAncestorOf(C1HierarchicalPresenter descendant)
        {
            // Equality against every ancestor from GetAllParents; a presenter is not counted as
            // its own ancestor unless that list includes it.
            return descendant.GetAllParents().Any(x => x.Equals(this));
        }

        /// <summary>
        /// Initializes presenter.
        /// </summary>
        /// <param name="rootPresenter">Hierarchy pivot.</param>
        public void InitializeItem(C1HierarchicalPresenter rootPresenter)
        {
            // Walks down from the root, setting parent and root links along the path until this
            // presenter is reached; the root itself keeps its own links.
            InitializeBranch(rootPresenter, null, this, rootPresenter);
        }

        /// <summary>
        /// Gets all presenters that belong to the item's hierarchy
        /// </summary>
        /// <typeparam name="T">type of container</typeparam>
        /// <returns>List of containers</returns>
        public IList<T> ToList<T>() where T : C1HierarchicalPresenter
        {
            IList<T> result = new List<T>();
            ToList(result, this);
            return result;
        }

        internal C1HierarchicalPresenter ParentPresenter { get; set; }

        internal C1HierarchicalPresenter RootPresenter
        {
            get 
            {
                // Root is resolved lazily through the parent chain and cached; a presenter with
                // neither a root nor a parent returns null.
                if (_rootPresenter == null && ParentPresenter != null) _rootPresenter = ParentPresenter.RootPresenter;
                return _rootPresenter;
            }
            set { _rootPresenter = value; }
        }

        internal C1HierarchicalPresenter GetContainer(object item)
        {
			// Falls back to the item itself when the generator has no container, which covers
			// items that are their own containers; returns null for plain data items that are not
			// yet realized.
			return this.ItemContainerGenerator.ContainerFromItem(item) as C1HierarchicalPresenter ?? item as C1HierarchicalPresenter;
        }

        #region hierarchy navigation

        /// <summary>
        /// Executes given action across all descendants from starting point of the hierarchy.
        /// </summary>
        /// <param name="action">Action to execute.</param>
        /// <param name="tag">Optional additional parameteri.</param>
        /// <param name="startPresenter">Presenter to start iterations from.</param>
        internal void ForEach(Action<C1HierarchicalPresenter, object> action, object tag, C1HierarchicalPresenter startPresenter)
        {
            // Depth-first, pre-order: the action runs on a node before its children. Items with
            // no container (not yet realized) are skipped.
            foreach (var item in startPresenter.Items)
            {
                var container = startPresenter.GetContainer(item);
                if (container == null) continue;

                action(container, tag);
                ForEach(action, tag, container);
            }
        }

        /// <summary>
        /// Returns first occurence of specific presenter in the hierarchy structure.
        /// </summary>
        /// <param name="criteria">Predicate to the presenter that would break seek.</param>
        /// <param name="tag">Addtitional parameter.</param>
        /// <param name="startPresenter">Presenter to start iterations from.</param>
        /// <returns>Presenter container.</returns>
        internal object First(Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            object result = null;

            foreach (var item in startPresenter.Items)
            {
                var container = startPresenter.GetContainer(item);
                if (container == null) continue;

                // Pre-order search; a match stops both this loop and every caller's loop, so the
                // first match in document order is returned. Null when nothing matches.
                if (criteria(container, tag))
                    result = container;
                else
                    result = First(criteria, tag, container);

                if (result != null)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns list containing all presenters matching given criteria
        /// </summary>
        /// <param name="criteria">Criteria predicate.</param>
        /// <param name="tag">Additional parameter.</param>
        /// <param name="startPresenter">Presenter to startiterations from.</param>
        /// <returns>List of containers.</returns>
        internal IList<C1HierarchicalPresenter> All(Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            var matchingItems = new List<C1HierarchicalPresenter>();
            // Results are appended in pre-order into one shared list.
            All(matchingItems, criteria, tag, startPresenter);

            return matchingItems;            
        }

        /// <summary>
        /// Initializes single presenter.
        /// </summary>
        internal void InitializePresenter(C1HierarchicalPresenter root, C1HierarchicalPresenter parent)
        {
            ParentPresenter = parent;
            RootPresenter = root;
        }

        /// <summary>
        /// Returns all containers in ancestor hierarchy.
        /// </summary>
        /// <typeparam name="T">Type of containers</typeparam>
        /// <returns>List of containers.</returns>
        internal IList<T> GetParentContainers<T>()
        {
            // Returns the parent's reused container list, which is cleared and refilled on the
            // next call, so callers should copy it if they keep it. A root gets a new empty list.
            return ParentPresenter != null ? ParentPresenter.GetContainers<T>() : new List<T>();
        }

        #endregion

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
			// Raised after base cleanup so subscribers can undo work done in ItemPrepared.
			OnItemCleared(new ItemPreparedEventArgs { Element = element, Item = item });
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
			
			// The base call runs first so the type-specific setup below can override what it
			// applied.
			base.PrepareContainerForItemOverride(element, item);

            // PERF 25428: general presenter for ItemsControl cases.
            var headeredContentControl = element as C1HeaderedContentControl;
            // Order matters: C1HeaderedContentControl is checked before ContentControl, and
            // C1HierarchicalPresenter only after ContentPresenter fails, so the most specific
            // preparation runs.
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
                        // PERF 25428: special case for us.
                        var container = element as C1HierarchicalPresenter;
                        if (container != null)
                        {
                            // Called on the child container, so inside that method 'this' is the
                            // child and 'parent' is this presenter.
                            container.PrepareHierarchicalPresenterForItem(this, container, item, ItemTemplate, ItemTemplateSelector, ItemContainerStyle, ItemContainerStyleSelector);
                        }
                        else
                        {
                            // PERF 25428: general case (fall back)
                            var itemsControl = element as ItemsControl;
                            // itemsControl may be null for containers of other types; the helper
                            // then does nothing only when its guard stops it, and otherwise reads
                            // ItemTemplate off null.
                            PrepareItemsControlForItem(itemsControl, item);
                        }
                    }
                }
            }

            // A style the element already has is kept; the container style or selector applies
            // only to unstyled elements, and the fixed style takes precedence over the selector.
            if (element.GetValue(StyleProperty) == null)
            {
                var itemContainerStyle = this.ItemContainerStyle;
                if (itemContainerStyle == null && this.ItemContainerStyleSelector != null)
                {
                    itemContainerStyle = this.ItemContainerStyleSelector.SelectStyle(item, element);
                }
                if (itemContainerStyle != null)
                {
                    element.SetValue(StyleProperty, itemContainerStyle);
                }
            }

            // Raised last so handlers see a fully prepared and styled container.
            OnItemPrepared(new ItemPreparedEventArgs { Element = element, Item = item });

        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Presenters placed directly into Items are used as their own containers instead of
            // being wrapped.
            return item is C1HierarchicalPresenter;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each data item gets a new presenter, which makes the tree recursive.
            return new C1HierarchicalPresenter();
        }

        internal void PrepareHierarchicalPresenterForItem(C1HierarchicalPresenter parent, C1HierarchicalPresenter container, object item, DataTemplate itemTemplate,
            DataTemplateSelector itemTemplateSelector, Style itemContainerStyle, StyleSelector itemContainerStyleSelector)
        {

            // Root comes from the parent, which must already have its RootPresenter resolved.
            RootPresenter = parent != null ? parent.RootPresenter : null;
            ParentPresenter = parent;

            // When the item is itself the container, nothing is bound or templated; the presenter
            // supplies its own header.
            if ((container != item) && (this != item))
            {
                var setValue = true;
                if (itemTemplate != null)
                {
                    // The template may also bind ItemsSource and supply the child ItemTemplate, so
                    // nested levels pick up their data from a hierarchical template.
                    SetElementTemplate(itemTemplate, this);
                    // Only fills an empty ItemTemplate so that one set by a hierarchical template
                    // or by the caller is kept.
                    if (this.ItemTemplate == null)
                        this.ItemTemplate = itemTemplate;
                }
                else if (itemTemplateSelector != null)
                {
                    var template = itemTemplateSelector.SelectTemplate(item, this);
                    SetElementTemplate(template, this);
                    // The selector is handed down so every level chooses templates the same way.
                    this.ItemTemplateSelector = itemTemplateSelector;
                }
                else if (parent != null && !string.IsNullOrEmpty(parent.DisplayMemberPath))
                {
                    var path = new PropertyPath(parent.DisplayMemberPath);
                    var binding = new Binding { Path = path };
                    // The binding path resolves against this presenter's DataContext, so Header
                    // follows that member and is not overwritten with the raw item below.
                    SetBinding(HeaderProperty, binding);
                    setValue = false;
                }

                if (setValue)
                    Header = item;
            }

            if (itemContainerStyle != null)
            {
                // Styles and selectors are passed to the child so that descendants at every depth
                // use the same container look.
                this.ItemContainerStyle = itemContainerStyle;
            }

            // PERF #25428.
            if (itemContainerStyleSelector != null)
            {
                this.ItemContainerStyleSelector = itemContainerStyleSelector;
            }
        }

        private void PrepareContentPresenterForItem(ContentPresenter container, object item)
        {
            if (container != item)
            {
                var setValue = true;
                if (this.ItemTemplate != null)
                {
                    // Unlike the selector branch, a template does not stop Content being set; the
                    // item still becomes Content below.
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
                    var path = new PropertyPath(DisplayMemberPath);
                    var binding = new Binding { Path = path };
                    container.SetBinding(ContentPresenter.ContentProperty, binding);
                    setValue = false;
                }

                if (setValue)
                    container.Content = item;
            }
        }

        private void PrepareContentControlForItem(ContentControl container, object item)
        {
            if (container != item)
            {
                var setValue = true;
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
                    var path = new PropertyPath(DisplayMemberPath);
                    var binding = new Binding { Path = path };
                    container.SetBinding(ContentControl.ContentProperty, binding);
                    setValue = false;
                }

                if (setValue)
                    container.Content = item;
            }
        }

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
                    var template = this.ItemTemplateSelector.SelectTemplate(item, container);
                    if (template != null)
                    {
                        container.HeaderTemplate = template;
                    }
                }
                // Existing Content and Header are kept, so values set on the container itself win
                // over the item.
                if (container.Content == null)
                {
                    container.Content = item;
                }
                // UI elements are not used as the Header because the same element cannot be placed
                // in the visual tree twice.
                if (!(item is UIElement) && (container.Header == null))
                {
                    container.Header = item;
                }
            }
        }

        private void PrepareItemsControlForItem(ItemsControl container, object item)
        {
            if ((container != item) && (this != item))
            {
                if (this.ItemTemplate != null)
                {
                    container.ItemTemplate = this.ItemTemplate;
                }
            }
        }

        private void SetElementTemplate(DataTemplate template, C1HierarchicalPresenter hp)
        {
            // A null selector result leaves the current HeaderTemplate untouched.
            if (template == null)
                return;

            var dataTemplate = template;
            var hierarchicalDataTemplate = (template as C1HierarchicalDataTemplate);

            if (hierarchicalDataTemplate != null)
            {
                if (hierarchicalDataTemplate.ItemsSource != null)
                {
                    hp.SetBinding(C1HierarchicalPresenter.ItemsSourceProperty, hierarchicalDataTemplate.ItemsSource);
                }

                // LoadContent builds the template's visuals just to check for an empty result, so
                // each preparation pays for one extra instantiation.
                if ((hierarchicalDataTemplate.Template != null) && (hierarchicalDataTemplate.Template.LoadContent() != null))
                {
                    dataTemplate = hierarchicalDataTemplate.Template;
                }

                if (hierarchicalDataTemplate.ItemTemplate != null)
                {
                    hp.ItemTemplate = hierarchicalDataTemplate.ItemTemplate;
                }
            }
            // For a hierarchical template with no usable inner Template, the hierarchical template
            // itself becomes the header template.
            hp.HeaderTemplate = dataTemplate;
        }

        private void SetCustomDefaultValues()
        {
        }

        private void All(List<C1HierarchicalPresenter> matchingItems, Func<C1HierarchicalPresenter, object, bool> criteria, object tag, C1HierarchicalPresenter startPresenter)
        {
            foreach (var item in startPresenter.Items)
            {
                // Uses startPresenter's generator, like ForEach and First, so containers resolve
                // at every level.
                var container = startPresenter.GetContainer(item);
                if (container == null) continue;

                if (criteria(container, tag))
                    matchingItems.Add(container);

                All(matchingItems, criteria, tag, container);
            }
        }

        private bool InitializeBranch(C1HierarchicalPresenter root, C1HierarchicalPresenter parent, C1HierarchicalPresenter target, C1HierarchicalPresenter current)
        {
            bool success = false;
            // The root keeps its own links; every other node on the path is relinked to its walked
            // parent.
            if (root != current)
                current.InitializePresenter(root, parent);

            if (current == target)
            {
                success = true;
            }
            else
            {
                foreach (var item in current.Items)
                {
                    var container = current.GetContainer(item);
                    if (container == null) continue;

                    // Stops at the first branch that reaches the target; nodes in branches
                    // searched before it are still relinked along the way.
                    success = InitializeBranch(root, current, target, container);
                    if (success)
                        break;
                }
            }

            return success;
        }

        private IList<T> GetContainers<T>()
        {
            if (_containers != null)
            {
                // The list is reused between calls, so earlier results returned by this method are
                // emptied here.
                _containers.Clear();
            }
            else
            {
                // Created for the first T requested; a later call with a different T casts this
                // list and fails when the types do not match.
                _containers = new List<T>();
            }

            for (int i = 0; i < Items.Count; i++)
            {
                object item = GetContainer(Items[i]);

                if (item != null && item is T)
                {
                    _containers.Add((T)item);
                }
            }

            return (IList<T>)_containers;
        }

        private IList<T> ToList<T>(IList<T> list, C1HierarchicalPresenter presenter) where T : C1HierarchicalPresenter
        {
            if (presenter != null)
            {
                for (int i = 0; i < presenter.Items.Count; i++)
                {
                    var item = presenter.GetContainer(presenter.Items[i]);
                    // Unrealized items are skipped along with their subtrees; an item of another
                    // type is added as null by the 'as' cast.
                    if (item != null)
                    {
                        list.Add(item as T);
                        ToList<T>(list, item);
                    }
                }
            }

            return list;
        }

        #region Header Property

        /// <summary>
        /// When implemented in a derived class, 
		/// sets a <see cref="Header"/> dependency property 
		/// with a new value.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        protected virtual void OnHeaderChanged(object oldValue)
        {
			if (_elementHeaderPresenter != null)
			{
				// Pushes the header into the template part directly, since it is not bound in the
				// template; before the template is applied the value is only stored.
				_elementHeaderPresenter.Content = Header;
			}
        }

        private void InitializeHeaderPresenterPart()
        {
			_elementHeaderPresenter.Content = Header;
        }

        
        /// <summary>
        /// Gets or sets the value stored in the header of the C1HierarchicalPresenter.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        private static void OnHeaderPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HierarchicalPresenter source = 
				(C1HierarchicalPresenter)d;
            object oldValue = (object)e.OldValue;
            source.OnHeaderChanged(oldValue);
        }

        #endregion Header Property

        
        /// <summary>
        /// Gets or sets the template for <see cref="Header"/>.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }


        /// <summary>
        /// Gets a value indicating whether mouse is over the row.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        /// <summary>
        /// Occurs when the <see cref="IsMouseOver"/> property value changes.
        /// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        private static void OnIsMouseOverPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1HierarchicalPresenter;
            // The 'as' cast gives null for a non-presenter, which would throw here; the property
            // is registered only for this type. The event fires only while the raise flag is set.
            if (source.IsMouseOverChanged != null && source._throwIsMouseOverChanged)
                source.IsMouseOverChanged(source, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
        }

        /// <summary>
        /// Gets or sets a value that indicates whether state should be forced to mouse over.
        /// </summary>
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var headerPresenter = d as C1HierarchicalPresenter;
            // Transitions are used because the change happens at run time rather than when the
            // template is first applied.
            headerPresenter.ChangeVisualStateCommon(true);
        }

        private void OnBeforeApplyTemplate()
        {
            if (_elementHeaderPresenter != null)
            {
                // Clears the old header part so the same header object is not kept in the outgoing
                // template while the new one takes it.
                _elementHeaderPresenter.Content = null;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code
        /// or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:Control.ApplyTemplate"/>. In simplest terms,
        /// this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            this.OnBeforeApplyTemplate();
			string errors = String.Empty;
            base.OnApplyTemplate();
			// The part is optional, so a missing header presenter adds no error; errors come only
			// from a part of the wrong type.
			this._elementHeaderPresenter = GetTemplateChild<ContentPresenter>(C1HierarchicalPresenter.HeaderPresenterElementName, false, ref errors);
            if (_elementHeaderPresenter != null)
            {
                this.InitializeHeaderPresenterPart();
            }

            if (!String.IsNullOrEmpty(errors))
            {
                // is in designer
                if (this.Template == null)
                {
                    // A missing template means design-time use, so errors are ignored and the
                    // visual state is left as it is.
                    return;
                }
                else if (!PlatformIndependent.IsInDesignMode(this))
                {
                    // Template problems fail fast at run time but are tolerated in the designer.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1HierarchicalPresenter.\n" + "Details: {0}", errors));
                }
            }
            else
            {
                // No transition on the first state so the control appears already in its state.
                ChangeVisualStateCommon(false);
            }
        }
        

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var root = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, root, required, ref errors);

            return root as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName,
            bool required, ref string errors) where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName,
            bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        private void OnIsEnabledChanged(object s, DependencyPropertyChangedEventArgs a)
        {
            ChangeVisualStateCommon(true);
        }
    }

    /// <summary>
    /// Provides data for the ItemPrepared and ItemCleared events.
    /// </summary>
	public class ItemPreparedEventArgs : EventArgs
	{
        /// <summary>
		/// The container element of the item.
        /// </summary>
		public DependencyObject Element { get; set; }
		/// <summary>
        /// The item the container was prepared or cleared for.
        /// </summary>
        public object Item { get; set; }
	}
}
