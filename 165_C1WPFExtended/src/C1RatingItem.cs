/*
 * Each rating item computes a fractional rating value from the pointer's position and passes it to
 * its parent C1Rating, and it clips its rated and hover icon parts to show how much of the item is
 * filled. The parent is found by an upward search of the visual tree and cached. Mouse moves
 * report a hover value, taps commit a rated value, and mouse enter and leave ask the parent to
 * show or hide the tip. RatedRatio and HoverRatio drive the clips, but only after OnApplyTemplate
 * has found every required part and set _isLoaded. Loaded repeats the clip update.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF.Extended;
using System.Windows.Threading;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Represents an individual item in <see cref="C1Rating"/> control.
    /// </summary>
    [TemplatePart(Name = RatedIconPresenterElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = HoverIconPresenterElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = ToolTipElementName, Type = typeof(ToolTip))]
    [TemplatePart(Name = IconPresenterElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = MainPresenterElementName, Type = typeof(Grid))]
    public class C1RatingItem : ContentControl
    {
        #region constants
        /// <summary>
        /// Names of the template parts. OnApplyTemplate requires all five, and if any is missing it
        /// throws outside design mode.
        /// </summary>
        internal const string RatedIconPresenterElementName = "RatedIconPresenter";
        internal const string IconPresenterElementName = "IconPresenter";
        internal const string HoverIconPresenterElementName = "HoverIconPresenter";
        internal const string MainPresenterElementName = "MainPresenter";
        internal const string ToolTipElementName = "ToolTip";
        #endregion //constants

        #region fields

        #region ratio

        // The fill percentage of the shape.
        private double _ratedRatio;

        // The fill percentage of the shape hovered over.
        private double _hoverRatio;

        #endregion // ratio

        // Holds a reference to the Rating control.
        private C1Rating _rating;

        // For touch interaction
        private C1TapHelper _tapHelper;

        #region Named part templates

        // The rated icon part.
        internal ContentControl _elementRatedIconPresenter;

        /// <summary>
        /// Required icon part. Unlike the rated and hover parts, this class never changes its clip.
        /// </summary>
        internal ContentControl _elementIconPresenter;

        // The hover icon part.
        internal ContentControl _elementHoverIconPresenter;

        /// <summary>
        /// Receives pointer and tap input. Its actual size turns a pointer position into a fraction
        /// of the item.
        /// </summary>
        internal System.Windows.Controls.Grid _elementMainPresenter;

        // The tooltip.
        internal ToolTip _elementToolTip;

        #endregion // Named part templates

        /// <summary>
        /// Occurs when the item is clicked or tapped.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// DispatcherTimer
        /// </summary>
        internal DispatcherTimer _tipCloseDelayTimer;

        /// <summary>
        /// Set when a template is applied and reset to false if any required part is missing. While
        /// it is false, clip updates are skipped, so the part fields are never touched.
        /// </summary>
        internal bool _isLoaded;

        #endregion // fields

        #region tooltip
        /// <summary>
        /// Prepares the tooltip part. The 10 ms timer closes the tooltip on its first tick and then
        /// stops, but the timer is not started here. The tooltip settings are copied only if a
        /// parent C1Rating is found at this point.
        /// </summary>
        private void InitializeToolTipPart()
        {
            _tipCloseDelayTimer = new DispatcherTimer();
            _tipCloseDelayTimer.Interval = TimeSpan.FromMilliseconds(10);
            _tipCloseDelayTimer.Tick += (s, e) =>
            {
                _tipCloseDelayTimer.Stop();
                _elementToolTip.IsOpen = false;
            };

            if (this.Rating != null)
            {
                _elementToolTip.Placement = this.Rating.ToolTipPlacement;
                _elementToolTip.ContentTemplate = this.Rating.ToolTipTemplate;
                _elementToolTip.PlacementTarget = _elementMainPresenter;
            }
        }

        #endregion //tooltip

        #region main presenter

        /// <summary>
        /// Wires pointer and tap handlers onto the main presenter. Mouse button-up only clears
        /// hover state; the value is committed in the Tapped handler.
        /// </summary>
        private void InitializeMainPresenterPart()
        {
            // A non-null background makes the whole grid area hit-testable, not just its drawn
            // children, so moves anywhere over the item are reported.
            _elementMainPresenter.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 1, 1, 1));          
            _elementMainPresenter.MouseMove += _elementMainPresenter_MouseMove;
            _elementMainPresenter.MouseLeftButtonUp += _elementMainPresenter_MouseLeftButtonUp;
            _elementMainPresenter.MouseEnter += _elementMainPresenter_MouseEnter;
            _elementMainPresenter.MouseLeave += _elementMainPresenter_MouseLeave;

            _tapHelper = new C1TapHelper(_elementMainPresenter, false);
            _tapHelper.Tapped += _tapHelper_Tapped;
        }

        #endregion // main presenter

        #region public

        /// <summary>
        /// Gets ToolTip which should be used.
        /// </summary>
        internal object ToolTipInternal
        {
            // The first non-null candidate wins, in this order: this item's ToolTip, the text of a
            // TextBlock content, content that is not a FrameworkElement, DataContext, and finally
            // the one-based item number. Content that is some other FrameworkElement is skipped.
            get
            {
                object tooltip = null;
                // 0) Something really set by user?
                tooltip = this.ToolTip;

                // 1) Cannot do that if user provided something as Content property
                // (we cannot distinguish default from supplied value)
                if (tooltip == null && this.Content != null)
                {
                    if (this.Content is TextBlock)
                    {
                        tooltip = ((TextBlock)this.Content).Text;
                    }
                    else if (!(this.Content is FrameworkElement))
                    {
                        tooltip = this.Content;
                    }
                }

                // 2) Look at Panel DataContext.
                tooltip = tooltip ?? this.DataContext;

                // 3) Fall back to the item number.
                if (tooltip == null)
                {
                    // Index is zero-based, so the third item with nothing else set shows 3.
                    tooltip = this.Index + 1;
                }
                //
                return tooltip;
            }
        }

        #endregion //interface

        #region internal
        /// <summary>
        /// Gets the <see cref="C1Rating"/> control that holds this item.
        /// </summary>
        public C1Rating Rating
        {
            get
            {
                // The search result is cached only when it is non-null, so an item outside any
                // C1Rating searches again on every call.
                if (_rating == null)
                {
                    _rating = VTreeHelper.GetParentOfType(this, typeof(C1Rating)) as C1Rating;
                }
                return _rating;
            }
            internal set 
            {
                _rating = value;
            }
        }

        /// <summary>
        /// Gets index of the container inside of a holder.
        /// For example if there are 5 of item containers then
        /// - first will have index 0;
        /// - last will have index 4
        /// </summary>
        public int Index
        {
            // Returns the item's position in the parent's generated containers. An item with no
            // parent C1Rating reports 0.
            get
            {
                ItemsControl holder = Rating;
                if (holder != null)
                {
                    return holder.ItemContainerGenerator.IndexFromContainer(this);
                }
                return 0;
            }
        }

        #region Zoom

        /// <summary>
        /// Gets or sets the fill percentage of a <see cref="C1RatingItem"/> control.
        /// </summary>
        internal double RatedRatio
        {
            get 
            {
                return _ratedRatio;
            }
            set 
            {
                // Re-clips only on a real change. The value is used as a fraction of the presenter
                // size (0.5 shows half of it) and is not clamped here.
                if (_ratedRatio != value)
                {
                    _ratedRatio = value;
                    UpdateRatedIconPresenter();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fill percentage of a <see cref="C1RatingItem"/> control that is being hovered.
        /// </summary>
        internal double HoverRatio
        {
            get 
            {
                return _hoverRatio; 
            }
            set 
            {
                // Same change check as RatedRatio, applied to the hover icon part.
                if (_hoverRatio != value)
                {
                    _hoverRatio = value;
                    UpdateHoverIconPresenter();
                }
            }
        }

        #endregion //zoom

        #endregion //internal

        #region control

        /// <summary>
        /// Loaded triggers a second clip update, because the clip is computed from the presenters'
        /// ActualWidth and ActualHeight.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            this.Loaded += new RoutedEventHandler(C1RatingItem_Loaded);
        }

        void C1RatingItem_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateRatedIconPresenter();
            this.UpdateHoverIconPresenter();
        }

        /// <summary>
        /// Occurs when the template has been applied.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            this.UpdateRatedIconPresenter();
            this.UpdateHoverIconPresenter();
        }

        #endregion //control

        #region eventhanders

        #region mousedown
        /// <summary>
        /// Does nothing for read-only ratings. For non-touch input it clears the hover value and
        /// hides the tip; it does not commit a value. Touch input is handled by the tap handler
        /// instead.
        /// </summary>
        void _elementMainPresenter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Rating.IsReadOnly)
                return;

            if (GaldaZoEventArgs.GetPointerType(e) != C1PointerDeviceType.Touch)
            {
                this.Rating.UpdateHoverValue(0.0);

                this.Rating.HideTip(this);
            }
        }
        #endregion //mousdown

        #region mousemove

        /// <summary>
        /// Reports a live hover value. For example, the item at index 2, with the pointer at x = 30
        /// in a 40-wide grid, gives 2.75.
        /// </summary>
        void _elementMainPresenter_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Rating.IsReadOnly)
                return;
            Mouse.SetCursor(Cursors.Hand);

            double position = CalculateValue(sender, e.GetPosition(sender as Grid));
            this.Rating.UpdateHoverValue(position);
        }

        /// <summary>
        /// Commits a value when the item is tapped. With Item precision, tapping the item whose
        /// one-based number equals the current Value clears the rating to 0. With Half precision, a
        /// tap that lands less than 0.5 below the current Value also clears it; for example, Value
        /// 3.5 and a tap at 3.2 differ by 0.3, so the rating is cleared. Otherwise the raw
        /// fractional value is passed on, and then the animation runs and Click is raised.
        /// </summary>
        void _tapHelper_Tapped(object sender, C1TappedEventArgs e)
        {
            if (this.Rating.IsReadOnly)
                return;

            double value = CalculateValue(sender, ((GaldaZoEventArgs)e).GetPosition(sender as Grid));

            // Select/deselect clicked star only
            if (this.Rating.RatingPrecision == RatingPrecision.Item && this.Index + 1 == this.Rating.Value)
                this.Rating.UpdateRatedValue(0.0);
            else if (this.Rating.RatingPrecision == RatingPrecision.Half && 0 < (this.Rating.Value - value) && (this.Rating.Value - value) < 0.5)
                this.Rating.UpdateRatedValue(0.0);
            else
                this.Rating.UpdateRatedValue(value);

            this.Rating.DoAnimation();

            OnClick(new SourcedEventArgs() { Source = this});
        }

        /// <summary>
        /// Adds the item index to the pointer's fraction along the control's orientation. Vertical
        /// layouts measure from the top edge. The sender is expected to be the main presenter grid.
        /// </summary>
        private double CalculateValue(object sender, Point point)
        {
            double position = 0;
            Grid element = sender as Grid;
            if (this.Rating.Orientation == Orientation.Horizontal)
                position = (this.Index + (point.X / element.ActualWidth));
            else
                position = (this.Index + (point.Y / element.ActualHeight));

            return position;
        }

        /// <summary>
        /// Subscribers to this item's Click are notified first, then the parent rating is notified.
        /// </summary>
        private void OnClick(SourcedEventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(this, e);
            }

            this.Rating.OnItemClick(e);
        }

        #endregion //mousemove

        #region zoom

        #region updateiconpresenters

        /// <summary>
        /// Sets the fill percentage of the rated icon presenter.
        /// </summary>
        private void UpdateRatedIconPresenter()
        {
            // The guard matters because the part fields stay null until a template has been
            // applied successfully.
            if (this._isLoaded)
                UpdateElementClip(_elementRatedIconPresenter, this.RatedRatio, 0);
        }

        /// <summary>
        /// Sets the fill percentage of the hover icon presenter.
        /// </summary>
        private void UpdateHoverIconPresenter()
        {
            if (this._isLoaded)
                this.UpdateElementClip(_elementHoverIconPresenter, this.HoverRatio, 0);
        }

        /// <summary>
        /// In a horizontal layout the visible rectangle starts at fillStart times the width and is
        /// fillRatio times the width wide; for example, width 40 with ratio 0.25 gives (0, 0, 10,
        /// height). In a vertical layout it spans the full width and fillRatio times the height
        /// from the top, and fillStart is ignored. Both callers pass 0 for fillStart.
        /// </summary>
        private void UpdateElementClip(FrameworkElement element, double fillRatio, double fillStart)
        {
            double width;
            double height;
            double y;
            double x;

            double presenterHeight = element.ActualHeight;
            double presenterWidth = element.ActualWidth;

            RectangleGeometry presenterRect = new RectangleGeometry();

            if (Rating.Orientation == Orientation.Horizontal)
            {
                width = presenterWidth * fillRatio;
                height = presenterHeight;
                y = 0;
                x = presenterWidth * fillStart;
                presenterRect.Rect = new Rect(x, y, width, height);
            }
            else
            {
                width = presenterWidth;
                height = presenterHeight * fillRatio;
                y = 0;
                x = 0;
                presenterRect.Rect = new Rect(x, y, width, height);
            }

            element.Clip = presenterRect;
        }

        #endregion //updateiconpresenters

        #endregion // zoom

        #region showtip
        void _elementMainPresenter_MouseEnter(object sender, MouseEventArgs e)
        {
            // The parent decides how the tip for this item is shown.
            this.Rating.ShowTip(this);
        }

        void _elementMainPresenter_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Rating.HideTip(this);
        }
        #endregion //showtip

        #endregion //eventhanders

        #region dependency properties

        /// <summary>
        /// Gets or sets the tooltip of the item.
        /// </summary>
        public new object ToolTip
        {
            // Shadows the inherited ToolTip, so ToolTipInternal reads only a value set through
            // this new property.
            get { return GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used for the rated part of the item.
        /// </summary>
        public Brush RatedBrush
        {
            get { return (Brush)GetValue(RatedBrushProperty); }
            set { SetValue(RatedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used for the unrated part of the item.
        /// </summary>
        public Brush UnratedBrush
        {
            get { return (Brush)GetValue(UnratedBrushProperty); }
            set { SetValue(UnratedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used for the hovered part of the item.
        /// </summary>
        public Brush HoveredBrush
        {
            get { return (Brush)GetValue(HoveredBrushProperty); }
            set { SetValue(HoveredBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ToolTip"/> dependency property.
        /// </summary>
        public static readonly new DependencyProperty ToolTipProperty =
            DependencyProperty.Register("ToolTip", typeof(object), typeof(C1RatingItem), null);

        /// <summary>
        /// Identifies the <see cref="RatedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RatedBrushProperty =
            DependencyProperty.Register("RatedBrush", typeof(Brush), typeof(C1RatingItem), new PropertyMetadata(new SolidColorBrush(Colors.Red)));

        /// <summary>
        /// Identifies the <see cref="UnratedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UnratedBrushProperty =
            DependencyProperty.Register("UnratedBrush", typeof(Brush), typeof(C1RatingItem), new PropertyMetadata(new SolidColorBrush(Colors.Gray)));

        /// <summary>
        /// Identifies the <see cref="HoveredBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HoveredBrushProperty =
            DependencyProperty.Register("HoveredBrush", typeof(Brush), typeof(C1RatingItem), new PropertyMetadata(new SolidColorBrush(Colors.Yellow)));

        #endregion //dependency properties

        #region template

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RatingItem"/> class.
        /// </summary>
        public C1RatingItem()
        {
            // Makes the default style lookup use this type, so the themed template for rating
            // items is applied.
            this.DefaultStyleKey = typeof(C1RatingItem);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Builds the visual tree for the item when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Collects the messages for every missing part in errors before deciding, so a single
            // exception lists all of them. The final clip update runs only when every part was
            // found.
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;

            _elementRatedIconPresenter = GetTemplateChild<ContentControl>(RatedIconPresenterElementName, true, ref errors);
            _elementIconPresenter = GetTemplateChild<ContentControl>(IconPresenterElementName, true, ref errors);
            _elementHoverIconPresenter = GetTemplateChild<ContentControl>(HoverIconPresenterElementName, true, ref errors);

            _elementMainPresenter = GetTemplateChild<Grid>(MainPresenterElementName, true, ref errors);
            if (_elementMainPresenter != null)
            {
                InitializeMainPresenterPart();
            }

            _elementToolTip = GetTemplateChild<ToolTip>(ToolTipElementName, true, ref errors);
            if (_elementToolTip != null)
            {
                InitializeToolTipPart();
            }

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // No exception is thrown when there is no template or when running in a designer;
                // the item is just left unloaded.
                if (this.Template != null && !PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RatingItem.\nDetails: {0}", errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// errors is passed by ref so that the verification can add to it, and OnApplyTemplate
        /// treats any non-empty result as a failure. The cast yields null when the child is absent
        /// or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Works like GetTemplateChild but looks up a keyed resource in the root element's
        /// Resources.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion //template
    }
}
