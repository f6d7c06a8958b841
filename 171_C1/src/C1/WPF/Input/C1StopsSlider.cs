/*
 * Shows an ordered set of stop values as draggable thumbs laid out on a Grid track. The track
 * alternates star-sized gap columns with auto-sized thumb columns, so a thumb's column gives its
 * stop index as (column − 1) / 2. Every change to the Stops collection flows into
 * OnStopCollectionChanged: a replaced value only resizes the gap columns, while any other change
 * rebuilds the grid. Each change also raises StopsChanged. Tapping the track adds a stop, dragging
 * moves one between its neighbours, and the keyboard changes the selection or deletes a stop. All
 * layout work waits until OnApplyTemplate has found the template parts and set IsUIInitialized.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using C1.WPF.Core;
using C1.CodeGeneration;
using C1.DataCollection;

namespace C1.WPF.Input
{
    /// <summary>
    /// Displays a sequence of graduated values along a track.
    /// </summary>
    [TemplatePart(Name = "TrackGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "Track", Type = typeof(FrameworkElement))]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    [C1Control]
    [C1TemplatePart(Name = "TrackGrid", Type = typeof(Grid))]
    [C1TemplatePart(Name = "Track", Type = typeof(FrameworkElement))]
    public class C1StopsSlider : C1View
    {
        #region Dependency properties

        /// <summary>
        /// Identifies the Minimum dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyPropertyEx.Register<C1StopsSlider, double>("Minimum",
                0, null, (c, o, n) => { c.UpdateUI(); }
                , null
                );

        /// <summary>
        /// Identifies the Maximum dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyPropertyEx.Register<C1StopsSlider, double>("Maximum",
                1, null, (c, o, n) => { c.UpdateUI(); }
                , null
                );

        /// <summary>
        /// Identifies the SelectedIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<C1StopsSlider, int>("SelectedIndex",
                0, null, (c, o, n) => { c.OnSelectedIndexChanged(); c.SelectedIndexChanged?.Invoke(c, new PropertyChangedEventArgs<int>() { NewValue = n, OldValue = o }); }
                , null
                );

        /// <summary>
        /// Identifies the AllowAdding dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowAddingProperty =
            DependencyPropertyEx.Register<C1StopsSlider, bool>("AllowAdding",
                true, null, (c, o, n) => { }
                , null
                );

        /// <summary>
        /// Identifies the AllowRemoving dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowRemovingProperty =
            DependencyPropertyEx.Register<C1StopsSlider, bool>("AllowRemoving",
                true, null, (c, o, n) => { }
                , null
                );

        /// <summary>
        /// Identifies the TrackVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty TrackVisibilityProperty =
            DependencyPropertyEx.Register<C1StopsSlider, Visibility>("TrackVisibility",
                Visibility.Visible, null, (c, o, n) => { }
                , null
                );

        /// <summary>
        /// Identifies the StopStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty StopStyleProperty =
            DependencyPropertyEx.Register<C1StopsSlider, Style>(nameof(StopStyle),
                null, null, (c, o, n) => { }
                , null
                );

        /// <summary>
        /// Identifies the SelectedStopStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedStopStyleProperty =
            DependencyPropertyEx.Register<C1StopsSlider, Style>(nameof(SelectedStopStyle),
                null, null, (c, o, n) => { }
                , null
                );

        /// <summary>
        /// Identifies the TrackStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty TrackStyleProperty =
            DependencyPropertyEx.Register<C1StopsSlider, Style>(nameof(TrackStyle),
                null, null, (c, o, n) => { }
                , null
                );

        /// <summary>
        /// Identifies the ValidationDecoratorStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty =
            DependencyPropertyEx.Register<C1StopsSlider, Style>(nameof(ValidationDecoratorStyle),
                null, null, (c, o, n) => { }
                , null
                );

        #endregion

        #region Ctor

        /// <summary>
        /// Points the default style key at this type so the control picks up its theme template,
        /// which supplies the TrackGrid and Track parts.
        /// </summary>
        static C1StopsSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1StopsSlider), new FrameworkPropertyMetadata(typeof(C1StopsSlider)));
        }

        #endregion

        #region Model

        /// <summary>
        /// Gets the collection of stops.
        /// </summary>
        public StopCollection Stops { get; } = new StopCollection();

        /// <summary>
        /// The attributed fields below have the same names, defaults and callbacks as the
        /// dependency properties registered above; the public properties read and write through
        /// GetValue/SetValue, not through these fields.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateUI))]
        private double _minimum;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateUI))]
        private double _maximum = 1.0;

        [C1DependencyProperty(OnChangedEvent = true)]
        private int _selectedIndex;

        [C1DependencyProperty]
        private bool _allowAdding = true;

        [C1DependencyProperty]
        private bool _allowRemoving = true;

        [C1DependencyProperty]
        private Visibility _trackVisibility;

        [C1DependencyProperty]
        private Style _stopStyle;

        [C1DependencyProperty]
        private Style _selectedStopStyle;

        [C1DependencyProperty]
        private Style _trackStyle;

        [C1DependencyProperty]
        private Style _validationDecoratorStyle;

        /// <summary>
        /// Restyles only the existing thumbs, so a selection change costs no rebuild of the grid.
        /// </summary>
        private void OnSelectedIndexChanged()
        {
            UpdateThumbStyles();
        }
                
        /// <summary>
        /// Each thumb's stop index comes from its column: column 1 gives 0, column 3 gives 1. The
        /// thumb at SelectedIndex gets SelectedStopStyle and every other thumb gets StopStyle.
        /// </summary>
        private void UpdateThumbStyles()
        {
            if (!IsUIInitialized)
            {
                return;
            }
            foreach (RangeSliderThumb thumb in _elementTrackGrid.Children)
            {
                int index = (Grid.GetColumn(thumb) - 1) / 2;
                thumb.Style = index == SelectedIndex
                    ? SelectedStopStyle
                    : StopStyle;
            }
        }

        /// <summary>
        /// A Replace keeps the stop count, so the existing columns and thumbs can stay, including
        /// one currently being dragged; only the widths are updated. Adds, removes and resets need
        /// a full rebuild. StopsChanged then carries a snapshot array of the values, but only once
        /// the template has been applied.
        /// </summary>
        private void OnStopCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsUIInitialized == false)
                return;
            if (e.Action == NotifyCollectionChangedAction.Replace)
                UpdatePositions();
            else
                UpdateUI();
            StopsChanged?.Invoke(this, new StopsChangedEventArgs(this.Stops.Select(s => s.Value).ToArray()));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the selected stop.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Occurs when the selected index changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> SelectedIndexChanged;

        /// <summary>
        /// Gets or sets whether stops can be added by tapping the track.
        /// </summary>
        public bool AllowAdding
        {
            get { return (bool)GetValue(AllowAddingProperty); }
            set { SetValue(AllowAddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the selected stop can be removed with the keyboard.
        /// </summary>
        public bool AllowRemoving
        {
            get { return (bool)GetValue(AllowRemovingProperty); }
            set { SetValue(AllowRemovingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the track.
        /// </summary>
        public Visibility TrackVisibility
        {
            get { return (Visibility)GetValue(TrackVisibilityProperty); }
            set { SetValue(TrackVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the stops.
        /// </summary>
        public Style StopStyle
        {
            get { return (Style)GetValue(StopStyleProperty); }
            set { SetValue(StopStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the selected stop.
        /// </summary>
        public Style SelectedStopStyle
        {
            get { return (Style)GetValue(SelectedStopStyleProperty); }
            set { SetValue(SelectedStopStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the track.
        /// </summary>
        public Style TrackStyle
        {
            get { return (Style)GetValue(TrackStyleProperty); }
            set { SetValue(TrackStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the validation decorator.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        #endregion

        #region View

        /// <summary>
        /// Initializes a new instance of the <see cref="C1StopsSlider"/> class.
        /// </summary>
        public C1StopsSlider()
        { 
            // Licensing is validated before the collection handler is attached in InitializeModel.
            Util.Licensing.LicenseHelper.Validate(typeof(C1StopsSlider), this);
            InitializeModel();
        }

        Grid _elementTrackGrid;
        FrameworkElement _elementTrack;

        /// <summary>
        /// Gates every layout method; it becomes true in OnApplyTemplate and false again in
        /// Dispose.
        /// </summary>
        private bool IsUIInitialized { get; set; }

         /// <summary>
         /// Raised after each stop collection change once the template is applied; the arguments
         /// hold the stop values in collection order.
         /// </summary>
         public event EventHandler<StopsChangedEventArgs> StopsChanged;

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code
        /// or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest
        /// terms, this means the method is called just before a UI element displays in
        /// an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set before InitializeUI, because UpdateUI returns early while this flag is false.
            IsUIInitialized = true;

            // Template parts
            _elementTrackGrid = GetTemplateChild("TrackGrid") as Grid;
            _elementTrack = GetTemplateChild("Track") as FrameworkElement;

            InitializeUI();
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1StopsSlider"/>.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources, <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Dropping the flag and the part references makes later collection or property changes
            // skip all layout work.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                    _elementTrackGrid = null;
                    _elementTrack = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            // Subscribed in the constructor, before any template exists; the handler ignores
            // changes until IsUIInitialized is true.
            Stops.CollectionChanged += this.OnStopCollectionChanged;
        }

        private void InitializeUI()
        {
            // A transparent background, unlike a null one, makes empty track areas hit-testable,
            // so taps between thumbs still reach the tap helper.
            _elementTrackGrid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            // The track's Background follows the slider's BorderBrush.
            BindingEx.SetBinding(_elementTrack, BackgroundProperty, this, "BorderBrush", BindingMode.Default, null, false);

            // attach click event
            var tapHelper = new C1TapHelper(_elementTrackGrid, false, false, true);
            tapHelper.Tapped += OnTrackTapped;

            // initialize UI
            UpdateUI();
        }

        /// <summary>
        /// Rebuilds the track from scratch. Old thumbs are unhooked and removed, then for each stop
        /// in sorted order it adds a star gap column, whose width is the distance from the previous
        /// stop as a fraction of Minimum..Maximum, followed by an auto column holding the thumb.
        /// Example: with Minimum 0, Maximum 10 and stops 2 and 5, the columns are 0.2*, Auto, 0.3*,
        /// Auto and a final 0.5*, with thumbs in columns 1 and 3.
        /// </summary>
        private void UpdateUI()
        {
            if (IsUIInitialized == false)
                return;

            _elementTrackGrid.ColumnDefinitions.Clear();
            // Handlers are detached before Clear so the discarded thumbs no longer call back into
            // this control.
            foreach (RangeSliderThumb thumb in ViewEx.Children(_elementTrackGrid))
            {
                thumb.DragDelta -= OnThumbDragDelta;
                thumb.PreviewMouseLeftButtonDown -= OnThumbMouseDown;
            }
            _elementTrackGrid.Children.Clear();

            int count = 0;
            double previousUnit = 0;
            foreach (var stop in Stops.OrderBy(s => s))
            {
                // When Maximum equals Minimum every stop sits at fraction 0, avoiding a division
                // by zero; otherwise the fraction is bounded to 0 and 1 through MathEx.Between, so
                // out-of-range stops pile up at the ends.
                double unit = Maximum != Minimum ? MathEx.Between(0.0, 1.0, ((double)stop - Minimum) / (Maximum - Minimum), true) : 0.0;

                _elementTrackGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(unit - previousUnit, GridUnitType.Star) });
                _elementTrackGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

                var thumb = new RangeSliderThumb()
                {
                    Style = count == SelectedIndex
                    ? SelectedStopStyle
                    : StopStyle
                };
                thumb.DragDelta += OnThumbDragDelta;
                thumb.PreviewMouseLeftButtonDown += OnThumbMouseDown;
                Grid.SetColumn(thumb, count * 2 + 1);
                _elementTrackGrid.Children.Add(thumb);
                count++;
                previousUnit = unit;
            }
            // The trailing column fills whatever remains after the last stop; with no stops it is
            // the only column, with width 1*.
            _elementTrackGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.0 - previousUnit, GridUnitType.Star) });
        }

        /// <summary>
        /// Recomputes only the star widths of the gap columns (indices 0, 2, 4 and so on) without
        /// touching the thumbs. It depends on the columns matching the current stop count and on
        /// Stops being in ascending order, which holds after a Replace.
        /// </summary>
        private void UpdatePositions()
        {
            int count = 0;
            double previousUnit = 0;
            foreach (var stop in this.Stops)
            {
                double unit = Maximum != Minimum ? MathEx.Between(0.0, 1.0, ((double)stop - Minimum) / (Maximum - Minimum), true) : 0.0;

                _elementTrackGrid.ColumnDefinitions[count].Width = new GridLength(unit - previousUnit, GridUnitType.Star);

                count += 2;
                previousUnit = unit;
            }
            _elementTrackGrid.ColumnDefinitions[count].Width = new GridLength(1.0 - previousUnit, GridUnitType.Star);
        }

        private void OnThumbMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The thumb's column gives its stop index, so pressing on a thumb selects that stop
            // and focuses the slider so that later key presses reach OnKeyDown.
            int index = (Grid.GetColumn(sender as RangeSliderThumb) - 1) / 2;
            this.SelectedIndex = index;
            Focus();
        }

        /// <summary>
        /// Converts the pixel drag into value units and keeps the stop 0.001 inside its neighbours
        /// so stops never cross. Example: with Minimum 0, Maximum 10 and ActualWidth 200, a 20 px
        /// move adds 1.0; a stop at 4 between neighbours 3 and 4.5 therefore ends at 4.499. The
        /// write goes back through Stops, whose change notification updates the layout.
        /// </summary>
        private void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            int index = (Grid.GetColumn(sender as RangeSliderThumb) - 1) / 2;
            this.SelectedIndex = index;
            var current = this.Stops[index];
            double min = index > 0 ? (double)this.Stops[index - 1] + 0.001 : this.Minimum;
            double max = index < this.Stops.Count - 1 ? (double)this.Stops[index + 1] - 0.001 : this.Maximum;
            double val = MathEx.Between(min, max, (double)current + (e.HorizontalChange / _elementTrackGrid.ActualWidth) * (Maximum - Minimum), true);
            this.Stops[index] = (StopValue)val;
            Focus();
        }

        /// <summary>
        /// Maps the tap's X position onto Minimum..Maximum. For example, X 50 on a 200 px track
        /// with range 0..10 gives 2.5. The stop is added, and its index is looked up afterwards
        /// because the sorted collection decides where it lands.
        /// </summary>
        private void OnTrackTapped(object sender, C1TappedEventArgs e)
        {
            if (!AllowAdding)
                return;

            double currentSlider = MathEx.Between(Minimum, Maximum, e.GetPosition(_elementTrackGrid).X / _elementTrackGrid.ActualWidth * (Maximum - Minimum) + Minimum, true);
            this.Stops.Add((StopValue)currentSlider);
            this.SelectedIndex = this.Stops.IndexOf((StopValue)currentSlider);
            Focus();
            e.Handled = true;
        }

        /// <summary>
        /// Delete removes the selected stop when AllowRemoving is set; if it was the last stop, the
        /// selection moves back one, reaching -1 once the collection is empty. Left and Right move
        /// the selection within bounds, and the key is marked handled even at either end.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (AllowRemoving && e.Key == Key.Delete && SelectedIndex >= 0 && SelectedIndex < this.Stops.Count)
            {
                this.Stops.RemoveAt(SelectedIndex);
                if (SelectedIndex >= this.Stops.Count)
                {
                    SelectedIndex -= 1;
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Left)
            {
                if (SelectedIndex > 0)
                    SelectedIndex--;
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                if (SelectedIndex < this.Stops.Count - 1)
                    SelectedIndex++;
                e.Handled = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Represent a collection of stops.
    /// </summary>
    public class StopCollection : C1.DataCollection.C1DataCollectionList<StopValue>
    {
        /// <summary>
        /// The wrapped source is sorted ascending by Value, which keeps the thumb column order and
        /// the neighbour clamping in OnThumbDragDelta consistent with collection indices.
        /// Synchronous running is switched on before the sort is requested.
        /// </summary>
        internal StopCollection() : base(null)
        {
            var source = new C1.DataCollection.C1SortDataCollection<StopValue>(new System.Collections.ObjectModel.ObservableCollection<StopValue>() { });
            source.RunSynchronously = true;
            source.SortAsync("Value", C1.DataCollection.SortDirection.Ascending);
            this.SetSource(source);
        }
    }

    /// <summary>
    /// Carries the stop values captured when the collection changed, as an array the handler
    /// receives read-only.
    /// </summary>
    public class StopsChangedEventArgs : EventArgs
    {
        internal StopsChangedEventArgs(IReadOnlyList<double> stops)
        {
            Stops = stops;
        }

        public IReadOnlyList<double> Stops { get; }
    }
}
