/*
 * Provides a templated options panel with radio buttons that choose how grid, chart and raw-data
 * content is scaled, and check boxes for whether each is included. OnApplyTemplate looks up every
 * named template part. Only when all of them are found does it wire the radio Click handlers and
 * run Initialize, which checks the radio matching each current scale property. After that, clicks
 * flow one way: each handler reads which radio in its group is checked and writes the matching
 * ScaleMode into GridScale, ChartScale or RawScale. The include flags are plain dependency
 * properties, and this class attaches no handler to them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using C1.Silverlight;
using C1.Silverlight.FlexGrid;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Represents an item within a <see cref="C1OlapContentOptions"/> control.
    /// </summary>
    [TemplatePart(Name = _RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = _IncludeGridElementName, Type = typeof(CheckBox))]
    [TemplatePart(Name = _GridActualElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = _GridSingleElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = _GridWidthElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = _IncludeChartElementName, Type = typeof(CheckBox))]
    [TemplatePart(Name = _ChartSingleElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = _ChartWidthElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = _IncludeRawElementName, Type = typeof(CheckBox))]
    [TemplatePart(Name = _RawActualElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = _RawSingleElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = _RawWidthElementName, Type = typeof(RadioButton))]
    public class C1OlapContentOptions : Control
    {
        /// <summary>
        /// Template part names. A custom template must name its elements exactly so, or
        /// OnApplyTemplate collects an error for each one it cannot find. The chart group has no
        /// Actual name, so charts offer only Single and Width.
        /// </summary>
        internal const string _RootElementName = "Root";
        internal const string _IncludeGridElementName = "IncludeGrid";
        internal const string _GridActualElementName = "GridActual";
        internal const string _GridSingleElementName = "GridSingle";
        internal const string _GridWidthElementName = "GridWidth";
        internal const string _IncludeChartElementName = "IncludeChart";
        internal const string _ChartSingleElementName = "ChartSingle";
        internal const string _ChartWidthElementName = "ChartWidth";
        internal const string _IncludeRawElementName = "IncludeRaw";
        internal const string _RawActualElementName = "RawActual";
        internal const string _RawSingleElementName = "RawSingle";
        internal const string _RawWidthElementName = "RawWidth";

        /// <summary>
        /// Template parts filled by OnApplyTemplate. They stay null until a template is applied.
        /// The Click handlers and Initialize use them without null checks, so those may run only
        /// after every part was found.
        /// </summary>
        internal Grid _elementRoot;
        internal CheckBox _elementIncludeGrid;
        internal RadioButton _elementGridActual;
        internal RadioButton _elementGridSingle;
        internal RadioButton _elementGridWidth;
        internal CheckBox _elementIncludeChart;
        internal RadioButton _elementChartSingle;
        internal RadioButton _elementChartWidth;
        internal CheckBox _elementIncludeRaw;
        internal RadioButton _elementRawActual;
        internal RadioButton _elementRawSingle;
        internal RadioButton _elementRawWidth;

        /// <summary>
        /// Apply template
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // All radios of a group share one handler, which rereads the whole group rather than
            // the sender, so it does not matter which button raised the Click. These handlers are
            // attached each time a template is applied without errors.
            _elementChartSingle.Click += new RoutedEventHandler(_elementChart_Click);
            _elementChartWidth.Click += new RoutedEventHandler(_elementChart_Click);

            _elementGridActual.Click += new RoutedEventHandler(_elementGrid_Click);
            _elementGridSingle.Click += new RoutedEventHandler(_elementGrid_Click);
            _elementGridWidth.Click += new RoutedEventHandler(_elementGrid_Click);

            _elementRawActual.Click += new RoutedEventHandler(_elementRaw_Click);
            _elementRawSingle.Click += new RoutedEventHandler(_elementRaw_Click);
            _elementRawWidth.Click += new RoutedEventHandler(_elementRaw_Click);

            // Initialize runs last, once every part is known to exist, to show the current scale
            // values on the radios.
            Initialize();
        }

        /// <summary>
        /// Maps the checked raw-data radio to RawScale. The tests are separate ifs, not else-ifs,
        /// so if more than one were checked the last match would win: Width over Single over
        /// Actual. If none is checked, RawScale keeps its value. Each IsChecked is cast to bool, so
        /// each radio must report true or false.
        /// </summary>
        private void _elementRaw_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)_elementRawActual.IsChecked)
            {
                this.RawScale = ScaleMode.Actual;
            }
            if ((bool)_elementRawSingle.IsChecked)
            {
                this.RawScale = ScaleMode.Single;
            }
            if ((bool)_elementRawWidth.IsChecked)
            {
                this.RawScale = ScaleMode.Width;
            }
        }

        /// <summary>
        /// Same mapping for the grid group, writing GridScale. For example, with only GridSingle
        /// checked, just the second test passes and GridScale becomes ScaleMode.Single.
        /// </summary>
        private void _elementGrid_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)_elementGridActual.IsChecked)
            {
                this.GridScale = ScaleMode.Actual;
            }
            if ((bool)_elementGridSingle.IsChecked)
            {
                this.GridScale = ScaleMode.Single;
            }
            if ((bool)_elementGridWidth.IsChecked)
            {
                this.GridScale = ScaleMode.Width;
            }
        }

        /// <summary>
        /// Chart version with only two tests. There is no Actual radio, so from here ChartScale can
        /// only become Single or Width.
        /// </summary>
        private void _elementChart_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)_elementChartSingle.IsChecked)
            {
                this.ChartScale = ScaleMode.Single;
            }
            if ((bool)_elementChartWidth.IsChecked)
            {
                this.ChartScale = ScaleMode.Width;
            }
        }

        /// <summary>
        /// Pushes the current scale properties onto the radios, the reverse direction of the Click
        /// handlers. It is called only from OnAfterApplyTemplate, so a scale set in code afterwards
        /// is not shown on the radios by this class.
        /// </summary>
        private void Initialize()
        {
            switch (this.RawScale)
            {
                case ScaleMode.Actual:
                    this._elementRawActual.IsChecked = true;
                    break;
                case ScaleMode.Width:
                    this._elementRawWidth.IsChecked = true;
                    break;
                case ScaleMode.Single:
                    this._elementRawSingle.IsChecked = true;
                    break;
            }
            switch (this.GridScale)
            {
                case ScaleMode.Actual:
                    this._elementGridActual.IsChecked = true;
                    break;
                case ScaleMode.Width:
                    this._elementGridWidth.IsChecked = true;
                    break;
                case ScaleMode.Single:
                    this._elementGridSingle.IsChecked = true;
                    break;
            }
            // ChartScale has no Actual case, so if it holds Actual this method checks no chart
            // radio.
            switch (this.ChartScale)
            {
                case ScaleMode.Width:
                    this._elementChartWidth.IsChecked = true;
                    break;
                case ScaleMode.Single:
                    this._elementChartSingle.IsChecked = true;
                    break;
            }
            
        }

        #region Dependency properties
        /// <summary>
        /// Grid and chart are included by default (true).
        /// </summary>
        public static readonly DependencyProperty IncludeGridProperty =
            DependencyProperty.Register("IncludeGrid", typeof(bool), typeof(C1OlapContentOptions), new PropertyMetadata(true));


        public static readonly DependencyProperty IncludeChartProperty =
            DependencyProperty.Register("IncludeChart", typeof(bool), typeof(C1OlapContentOptions), new PropertyMetadata(true));

        /// <summary>
        /// Registered with null metadata, so IncludeRaw starts at the default value of bool, false,
        /// and raw data is left out unless it is set.
        /// </summary>
        public static readonly DependencyProperty IncludeRawProperty =
            DependencyProperty.Register("IncludeRaw", typeof(bool), typeof(C1OlapContentOptions), null);
    

        /// <summary>
        /// Default scales: grid and raw data start at Width, the chart at Single. These defaults
        /// decide which radio Initialize checks when nothing else was set.
        /// </summary>
        public static readonly DependencyProperty GridScaleProperty =
            DependencyProperty.Register("GridScale", typeof(ScaleMode), typeof(C1OlapContentOptions), new PropertyMetadata(ScaleMode.Width));

        public static readonly DependencyProperty ChartScaleProperty =
            DependencyProperty.Register("ChartScale", typeof(ScaleMode), typeof(C1OlapContentOptions), new PropertyMetadata(ScaleMode.Single));

        public static readonly DependencyProperty RawScaleProperty =
            DependencyProperty.Register("RawScale", typeof(ScaleMode), typeof(C1OlapContentOptions), new PropertyMetadata(ScaleMode.Width));
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the grid is included.
        /// </summary>
        public bool IncludeGrid
        {
            get
            {
                return (bool)GetValue(IncludeGridProperty);
            }
            set
            {
                SetValue(IncludeGridProperty, value);
            }
        }

        /// <summary>
        /// These CLR wrappers only call GetValue and SetValue. Bindings, styles and templates set
        /// the dependency property directly, so code placed in these accessors would be skipped in
        /// those cases.
        /// </summary>
        public bool IncludeChart
        {
            get
            {
                return (bool)GetValue(IncludeChartProperty);
            }
            set
            {
                SetValue(IncludeChartProperty, value);
            }
        }

        public bool IncludeRaw
        {
            get
            {
                return (bool)GetValue(IncludeRawProperty);
            }
            set
            {
                SetValue(IncludeRawProperty, value);
            }
        }

        public ScaleMode GridScale
        {
            get
            {
                return (ScaleMode)GetValue(GridScaleProperty);
            }
            set
            {
                SetValue(GridScaleProperty, value);
            }
        }

        public ScaleMode ChartScale
        {
            get
            {
                return (ScaleMode)GetValue(ChartScaleProperty);
            }
            set
            {
                SetValue(ChartScaleProperty, value);
            }
        }

        public ScaleMode RawScale
        {
            get
            {
                return (ScaleMode)GetValue(RawScaleProperty);
            }
            set
            {
                SetValue(RawScaleProperty, value);
            }
        }
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapContentOptions"/> class.
        /// </summary>
        public C1OlapContentOptions()
        {
            // Makes the framework look up this control's template from the default style keyed by
            // this type.
            this.DefaultStyleKey = typeof(C1OlapContentOptions);
        }

        /// <summary>
        /// In implementing this method in a derived class, call base.OnApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Errors build up in this one string across all the lookups, so every missing or
            // mistyped part is reported together rather than stopping at the first.
            string errors = string.Empty;

            base.OnApplyTemplate();
            // Each lookup passes required as true. A part that is absent or of another type comes
            // back null through the as cast in the helper.
            _elementRoot = GetTemplateChild<Grid>(_RootElementName, true, ref errors);
            _elementIncludeGrid = GetTemplateChild<CheckBox>(_IncludeGridElementName, true, ref errors);
            _elementGridActual = GetTemplateChild<RadioButton>(_GridActualElementName, true, ref errors);
            _elementGridSingle = GetTemplateChild<RadioButton>(_GridSingleElementName, true, ref errors);
            _elementGridWidth = GetTemplateChild<RadioButton>(_GridWidthElementName, true, ref errors);
            _elementIncludeChart = GetTemplateChild<CheckBox>(_IncludeChartElementName, true, ref errors);
            _elementChartSingle = GetTemplateChild<RadioButton>(_ChartSingleElementName, true, ref errors);
            _elementChartWidth = GetTemplateChild<RadioButton>(_ChartWidthElementName, true, ref errors);
            _elementIncludeRaw = GetTemplateChild<CheckBox>(_IncludeRawElementName, true, ref errors);
            _elementRawActual = GetTemplateChild<RadioButton>(_RawActualElementName, true, ref errors);
            _elementRawSingle = GetTemplateChild<RadioButton>(_RawSingleElementName, true, ref errors);
            _elementRawWidth = GetTemplateChild<RadioButton>(_RawWidthElementName, true, ref errors);

            // Three outcomes. With no errors, the parts are wired up. With errors and no template
            // at all, the method returns quietly. With errors and a template, it throws at run
            // time, while in a designer the handlers are simply never attached.
            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null)
                {
                    // Control template is not set.
                    // Microsoft Expression Blend always set the default template to inspect the control,
                    // and we cannot distinguish this case from a general case where a VS designer openning the control.
                    return;
                }

                // At run time, a broken template fails at once with all collected details. In
                // design mode, the control is left without handlers so the designer can still
                // render it.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapContentOptions.\nDetails: {0}", errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        #region Template Child Helper Methods
        /// <summary>
        /// Returns the Control part based on the specified name.
        /// </summary>
        /// <typeparam name="T">The type of the control to return.</typeparam>
        /// <param name="childName">The name of the child that should be returned.</param>
        /// <param name="required">If true, throw an exception if the child does not exist.</param>
        /// <param name="errors">Returns the error messages.</param>
        /// <returns>Template element found.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Wraps the framework lookup by name and passes the result to the verification helper
            // along with the accumulated errors. The as cast returns null for a child of the wrong
            // type instead of throwing.
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Returns the resource based on the specified name.
        /// </summary>
        /// <typeparam name="T">The type of the control to return.</typeparam>
        /// <param name="root">Root element</param>
        /// <param name="resourceName">The name of the child that should be returned.</param>
        /// <param name="required">If true, throw an exception if the child does not exist.</param>
        /// <param name="errors">Returns the error messages.</param>
        /// <returns>Template element found.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks the key up in root's own Resources dictionary. It applies the same
            // verification and the same null result on a type mismatch as the template-part
            // lookup.
            object child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Storyboard shorthand for the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        { return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors); }
        #endregion
    }



}
