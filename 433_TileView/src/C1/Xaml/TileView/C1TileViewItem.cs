/*
 * Hosts one item of a tile view and shows different content for each of three states: tiled,
 * maximized and minimized. When the template is applied, the parts are looked up by name and
 * lookup errors are collected into one message. If the required presenter is missing, that message
 * is thrown, except in design mode. The state button's click, a double tap on the header and pinch
 * or stretch gestures all change TiledState. Its change callback coordinates with the owning
 * TileView: it moves this container between the panel and the maximized border, updates
 * MaximizedItem, and then swaps the presenter's content and template for the new state. The
 * TileView field must be set by the owner first; until then, state changes move no containers.
 */
using C1.Xaml;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.TileView
{
    /// <summary>
    /// Represents control item of the <see cref="C1TileView"/>.
    /// </summary>
    [TemplatePart(Name = "Presenter", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "StateButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "Header", Type = typeof(FrameworkElement))]
    [TemplateVisualState(GroupName = "TiledStates", Name = "Tiled")]
    [TemplateVisualState(GroupName = "TiledStates", Name = "Maximized")]
    [TemplateVisualState(GroupName = "TiledStates", Name = "Minimized")]
    public partial class C1TileViewItem : C1HeaderedContentControl
    {
        /// <summary>
        /// Cached after the first successful factory call. If the factory returns null, it is asked
        /// again on the next request.
        /// </summary>
        AutomationPeer _peer;

        internal int _finalDragIdx = -1;
        /// <summary>
        /// Filled by TryReCaptureMouse from the owner's GrabbedLastRect; null means no rectangle
        /// has been stored yet.
        /// </summary>
        internal Rect? LastFinalRect;
        internal double Offset;
        internal bool isPrepared = false;
        internal C1TapHelper headerTapHelper;

        /// <summary>
        /// Owning tile view. OnTiledStateChanged stops early while it is null, and it is passed to
        /// the automation peer factory.
        /// </summary>
        internal C1TileView TileView;

        /// <summary>
        /// Identifies the <see cref="HeaderTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty =
            DependencyProperty.Register("HeaderTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TileViewItem),
            new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="ContentTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateSelectorProperty =
            DependencyProperty.Register("ContentTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TileViewItem),
            new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="ContentTemplateMaximizedSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateMaximizedSelectorProperty =
            DependencyProperty.Register("ContentTemplateMaximizedSelector", typeof(C1DataTemplateSelector), typeof(C1TileViewItem),
            new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="ContentTemplateMinimizedSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateMinimizedSelectorProperty =
            DependencyProperty.Register("ContentTemplateMinimizedSelector", typeof(C1DataTemplateSelector), typeof(C1TileViewItem),
            new PropertyMetadata(null));

        /// <summary>
        /// Set true when template application starts and reset to false if any part lookup reported
        /// an error.
        /// </summary>
        internal bool _isLoaded = false;

        /// <summary>
        /// Names match the TemplatePart attributes on the class. Only the presenter is required;
        /// the state button and header are optional and are wired only when found.
        /// </summary>
        internal ContentPresenter _elementPresenter;
        internal const string PresenterElementName = "Presenter";
        internal ButtonBase _elementStateButton;
        internal const string StateButtonElementName = "StateButton";
        internal FrameworkElement _elementHeader;
        internal const string HeaderElementName = "Header";

        /// <summary>
        /// Identifies the <see cref="TiledState"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TiledStateProperty =
            DependencyProperty.Register("TiledState", typeof(TiledState), typeof(C1TileViewItem),
            new PropertyMetadata(TiledState.Tiled, OnTiledStatePropertyChanged));
        /// <summary>
        /// Identifies the <see cref="ContentMaximized"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentMaximizedProperty =
            DependencyProperty.Register("ContentMaximized", typeof(object), typeof(C1TileViewItem),
            new PropertyMetadata(null, OnContentMaximizedPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="ContentMinimized"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentMinimizedProperty =
            DependencyProperty.Register("ContentMinimized", typeof(object), typeof(C1TileViewItem),
            new PropertyMetadata(null, OnContentMinimizedPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="ContentTemplateMaximized"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateMaximizedProperty =
            DependencyProperty.Register("ContentTemplateMaximized", typeof(DataTemplate), typeof(C1TileViewItem),
            new PropertyMetadata(null, OnContentTemplateMaximizedPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="ContentTemplateMinimized"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateMinimizedProperty =
            DependencyProperty.Register("ContentTemplateMinimized", typeof(DataTemplate), typeof(C1TileViewItem),
            new PropertyMetadata(null, OnContentTemplateMinimizedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TileViewItem),
            null);
        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1TileViewItem),
            null);
        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1TileViewItem),
            null);

        #region --Automation
        /// <summary>
        /// Creates the AutomationPeer for this <see cref="C1TileViewItem"/> class.
        /// </summary>
        /// <returns>New AutomationPeer instance</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created once through the shared factory, which is given the owning tile
            // view for context.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(
                    this, typeof(C1TileViewItem), TileView);
            }

            // Falls back to the base peer when the factory produced none.
            return _peer ?? base.OnCreateAutomationPeer();
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TileViewItem"/> class.
        /// </summary>
        public C1TileViewItem()
        {
            // Makes the platform look up the default style keyed by this type rather than by the
            // base control.
            this.DefaultStyleKey = typeof(C1TileViewItem);


            // Must run in the constructor so the header font binding exists before any template is
            // applied.
            SetCustomDefaultValues();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Applies the template for the current <see cref="C1TileViewItem"/>.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Each lookup below appends its problem to this string through the ref parameter, so
            // all failures are reported together.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Set before the lookups so hooks wired during them see a loaded item; it is undone
            // below on failure.
            _isLoaded = true;

            // Required part: if it is missing or has the wrong type, a message is added to errors.
            _elementPresenter = GetTemplateChild<ContentPresenter>(PresenterElementName, true, ref errors);

            // Optional part: if it is absent, the toggle button simply does nothing.
            _elementStateButton = GetTemplateChild<ButtonBase>(StateButtonElementName, false, ref errors);
            if (_elementStateButton != null)
            {
                InitializeStateButtonPart();
            }
            // Optional part: without it there is no double-tap toggle and no header brush
            // bindings.
            _elementHeader = GetTemplateChild<FrameworkElement>(HeaderElementName, false, ref errors);
            if (_elementHeader != null)
            {
                InitializeHeaderPart();
            }

            // Any collected message means the template is unusable as a whole.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                // The nested conditions mean the exception is thrown only when a template exists
                // and the item is not in design mode. Otherwise the failure is silent and the item
                // stays unloaded.
                if (Template != null)

                    if (!C1.Xaml.PlatformIndependent.IsInDesignMode(this))
                    {
                        throw new InvalidOperationException(string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "Template cannot be applied to C1TileViewItem.\nDetails: {0}", errors));
                    }
            }
            else
            {
                // Snaps to the current state without transitions, so an item created already
                // maximized does not animate into place.
                ChangeVisualStateTiled(false);
                // Runs only on success, because it relies on the presenter and header fields
                // resolved above.
                OnAfterApplyTemplate();
            }
        }
        
        #endregion

        #region Template methods

        /// <summary>
        /// Looks up a named part and lets the helper verify it against type T and the required
        /// flag. It returns null when the part is missing or is another type.
        /// </summary>
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Same check as the part lookup, but it searches the given element's resource dictionary
        /// instead of the template.
        /// </summary>
        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Shorthand for fetching a storyboard resource with the same verification.
        /// </summary>
        static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> that determines <see cref="HeaderedContentControl.Header"/> property.
        /// </summary>
        public C1DataTemplateSelector HeaderTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
            set { SetValue(HeaderTemplateSelectorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> that determines <see cref="HeaderedContentControl.Content"/> property.
        /// </summary>
        public C1DataTemplateSelector ContentTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
            set { SetValue(ContentTemplateSelectorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> that determines <see cref="ContentMaximized"/> property.
        /// </summary>
        public C1DataTemplateSelector ContentTemplateMaximizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ContentTemplateMaximizedSelectorProperty); }
            set { SetValue(ContentTemplateMaximizedSelectorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> that determines <see cref="ContentMinimized"/> property.
        /// </summary>
        public C1DataTemplateSelector ContentTemplateMinimizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ContentTemplateMinimizedSelectorProperty); }
            set { SetValue(ContentTemplateMinimizedSelectorProperty, value); }
        }
        #endregion

        #region Public Dependency Properties

        #region TiledState

        /// <summary>
        /// Gets or sets the <see cref="TiledState"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="TiledState"/> type.
        /// </summary>
        public TiledState TiledState
        {
            get { return (TiledState)GetValue(TiledStateProperty); }
            set { SetValue(TiledStateProperty, value); }
        }

        /// <summary>
        /// The logical state change runs before the visual state. The container is therefore
        /// already moved and the presenter updated when the transition animation starts.
        /// </summary>
        private static void OnTiledStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (C1TileViewItem)d;
            var oldValue = (TiledState)e.OldValue;

            target.OnTiledStateChanged(oldValue);
            // Uses transitions, unlike the snap done when the template is applied.
            target.ChangeVisualStateTiled(true);
        }
        #endregion

        #region ContentMaximized

        /// <summary>
        /// Gets or sets the <see cref="ContentMaximized"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="object"/> type.
        /// </summary>
        public object ContentMaximized
        {
            get { return (object)GetValue(ContentMaximizedProperty); }
            set { SetValue(ContentMaximizedProperty, value); }
        }

        /// <summary>
        /// Re-evaluates the presenter. The new value shows only if the item is currently maximized;
        /// otherwise the next state change picks it up.
        /// </summary>
        private static void OnContentMaximizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (C1TileViewItem)d;
            var oldValue = (object)e.OldValue;

            target.OnContentMaximizedChanged(oldValue);
        }
        #endregion

        #region ContentMinimized

        /// <summary>
        /// Gets or sets the <see cref="ContentMinimized"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="object"/> type.
        /// </summary>
        public object ContentMinimized
        {
            get { return (object)GetValue(ContentMinimizedProperty); }
            set { SetValue(ContentMinimizedProperty, value); }
        }

        /// <summary>
        /// Shown only while minimized, because UpdatePresenter reads this value only in that state.
        /// </summary>
        private static void OnContentMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (C1TileViewItem)d;
            var oldValue = (object)e.OldValue;

            target.OnContentMinimizedChanged(oldValue);
        }
        #endregion

        #region ContentTemplateMaximized

        /// <summary>
        /// Gets or sets the <see cref="ContentTemplateMaximized"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="DataTemplate"/> type.
        /// </summary>
        public DataTemplate ContentTemplateMaximized
        {
            get { return (DataTemplate)GetValue(ContentTemplateMaximizedProperty); }
            set { SetValue(ContentTemplateMaximizedProperty, value); }
        }

        /// <summary>
        /// Takes effect immediately only in the maximized state, the same rule as for
        /// ContentMaximized.
        /// </summary>
        private static void OnContentTemplateMaximizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (C1TileViewItem)d;
            var oldValue = (DataTemplate)e.OldValue;

            target.OnContentTemplateMaximizedChanged(oldValue);
        }
        #endregion

        #region ContentTemplateMinimized

        /// <summary>
        /// Gets or sets the <see cref="ContentTemplateMinimized"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="DataTemplate"/> type.
        /// </summary>
        public DataTemplate ContentTemplateMinimized
        {
            get { return (DataTemplate)GetValue(ContentTemplateMinimizedProperty); }
            set { SetValue(ContentTemplateMinimizedProperty, value); }
        }

        /// <summary>
        /// Takes effect immediately only in the minimized state.
        /// </summary>
        private static void OnContentTemplateMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (C1TileViewItem)d;
            var oldValue = (DataTemplate)e.OldValue;

            target.OnContentTemplateMinimizedChanged(oldValue);
        }
        #endregion

        /// <summary>
        /// Gets or sets the <see cref="MouseOverBrush"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="Brush"/> type.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="PressedBrush"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="Brush"/> type.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="FocusBrush"/> used in <see cref="C1TileViewItem"/>.
        /// The property is of the <see cref="Brush"/> type.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        #endregion

        #region Protected

        /// <summary>
        /// Moves the control to the visual state that matches the current <see cref="TiledState"/>.
        /// </summary>
        protected void ChangeVisualStateTiled(bool useTransitions)
        {
            // An enum value other than the three handled leaves the visual state unchanged.
            switch (TiledState)
            {
                case TiledState.Tiled:
                    VisualStateHelper.GoToState(this, "Tiled", useTransitions);
                    break;
                case TiledState.Maximized:
                    VisualStateHelper.GoToState(this, "Maximized", useTransitions);
                    break;
                case TiledState.Minimized:
                    VisualStateHelper.GoToState(this, "Minimized", useTransitions);
                    break;
            }
        }
        #endregion

        #region Private methods.

        /// <summary>
        /// Sets custom values for default style properties.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Binds HeaderFontFamily to this item's own FontFamily. As a local value set in the
            // constructor, it outranks a style setter for HeaderFontFamily.
            base.SetBinding(HeaderFontFamilyProperty, new Binding
            {
                Path = new PropertyPath("FontFamily"),
                Source = this
            });
        }
        /// <summary>
        /// Switches the tiled state on a pinch or stretch gesture.
        /// </summary>
        private void Recognizer_ManipulationUpdated(GestureRecognizer sender, ManipulationUpdatedEventArgs e)
        {
            // Cumulative scale is relative to the start of the gesture, so 1.0 means no pinch yet.
            float scale = e.Cumulative.Scale;

            // A dead band of 0.1 around 1 ignores small jitter. For example, scale 1.08 does
            // nothing, 1.15 maximizes and 0.85 counts as a pinch.
            if (Math.Abs(scale - 1.0) > 0.1f)
            {
                if (scale > 1)
                {
                    if (this.TiledState != TiledState.Maximized)
                        this.TiledState = TiledState.Maximized;
                }
                else
                {
                    // Pinching in only leaves the maximized state; a tiled or minimized item is
                    // not changed.
                    if (this.TiledState == TiledState.Maximized)
                        this.TiledState = TiledState.Tiled;
                }
            }
        }

        void C1TileViewItem_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            // Same dead-band rule as the gesture recognizer handler, applied to routed
            // manipulation events.
            float scale = e.Cumulative.Scale;

            if (Math.Abs(scale - 1.0) > 0.1f)
            {
                if (scale > 1)
                {
                    if (this.TiledState != TiledState.Maximized)
                        this.TiledState = TiledState.Maximized;
                }
                else
                {
                    if (this.TiledState == TiledState.Maximized)
                        this.TiledState = TiledState.Tiled;
                }
            }

            // Leaves the event unhandled so ancestors such as the tile view still receive the
            // manipulation.
            e.Handled = false;
        }
        /// <summary>
        /// Initialize of the StateButton template part.
        /// </summary>
        private void InitializeStateButtonPart()
        {
            _elementStateButton.Click += (d, e) =>
          {
              // Maximized goes back to tiled, while both tiled and minimized go to maximized.
              if (this.TiledState == TiledState.Maximized)
                  this.TiledState = TiledState.Tiled;
              else
                  this.TiledState = TiledState.Maximized;
          };
        }

        /// <summary>
        /// Initialize of the Header template part.
        /// </summary>
        private void InitializeHeaderPart()
        {
            // Enables manipulation on the header so touch gestures reach it and its tap helper.
            _elementHeader.ManipulationMode = ManipulationModes.All;
                // Kept in a field so the helper stays referenced for as long as the item lives.
                headerTapHelper = new C1TapHelper(_elementHeader, false);
                headerTapHelper.DoubleTapped += (s, e) =>
                {
                    // Same toggle rule as the state button, so both controls behave alike.
                    if (this.TiledState == TiledState.Maximized)
                      this.TiledState = TiledState.Tiled;
                else
                  this.TiledState = TiledState.Maximized;
            };
        }
        /// <summary>
        /// To recapture pointer when not reset by control store restore.
        /// </summary>
        internal void TryReCaptureMouse()
        {
            // Requires TileView to be set. It copies the owner's last grabbed rectangle as this
            // item's last final position.
            LastFinalRect = TileView.GrabbedLastRect;
        }
        
        /// <summary>
        /// Returns the collection a caller may edit directly, or null when editing is not allowed.
        /// </summary>
        private IList<object> GetListForUpdate()
        {
            IList<object> colToModify = null;
            // Editing the source is disabled on the owner, so nothing is returned.
            if (!TileView.UpdateSourceCollection)
            {
                colToModify = null;
            }
            else if (TileView.ItemsSource == null) // bound to TileView.ItemsProperty
            {
                // With no ItemsSource, the control's own Items collection holds the data and can
                // be modified.
                colToModify = TileView.Items;
            }
            else
            {
                // Only a writable list that raises change notifications qualifies. An
                // ObservableCollection<object> passes, but an ObservableCollection<string> is not
                // an IList<object>, so the cast yields null.
                colToModify = TileView.ItemsSource as IList<object>;
                if (colToModify != null)
                {
                    if (!(colToModify is INotifyCollectionChanged))
                        colToModify = null;
                    else if (colToModify.IsReadOnly)
                        colToModify = null;
                }
            }
            return colToModify;
        }
        #endregion

        #region Protected methods

        private void OnAfterApplyTemplate()
        {
            // Fills the presenter first, since the template has just resolved it.
            UpdatePresenter();

            // A separate error string keeps these optional brush lookups from failing the
            // template.
            string error = "";
            // HeaderBackgroundBrush
            var brushBuilder = GetTemplateChild<C1BrushBuilder>("HeaderBackgroundBrush", false, ref error);
            // Binding applies only when the header part is a Border; other element types skip it.
            var headerBorder = _elementHeader as Border;
            // Any message from the helper for this lookup skips the binding, even when both
            // objects were found.
            if (brushBuilder != null && headerBorder != null && string.IsNullOrEmpty(error))
            {
                // One-way binding to Output makes the border background follow later changes in
                // the builder.
                var bb = new Binding
                {
                    Path = new PropertyPath("Output"),
                    Source = brushBuilder,
                    Mode = BindingMode.OneWay
                };
                headerBorder.SetBinding(Border.BackgroundProperty, bb);
            }
            // HeaderInnerBorderBrush
            error = "";
            brushBuilder = GetTemplateChild<C1BrushBuilder>("HeaderInnerBorderBrush", false, ref error);
            var headerInnerBorder = GetTemplateChild<Border>("HeaderInnerBorder", false, ref error);
            // Both lookups share the error string, so a problem with either skips this binding.
            if (brushBuilder != null && headerInnerBorder != null && string.IsNullOrEmpty(error))
            {
                var bb = new Binding
                {
                    Path = new PropertyPath("Output"),
                    Source = brushBuilder,
                    Mode = BindingMode.OneWay
                };
                headerInnerBorder.SetBinding(Border.BackgroundProperty, bb);
            }
        }

        /// <summary>
        /// Picks content and template for the current state. When the state-specific value is null
        /// it falls back to Content and ContentTemplate; for example, a maximized item with no
        /// ContentMaximized shows Content.
        /// </summary>
        internal void UpdatePresenter()
        {
            // Before the template is applied there is nothing to update. OnAfterApplyTemplate
            // calls this method again later.
            if (_elementPresenter == null)
                return;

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

            // Assigned only on change, so repeated calls for the same state leave the presenter
            // untouched.
            if (_elementPresenter.Content != content)
                _elementPresenter.Content = content;

            if (_elementPresenter.ContentTemplate != contentTemplate)
                _elementPresenter.ContentTemplate = contentTemplate;
        }

        

        private void OnHeaderChanged(object oldValue)
        {
        }

        private void OnTiledStateChanged(object oldValue)
        {
            // Guards against a callback that reports no real change.
            if ((TiledState)oldValue == TiledState) return;
            // Without an owner no layout work is possible. Returning here also skips
            // UpdatePresenter.
            if (TileView == null) return;
            // Resolves the data item this container represents, which is what MaximizedItem
            // stores.
            var item = TileView.ItemContainerGenerator.ItemFromContainer(this);
            
            // A container whose item is no longer in Items does not touch the owner's maximized
            // state.
            if (!TileView.Items.Contains(item)) return;

            switch (TiledState)
            {
                case TiledState.Tiled:

                    // Restoring to tiled undoes maximization only when the owner has a maximized
                    // item with a valid index.
                    if (TileView.MaximizedItem != null && TileView.MaximizedIndex != -1)
                        
                    {

                        var bd = TileView.MaxItemBorder;
                        // Collapses the maximized host to zero size so it no longer takes space.
                        bd.Height = bd.Width = 0;
                        
                        var maxItem = TileView.TileViewItemFromIndex(TileView.MaximizedIndex);
                        var children =(TileView.Panel as Panel).Children;
                        // Reinserts the maximized container into the panel only if it is not
                        // already there.
                        if (!children.Contains(maxItem))
                        {
                            maxItem.RemoveFromParent();
                            // try insert after last panel item (after ScollBars)
                            if (children.Count > 0 && children[0] is ScrollBar)
                            {
                                int idx = Math.Min(TileView.MaximizedIndex + 1, children.Count);
                                children.Insert(idx, maxItem);
                            } else
                                children.Insert(TileView.MaximizedIndex, maxItem);
                        }
                    }
                    // Cleared in every tiled transition, even when no container had to be moved.
                    TileView.MaximizedItem = null;
                    break;
                case TiledState.Maximized:
                    
                    // MaximizedItem is assigned first. The container is then looked up from
                    // MaximizedIndex, detached from the panel if present and hosted as
                    // MaxItemBorder's child.
                    TileView.MaximizedItem = item;

                    var maxTileViewItem = TileView.TileViewItemFromIndex(TileView.MaximizedIndex);
                    if ((TileView.Panel as Panel).Children.Contains(maxTileViewItem))
                    {
                        maxTileViewItem.RemoveFromParent();
                    }
                    TileView.MaxItemBorder.Child = maxTileViewItem;

                    break;
                case TiledState.Minimized:
                    // Minimizing clears MaximizedItem when it was this item or was already null;
                    // another maximized item is left alone.
                    if (TileView.MaximizedItem == item || TileView.MaximizedItem == null)
                    {
                        TileView.MaximizedItem = null;
                    }
                    break;
            }

            // The presenter is refreshed last, after the container has been moved for the new
            // state.
            UpdatePresenter();
        }

        private void OnContentMaximizedChanged(object oldValue)
        {
            UpdatePresenter();
        }

        private void OnContentMinimizedChanged(object oldValue)
        {
            UpdatePresenter();
        }

        private void OnContentTemplateMaximizedChanged(DataTemplate oldValue)
        {
            UpdatePresenter();
        }

        private void OnContentTemplateMinimizedChanged(DataTemplate oldValue)
        {
            UpdatePresenter();
        }

        #endregion
    }
}
