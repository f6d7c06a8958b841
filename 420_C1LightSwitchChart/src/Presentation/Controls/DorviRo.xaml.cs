/*
 * Shows a chart on a LightSwitch screen as a content visual and rebuilds the chart's data from the
 * screen collection it is bound to. Display settings arrive as dependency properties bound to
 * entries of the content item's Properties dictionary. Each change callback pushes its value onto
 * _chart, and RefreshChart replays the axis and legend values after each data rebuild. Data flows
 * from the bound collection through RefreshChartData into either CreateChartData or
 * CreateGanttData, which read the series layout from the visible child content items. Rebuilds are
 * triggered by the bound collection's CollectionChanged event, by PropertyChanged on nested child
 * items tracked in _subscribedChildren, and by a hash of the children's settings checked on every
 * layout pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Details.Client;
using System.Linq;
using System.ComponentModel;
using C1.Silverlight.Chart;
using C1.LightSwitch.Chart.Common;

namespace C1.LightSwitch.Chart.Presentation.Controls
{
    /// <summary>
    /// The DorviRo control definition.
    /// </summary>
    public partial class DorviRo : UserControl, IContentVisual
    {
        #region C1License dependency property

        /// <summary>
        /// Identifies the C1LicenseProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty C1LicenseProperty = DependencyProperty.Register(
            "C1LicenseProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata(string.Empty, OnC1LicensePropertyChanged)
        );

        /// <summary>
        /// Static bridge from the dependency-property system to the instance handler. Every
        /// property in this control uses the same pair of methods.
        /// </summary>
        private static void OnC1LicensePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnC1LicensePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnC1LicensePropertyChanged(string oldValue, string newValue)
        {
            // Only caches the text. DorviRo_Loaded later overwrites it with the value read
            // directly from ContentItem.Properties just before validation.
            _c1License = newValue;
        }

        #endregion C1License dependency property

        #region ContentItem dependency property

        /// <summary>
        /// Identifies the ContentItemProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentItemProperty = DependencyProperty.Register(
            "ContentItem", typeof(IContentItem), typeof(DorviRo),
            new PropertyMetadata(OnContentItemChanged)
        );

        /// <summary>
        /// Gets or sets the binding of the control.
        /// </summary>
        public IContentItem ContentItem
        {
            get { return (IContentItem)GetValue(ContentItemProperty); }
            set { SetValue(ContentItemProperty, value); }
        }

        /// <summary>
        /// Default value is null, so this runs only once a content item has actually been set or
        /// replaced.
        /// </summary>
        private static void OnContentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DorviRo c = (DorviRo)d;
            // A null new value is accepted: it only drops the old collection subscription, and
            // RefreshChart then returns early.
            IContentItem ici = (IContentItem)e.NewValue;
            // The collection subscription is moved first because RefreshChart falls back to
            // _iNotifyCollChanged when it rebuilds data, and it must see the new collection.
            c.BoundCollectionChanged(ici);

            c.RefreshChart();
        }

        #endregion ContentItem dependency property

        #region ChartType display property

        /// <summary>
        /// Identifies the ChartTypeProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty = DependencyProperty.Register(
            "ChartTypeProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata("Column", OnChartTypePropertyChanged)
        );

        private static void OnChartTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnChartTypePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// The old value is ignored. Only the parsed new value matters.
        /// </summary>
        private void OnChartTypePropertyChanged(string oldValue, string newValue)
        {
            ChartType chartType;
            // Parsing ignores letter case. Text that names no ChartType member is ignored, and the
            // chart keeps its current type.
            if (Enum.TryParse(newValue, true, out chartType))
            {
                // Changing the type does not rebuild data here. The next RefreshChartData picks
                // the Gantt or the ordinary builder from this value.
                _chart.ChartType = chartType;
            }
        }
        #endregion ChartType display property

        #region Theme display property

        /// <summary>
        /// Identifies the ThemeProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(
            "ThemeProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata("None", OnThemePropertyChanged)
        );

        private static void OnThemePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnThemePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnThemePropertyChanged(string oldValue, string newValue)
        {
            ChartTheme theme;
            // Case-insensitive parse. Unknown theme names leave the current theme in place.
            if (Enum.TryParse(newValue, true, out theme))
            {
                _chart.Theme = theme;
            }
        }
        #endregion Theme display property

        #region Aggregate display property

        /// <summary>
        /// Identifies the AggregateProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AggregateProperty = DependencyProperty.Register(
            "AggregateProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata("None", OnAggregatePropertyChanged)
        );

        private static void OnAggregatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAggregatePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnAggregatePropertyChanged(string oldValue, string newValue)
        {
            Aggregate aggregate;
            // Case-insensitive parse. Unknown names leave the chart-wide aggregate unchanged, and
            // series-level aggregates are set separately in SetCommonChartDataSeriesProps.
            if (Enum.TryParse(newValue, true, out aggregate))
            {
                _chart.Aggregate = aggregate;
            }
        }
        #endregion Aggregate display property

        #region Palette display property

        /// <summary>
        /// Identifies the PaletteProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register(
            "PaletteProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata("None", OnPalettePropertyChanged)
        );

        private static void OnPalettePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnPalettePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnPalettePropertyChanged(string oldValue, string newValue)
        {
            Palette palette;
            // Case-insensitive parse. Unknown palette names are ignored.
            if (Enum.TryParse(newValue, true, out palette))
            {
                _chart.Palette = palette;
            }
        }
        #endregion Palette display property

        #region Legend visible property

        /// <summary>
        /// Identifies the LegendVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendVisibleProperty = DependencyProperty.Register(
            "LegendVisibleProperty", typeof(bool), typeof(DorviRo),
            new PropertyMetadata(true, OnLegendVisiblePropertyChanged)
        );

        private static void OnLegendVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnLegendVisiblePropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnLegendVisiblePropertyChanged(bool oldValue, bool newValue)
        {
            // _legend stays null until _legend_Loaded runs. A value set before then is applied
            // when RefreshChart replays the legend settings after the legend loads.
            if (_legend != null)
            {
                _legend.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion Legend visible property

        #region Legend horizontal property

        /// <summary>
        /// Identifies the LegendHorizontalProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendHorizontalProperty = DependencyProperty.Register(
            "LegendHorizontalProperty", typeof(bool), typeof(DorviRo),
            new PropertyMetadata(false, OnLegendHorizontalPropertyChanged)
        );

        private static void OnLegendHorizontalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnLegendHorizontalPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnLegendHorizontalPropertyChanged(bool oldValue, bool newValue)
        {
            if (_legend != null)
            {
                // True gives a horizontal legend, false a vertical one. Nothing happens while the
                // legend is not yet loaded.
                _legend.Orientation = newValue ? Orientation.Horizontal : Orientation.Vertical;
            }
        }

        #endregion Legend horizontal property

        #region Legend position property

        /// <summary>
        /// Identifies the LegendPositionProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendPositionProperty = DependencyProperty.Register(
            "LegendPositionProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata("Right", OnLegendPositionPropertyChanged)
        );

        private static void OnLegendPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnLegendPositionPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnLegendPositionPropertyChanged(string oldValue, string newValue)
        {
            LegendPosition position;
            // The legend must be loaded and the text must name a LegendPosition member, in any
            // letter case. Otherwise the position is left as it is.
            if (_legend != null && Enum.TryParse(newValue, true, out position))
            {
                _legend.Position = position;
            }
        }

        #endregion Legend position property

        #region AxisXMin display property

        /// <summary>
        /// Identifies the AxisXMinProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisXMinProperty = DependencyProperty.Register(
            "AxisXMinProperty", typeof(double), typeof(DorviRo),
            new PropertyMetadata(double.NaN, OnAxisXMinPropertyChanged)
        );

        private static void OnAxisXMinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisXMinPropertyChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnAxisXMinPropertyChanged(double oldValue, double newValue)
        {
            // NaN, the registered default, is passed to the axis unchanged. The old value is
            // unused, which lets RefreshChart call this with a placeholder.
            _chart.View.AxisX.Min = newValue;
        }
        #endregion AxisXMin display property

       #region AxisXMax display property

        /// <summary>
        /// Identifies the AxisXMaxProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisXMaxProperty = DependencyProperty.Register(
            "AxisXMaxProperty", typeof(double), typeof(DorviRo),
            new PropertyMetadata(double.NaN, OnAxisXMaxPropertyChanged)
        );

        private static void OnAxisXMaxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisXMaxPropertyChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnAxisXMaxPropertyChanged(double oldValue, double newValue)
        {
            // Same pattern as the minimum: the bound value, NaN by default, goes straight to the
            // axis.
            _chart.View.AxisX.Max = newValue;
        }
        #endregion AxisXMax display property

        #region AxisXIsTime display property

        /// <summary>
        /// Identifies the AxisXIsTimeProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisXIsTimeProperty = DependencyProperty.Register(
            "AxisXIsTimeProperty", typeof(bool), typeof(DorviRo),
            new PropertyMetadata(false, OnAxisXIsTimePropertyChanged)
        );

        private static void OnAxisXIsTimePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisXIsTimePropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnAxisXIsTimePropertyChanged(bool oldValue, bool newValue)
        {
            // The old value is unused, so RefreshChart can pass its negation as a placeholder.
            _chart.View.AxisX.IsTime = newValue;
        }
        #endregion AxisXIsTime display property

        #region AxisXTitle display property

        /// <summary>
        /// Identifies the AxisXTitleProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisXTitleProperty = DependencyProperty.Register(
            "AxisXTitleProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata(string.Empty, OnAxisXTitlePropertyChanged)
        );

        private static void OnAxisXTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisXTitlePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnAxisXTitlePropertyChanged(string oldValue, string newValue)
        {
            // An empty or null title is passed through as given.
            _chart.View.AxisX.Title = newValue;
        }
        #endregion AxisXTitle display property

        #region AxisXAnnoFormat display property

        /// <summary>
        /// Identifies the AxisXAnnoFormatProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisXAnnoFormatProperty = DependencyProperty.Register(
            "AxisXAnnoFormatProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata(string.Empty, OnAxisXAnnoFormatPropertyChanged)
        );

        private static void OnAxisXAnnoFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisXAnnoFormatPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnAxisXAnnoFormatPropertyChanged(string oldValue, string newValue)
        {
            // The format string is handed to the axis unchanged. An empty string is the default.
            _chart.View.AxisX.AnnoFormat = newValue;
        }
        #endregion AxisXAnnoFormat display property

        #region AxisXAnnoAngle display property

        /// <summary>
        /// Identifies the AxisXAnnoAngleProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisXAnnoAngleProperty = DependencyProperty.Register(
            "AxisXAnnoAngleProperty", typeof(double), typeof(DorviRo),
            new PropertyMetadata(0.0, OnAxisXAnnoAnglePropertyChanged)
        );

        private static void OnAxisXAnnoAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisXAnnoAnglePropertyChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnAxisXAnnoAnglePropertyChanged(double oldValue, double newValue)
        {
            // A NaN angle is replaced with 0 before it reaches the axis, so a binding that yields
            // NaN leaves the angle at 0 instead of passing NaN on.
            if (double.IsNaN(newValue))
                newValue = 0;

            _chart.View.AxisX.AnnoAngle = newValue;
        }
        #endregion AxisXAnnoAngle display property

        #region AxisYMin display property

        /// <summary>
        /// Identifies the AxisYMinProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisYMinProperty = DependencyProperty.Register(
            "AxisYMinProperty", typeof(double), typeof(DorviRo),
            new PropertyMetadata(double.NaN, OnAxisYMinPropertyChanged)
        );

        private static void OnAxisYMinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisYMinPropertyChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnAxisYMinPropertyChanged(double oldValue, double newValue)
        {
            // Same as the X axis: the value, NaN by default, is copied straight onto the axis.
            _chart.View.AxisY.Min = newValue;
        }
        #endregion AxisYMin display property

       #region AxisYMax display property

        /// <summary>
        /// Identifies the AxisYMaxProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisYMaxProperty = DependencyProperty.Register(
            "AxisYMaxProperty", typeof(double), typeof(DorviRo),
            new PropertyMetadata(double.NaN, OnAxisYMaxPropertyChanged)
        );

        private static void OnAxisYMaxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisYMaxPropertyChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnAxisYMaxPropertyChanged(double oldValue, double newValue)
        {
            _chart.View.AxisY.Max = newValue;
        }
        #endregion AxisYMax display property

        #region AxisYIsTime display property

        /// <summary>
        /// Identifies the AxisYIsTimeProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisYIsTimeProperty = DependencyProperty.Register(
            "AxisYIsTimeProperty", typeof(bool), typeof(DorviRo),
            new PropertyMetadata(false, OnAxisYIsTimePropertyChanged)
        );

        private static void OnAxisYIsTimePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisYIsTimePropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnAxisYIsTimePropertyChanged(bool oldValue, bool newValue)
        {
            _chart.View.AxisY.IsTime = newValue;
        }
        #endregion AxisYIsTime display property

        #region AxisYTitle display property

        /// <summary>
        /// Identifies the AxisYTitleProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisYTitleProperty = DependencyProperty.Register(
            "AxisYTitleProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata(string.Empty, OnAxisYTitlePropertyChanged)
        );

        private static void OnAxisYTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisYTitlePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnAxisYTitlePropertyChanged(string oldValue, string newValue)
        {
            _chart.View.AxisY.Title = newValue;
        }
        #endregion AxisYTitle display property

        #region AxisYAnnoFormat display property

        /// <summary>
        /// Identifies the AxisYAnnoFormatProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisYAnnoFormatProperty = DependencyProperty.Register(
            "AxisYAnnoFormatProperty", typeof(string), typeof(DorviRo),
            new PropertyMetadata(string.Empty, OnAxisYAnnoFormatPropertyChanged)
        );

        private static void OnAxisYAnnoFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisYAnnoFormatPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnAxisYAnnoFormatPropertyChanged(string oldValue, string newValue)
        {
            _chart.View.AxisY.AnnoFormat = newValue;
        }
        #endregion AxisYAnnoFormat display property

        #region AxisYAnnoAngle display property

        /// <summary>
        /// Identifies the AxisYAnnoAngleProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisYAnnoAngleProperty = DependencyProperty.Register(
            "AxisYAnnoAngleProperty", typeof(double), typeof(DorviRo),
            new PropertyMetadata(0.0, OnAxisYAnnoAnglePropertyChanged)
        );

        private static void OnAxisYAnnoAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DorviRo)d).OnAxisYAnnoAnglePropertyChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnAxisYAnnoAnglePropertyChanged(double oldValue, double newValue)
        {
            // Same NaN-to-0 rule as the X axis angle.
            if (double.IsNaN(newValue))
                newValue = 0;

            _chart.View.AxisY.AnnoAngle = newValue;
        }
        #endregion AxisYAnnoAngle display property

        /// <summary>
        /// License text read at load time and passed to the validation call.
        /// </summary>
        private string _c1License;
        /// <summary>
        /// Hash of the children's settings from the last refresh made on a layout pass. It starts
        /// at 0, so the first layout pass always differs from it.
        /// </summary>
        private int _hash;
        /// <summary>
        /// One shared handler instance, so each -= removes exactly the delegate that += added.
        /// </summary>
        private PropertyChangedEventHandler _propChangedHandler;
        /// <summary>
        /// Collection currently bound through ContentItem.Value, or null when that value does not
        /// raise CollectionChanged. The builders also use it as their data when called with null.
        /// </summary>
        private INotifyCollectionChanged _iNotifyCollChanged;

        /// <summary>
        /// Children whose PropertyChanged currently has _propChangedHandler attached. A set avoids
        /// subscribing the same child twice.
        /// </summary>
        private HashSet<IContentItem> _subscribedChildren = new HashSet<IContentItem>();

        public DorviRo()
        {
            InitializeComponent();

            // Any property change on any tracked child rebuilds the whole chart.
            _propChangedHandler = new PropertyChangedEventHandler((s, e) => RefreshChart());

            // These bindings have no source, so they resolve against the DataContext, which is
            // expected to be the content item. Each indexer path reads one Properties entry by its
            // key.
            this.SetBinding(C1LicenseProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/C1LicenseProperty]"));
            this.SetBinding(ChartTypeProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/ChartTypeProperty]"));
            this.SetBinding(ThemeProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/ThemeProperty]"));
            this.SetBinding(AggregateProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AggregateProperty]"));
            this.SetBinding(PaletteProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/PaletteProperty]"));

            this.SetBinding(LegendVisibleProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/LegendVisibleProperty]"));
            this.SetBinding(LegendHorizontalProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/LegendHorizontalProperty]"));
            this.SetBinding(LegendPositionProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/LegendPositionProperty]"));

            this.SetBinding(AxisXMinProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisXMinProperty]"));
            this.SetBinding(AxisXMaxProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisXMaxProperty]"));
            this.SetBinding(AxisXIsTimeProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisXIsTimeProperty]"));
            this.SetBinding(AxisXTitleProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisXTitleProperty]"));
            this.SetBinding(AxisXAnnoFormatProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisXAnnoFormatProperty]"));
            this.SetBinding(AxisXAnnoAngleProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisXAnnoAngleProperty]"));

            this.SetBinding(AxisYMinProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisYMinProperty]"));
            this.SetBinding(AxisYMaxProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisYMaxProperty]"));
            this.SetBinding(AxisYIsTimeProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisYIsTimeProperty]"));
            this.SetBinding(AxisYTitleProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisYTitleProperty]"));
            this.SetBinding(AxisYAnnoFormatProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisYAnnoFormatProperty]"));
            this.SetBinding(AxisYAnnoAngleProperty, new Binding("Properties[C1.LightSwitch.Chart:DorviRo/AxisYAnnoAngleProperty]"));

            // A Binding with no path binds ContentItem to the DataContext object itself, so
            // OnContentItemChanged runs whenever the data context changes.
            this.SetBinding(ContentItemProperty, new Binding());

            // Loaded validates the license and subscribes to children. Unloaded drops those
            // subscriptions. LayoutUpdated detects changes to the child layout.
            this.Loaded += new RoutedEventHandler(DorviRo_Loaded);
            this.Unloaded += new RoutedEventHandler(DorviRo_Unloaded);
            this.LayoutUpdated += new EventHandler(DorviRo_LayoutUpdated);
        }

        private void _legend_Loaded(object sender, RoutedEventArgs e)
        {
            // Storing the legend enables the legend callbacks. RefreshChart then applies the
            // current legend settings that were skipped while _legend was null.
            _legend = (DorviRoLegend)sender;
            this.RefreshChart();
        }

        private void DorviRo_Loaded(object sender, RoutedEventArgs e)
        {
            base.ApplyTemplate();
            // Reads the license straight from ContentItem.Properties, so ContentItem must already
            // be set when the control loads.
            _c1License = (string)ContentItem.Properties["C1.LightSwitch.Chart:DorviRo/C1LicenseProperty"];
            // The license text and the chart are handed to the validation call.
            C1NagScreen.Validate("VelteNor Chart for LightSwitch", _c1License, _chart);
            // Pairs with the clearing in DorviRo_Unloaded, so a control that is unloaded and
            // loaded again subscribes to its children afresh.
            RefreshPropChangedSubscriptions();
        }

        private void DorviRo_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the shared handler from every child, so unloaded controls no longer react
            // to child property changes.
            ClearPropChangedSubscriptions();
        }

        private void DorviRo_LayoutUpdated(object sender, EventArgs e)
        {
            //calculate the hash to compare with old hash
            int hash = CalcChildrenHash();
            // LayoutUpdated fires after every layout pass, so work is done only when the
            // children's hash changes. With no children the hash is the seed 17, which differs
            // from the initial 0, so the first pass refreshes once.
            if (hash != _hash)
            {
                this.RefreshPropChangedSubscriptions();
                this.RefreshChart();
                // Stored only after the refresh, so later passes with unchanged children do
                // nothing.
                _hash = hash;
            }
        }

        /// <summary>
        /// Get all the IContentItem in view.
        /// </summary>
        private IEnumerable<IContentItem> GetAllChildren()
        {
            // Collects every descendant of ContentItem but not ContentItem itself. Each item's
            // direct children are added before any of them is descended into: a root with children
            // A and B, where A has child A1, gives A, B, A1.
            List<IContentItem> ret = new List<IContentItem>();

            // Declared as null first so the lambda can refer to itself for the recursive call.
            Action<IContentItem> collectChildren = null;
            collectChildren = ici =>
                {
                    ret.AddRange(ici.ChildItems);
                    foreach (IContentItem child in ici.ChildItems)
                    {
                        collectChildren(child);
                    }
                };

            collectChildren(ContentItem);

            return ret;
        }
        
        /// <summary>
        /// Unsubscribe events on removed children; subscribe events on newly added children.
        /// </summary>
        private void RefreshPropChangedSubscriptions()
        {
            //children that are previously subscribed
            IEnumerable<IContentItem> olds = _subscribedChildren;
            //current children in the control
            IEnumerable<IContentItem> news = GetAllChildren();

            //new children that are not previously subscribed to
            IEnumerable<IContentItem> newlyAdded = news.Except(olds);
            //previously subscribed children that are not in current view
            IEnumerable<IContentItem> removed = olds.Except(news);

            // Except is lazy and removed reads _subscribedChildren, so it is copied to a list
            // before ExceptWith changes that set.
            List<IContentItem> removedCopy = new List<IContentItem>(removed);
            foreach (var item in removedCopy)
            {
                item.PropertyChanged -= _propChangedHandler;
            }
            _subscribedChildren.ExceptWith(removedCopy);

            // newlyAdded is also lazy over the set. It must be materialised before UnionWith, or
            // every current child would already count as subscribed and nothing would be attached.
            List<IContentItem> newlyAddedCopy = new List<IContentItem>(newlyAdded);
            foreach (var item in newlyAddedCopy)
            {
                item.PropertyChanged += _propChangedHandler;
            }
            _subscribedChildren.UnionWith(newlyAddedCopy);
        }

        /// <summary>
        /// Unsubscribe all child data item's PropertyChanged event.
        /// </summary>
        private void ClearPropChangedSubscriptions()
        {
            // After clearing, a later RefreshPropChangedSubscriptions treats every current child
            // as newly added.
            foreach (var item in _subscribedChildren)
            {
                item.PropertyChanged -= _propChangedHandler;
            }
            _subscribedChildren.Clear();
        }

        /// <summary>
        /// Compute and return the hash value based on current children, used for comparison in control's LayoutUpdated event.
        /// </summary>
        private int CalcChildrenHash()
        {
            // Seed for the fold below. With no children scanned, the result stays 17.
            int hash = 17; //hash init

            // Each value folds in as hash*31 plus its hash code, with null counting as 0. The int
            // arithmetic wraps on overflow in C#'s default unchecked context. Order matters, so
            // reordering children or changing any field usually gives a different result.
            Action<object> combineHash = o => hash = hash * 31 + (o != null ? o.GetHashCode() : 0);
            
            Action<IContentItem> scanChildren = null;
            scanChildren = ci =>
                {
                    foreach (IContentItem child in ci.ChildItems)
                    {
                        // For each child the view id, name, display name, visibility and binding
                        // path are folded in, then up to five series settings.
                        combineHash(child.View.Id);
                        combineHash(child.Name);
                        combineHash(child.DisplayName);
                        combineHash(child.IsVisible);
                        combineHash(child.BindingPath);
                        object o;
                        // A series setting is folded in only when the key exists and its value is
                        // non-null. A missing key and a null value both contribute nothing, not a
                        // 0.
                        if (child.Properties.TryGetValue("C1.LightSwitch.Chart:DorviRoDataSeries/ChartTypeProperty", out o))
                        {
                            if (o != null)
                                combineHash(o);
                        }
                        if (child.Properties.TryGetValue("C1.LightSwitch.Chart:DorviRoDataSeries/AggregateProperty", out o))
                        {
                            if (o != null)
                                combineHash(o);
                        }
                        if (child.Properties.TryGetValue("C1.LightSwitch.Chart:DorviRoDataSeries/LegendLabelProperty", out o))
                        {
                            if (o != null)
                                combineHash(o);
                        }
                        if (child.Properties.TryGetValue("C1.LightSwitch.Chart:DorviRoDataSeries/TooltipVisibleProperty", out o))
                        {
                            if (o != null)
                                combineHash(o);
                        }
                        if (child.Properties.TryGetValue("C1.LightSwitch.Chart:DorviRoDataSeries/GroupByProperty", out o))
                        {
                            if (o != null)
                                combineHash(o);
                        }

                        // Recursion comes after the child's own fields, so this walk is
                        // depth-first pre-order, unlike the level-by-branch order of
                        // GetAllChildren.
                        scanChildren(child);
                    }
                };

            // Scans from _chart.DataContext rather than ContentItem. If that is not an
            // IContentItem, the result is just the seed 17.
            IContentItem ici = _chart.DataContext as IContentItem;
            if (ici != null)
                scanChildren(ici);

            return hash;
        }

        private void RefreshChart()
        {
            // Without a content item, or with a blank binding path, there is nothing to chart, and
            // neither data nor display settings are touched.
            if (ContentItem == null || string.IsNullOrWhiteSpace(ContentItem.BindingPath))
                return;

            // Null tells the builders to read the collection held in _iNotifyCollChanged.
            this.RefreshChartData(null);

            bool newBool;
            // Replays the current value of each legend and axis setting after the rebuild. The old
            // values passed are placeholders, since every handler ignores them. Chart type, theme,
            // aggregate and palette are not replayed here; they reach _chart only through their
            // own change callbacks.
            if (_legend != null)
            {
                newBool = (bool)GetValue(DorviRo.LegendVisibleProperty);
                this.OnLegendVisiblePropertyChanged(!newBool, newBool);

                newBool = (bool)GetValue(DorviRo.LegendHorizontalProperty);
                this.OnLegendHorizontalPropertyChanged(!newBool, newBool);

                string newValue = (string)GetValue(DorviRo.LegendPositionProperty);
                this.OnLegendPositionPropertyChanged(null, newValue);
            }

            double newDouble = (double)GetValue(DorviRo.AxisXMinProperty);
            this.OnAxisXMinPropertyChanged(double.NaN, newDouble);

            newDouble = (double)GetValue(DorviRo.AxisXMaxProperty);
            this.OnAxisXMaxPropertyChanged(double.NaN, newDouble);

            newBool = (bool)GetValue(DorviRo.AxisXIsTimeProperty);
            this.OnAxisXIsTimePropertyChanged(!newBool, newBool);

            string newString = (string)GetValue(DorviRo.AxisXTitleProperty);
            this.OnAxisXTitlePropertyChanged(null, newString);

            newString = (string)GetValue(DorviRo.AxisXAnnoFormatProperty);
            this.OnAxisXAnnoFormatPropertyChanged(null, newString);

            newDouble = (double)GetValue(DorviRo.AxisXAnnoAngleProperty);
            this.OnAxisXAnnoAnglePropertyChanged(0, newDouble);

            newDouble = (double)GetValue(DorviRo.AxisYMinProperty);
            this.OnAxisYMinPropertyChanged(double.NaN, newDouble);

            newDouble = (double)GetValue(DorviRo.AxisYMaxProperty);
            this.OnAxisYMaxPropertyChanged(double.NaN, newDouble);

            newBool = (bool)GetValue(DorviRo.AxisYIsTimeProperty);
            this.OnAxisYIsTimePropertyChanged(!newBool, newBool);

            newString = (string)GetValue(DorviRo.AxisYTitleProperty);
            this.OnAxisYTitlePropertyChanged(null, newString);

            newString = (string)GetValue(DorviRo.AxisYAnnoFormatProperty);
            this.OnAxisYAnnoFormatPropertyChanged(null, newString);

            newDouble = (double)GetValue(DorviRo.AxisYAnnoAngleProperty);
            this.OnAxisYAnnoAnglePropertyChanged(0, newDouble);
        }

        private IContentItem GetChartDataItemName(IContentItem details)
        {
            // Returns the first visible direct child shown with the item-name view, or null. Its
            // binding path names the per-row value used for item names.
            return details.ChildItems.FirstOrDefault(item => item.IsVisible && item.View.Id == "C1.LightSwitch.Chart:DorviRoDataItemName");
        }

        private IContentItem GetChartDataSeriesWithGroupBy(IContentItem details, out string groupBy)
        {
            string gb = null;
            // gb is captured by the predicate and overwritten for each item tested. FirstOrDefault
            // stops at the first match, so on success gb holds that item's group-by value.
            IContentItem ret = details.ChildItems.FirstOrDefault(item => 
                item.IsVisible 
                && item.View.Id == "C1.LightSwitch.Chart:DorviRoDataSeries"
                && ClientUtil.TryGetPropertyValue<string>(item, "C1.LightSwitch.Chart:DorviRoDataSeries/GroupByProperty", out gb)
                && !string.IsNullOrWhiteSpace(gb)
            );

            // When nothing matches, gb may still hold a value read from a rejected item, such as
            // whitespace, so groupBy is set to null explicitly.
            if (ret != null)
                groupBy = gb;
            else
                groupBy = null;

            return ret;
        }

        private IEnumerable<IContentItem> GetAllChartDataSeriesWithoutGroupBy(IContentItem details)
        {
            string gb = null;
            // A lazy query, re-run on each enumeration, which CreateGanttData does through Count
            // and ElementAt. It keeps visible series with no group-by setting or a blank one. Only
            // the first series with a group-by is used by the other lookup, so any further such
            // series land in neither result.
            return details.ChildItems.Where(item => item.IsVisible && item.View.Id == "C1.LightSwitch.Chart:DorviRoDataSeries" 
                && (!ClientUtil.TryGetPropertyValue<string>(item, "C1.LightSwitch.Chart:DorviRoDataSeries/GroupByProperty", out gb) || string.IsNullOrWhiteSpace(gb)));
        }

        private void SetCommonChartDataSeriesProps(DataSeries series, IContentItem ici)
        {
            ChartType ct;
            // Each setting is applied only when its lookup succeeds. Otherwise the series keeps
            // whatever it already had.
            if (ClientUtil.TryGetEnumValue<ChartType>(ici, "C1.LightSwitch.Chart:DorviRoDataSeries/ChartTypeProperty", out ct))
                series.ChartType = ct;
            Aggregate ag;
            if (ClientUtil.TryGetEnumValue<Aggregate>(ici, "C1.LightSwitch.Chart:DorviRoDataSeries/AggregateProperty", out ag))
                series.Aggregate = ag;
            string label;
            // An empty label is skipped, so the series keeps a label assigned earlier, such as the
            // display name set in CreateChartData's plain-series loop.
            if (ClientUtil.TryGetPropertyValue<string>(ici, "C1.LightSwitch.Chart:DorviRoDataSeries/LegendLabelProperty", out label) && !string.IsNullOrEmpty(label))
                series.Label = label;
            bool ttv;
            if (ClientUtil.TryGetPropertyValue<bool>(ici, "C1.LightSwitch.Chart:DorviRoDataSeries/TooltipVisibleProperty", out ttv))
            {
                // A false flag leaves the tooltip template as it was rather than clearing it. The
                // template comes from this control's resources.
                if (ttv)
                    series.PointTooltipTemplate = (DataTemplate)Resources["tooltip"];
            }
        }

        private void SetGanttChartDataSeriesProps(DataSeries series, IContentItem ici)
        {
            bool ttv;
            if (ClientUtil.TryGetPropertyValue<bool>(ici, "C1.LightSwitch.Chart:DorviRoDataSeries/TooltipVisibleProperty", out ttv))
            {
                // Only the tooltip flag applies to Gantt series, with the gantt_tooltip resource.
                // Chart type, aggregate and label settings are not read here.
                if (ttv)
                    series.PointTooltipTemplate = (DataTemplate)Resources["gantt_tooltip"];
            }
        }

        private System.Windows.Data.Binding MakeBinding(IContentItem ici)
        {
            // The path is relative to each data row, so one binding serves every item in the
            // series' source. The null substitute is chosen from the item's result type. OneWay
            // keeps the chart from writing values back.
            var binding = new System.Windows.Data.Binding(ici.BindingPath);
            binding.TargetNullValue = Util.GetTargetNullValue(ici.ResultingDataType);
            binding.Mode = BindingMode.OneWay;
            return binding;
        }

        /// <summary>
        /// Rebind the chart data.
        /// </summary>
        private void RefreshChartData(IEnumerable data)
        {
            // The builder is picked from the chart type already on _chart. On failure the chart
            // gets an empty ChartData, so old series are cleared rather than left showing stale
            // data.
            if (_chart.ChartType == ChartType.Gantt)
            {
                if (!CreateGanttData(data))
                    _chart.Data = new ChartData();
            }
            else
            {
                if (!CreateChartData(data))
                    _chart.Data = new ChartData();
            }
        }
        
        private bool CreateChartData(IEnumerable data)
        {
            // Null means use the bound collection. A missing or empty collection fails, which
            // RefreshChartData turns into a cleared chart.
            if (data == null)
                data = _iNotifyCollChanged as IEnumerable;
            // MoveNext on a fresh enumerator only checks that at least one row exists.
            if (data == null || !data.GetEnumerator().MoveNext())
                return false;

            // The series layout comes from the chart's DataContext item. Its first Details child
            // is the row template whose children describe the series and item names.
            IContentItem ici = this._chart.DataContext as IContentItem;
            if (ici == null)
                return false;
            IScreenCollectionProperty details = (IScreenCollectionProperty)ici.Details;

            IContentItem iciRoot = ici.ChildItems.FirstOrDefault(x => x.ContentItemKind == ContentItemKind.Details);
            if (iciRoot == null)
                return false;

            try
            {
                ChartData retData = new ChartData();
                bool groupByMode = false;

                string groupBy;
                var iciDataSeries = GetChartDataSeriesWithGroupBy(iciRoot, out groupBy);
                if (iciDataSeries != null)
                {
                    // Group-by mode groups the rows by the value of the entity property named by
                    // groupBy, giving one XYDataSeries per distinct value. Rows with group values
                    // East, West, East give series East with two rows and West with one, in
                    // first-seen order.
                    IEnumerable<IEntityObject> items = data.OfType<IEntityObject>();
                    var grouped = from eo in items
                                  let val = eo.Details.Properties[groupBy].Value
                                  group eo by val;
                    var iciItemName = GetChartDataItemName(iciRoot);
                    if (iciItemName != null)
                    {
                        // Item names are the distinct item-name values over all rows, taken before
                        // grouping, in first-seen order.
                        var itemNames = (from eo in items let val = eo.Details.Properties[iciItemName.BindingPath].Value group eo by val).Select(y => y.Key);
                        retData.ItemNames = itemNames.ToList();
                    }

                    foreach (var grpItem in grouped)
                    {
                        DataSeries series = new C1.Silverlight.Chart.XYDataSeries();
                        // Common settings are applied before Label is set, so the group key always
                        // replaces any legend label setting on grouped series.
                        SetCommonChartDataSeriesProps(series, iciDataSeries);

                        series.ItemsSource = grpItem.ToList();
                        series.ValueBinding = MakeBinding(iciDataSeries);
                        // A row whose group value is null makes Key.ToString() throw. The catch
                        // below then returns false, and the whole chart is cleared.
                        series.Label = grpItem.Key.ToString();

                        // Each grouped series places its points by the item-name value of its own
                        // rows.
                        if (iciItemName != null)
                            ((XYDataSeries)series).XValueBinding = MakeBinding(iciItemName);

                        retData.Children.Add(series);
                    }

                    groupByMode = true;
                }

                // Plain series are added in both modes. They have no ItemsSource of their own and
                // read rows through retData.ItemsSource, which is set only when no group-by series
                // exists.
                foreach (var childChart in GetAllChartDataSeriesWithoutGroupBy(iciRoot))
                {
                    DataSeries series = new C1.Silverlight.Chart.DataSeries();
                    
                    series.ValueBinding = MakeBinding(childChart);
                    // DisplayName is set first, so a non-empty legend label applied next overrides
                    // it.
                    series.Label = childChart.DisplayName;

                    SetCommonChartDataSeriesProps(series, childChart);

                    retData.Children.Add(series);
                }

                // ItemNameBinding labels rows per item only in plain mode. Group mode uses
                // ItemNames and per-series x bindings instead.
                if (!groupByMode)
                {
                    var iiName = GetChartDataItemName(iciRoot);
                    if (iiName != null)
                    {
                        retData.ItemNameBinding = MakeBinding(iiName);
                    }
                }

                // With no series at all the method fails and the chart is cleared. _chart.Data is
                // assigned only when building succeeds.
                if (retData.Children.Any())
                {
                    if (!groupByMode)
                    {
                        // Plain mode binds to the screen collection's Value, not to the data
                        // argument, which here served only the empty check.
                        retData.ItemsSource = details.Value;
                    }

                    this._chart.Data = retData;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception while building is reported as failure rather than propagated, so
                // the caller clears the chart.
                return false;
            }

            return true;
        }

        private bool CreateGanttData(IEnumerable data)
        {
            if (data == null)
                data = _iNotifyCollChanged as IEnumerable;
            if (data == null || !data.GetEnumerator().MoveNext())
                return false;

            IContentItem ici = this._chart.DataContext as IContentItem;
            if (ici == null)
                return false;
            IScreenCollectionProperty details = (IScreenCollectionProperty)ici.Details;

            IContentItem iciRoot = ici.ChildItems.FirstOrDefault(x => x.ContentItemKind == ContentItemKind.Details);
            if (iciRoot == null)
                return false;

            try
            {
                ChartData retData = new ChartData();
                bool groupByMode = false;

                string groupBy;
                var iciDataSeries = GetChartDataSeriesWithGroupBy(iciRoot, out groupBy);
                // Gantt series take a low and a high value. With a group-by series, its value is
                // the low end and the first plain series gives the high end. Without one, the
                // first two plain series supply low and high.
                var iciDataPoints = GetAllChartDataSeriesWithoutGroupBy(iciRoot);

                var iciItemName = GetChartDataItemName(iciRoot);

                if (iciDataSeries != null)
                {
                    // Group mode needs at least one plain series for the high value. With none the
                    // chart is cleared.
                    if (iciDataPoints.Count() < 1)
                        return false;

                    IEnumerable<IEntityObject> items = data.OfType<IEntityObject>();
                    var grouped = from eo in items
                                  let val = eo.Details.Properties[groupBy].Value
                                  group eo by val;
                    if (iciItemName != null)
                    {
                        var itemNames = (from eo in items let val = eo.Details.Properties[iciItemName.BindingPath].Value group eo by val).Select(y => y.Key);
                        retData.ItemNames = itemNames.ToList();
                    }


                    int groupCount = 0;
                    foreach (var grpItem in grouped)
                    {
                        var series = new HighLowSeries();
                        SetGanttChartDataSeriesProps(series, iciDataSeries);

                        series.ItemsSource = grpItem.ToList();

                        // Every row of a group gets the group's index as its x value, so groups
                        // form rows 0, 1, 2 and so on. Groups A with three rows and B with two
                        // give x values 0,0,0 and 1,1.
                        List<double> xValues = new List<double>(grpItem.Count());
                        for (int i = 0; i < grpItem.Count(); i++)
                            xValues.Add(groupCount);
                        series.XValuesSource = xValues;
                        groupCount++;

                        series.LowValueBinding = MakeBinding(iciDataSeries);
                        series.HighValueBinding = MakeBinding(iciDataPoints.ElementAt(0));
                        // As in CreateChartData, a null group value throws here and is turned into
                        // a cleared chart.
                        series.Label = grpItem.Key.ToString();

                        retData.Children.Add(series);
                    }

                    groupByMode = true;
                }
                else
                {
                    // Plain mode needs two plain series, one for each end of every bar. With fewer
                    // the chart is cleared.
                    if (iciDataPoints.Count() < 2)
                        return false;

                    var series = new HighLowSeries();
                    // The tooltip setting is taken from the first plain series, the one bound to
                    // the low end.
                    SetGanttChartDataSeriesProps(series, iciDataPoints.ElementAt(0));
                    series.LowValueBinding = MakeBinding(iciDataPoints.ElementAt(0));
                    series.HighValueBinding = MakeBinding(iciDataPoints.ElementAt(1));
                    // The single series is labelled with the screen collection's display name.
                    series.Label = details.DisplayName;

                    if (iciItemName != null)
                    {
                        ((XYDataSeries)series).XValueBinding = MakeBinding(iciItemName);
                    }

                    retData.Children.Add(series);

                    // Only in plain Gantt mode, the screen collection is also given to the Y axis
                    // as its ItemsSource.
                    this._chart.View.AxisY.ItemsSource = details.Value;
                }


                if (retData.Children.Any())
                {
                    if (!groupByMode)
                    {
                        retData.ItemsSource = details.Value;
                    }

                    this._chart.Data = retData;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private void BoundCollectionChanged(IContentItem newValue)
        {
            // A new delegate for the same instance method compares equal to the one added earlier,
            // so this removes the existing subscription.
            if (_iNotifyCollChanged != null)
                _iNotifyCollChanged.CollectionChanged -= new NotifyCollectionChangedEventHandler(boundCollection_CollectionChanged);
            // The field is updated even when the new value is null or not a notifying collection.
            // It then becomes null, and data rebuilds called with null find no collection.
            if ((_iNotifyCollChanged = (newValue != null ? newValue.Value : null) as INotifyCollectionChanged) != null)
                _iNotifyCollChanged.CollectionChanged += new NotifyCollectionChangedEventHandler(boundCollection_CollectionChanged);
        }

        void boundCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Setup the work item to execute on the dispatcher
            IVisualCollection vc = sender as IVisualCollection;
            // The sender is treated as an IVisualCollection, and the work is posted to its
            // Details.Dispatcher, where entity properties are read. Only the final
            // RefreshChartData call is posted back to this control's own dispatcher.
            vc.Details.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    IEnumerable items = sender as IEnumerable;

                    var enumItem = items.GetEnumerator();

                    var l = new System.Collections.Generic.List<string>();
                    // Computed property names come from the first row only, so every row is
                    // assumed to expose the same properties. An empty collection skips this step,
                    // and the rebuild then clears the chart.
                    if (enumItem.MoveNext())
                    {
                        IEntityObject item = enumItem.Current as IEntityObject;
                        foreach (var p in item.Details.Properties.All())
                        {
                            if (p is IComputedProperty)
                            {
                                l.Add(p.Name);
                            }
                        }
                    }
                    if (l.Any())
                    {
                        foreach (IEntityObject item in items)
                        {
                            // Touches each row's uncomputed computed properties before the rebuild
                            // is posted, so their values are requested before the chart binds to
                            // them.
                            LoadComputedProperties(item, l);
                        }
                    }


                    // Invoke work on the UI thread
                    base.Dispatcher.BeginInvoke(() => RefreshChartData(items));
                }));
        }

        private void LoadComputedProperties(IEntityObject entity, System.Collections.Generic.List<string> names)
        {
            foreach (var name in names)
            {
                var item = entity.Details.Properties[name] as IComputedProperty;
                // Only properties whose IsComputed is false are read. The value itself is
                // discarded; the read is the point.
                if (!item.IsComputed)
                {
                    var ignore = item.Value;
                }
            }
        }

        /// <summary>
        /// The host receives _chart, not this user control, as the visual's control.
        /// </summary>
        object IContentVisual.Control { get { return this._chart; } }
        /// <summary>
        /// Nothing needs to happen when the host asks the visual to show.
        /// </summary>
        void IContentVisual.Show() { }
    }
}
