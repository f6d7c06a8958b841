/*
 * Edits a ReportOptions object through a templated dialog control with separate dependency
 * properties for margins, padding, header and footer text, separators, which parts are included
 * and their scale modes. The ReportOptions passed to the constructor is copied into those
 * properties by Initialize, and the template binds its editors to them. Clicking OK closes the
 * enclosing C1Window and then copies the properties back into the same ReportOptions instance
 * through Update. Cancel only closes the window, so the ReportOptions object is left exactly as it
 * was. The control expects to be hosted inside a C1Window, because Close looks one up and calls it
 * directly.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using C1.Silverlight.FlexGrid;
using System.Resources;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Names the four parts the template must supply; OnApplyTemplate looks each up by these names
    /// and throws if any is missing, unless there is no template or it runs in design mode.
    /// </summary>
    [TemplatePart(Name=RootElementName, Type=typeof(Grid))]
    [TemplatePart(Name=BtnOkElementName, Type=typeof(Button))]
    [TemplatePart(Name=BtnCancelElementName, Type=typeof(Button))]
    [TemplatePart(Name = MarginOptionsElementName, Type = typeof(C1OlapMarginOptions))]
	public class C1OlapReportOptions : Control
	{
		#region Constructor.

        /// <summary>
        /// Chains to the parameterless constructor first so the default style key is set, then
        /// keeps the options object and copies its values into the dependency properties;
        /// Initialize reads the argument's members directly, so a non-null ReportOptions is
        /// expected.
        /// </summary>
        public C1OlapReportOptions(ReportOptions reportOptions)
            : this()
        {
            this._reportOptions = reportOptions;
            Initialize();
        }

		#endregion Constructor.

        #region Dependency Properties

        /// <summary>
        /// The four margin values are held separately here and only combined into one Thickness in
        /// Update.
        /// </summary>
        public static readonly DependencyProperty TopMarginProperty =
            DependencyProperty.Register("TopMargin", typeof(double), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty LeftMarginProperty =
            DependencyProperty.Register("LeftMargin", typeof(double), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty BottomMarginProperty =
            DependencyProperty.Register("BottomMargin", typeof(double), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty RightMarginProperty =
            DependencyProperty.Register("RightMargin", typeof(double), typeof(C1OlapReportOptions), null);

        /// <summary>
        /// Padding is split into four doubles the same way as the margin, so each side can be
        /// edited on its own.
        /// </summary>
        public static readonly DependencyProperty TopPaddingProperty =
            DependencyProperty.Register("TopPadding", typeof(double), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty LeftPaddingProperty =
            DependencyProperty.Register("LeftPadding", typeof(double), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty BottomPaddingProperty =
            DependencyProperty.Register("BottomPadding", typeof(double), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty RightPaddingProperty =
            DependencyProperty.Register("RightPadding", typeof(double), typeof(C1OlapReportOptions), null);

        /// <summary>
        /// Defaults to true, but Initialize overwrites it whenever the control was built from a
        /// ReportOptions.
        /// </summary>
        public static readonly DependencyProperty IncludeGridProperty =
            DependencyProperty.Register("IncludeGrid", typeof(bool), typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        public static readonly DependencyProperty IncludeChartProperty =
            DependencyProperty.Register("IncludeChart", typeof(bool), typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        /// <summary>
        /// Stored here as IncludeRaw but copied to and from ReportOptions.IncludeRawData.
        /// </summary>
        public static readonly DependencyProperty IncludeRawProperty =
            DependencyProperty.Register("IncludeRaw", typeof(bool), typeof(C1OlapReportOptions), null);

        /// <summary>
        /// Defaults to PageWidth until Initialize copies ReportOptions.GridScale over it.
        /// </summary>
        public static readonly DependencyProperty GridScaleProperty =
            DependencyProperty.Register("GridScale", typeof(C1.Silverlight.FlexGrid.ScaleMode), typeof(C1OlapReportOptions),
            new PropertyMetadata(ScaleMode.PageWidth));

        /// <summary>
        /// Defaults to SinglePage; RawScale below pairs with ReportOptions.RawDataScale rather than
        /// a property of the same name.
        /// </summary>
        public static readonly DependencyProperty ChartScaleProperty =
            DependencyProperty.Register("ChartScale", typeof(C1.Silverlight.FlexGrid.ScaleMode), typeof(C1OlapReportOptions),
            new PropertyMetadata(ScaleMode.SinglePage));

        public static readonly DependencyProperty RawScaleProperty =
            DependencyProperty.Register("RawScale", typeof(C1.Silverlight.FlexGrid.ScaleMode), typeof(C1OlapReportOptions),
            new PropertyMetadata(ScaleMode.PageWidth));

        /// <summary>
        /// Each header and footer slot is its own string property, copied one-to-one with the
        /// ReportOptions property of the same name.
        /// </summary>
        public static readonly DependencyProperty HeaderLeftProperty =
            DependencyProperty.Register("HeaderLeft", typeof(string), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty HeaderCenterProperty =
            DependencyProperty.Register("HeaderCenter", typeof(string), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty HeaderRightProperty =
            DependencyProperty.Register("HeaderRight", typeof(string), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty FooterLeftProperty =
            DependencyProperty.Register("FooterLeft", typeof(string), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty FooterCenterProperty =
            DependencyProperty.Register("FooterCenter", typeof(string), typeof(C1OlapReportOptions), null);

        public static readonly DependencyProperty FooterRightProperty =
            DependencyProperty.Register("FooterRight", typeof(string), typeof(C1OlapReportOptions), null);

        /// <summary>
        /// Both separator flags default to true until Initialize replaces them.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderSeparatorProperty =
            DependencyProperty.Register("ShowHeaderSeparator", typeof(bool), typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        public static readonly DependencyProperty ShowFooterSeparatorProperty =
            DependencyProperty.Register("ShowFooterSeparator", typeof(bool), typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        #endregion Dependency Properties

        #region Properties

        /// <summary>
        /// The CLR wrappers only forward to GetValue and SetValue; bindings set the dependency
        /// property directly, so logic added to these setters would not run when the template edits
        /// a value.
        /// </summary>
        public double TopMargin
        {
            get { return (double)GetValue(TopMarginProperty); }
            set { SetValue(TopMarginProperty, value); }
        }

        public double LeftMargin
        {
            get { return (double)GetValue(LeftMarginProperty); }
            set { SetValue(LeftMarginProperty, value); }
        }

        public double BottomMargin
        {
            get { return (double)GetValue(BottomMarginProperty); }
            set { SetValue(BottomMarginProperty, value); }
        }

        public double RightMargin
        {
            get { return (double)GetValue(RightMarginProperty); }
            set { SetValue(RightMarginProperty, value); }
        }

        public double TopPadding
        {
            get { return (double)GetValue(TopPaddingProperty); }
            set { SetValue(TopPaddingProperty, value); }
        }

        public double LeftPadding
        {
            get { return (double)GetValue(LeftPaddingProperty); }
            set { SetValue(LeftPaddingProperty, value); }
        }

        public double BottomPadding
        {
            get { return (double)GetValue(BottomPaddingProperty); }
            set { SetValue(BottomPaddingProperty, value); }
        }

        public double RightPadding
        {
            get { return (double)GetValue(RightPaddingProperty); }
            set { SetValue(RightPaddingProperty, value); }
        }

        public bool IncludeGrid
        {
            get { return (bool)GetValue(IncludeGridProperty); }
            set { SetValue(IncludeGridProperty, value); }
        }

        public bool IncludeChart
        {
            get { return (bool)GetValue(IncludeChartProperty); }
            set { SetValue(IncludeChartProperty, value); }
        }

        public bool IncludeRaw
        {
            get { return (bool)GetValue(IncludeRawProperty); }
            set { SetValue(IncludeRawProperty, value); }
        }

        public C1.Silverlight.FlexGrid.ScaleMode GridScale
        {
            get { return (ScaleMode)GetValue(GridScaleProperty); }
            set { SetValue(GridScaleProperty, value); }
        }

        public C1.Silverlight.FlexGrid.ScaleMode ChartScale
        {
            get { return (ScaleMode)GetValue(ChartScaleProperty); }
            set { SetValue(ChartScaleProperty, value); }
        }

        public C1.Silverlight.FlexGrid.ScaleMode RawScale
        {
            get { return (ScaleMode)GetValue(RawScaleProperty); }
            set { SetValue(RawScaleProperty, value); }
        }

        public string HeaderLeft
        {
            get { return (string)GetValue(HeaderLeftProperty); }
            set { SetValue(HeaderLeftProperty, value); }
        }

        public string HeaderCenter
        {
            get { return (string)GetValue(HeaderCenterProperty); }
            set { SetValue(HeaderCenterProperty, value); }
        }
        public string HeaderRight
        {
            get { return (string)GetValue(HeaderRightProperty); }
            set { SetValue(HeaderRightProperty, value); }
        }

        public string FooterLeft
        {
            get { return (string)GetValue(FooterLeftProperty); }
            set { SetValue(FooterLeftProperty, value); }
        }

        public string FooterCenter
        {
            get { return (string)GetValue(FooterCenterProperty); }
            set { SetValue(FooterCenterProperty, value); }
        }

        public string FooterRight
        {
            get { return (string)GetValue(FooterRightProperty); }
            set { SetValue(FooterRightProperty, value); }
        }

        public bool ShowHeaderSeparator
        {
            get { return (bool)GetValue(ShowHeaderSeparatorProperty); }
            set { SetValue(ShowHeaderSeparatorProperty, value);}
        }

        public bool ShowFooterSeparator
        {
            get { return (bool)GetValue(ShowFooterSeparatorProperty); }
            set { SetValue(ShowFooterSeparatorProperty, value); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the default style key to this type.
        /// </summary>
        public C1OlapReportOptions()
        {
            // Makes the control pick up the default style and template keyed to this type.
            DefaultStyleKey = typeof(C1OlapReportOptions);
        }

        #endregion Methods

        #region ** Overrides

        public override void OnApplyTemplate()
        {
            // Collects problems from every part lookup so one exception can report all missing or
            // mistyped parts at once.
            string errors = string.Empty;

            base.OnApplyTemplate();

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
            _elementBtnOk = GetTemplateChild<Button>(BtnOkElementName, true, ref errors);
            _elementBtnCancel = GetTemplateChild<Button>(BtnCancelElementName, true, ref errors);
            _elementMarginOptions = GetTemplateChild<C1OlapMarginOptions>(MarginOptionsElementName, true, ref errors);

            // Only reached when at least one required part failed verification.
            if (!string.IsNullOrEmpty(errors))
            {
                // With no template at all there are no parts to find, so the failure is ignored
                // rather than thrown.
                if (Template == null)
                    return;

                if (PlatformIndependent.IsInDesignMode(this))
                    return;

                // The invariant-culture format keeps the message text independent of the current
                // UI culture.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Template cannot be applied to C1OlapReportOptions.\nDetails: {0}", errors));
            }

            // Handlers are attached only after every part has been found, so the button fields are
            // non-null here.
            OnAfterApplyTemplate();
        }
        #endregion ** Overrides

        #region ** Template verification/retrieval

        /// <summary>
        /// Hands the looked-up object to ApplyTemplateHelper for checking; the "as" cast yields
        /// null when the part is absent or of another type.
        /// </summary>
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject obj = GetTemplateChild(childName);

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);

            return obj as T;
        }

        /// <summary>
        /// Looks the name up in the root element's resource dictionary rather than in the
        /// template's named parts.
        /// </summary>
        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object obj = root.Resources[resourceName];

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, obj, required, ref errors);

            return obj as T;
        }

        /// <summary>
        /// Shorthand for fetching a Storyboard resource with the same checks.
        /// </summary>
        static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion

        #region Template Parts

        /// <summary>
        /// These names must match the x:Name values used in the control template.
        /// </summary>
        internal const string RootElementName = "Root";
        internal const string BtnOkElementName = "BtnOk";
        internal const string BtnCancelElementName = "BtnCancel";
        internal const string MarginOptionsElementName = "MarginOptions";

        /// <summary>
        /// Filled by OnApplyTemplate; they stay null until a template has been applied.
        /// </summary>
        internal Grid _elementRoot;
        internal Button _elementBtnOk;
        internal Button _elementBtnCancel;
        internal C1OlapMarginOptions _elementMarginOptions;

        #endregion

        #region ** VisualStateManager-related methods

        /// <summary>
        /// Runs after each successful template application, subscribing to the OK and Cancel
        /// buttons found in that template.
        /// </summary>
        void OnAfterApplyTemplate()
        {
            this._elementBtnCancel.Click += new RoutedEventHandler(_elementBtnCancel_Click);
            this._elementBtnOk.Click += new RoutedEventHandler(_elementBtnOk_Click);

            // Copies the options again, which resets any property values set on the control before
            // the template loaded; a control created with the parameterless constructor skips this
            // because it has no options.
            if (this._reportOptions != null)
                this.Initialize();
        }

        /// <summary>
        /// One-way copy from the ReportOptions instance into the dependency properties; it must
        /// cover every property that Update writes back, or edits to a missing one would be lost on
        /// OK.
        /// </summary>
        void Initialize()
        {
            this.TopMargin = this._reportOptions.Margin.Top;
            this.LeftMargin = this._reportOptions.Margin.Left;
            this.BottomMargin = this._reportOptions.Margin.Bottom;
            this.RightMargin = this._reportOptions.Margin.Right;

            this.TopPadding = this._reportOptions.Padding.Top;
            this.LeftPadding = this._reportOptions.Padding.Left;
            this.BottomPadding = this._reportOptions.Padding.Bottom;
            this.RightPadding = this._reportOptions.Padding.Right;

            this.FooterLeft = this._reportOptions.FooterLeft;
            this.FooterCenter = this._reportOptions.FooterCenter;
            this.FooterRight = this._reportOptions.FooterRight;

            this.HeaderLeft = this._reportOptions.HeaderLeft;
            this.HeaderCenter = this._reportOptions.HeaderCenter;
            this.HeaderRight = this._reportOptions.HeaderRight;

            this.ShowFooterSeparator = this._reportOptions.ShowFooterSeparator;
            this.ShowHeaderSeparator = this._reportOptions.ShowHeaderSeparator;

            this.IncludeGrid = this._reportOptions.IncludeGrid;
            this.IncludeChart = this._reportOptions.IncludeChart;
            // The names differ between the two types: IncludeRawData and RawDataScale on
            // ReportOptions map to IncludeRaw and RawScale here.
            this.IncludeRaw = this._reportOptions.IncludeRawData;

            this.GridScale = this._reportOptions.GridScale;
            this.ChartScale = this._reportOptions.ChartScale;
            this.RawScale = this._reportOptions.RawDataScale;
        }

        /// <summary>
        /// Writes the edited values back into the same ReportOptions instance passed to the
        /// constructor, so callers holding that reference see the changes.
        /// </summary>
        void Update()
        {
            // Thickness takes its sides in left, top, right, bottom order; for example, LeftMargin
            // 10, TopMargin 20, RightMargin 30 and BottomMargin 40 give Thickness(10, 20, 30, 40).
            this._reportOptions.Margin = new Thickness(LeftMargin, TopMargin, RightMargin, BottomMargin);
            this._reportOptions.Padding = new Thickness(LeftPadding, TopPadding, RightPadding, BottomPadding);

            this._reportOptions.FooterLeft = this.FooterLeft;
            this._reportOptions.FooterCenter = this.FooterCenter;
            this._reportOptions.FooterRight = this.FooterRight;

            this._reportOptions.HeaderLeft = this.HeaderLeft;
            this._reportOptions.HeaderCenter = this.HeaderCenter;
            this._reportOptions.HeaderRight = this.HeaderRight;

            this._reportOptions.ShowFooterSeparator = this.ShowFooterSeparator;
            this._reportOptions.ShowHeaderSeparator = this.ShowHeaderSeparator;

            this._reportOptions.IncludeGrid = this.IncludeGrid;
            this._reportOptions.IncludeChart = this.IncludeChart;
            this._reportOptions.IncludeRawData = this.IncludeRaw;

            this._reportOptions.GridScale = this.GridScale;
            this._reportOptions.ChartScale = this.ChartScale;
            this._reportOptions.RawDataScale = this.RawScale;
        }

        /// <summary>
        /// Closing first does not lose the edits, because Update reads the dependency property
        /// values, which stay on the control after the window closes.
        /// </summary>
        void _elementBtnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
            Update();
        }

        /// <summary>
        /// Nothing is written back, so the ReportOptions instance keeps its original values.
        /// </summary>
        void _elementBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Walks up from this control to the nearest C1Window, which may be the control itself, and
        /// closes it.
        /// </summary>
        void Close()
        {
            C1Window container = Util.FindAncestorOrSelf<C1Window>(this);
            container.Close();
        }
        #endregion

        #region ** Fields

        /// <summary>
        /// Shared by Initialize and Update; it is both the source of the initial values and the
        /// target of the OK result.
        /// </summary>
        private ReportOptions _reportOptions;

        #endregion

    }
}
