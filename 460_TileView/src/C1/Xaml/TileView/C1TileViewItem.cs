/*
 * Hosts one tile of a tile view and switches it between Tiled, Maximized and Minimized through the
 * template's state button, a double tap on the header, or pinch manipulation handlers. Setting
 * TiledState runs a property-changed callback that first rearranges the owning tile view: it moves
 * this container between the view's Panel and its MaxItemBorder and updates MaximizedItem. The
 * callback then picks the content and template for the new state and moves to the matching visual
 * state. OnApplyTemplate looks up the named parts, wires the toggles and binds header brushes.
 * Changes to the layout only take effect once the owner has set the TileView field and the item is
 * in its Items.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI.Input;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.Collections;

namespace C1.Xaml.TileView
{
    /// <summary>
    /// Represents the individual components of the <see cref="C1TileView"/> control.  
    /// </summary>
    [TemplateVisualState(Name = "Tiled", GroupName = "TiledStates")]
    [TemplateVisualState(Name = "Minimized", GroupName = "TiledStates")]
    [TemplateVisualState(Name = "Maximized", GroupName = "TiledStates")]
    [TemplatePart(Name = PresenterElementName, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = StateButtonElementName, Type = typeof(ButtonBase))]
    [TemplatePart(Name = HeaderElementName, Type = typeof(FrameworkElement))]


    public class C1TileViewItem : C1HeaderedContentControl
    {

        #region template parts

        /// <summary>
        /// Gets the reference to the presenter in the visual tree.
        /// </summary>
        internal const string 
            PresenterElementName = "Presenter";        
        /// <summary>
        /// Gets the reference to the header button. This button is used for maximizing an item.
        /// </summary>
        internal const string 
            StateButtonElementName = "StateButton";
        /// <summary>
        /// Gets the reference to the tile header. This header is used for maximizing an item on double tap.
        /// </summary>
        internal const string 
            HeaderElementName = "Header";

        #endregion
        /// <summary>
        /// Automation peer cached on first request, so later calls return the same peer instead of
        /// asking the factory again.
        /// </summary>
        private Windows.UI.Xaml.Automation.Peers.AutomationPeer _peer;
        /// <summary>
        /// Filled from the owner's GrabbedLastRect by TryReCaptureMouse; it stays null until that
        /// call.
        /// </summary>
        internal Rect? LastFinalRect;
        internal double Offset;
        internal bool isPrepared;
        private C1GestureRecognizer _gestureRecognizer;
        /// <summary>
        /// Created in InitializeHeaderPart; its DoubleTapped event toggles the item between
        /// Maximized and Tiled.
        /// </summary>
        internal C1TapHelper headerTapHelper;
        /// <summary>
        /// Owning tile view; while it is null, OnTiledStateChanged returns at once, so a state
        /// change only updates the visual state and leaves the presenter content unchanged.
        /// </summary>
        internal C1TileView TileView;
        /// <summary>
        /// Set true at the start of OnApplyTemplate and reset to false if any template part lookup
        /// recorded an error.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// Required template part; when it is null, UpdatePresenter does nothing.
        /// </summary>
        internal ContentPresenter _elementPresenter;
        /// <summary>
        /// Optional part; it is only wired when the template supplies it.
        /// </summary>
        internal ButtonBase _elementStateButton;
        /// <summary>
        /// Optional part; it is only wired when the template supplies it.
        /// </summary>
        internal FrameworkElement _elementHeader;

        protected override Windows.UI.Xaml.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // The factory may return null, in which case the base peer is returned and creation is
            // tried again on the next call.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TileViewItem));
            }
            if (_peer == null)
                return base.OnCreateAutomationPeer();
            else
                return _peer;
        }


        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TileViewItem"/> class.    
        /// </summary>
        public C1TileViewItem()
        {
            // Makes the platform apply the default style keyed to this type, which supplies the
            // template with the named parts.
            DefaultStyleKey = typeof(C1TileViewItem);
            // Runs in the constructor, so the binding exists before any style or local value is
            // applied.
            SetCustomDefaultValues();
        }

        #endregion

        private void SetCustomDefaultValues()
        {
            //HeaderStyle
            Binding fontBinding = new Binding() { Path = new PropertyPath("FontFamily") };
            // The binding's source is the item itself, so the header font follows the item's
            // FontFamily until HeaderFontFamily gets its own value, which replaces the binding.
            fontBinding.Source = this;
            SetBinding(HeaderFontFamilyProperty, fontBinding);
        }


        void Recognizer_ManipulationUpdated(GestureRecognizer sender,
                                                    ManipulationUpdatedEventArgs e)
        {
            // Cumulative scale is the pinch factor since the gesture began: 1 means no change,
            // above 1 means fingers apart, below 1 means fingers together.
            var scale = e.Cumulative.Scale;
            // Changes below 10% are ignored. For example, 1.05 does nothing, 1.15 gives |0.15| >
            // 0.1 and counts as a zoom in, and 0.85 counts as a zoom out.
            if (Math.Abs(scale - 1) > .1)
            {
                bool zoomIn = scale > 1;
                if (zoomIn)
                {
                    // The guard avoids setting the same value again, so the state callback does
                    // not rerun while the pinch continues.
                    if (TiledState != TiledState.Maximized)
                    {
                        TiledState = TiledState.Maximized;
                    }
                }
                else
                {
                    // Zooming out only leaves Maximized; a Tiled or Minimized item keeps its
                    // state.
                    if (TiledState == TiledState.Maximized)
                    {
                        TiledState = TiledState.Tiled;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same pinch rule as Recognizer_ManipulationUpdated, but to routed
        /// manipulation events on the element.
        /// </summary>
        private void C1TileViewItem_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            var scale = e.Cumulative.Scale;
            // With a cumulative scale of 1.2 on a Tiled item the item is maximized; with 0.8 on a
            // Maximized item it returns to Tiled; with 0.95 nothing changes.
            if (Math.Abs(scale - 1) > .1)
            {
                bool zoomIn = scale > 1;
                if (zoomIn)
                {
                    if (TiledState != TiledState.Maximized)
                    {
                        TiledState = TiledState.Maximized;
                    }
                }
                else
                {
                    if (TiledState == TiledState.Maximized)
                    {
                        TiledState = TiledState.Tiled;
                    }
                }
            }
            // Leaves the event unhandled so it keeps bubbling to ancestors, such as the tile view,
            // after the state has been changed here.
            e.Handled = false;
        }

        #region Template Methods


        private void InitializeStateButtonPart()
        {
            // Toggle rule: Maximized goes back to Tiled, and both Tiled and Minimized go to
            // Maximized.
            _elementStateButton.Click += (s, e) =>
            {
                if (TiledState == TiledState.Maximized)
                    TiledState = TiledState.Tiled;
                else
                    TiledState = TiledState.Maximized;
            };

        }
        private void InitializeHeaderPart()
        {
            // Turns on every manipulation mode on the header so it receives manipulation input for
            // the tap helper.
            _elementHeader.ManipulationMode = ManipulationModes.All;
            headerTapHelper = new C1TapHelper(_elementHeader, false);
            // Double tapping the header uses the same toggle as the state button: Maximized goes
            // to Tiled, any other state goes to Maximized.
            headerTapHelper.DoubleTapped += new EventHandler<C1TappedEventArgs>((s, e) =>
            {
                if (TiledState == TiledState.Maximized)
                    TiledState = TiledState.Tiled;
                else
                    TiledState = TiledState.Maximized;
            });
        }
        #endregion
        #region drag/drop
        internal void TryReCaptureMouse()
        {
            // Copies the owner's last grabbed rectangle into LastFinalRect; TileView must already
            // be set.
            LastFinalRect = TileView.GrabbedLastRect;
        }
        #endregion
        #region Mirror Methods

        /// <summary>
        /// Returns the list to edit, or null when it must not be edited. It returns null when
        /// UpdateSourceCollection is off, and Items when there is no ItemsSource. Otherwise it
        /// returns ItemsSource only if that is an IList&lt;object&gt; that raises collection-change
        /// notifications and is not read-only.
        /// </summary>
        IList<Object> GetListForUpdate()
        {
            IList<Object> o = null;
            if (!TileView.UpdateSourceCollection)
            {
                return null;
            }
            else if (TileView.ItemsSource == null)
            {
                return TileView.Items;
            }
            else
            {
                // If ItemsSource is not an IList<object>, o stays null and the method returns
                // null.
                o = TileView.ItemsSource as IList<Object>;
                if (o != null)
                {
                    if ((o as System.Collections.Specialized.INotifyCollectionChanged) == null)
                        return null;
                    if (o.IsReadOnly)
                        return null;
                }
            }
            return o;
        }
        /// <summary>
        /// Allows to change VisualState for extra items and main items
        /// </summary>
        /// <param name="useTransitions">Apply transition for State</param>
        protected void ChangeVisualStateTiled(bool useTransitions)
        {
            // Each enum value maps to the visual state of the same name in the TiledStates group;
            // only one of the three checks can match.
            if (TiledState == TiledState.Tiled)
                VisualStateHelper.GoToState(this, "Tiled", useTransitions);

            if (TiledState == TiledState.Maximized)
                VisualStateHelper.GoToState(this, "Maximized", useTransitions);

            if (TiledState == TiledState.Minimized)
                VisualStateHelper.GoToState(this, "Minimized", useTransitions);
        }
        /// <summary>
        /// Runs only after all template parts were found without error. It first pushes the state's
        /// content into the presenter, then binds the header backgrounds to the brush builders when
        /// these are present.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            this.UpdatePresenter();

            // Separate error string for these optional lookups; an error here is not thrown and
            // only skips the binding.
            var templateError = string.Empty;
            var hbrush = this.GetTemplateChild<C1BrushBuilder>("HeaderBackgroundBrush", false, ref templateError);
            var elementHeaderBorder = _elementHeader as Border;
            // The binding needs the builder, a header that is a Border, and no recorded lookup
            // error. A header of any other element type gets no brush.
            if (hbrush != null && elementHeaderBorder != null && string.IsNullOrEmpty(templateError))
            {
                // One-way binding to the builder's Output, so the header background changes
                // whenever the builder produces a new brush.
                Binding b = new Binding() { Path = new PropertyPath("Output"), Source = hbrush, Mode = BindingMode.OneWay };
                elementHeaderBorder.SetBinding(Border.BackgroundProperty, b);
            }

            // Cleared so that an error from the first brush lookup does not block the second
            // binding.
            templateError = "";
            var hbrush2 = this.GetTemplateChild<C1BrushBuilder>("HeaderInnerBorderBrush", false, ref templateError);
            var elementHeaderInnerBorder = this.GetTemplateChild<Border>("HeaderInnerBorder", false, ref templateError);
            // Needs both the inner brush builder and the Border named HeaderInnerBorder; if either
            // is missing, the binding is skipped.
            if (hbrush2 != null && elementHeaderInnerBorder != null && string.IsNullOrEmpty(templateError))
            {
                Binding b = new Binding() { Path = new PropertyPath("Output"), Source = hbrush2, Mode = BindingMode.OneWay };
                elementHeaderInnerBorder.SetBinding(Border.BackgroundProperty, b);
            }
        }

        /// <summary>
        /// Picks content and template for the current state, and each state-specific value falls
        /// back to the plain one. For example, when the item is Maximized and ContentMaximized is
        /// null, Content is shown with ContentTemplateMaximized, or with ContentTemplate if that is
        /// also null.
        /// </summary>
        internal void UpdatePresenter()
        {
            if (_elementPresenter == null) { return; }
            object content = null;
            DataTemplate contentTemplate = null;
            switch (TiledState)
            {
                case TiledState.Tiled:
                    content = Content;
                    contentTemplate = ContentTemplate;
                    break;
                case TiledState.Maximized:
                    content = ContentMaximized ?? Content;
                    contentTemplate = ContentTemplateMaximized ?? ContentTemplate;
                    break;
                case TiledState.Minimized:
                    content = ContentMinimized ?? Content;
                    contentTemplate = ContentTemplateMinimized ?? ContentTemplate;
                    break;
            }
            // The value is only assigned when it differs, so that unchanged content is not set on
            // the presenter again.
            if (_elementPresenter.Content != content)
            {
                _elementPresenter.Content = content;
            }
            if (_elementPresenter.ContentTemplate != contentTemplate)
            {
                _elementPresenter.ContentTemplate = contentTemplate;
            }
        }

        private void OnHeaderChanged(object oldValue)
        {
        }

        /// <summary>
        /// Keeps the owner's layout in line with this item's new state. It does nothing unless the
        /// owner is set and the data item behind this container is in its Items.
        /// </summary>
        private void OnTiledStateChanged(object oldValue)
        {
            if (TileView == null)
                return;
            // Maps this container back to its data item, which is what MaximizedItem holds and
            // what the Items check uses.
            var o = TileView.ItemContainerGenerator.ItemFromContainer(this);
            if (!TileView.Items.Contains(o))
                return;

            switch (TiledState)
            {
                case TiledState.Tiled:
                    // sets extra elements in original position
                    if (TileView.MaximizedItem != null && TileView.MaximizedIndex != -1)
                    {
                        // Collapses the maximized area to 0 by 0 before the maximized container is
                        // put back among the tiles.
                        TileView.MaxItemBorder.Width = TileView.MaxItemBorder.Height = 0;
                        var maxIndex = TileView.MaximizedIndex;
                        var oItem = TileView.TileViewItemFromIndex(maxIndex);
                        // The maximized container lives in MaxItemBorder rather than the panel; it
                        // is put back only if it is not already a panel child.
                        if (!TileView.Panel.Children.Contains(oItem))
                        {
                            // Detaches it from its current parent first, since a XAML element can
                            // have only one parent and inserting it elsewhere would otherwise
                            // fail.
                            oItem.RemoveFromParent();
                            // A ScrollBar at position 0 shifts every tile by one slot. With
                            // MaximizedIndex 2 and a leading ScrollBar the container goes in at
                            // position 3; without one it goes in at 2.
                            if (TileView.Panel.Children.Count > 0 && TileView.Panel.Children[0] is Windows.UI.Xaml.Controls.Primitives.ScrollBar)
                            {
                                TileView.Panel.Children.Insert(maxIndex + 1, oItem);
                            }
                            else
                                TileView.Panel.Children.Insert(maxIndex, oItem);
                        }
                    }
                    // Cleared in the Tiled case even when no item was maximized.
                    TileView.MaximizedItem = null;
                    break;
                case TiledState.Maximized:
                    // MaximizedItem is set before MaximizedIndex is read, so the index lookup
                    // below uses the new item.
                    TileView.MaximizedItem = o;
                    var elementMax = TileView.TileViewItemFromIndex(TileView.MaximizedIndex);
                    // The container leaves the panel before it becomes the border's child, for the
                    // same single-parent reason.
                    if (TileView.Panel.Children.Contains(elementMax))
                    {
                        elementMax.RemoveFromParent();
                    }
                    TileView.MaxItemBorder.Child = elementMax;
                    break;
                case TiledState.Minimized:
                    // Clears MaximizedItem only when this item was the maximized one or none was
                    // set. If another item is maximized, it stays so.
                    if (TileView.MaximizedItem == o || TileView.MaximizedItem == null)
                        TileView.MaximizedItem = null;
                    break;
            }
            // Runs after the layout moves, so the presenter shows the content for the new state.
            this.UpdatePresenter();
        }

        private void OnContentMaximizedChanged(object oldValue)
        {
            // Refreshes the presenter; before the template is applied this returns at once, and
            // OnAfterApplyTemplate pushes the value later.
            this.UpdatePresenter();
        }

        private void OnContentMinimizedChanged(object oldValue)
        {
            // Refreshes the presenter; it only affects what is shown while the item is Minimized.
            this.UpdatePresenter();
        }

        private void OnContentTemplateMaximizedChanged(DataTemplate oldValue)
        {
            // Refreshes the presenter; the new template only appears while the item is Maximized.
            this.UpdatePresenter();
        }

        private void OnContentTemplateMinimizedChanged(DataTemplate oldValue)
        {
            // Refreshes the presenter; the new template only appears while the item is Minimized.
            this.UpdatePresenter();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Template selector for the header; registered with a null default and no change callback.
        /// </summary>
        public C1DataTemplateSelector HeaderTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
            set { SetValue(HeaderTemplateSelectorProperty, value); }
        }
        public static readonly DependencyProperty HeaderTemplateSelectorProperty = DependencyProperty.Register
            (
            nameof(HeaderTemplateSelector),
            typeof(C1DataTemplateSelector),
            typeof(C1TileViewItem),
            new PropertyMetadata(null)
            );

        /// <summary>
        /// Content template selector; registered with a null default and no change callback, so
        /// setting it does not run UpdatePresenter.
        /// </summary>
        public C1DataTemplateSelector ContentTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
            set { SetValue(ContentTemplateSelectorProperty, value); }
        }
        public static readonly DependencyProperty ContentTemplateSelectorProperty = DependencyProperty.Register
            (
            nameof(ContentTemplateSelector),
            typeof(C1DataTemplateSelector),
            typeof(C1TileViewItem),
            new PropertyMetadata(null)
            );


        /// <summary>
        /// Selector for the maximized content template; null by default and no change callback.
        /// </summary>
        public C1DataTemplateSelector ContentTemplateMaximizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ContentTemplateMaximizedSelectorProperty); }
            set { SetValue(ContentTemplateMaximizedSelectorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ContentTemplateMaximizedSelector.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ContentTemplateMaximizedSelectorProperty =
            DependencyProperty.Register(nameof(ContentTemplateMaximizedSelector), typeof(C1DataTemplateSelector), typeof(C1TileViewItem), new PropertyMetadata(null));


        /// <summary>
        /// Selector for the minimized content template; null by default and no change callback.
        /// </summary>
        public C1DataTemplateSelector ContentTemplateMinimizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ContentTemplateMinimizedSelectorProperty); }
            set { SetValue(ContentTemplateMinimizedSelectorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ContentTemplateMinimizedSelector.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ContentTemplateMinimizedSelectorProperty =
            DependencyProperty.Register(nameof(ContentTemplateMinimizedSelector), typeof(C1DataTemplateSelector), typeof(C1TileViewItem), new PropertyMetadata(null));

        /// <summary>
        /// Current display state; Tiled by default. Setting a different value runs
        /// OnTiledStatePropertyChanged.
        /// </summary>
        public TiledState TiledState
        {
            get { return (TiledState)GetValue(TiledStateProperty); }
            set { SetValue(TiledStateProperty, value); }
        }

        public static readonly DependencyProperty TiledStateProperty =
            DependencyProperty.Register(nameof(TiledState), typeof(C1.Xaml.TileView.TiledState), typeof(C1TileViewItem),
            new PropertyMetadata(TiledState.Tiled,
                new PropertyChangedCallback(OnTiledStatePropertyChanged)));

        /// <summary>
        /// Rearranges the owner's layout and presenter first, then moves to the visual state with
        /// transitions.
        /// </summary>
        private static void OnTiledStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as C1TileViewItem;
            var oldValue = (TiledState)e.OldValue;
            instance.OnTiledStateChanged(oldValue);
            instance.ChangeVisualStateTiled(true);
        }

        /// <summary>
        /// Content shown while Maximized; null means Content is shown instead.
        /// </summary>
        public object ContentMaximized
        {
            get { return (object)GetValue(ContentMaximizedProperty); }
            set { SetValue(ContentMaximizedProperty, value); }
        }

        public static readonly DependencyProperty ContentMaximizedProperty =
            DependencyProperty.Register(nameof(ContentMaximized), typeof(object), typeof(C1TileViewItem),
            new PropertyMetadata(null,
                new PropertyChangedCallback(OnContentMaximizedPropertyChanged)));

        /// <summary>
        /// Forwards the change to the instance handler, which refreshes the presenter.
        /// </summary>
        private static void OnContentMaximizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as C1TileViewItem;
            var oldValue = (object)e.OldValue;
            instance.OnContentMaximizedChanged(oldValue);
        }

        /// <summary>
        /// Content shown while Minimized; null means Content is shown instead.
        /// </summary>
        public object ContentMinimized
        {
            get { return (object)GetValue(ContentMinimizedProperty); }
            set { SetValue(ContentMinimizedProperty, value); }
        }

        public static readonly DependencyProperty ContentMinimizedProperty =
            DependencyProperty.Register(nameof(ContentMinimized), typeof(object), typeof(C1TileViewItem),
            new PropertyMetadata(null,
                new PropertyChangedCallback(OnContentMinimizedPropertyChanged)));

        /// <summary>
        /// Forwards the change to the instance handler, which refreshes the presenter.
        /// </summary>
        private static void OnContentMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as C1TileViewItem;
            var oldValue = (object)e.OldValue;
            instance.OnContentMinimizedChanged(oldValue);
        }

        /// <summary>
        /// Template used while Maximized; null means ContentTemplate is used.
        /// </summary>
        public DataTemplate ContentTemplateMaximized
        {
            get { return (DataTemplate)GetValue(ContentTemplateMaximizedProperty); }
            set { SetValue(ContentTemplateMaximizedProperty, value); }
        }

        public static readonly DependencyProperty ContentTemplateMaximizedProperty =
            DependencyProperty.Register(nameof(ContentTemplateMaximized), typeof(DataTemplate), typeof(C1TileViewItem),
            new PropertyMetadata(null,
                new PropertyChangedCallback(OnContentTemplateMaximizedPropertyChanged)));

        /// <summary>
        /// Forwards the change to the instance handler, which refreshes the presenter.
        /// </summary>
        private static void OnContentTemplateMaximizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as C1TileViewItem;
            var oldValue = (DataTemplate)e.OldValue;
            instance.OnContentTemplateMaximizedChanged(oldValue);
        }

        /// <summary>
        /// Template used while Minimized; null means ContentTemplate is used.
        /// </summary>
        public DataTemplate ContentTemplateMinimized
        {
            get { return (DataTemplate)GetValue(ContentTemplateMinimizedProperty); }
            set { SetValue(ContentTemplateMinimizedProperty, value); }
        }

        public static readonly DependencyProperty ContentTemplateMinimizedProperty =
            DependencyProperty.Register(nameof(ContentTemplateMinimized), typeof(DataTemplate), typeof(C1TileViewItem),
            new PropertyMetadata(null,
                new PropertyChangedCallback(OnContentTemplateMinimizedPropertyChanged)));

        /// <summary>
        /// Forwards the change to the instance handler, which refreshes the presenter.
        /// </summary>
        private static void OnContentTemplateMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as C1TileViewItem;
            var oldValue = (DataTemplate)e.OldValue;
            instance.OnContentTemplateMinimizedChanged(oldValue);
        }

        /// <summary>
        /// Brush exposed for the template; registered with no metadata, so its default is null and
        /// a change runs no callback.
        /// </summary>
        public Windows.UI.Xaml.Media.Brush MouseOverBrush
        {
            get { return (Windows.UI.Xaml.Media.Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(nameof(MouseOverBrush), typeof(Windows.UI.Xaml.Media.Brush), typeof(C1TileViewItem), null);


        /// <summary>
        /// Brush exposed for the template; null by default and no change callback.
        /// </summary>
        public Windows.UI.Xaml.Media.Brush PressedBrush
        {
            get { return (Windows.UI.Xaml.Media.Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register(nameof(PressedBrush), typeof(Windows.UI.Xaml.Media.Brush), typeof(C1TileViewItem), null);



        /// <summary>
        /// Brush exposed for the template; null by default and no change callback.
        /// </summary>
        public Windows.UI.Xaml.Media.Brush FocusBrush
        {
            get { return (Windows.UI.Xaml.Media.Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register(nameof(FocusBrush), typeof(Windows.UI.Xaml.Media.Brush), typeof(C1TileViewItem), null);



        /// <summary>
        /// Starts at -1 until it is set elsewhere.
        /// </summary>
        internal int _finalDragIdx = -1;

        #endregion
        
        #region Other
        /// <summary>
        /// Looks up the parts and records lookup problems in templateError. Only the presenter is
        /// required; the state button and the header are wired only when present. On success it
        /// shows the current visual state and finishes with OnAfterApplyTemplate.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string templateError = string.Empty;
            base.OnApplyTemplate();

            // Set before the lookups and undone if any of them fails.
            this._isLoaded = true;

            this._elementPresenter = this.GetTemplateChild<ContentPresenter>(PresenterElementName, true, ref templateError);
            this._elementStateButton = this.GetTemplateChild<ButtonBase>(StateButtonElementName, false, ref templateError);
            if (_elementStateButton != null)
                InitializeStateButtonPart();
            this._elementHeader = this.GetTemplateChild<FrameworkElement>(HeaderElementName, false, ref templateError);
            if (_elementHeader != null)
                InitializeHeaderPart();

            // Fail-Fast sanity check to make sure the template is applied correctly.
            if (!string.IsNullOrEmpty(templateError))
            {
                _isLoaded = false;
                // With no template at all, it returns quietly instead of throwing.
                if (Template == null)
                    return;
                // Throw InvalidOperationException if the template is not applied correctly and 
                // not in Design mode, because some other mandatory methods will fail subsequently.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    // Outside design mode a faulty template throws, with the collected lookup
                    // messages in the exception text.
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TileViewItem.\nDetails: {0}", templateError));
                }
            }
            else
            {
                // No transitions, because this is the initial appearance rather than a change the
                // user caused.
                ChangeVisualStateTiled(false);
                this.OnAfterApplyTemplate();
            }
        }
        /// <summary>
        /// Helper method for getting a reference to a template child.
        /// </summary>
        /// <typeparam name="T">
        /// Type of the child element.
        /// </typeparam>
        /// <param name="childName">
        /// The name of the child element.
        /// </param>
        /// <param name="required">
        /// A value indicating whether the child element is required for a proper operation of the templated control.
        /// </param>
        /// <param name="errors">
        /// Error message string to which a description of the error is appended, if the child element is not found.
        /// </param>
        /// <returns>
        /// A reference to the template child; or <c>null</c> reference, if the child is not found or has invalid type. 
        /// </returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Looks up the named element and records a message in errors when the check fails; a
            // wrong type also yields null through the cast.
            object child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Helper method for getting a reference to a template child resource.
        /// </summary>
        /// <typeparam name="T">
        /// Type of the resource to look for.
        /// </typeparam>
        /// <param name="root">
        /// FrameworkElement where to look for a resource.
        /// </param>
        /// <param name="resourceName">
        /// Name of the template resource.
        /// </param>
        /// <param name="required">
        /// If the resource is required for the control to function, otherwise <see langword="false"/>.
        /// </param>
        /// <param name="errors">
        /// If an error occurs then all the error messages will be appended to this string.
        /// </param>
        /// <returns>
        /// The specified resource or <see langword="null"/> if it either not exists or has any other error.
        /// </returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks the resource up only in root's own Resources dictionary.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Helper method for getting a reference to a template child resource of type <see cref="Storyboard"/>.
        /// </summary>
        /// <param name="root">
        /// FrameworkElement where to look for a resource.
        /// </param>
        /// <param name="resourceName">
        /// Name of the template resource.
        /// </param>
        /// <param name="required">
        /// If the resource is required for the control to function, otherwise <see langword="false"/>.
        /// </param>
        /// <param name="errors">
        /// If an error occurs then all the error messages will be appended to this string.
        /// </param>
        /// <returns>
        /// The specified resource or <see langword="null"/> if it either not exists or has any other error.
        /// </returns>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Storyboard-typed shortcut over the generic resource lookup, with the same error
            // reporting.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }


        #endregion
        #region Events
        /// <summary>
        /// Same toggle as the state button: Maximized goes to Tiled, any other state goes to
        /// Maximized.
        /// </summary>
        private void StateButton_Click(object sender, RoutedEventArgs e)
        {
            if (TiledState == TiledState.Maximized)
                TiledState = TiledState.Tiled;
            else
                TiledState = TiledState.Maximized;
        }
        #endregion
    }

}
