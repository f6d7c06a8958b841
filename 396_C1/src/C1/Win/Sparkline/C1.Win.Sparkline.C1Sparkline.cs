using C1.Util;
using C1.Util.Licensing;
using C1.Win.C1Themes.Shared;
using C1.Win.Sparkline.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Sparkline
{
    [C1Description("C1Sparkline", "Represents a lightweight chart control that plots data in a highly condensed way.")]
    [LicenseProvider(typeof(LicenseProvider))]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1Sparkline), "C1Sparkline.png")]
    [Designer(typeof(C1.Win.Sparkline.Design.C1SparklineDesigner))]
    public class C1Sparkline : Control, IC1ThemeControl
    {
        /// <summary>
        /// Static, so validation runs only for the first instance to succeed; if Validate throws,
        /// the flag stays unset and the next constructor validates again.
        /// </summary>
        private static bool? _isLicenseValid;
        private static object _lockObject = new object();

        #region FIELDS

        private bool _disposed;
        private SparklineEngine _engine;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Sparkline"/> class.
        /// </summary>
        public C1Sparkline()
        {
            // Validate license
            if (!_isLicenseValid.HasValue)
            {
                lock (_lockObject)
                {
                    // The return value is ignored; only a LicenseException thrown here stops
                    // construction.
                    ProviderInfo.Validate(typeof(C1Sparkline), this);
                    _isLicenseValid = true;
                }
            }

            // turn on some styles
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.Selectable
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            // initialize stuff
            _engine = new SparklineEngine(this);
            // The engine raises Invalidated2 when it needs a redraw; Dispose detaches this
            // handler.
            _engine.Invalidated2 += Owner_ComponentRendersRequested;
        }

        #region PUBLIC

        /// <summary>
        /// Gets or sets the corresponding data.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1Sparkline.Data", "Gets or sets the corresponding data.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Data
        {
            get
            {
                return _engine.DataSource;
            }
            set
            {
                // SeriesData reads numbers and DateTime values from an IEnumerable and skips other
                // items. This property is hidden from designer serialization, so it must be set in
                // code.
                _engine.DataSource = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the horizontal axis is displayed.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.DisplayXAxis", "Gets or sets a value that indicates whether the horizontal axis is displayed.")]
        [DefaultValue(false)]
        public bool DisplayXAxis
        {
            get
            {
                return _engine.ShowAxis;
            }
            set
            {
                _engine.ShowAxis = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the first data point is formatted differently.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.ShowFirst", "Gets or sets a value that indicates whether the first data point is formatted differently.")]
        [DefaultValue(false)]
        public bool ShowFirst
        {
            get
            {
                return _engine.ShowFirstMarker;
            }
            set
            {
                _engine.ShowFirstMarker = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the data points with the highest value are formatted differently.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.ShowHigh", "Gets or sets a value that specifies whether the data points with the highest value are formatted differently.")]
        [DefaultValue(false)]
        public bool ShowHigh
        {
            get
            {
                return _engine.ShowHighMarker;
            }
            set
            {
                _engine.ShowHighMarker = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the last data point is formatted differently.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.ShowLast", "Gets or sets a value that indicates whether the last data point is formatted differently.")]
        [DefaultValue(false)]
        public bool ShowLast
        {
            get
            {
                return _engine.ShowLastMarker;
            }
            set
            {
                _engine.ShowLastMarker = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the data points with the lowest value are formatted differently.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.ShowLow", "Gets or sets a value that specifies whether the data points with the lowest value are formatted differently.")]
        [DefaultValue(false)]
        public bool ShowLow
        {
            get
            {
                return _engine.ShowLowMarker;
            }
            set
            {
                _engine.ShowLowMarker = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether data markers are displayed.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.ShowMarkers", "Gets or sets a value that specifies whether data markers are displayed.")]
        [DefaultValue(false)]
        public bool ShowMarkers
        {
            get
            {
                return _engine.ShowAllMarkers;
            }
            set
            {
                _engine.ShowAllMarkers = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the negative data points are formatted differently.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.ShowNegative", "Gets or sets a value that specifies whether the negative data points are formatted differently.")]
        [DefaultValue(false)]
        public bool ShowNegative
        {
            get
            {
                return _engine.ShowNegativeMarker;
            }
            set
            {
                _engine.ShowNegativeMarker = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the sparkline.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.SparklineType", "Gets or sets the type of the sparkline.")]
        [DefaultValue(SparklineType.Line)]
        public SparklineType SparklineType
        {
            get
            {
                return _engine.ChartType;
            }
            set
            {
                _engine.ChartType = value;
            }
        }

        /// <summary>
        /// Gets or sets the styles of the sparkline.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Sparkline.Styles", "Gets or sets the styles of the sparkline.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public SparklineTheme Styles
        {
            // Read-only; the designer serializes its contents instead of replacing the object.
            get
            {
                return _engine.Theme;
            }
        }

        /// <devdoc>
        /// Gets a value indicating whether the Styles property was modified.
        /// </devdoc>
        protected internal bool ShouldSerializeStyles()
        {
            // The designer finds ShouldSerializeStyles and ResetStyles by name, so renaming Styles
            // means renaming both.
            return _engine.IsThemeCustomized();
        }

        /// <devdoc>
        /// Resets the Styles property to the default value.
        /// </devdoc>
        protected internal void ResetStyles()
        {
            _engine.ResetTheme();
        }

        /// <summary>
        /// Shows the C1Sparkline about box.
        /// </summary>
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        #endregion

        #region PROTECTED

        protected override Size DefaultSize
        {
            get
            {
                return new Size(400, 300);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so base.Dispose runs only once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_engine != null)
                {
                    // Detached before the engine is disposed, so engine events during disposal do
                    // not invalidate this control.
                    _engine.Invalidated2 -= Owner_ComponentRendersRequested;
                    _engine.Dispose();
                    _engine = null;
                }
            }

            _disposed = true;
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (e != null)
            {
                // The engine fills the whole client rectangle; the dashed border is drawn
                // afterwards so it shows over the chart, and only in the designer.
                _engine.Render(e.Graphics, this.ClientRectangle);
            }
            base.OnPaint(e);

            if (this.DesignMode)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Dashed);
            }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Set before the base call so RightToLeftChanged handlers see the updated engine.
            _engine.LayoutDirection = this.RightToLeft;
            base.OnRightToLeftChanged(e);
        }

        #endregion

        #region INTERNAL

        internal SparklineEngine Model
        {
            get
            {
                return _engine;
            }
        }

        #endregion

        #region PRIVATE

        private void Owner_ComponentRendersRequested(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <devdoc>
        /// Provided for theming support
        /// </devdoc>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // Called through IC1ThemeControl; the theme object goes to the engine unchanged.
            _engine.ApplyTheme(theme);
        }

        #endregion
    }
}
