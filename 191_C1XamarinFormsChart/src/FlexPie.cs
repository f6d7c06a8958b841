using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Defines a pie chart.
    /// </summary>
    [C1LicensedControl]
    public class FlexPie : ChartBase, IPieChart
    {
        /// <summary>
        /// Created in Initialize, so it is non-null until DataLabel is set to null; its Chart
        /// back-reference always points at this chart.
        /// </summary>
        private PieDataLabel _dataLabel;

        private CollectionHelper _collectionHelper;
        /// <summary>
        /// Filled only by Bind. It is null when ItemsSource is not enumerable or Binding is empty.
        /// </summary>
        private double[] _values;
        /// <summary>
        /// Index-aligned with _values only when BindingName is set. Otherwise Bind leaves it as an
        /// empty array, not null.
        /// </summary>
        internal string[] _names;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPie"/> class.
        /// </summary>
        public FlexPie()
        {
            // Gives the chart a default data label from construction on, so DataLabel is never
            // null unless a caller sets it so.
            Initialize();
        }

        /// <summary>
        /// Identifies the BindingName dependency property.
        /// </summary>
        public static readonly BindableProperty BindingNameProperty = BindablePropertyEx.Register<FlexPie, string>(nameof(BindingName),
            string.Empty, (s, o, n) => s.DataPropertyChanged(o));

        /// <summary>
        /// Indentifies the dependency property.
        /// </summary>
        public static readonly BindableProperty ReversedProperty = BindablePropertyEx.Register<FlexPie, bool>(nameof(Reversed), false, 
            (s, o, n) => s.OnReversedPropertyChanged(o, n));

        /// <summary>
        /// Indentifies the dependency property.
        /// </summary>
        public static readonly BindableProperty OffsetProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(Offset), 0.0,
            (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Indentifies the dependency property.
        /// </summary>
        public static readonly BindableProperty InnerRadiusProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(InnerRadius), 0.0,
            (s, o, n) => s.InnerRadiusChanged());

        /// <summary>
        /// Indentifies the dependency property.
        /// </summary>
        public static readonly BindableProperty StartAngleProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(StartAngle), 0.0,
            (s, o, n) => s.OnStartAnglePropertyChanged(o, n));


        /// <summary>
        /// Identifies the SliceBorderWidth dependency property.
        /// </summary>
        public static readonly BindableProperty SliceBorderWidthProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(SliceBorderWidth),
            0.0, (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets the property path of the items in the ItemsSource that represents the name.
        /// </summary>
        public string BindingName
        {
            get { return (string)GetValue(BindingNameProperty); }
            set { SetValue(BindingNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating how to apply Reversed.
        /// </summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value to offset the pie chart from its center.
        /// </summary>
        public double Offset
        {
            get { return (double)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the radius of pie chart center.
        /// </summary>
        public double InnerRadius
        {
            get { return (double)GetValue(InnerRadiusProperty); }
            set { SetValue(InnerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the start angle of pie chart.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of border of the slice.
        /// </summary>
        public double SliceBorderWidth
        {
            get { return (double)GetValue(SliceBorderWidthProperty); }
            set { SetValue(SliceBorderWidthProperty, value); }
        }

        /// <summary>
        ///  Identifies the SelectedItemOffset dependency property.
        /// </summary>
        public static readonly BindableProperty SelectedItemOffsetProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(SelectedItemOffset),
            0.0, (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Identifies the SelectedItemPosition dependency property.
        /// </summary>
        public static readonly BindableProperty SelectedItemPositionProperty = BindablePropertyEx.Register<FlexPie, ChartPositionType>(nameof(SelectedItemPosition),
            ChartPositionType.None, (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets value specifies position the selected item.
        /// </summary>
        public double SelectedItemOffset
        {
            get { return (double)GetValue(SelectedItemOffsetProperty); }
            set { SetValue(SelectedItemOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets position specifies position of the selected item.
        /// </summary>
        public ChartPositionType SelectedItemPosition
        {
            get { return (ChartPositionType)GetValue(SelectedItemPositionProperty); }
            set { SetValue(SelectedItemPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DataLabel used to display the labels on the pie slice.
        /// </summary>
        public PieDataLabel DataLabel
        {
            get { return _dataLabel; }
            set
            {
                // Assigning the same instance does nothing and causes no redraw.
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    // Null is accepted: it clears the label and skips the back-reference.
                    if (_dataLabel != null)
                    {
                        // A replacement label is wired to this chart the same way Initialize wires
                        // the default one.
                        _dataLabel.Chart = this;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Exposes the same field read-only through the interface; a null DataLabel is returned as
        /// null here too.
        /// </summary>
        IPieDataLabel IPieChart.DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }

        /// <summary>
        /// Identifies the TranslationX dependency property.
        /// </summary>
        public static readonly BindableProperty TranslationXProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(TranslationX), 0.0,
            (s, o, n) => s.OnTranslationXPropertyChanged(o, n));

        /// <summary>
        /// Identifies the TranslationY dependency property.
        /// </summary>
        public static readonly BindableProperty TranslationYProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(TranslationY), 0.0,
            (s, o, n) => s.OnTranslationYPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets translation x value of this slice.
        /// </summary>
        public double TranslationX
        {
            get { return (double)GetValue(TranslationXProperty); }
            set { SetValue(TranslationXProperty, value); }
        }

        /// <summary>
        /// Gets or sets translation y value of this slice.
        /// </summary>
        public double TranslationY
        {
            get { return (double)GetValue(TranslationYProperty); }
            set { SetValue(TranslationYProperty, value); }
        }

        /// <summary>
        /// Identifies the Scale dependency property.
        /// </summary>
        public static readonly BindableProperty ScaleProperty = BindablePropertyEx.Register<FlexPie, double>(nameof(Scale), 1.0, 
            (s, o, n) => s.OnScalePropertyChanged(o, n));

        /// <summary>
        /// Gets or sets scale value of this slice.
        /// </summary>
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Performs a hit test and return a <see cref="ChartHitTestInfo"/>.
        /// </summary>
        /// <param name="pt">The <see cref="global::Xamarin.Forms.Point"/> to test.</param>
        /// <returns>A <see cref="ChartHitTestInfo"/>.</returns>
        public override ChartHitTestInfo HitTest(global::Xamarin.Forms.Point pt)
        {
            return HitTestAction(pt);
        }

        /// <summary>
        /// TranslateCustomViews event.
        /// </summary>
        public event EventHandler<EventArgs> TranslateCustomViews;

        /// <summary>
        /// Initialize necessary properties in initialization.
        /// </summary>
        private void Initialize()
        {
            // Default label, bound back to this chart so it can reach the chart's data and layout.
            _dataLabel = new PieDataLabel();
            _dataLabel.Chart = this;
        }

        /// <summary>
        /// Invoke while translation x property changed.
        /// </summary>
        /// <param name="oldValue"> Previous value.</param>
        /// <param name="newValue"> New value.</param>
        protected void OnTranslationXPropertyChanged(double oldValue, double newValue)
        {
            // Handlers receive no values and read the new translation from this chart. The event
            // is raised before the redraw request.
            TranslateCustomViews?.Invoke(this, new EventArgs());
            Invalidate();
        }

        /// <summary>
        /// Invoke while translation y property changed.
        /// </summary>
        /// <param name="oldValue"> Previous value.</param>
        /// <param name="newValue"> New value.</param>
        protected void OnTranslationYPropertyChanged(double oldValue, double newValue)
        {
            // Same order as TranslationX: notify custom views first, then invalidate.
            TranslateCustomViews?.Invoke(this, new EventArgs());
            Invalidate();
        }

        /// <summary>
        /// Invoke while scale property change.
        /// </summary>
        /// <param name="oldValue"> Previous value.</param>
        /// <param name="newValue"> New value.</param>
        protected void OnScalePropertyChanged(double oldValue, double newValue)
        {
            // Scale changes move custom views the same way translations do, so the same event is
            // raised.
            TranslateCustomViews?.Invoke(this, new EventArgs());
            Invalidate();
        }

        /// <summary>
        /// Invokes while reversed property change.
        /// </summary>
        /// <param name="oldValue">Previous value.</param>
        /// <param name="newValue">New value.</param>
        protected void OnReversedPropertyChanged(bool oldValue, bool newValue)
        {
            // Hides the default tooltip when Reversed changes. The null check covers charts where
            // no tooltip was ever created.
            if (XFAndroidDefaultToolTip != null)
                XFAndroidDefaultToolTip.IsVisible = false;
        }

        /// <summary>
        /// Invokes while star angle property change.
        /// </summary>
        /// <param name="oldValue">Previous value.</param>
        /// <param name="newValue">New value.</param>
        protected void OnStartAnglePropertyChanged(double oldValue, double newValue)
        {
        }

        /// <summary>
        /// Invokes while inner radius property change.
        /// </summary>
        private void InnerRadiusChanged()
        {
            // InnerRadius goes through the same change path as Offset and the other appearance
            // properties.
            PropertyChanged();
        }

        public override void Invalidate() { }

        internal override void InvalidateLayout()
        {
            // Layout changes only force a redraw when custom data labels are present.
            if (this.HasCustomDataLabel())
                Invalidate();
        }

        #region Items Source
        /// <summary>
        /// Creates collection helper when items source changed.
        /// </summary>
        /// <param name="oldValue">Old item source value</param>
        protected override void OnItemsSourceChanged(object oldValue)
        {
            // Reuses the existing helper. Its CollectionChanged subscription stays in place, so
            // the handler is attached only once.
            if (_collectionHelper != null)
            {
                _collectionHelper.Dispose();
                _collectionHelper.ItemsSource = ItemsSource;
            }
            else
            {
                // On first assignment, the helper is created and subscribed exactly once.
                _collectionHelper = new CollectionHelper(ItemsSource);
                _collectionHelper.CollectionChanged += new EventHandler(HandleCollectionChanged);
            }

            // Hooks item-level change notification for the new items through the helper.
            NotifyPropertyChanged(ItemsSource);

            // Runs after the helper already points at the new source.
            base.OnItemsSourceChanged(oldValue);
        }

        private void NotifyPropertyChanged(object obj)
        {
            // Only reference-type item sequences match IEnumerable<object> through covariance. A
            // List<int>, for example, does not match and is skipped.
            if (obj is IEnumerable<object> ipcs)
            {
                NotifyPropertyChanged(ipcs);
            }
        }

        private void NotifyPropertyChanged(IEnumerable<object> ipcs)
        {
            foreach (var item in ipcs)
                if (item is INotifyPropertyChanged inpc)
                {
                    _collectionHelper.AttachPropertyChangedEvent(inpc);
                }
        }

        private void HandleCollectionChanged(object sender, EventArgs e)
        {
            // Flags the data as changed before requesting a redraw, so the next pass rebinds
            // instead of reusing _values.
            _dataChanged = true;
            Invalidate();
        }
        #endregion

        /// <summary>
        /// Called when selection changed.
        /// </summary>
        protected internal override void OnSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        #region binding

        /// <summary>
        /// Assigns chart data using a specified binding.
        /// </summary>
        protected virtual void Bind()
        {
            // Any enumerable source is accepted, not only IList.
            var data = ItemsSource as IEnumerable;

            // With a null source or an empty Binding, both arrays are reset to null rather than
            // left stale.
            if (data != null && !string.IsNullOrEmpty(Binding))
            {
                var list = new List<double>();
                var names = new List<string>();
                foreach (var item in data)
                {
                    // Null items are skipped. After any null, a value's index no longer matches
                    // its item's index in ItemsSource, which GetItem uses.
                    if (item != null)
                    {
                        var v = DataUtils.ToDouble(DataUtils.GetValue(item, Binding));
                        list.Add(v);
                        // Names are collected only when BindingName is set. Otherwise _names ends
                        // up empty while _values is not.
                        if (!string.IsNullOrEmpty(BindingName))
                        {
                            var name = DataUtils.GetValue(item, BindingName);
                            // A null name becomes an empty string, so names stay the same length
                            // as values.
                            names.Add(name != null ? name.ToString() : "");
                        }
                    }
                }
                _values = list.ToArray();
                _names = names.ToArray();
            }
            else
            {
                _names = null;
                _values = null;
            }
        }

        double[] IPieChart.GetValues()
        {
            return _values;
        }

        string[] IPieChart.GetNames()
        {
            return _names;
        }

        string[] IPieChart.GetLegendLabels()
        {
            // Legend labels share the names array, so they are null or empty in the same cases.
            return _names;
        }

        object IPieChart.GetItem(int index)
        {
            object item = null;
            var list = ItemsSource as IList;
            // Fast path for IList sources. An out-of-range index falls through to enumeration,
            // which also finds nothing and returns null.
            if (list != null && index >= 0 && index < list.Count)
            {
                item = list[index];
            }
            else
            {
                var data = ItemsSource as IEnumerable;
                if (data != null)
                {
                    int i = 0;
                    // For non-list sources this is a linear walk. For example, index 2 returns the
                    // third item after three iterations.
                    foreach (var d in data)
                    {
                        if (i == index)
                        {
                            item = d;
                            break;
                        }
                        i++;
                    }
                }
            }
            return item;
        }

        #endregion

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
        }
    }

    /// <summary>
    /// A slice in the pie chart.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class PieSlice
    {
        private string _name;
        private double _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PieSlice"/> class. 
        /// </summary>
        public PieSlice()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PieSlice"/> class with a specified value and name.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="name">The name.</param>
        public PieSlice(double value, string name)
        {
            // Name may be null here; no default is applied in this class.
            _name = name;
            _value = value;
        }

        /// <summary>
        /// The name of the pie slice; if not set, the chart generates a name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The value of the pie slice.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                // Plain storage with no change notification. ObservableCollection raises events
                // only for add, remove, replace and move, so editing Value on a slice already in a
                // PieSliceCollection raises nothing.
                _value = value;
            }
        }
    }

    /// <summary>
    /// Collection of PieSlice's.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class PieSliceCollection : ObservableCollection<PieSlice>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PieSliceCollection"/> class. 
        /// </summary>
        public PieSliceCollection()
        {
        }
    }

    /// <summary>
    /// Loading event for tooltip.
    /// </summary>
    public class ChartTooltipLoadingEventArgs
    {
        /// <summary>
        /// Gets or sets the View to be used by tooltip.
        /// </summary>
        public View view { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartTooltipLoadingEventArgs"/> class.
        /// </summary>
        /// <param name="hitTestInfo">ChartHitTestInfo</param>
        /// <param name="text">Text</param>
        public ChartTooltipLoadingEventArgs(ChartHitTestInfo hitTestInfo, string text)
        {
            // HitTestInfo and Text are fixed at construction; only view can be replaced by
            // handlers.
            HitTestInfo = hitTestInfo;
            Text = text;
        }

        /// <summary>
        /// Gets the hit test information for the tooltip.
        /// </summary>
        public ChartHitTestInfo HitTestInfo { get; private set; }

        /// <summary>
        /// Gets the text to be shown in tooltip.
        /// </summary>
        public string Text { get; private set; }
    }

    /// <summary>
    /// Provides information about the data label loading event.
    /// </summary>
    public class DataLabelLoadingEventArgs
    {
        /// <summary>
        /// PieLabelPosition, HorizontalAlign and VerticalAlign are not set here and stay at their
        /// defaults until assigned internally.
        /// </summary>
        internal DataLabelLoadingEventArgs(ChartDataPoint dataPoint, View view, ChartLabelPosition position)
        {
            DataPoint = dataPoint;
            View = view;
            Position = position;
        }

        /// <summary>
        /// Gets the ChartDataPoint for the current data label.
        /// </summary>
        public ChartDataPoint DataPoint { get; internal set; }

        /// <summary>
        /// Gets or sets the View to be used for the current data label.
        /// </summary>
        public View View { get; set; }

        /// <summary>
        /// Gets the ChartLabelPosition for the current data label.
        /// </summary>
        public ChartLabelPosition Position { get; internal set; }

        /// <summary>
        /// Gets the PieLabelPosition for the current data label.
        /// </summary>
        public PieLabelPosition PieLabelPosition { get; internal set; }

        /// <summary>
        /// Gets the HorizontalAlign for the current data label.
        /// </summary>
        public int HorizontalAlign { get; internal set; }

        /// <summary>
        /// Gets the VerticalAlign for the current data label.
        /// </summary>
        public int VerticalAlign { get; internal set; }
    }
}
