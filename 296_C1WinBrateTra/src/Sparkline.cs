using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;
using C1.Win.Sparkline;
using System.ComponentModel;
using System.Linq;


namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents a Sparkline.
    /// </summary>
    public class Sparkline: IDisposable
    {
        private bool _disposed;
        private SparklineEngine _sparklineEngine;
        private Column _column;

        /// <summary>
        /// Wraps a SparklineEngine created on the column's grid and passes its properties through.
        /// Styles reads and writes the engine's own style object directly.
        /// </summary>
        internal Sparkline(Column column, RightToLeft rightToLeft)
        {
            _column = column;
            _sparklineEngine = new SparklineEngine(column.Grid);
            // Assigning Data does not invalidate the sparkline by itself; repaints come from the
            // engine's Invalidated event.
            _sparklineEngine.InvalidateOnDataSet = false;
            _sparklineEngine.RightToLeft = rightToLeft;
            // This handler is removed in Dispose so the engine no longer calls back into a
            // disposed wrapper.
            _sparklineEngine.Invalidated += _sparklineEngine_Invalidated;
            Styles = new SparklineStyles(_sparklineEngine.Styles);
        }

        /// <summary>
        /// The finalizer only marks the object as disposed; the engine is released and the handler
        /// removed only on an explicit Dispose.
        /// </summary>
        ~Sparkline()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets the corresponding Data.
        /// </summary>
        [C1Category("Data"), C1Description("C1Sparkline.Data", "Gets the corresponding Data.")]
        public object Data
        {
            get { return _sparklineEngine.Data; }
            set { _sparklineEngine.Data = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the horizontal axis is displayed.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance"), C1Description("C1Sparkline.DisplayXAxis", "Gets or sets a value that indicates whether the horizontal axis is displayed.")]
        public bool DisplayXAxis
        {
            get { return _sparklineEngine.DisplayXAxis; }
            set { _sparklineEngine.DisplayXAxis = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the first data point is formatted differently.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance"), C1Description("C1Sparkline.ShowFirst", "Gets or sets a value that indicates whether the first data point is formatted differently.")]
        public bool ShowFirst
        {
            get { return _sparklineEngine.ShowFirst; }
            set { _sparklineEngine.ShowFirst = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the data points with the highest value are formatted differently.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance"), C1Description("C1Sparkline.ShowHigh", "Gets or sets a value that specifies whether the data points with the highest value are formatted differently.")]
        public bool ShowHigh
        {
            get { return _sparklineEngine.ShowHigh; }
            set { _sparklineEngine.ShowHigh = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the last data point is formatted differently.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance"), C1Description("C1Sparkline.ShowLast", "Gets or sets a value that indicates whether the last data point is formatted differently.")]
        public bool ShowLast
        {
            get { return _sparklineEngine.ShowLast; }
            set { _sparklineEngine.ShowLast = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the data points with the lowest value are formatted differently.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance"), C1Description("C1Sparkline.ShowLow", "Gets or sets a value that specifies whether the data points with the lowest value are formatted differently.")]
        public bool ShowLow
        {
            get { return _sparklineEngine.ShowLow; }
            set { _sparklineEngine.ShowLow = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether data markers are displayed.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance"), C1Description("C1Sparkline.ShowMarkers", "Gets or sets a value that specifies whether data markers are displayed.")]
        public bool ShowMarkers
        {
            get { return _sparklineEngine.ShowMarkers; }
            set { _sparklineEngine.ShowMarkers = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the negative data points are formatted differently.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance"), C1Description("C1Sparkline.ShowNegative", "Gets or sets a value that specifies whether the negative data points are formatted differently.")]
        public bool ShowNegative
        {
            get { return _sparklineEngine.ShowNegative; }
            set { _sparklineEngine.ShowNegative = value; }
        }

        /// <summary>
        /// Gets or sets the type of the sparkline.
        /// </summary>
        [DefaultValue(SparklineType.Line)]
        [C1Category("Appearance"), C1Description("C1Sparkline.SparklineType", "Gets or sets the type of the sparkline.")]
        public SparklineType SparklineType
        {
            // Converts by numeric value, which assumes this enum and the engine's enum share the
            // same underlying numbers.
            get { return (SparklineType)Enum.ToObject(typeof(SparklineType), (int)_sparklineEngine.SparklineType); }
            set
            {
                // Values other than the three listed leave the engine's type unchanged.
                switch (value)
                {
                    case SparklineType.Line:
                        _sparklineEngine.SparklineType = Win.Sparkline.SparklineType.Line;
                        break;
                    case SparklineType.Column:
                        _sparklineEngine.SparklineType = Win.Sparkline.SparklineType.Column;
                        break;
                    case SparklineType.WinLoss:
                        _sparklineEngine.SparklineType = Win.Sparkline.SparklineType.WinLoss;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the styles of the sparkline.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Appearance"), C1Description("C1Sparkline.Styles", "Gets or sets the styles of the sparkline.")]
        public SparklineStyles Styles { get; }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="Styles"/> should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeStyles()
        {
            return _sparklineEngine.ShouldSerializeStyles();
        }

        /// <summary>
        /// Resets the <see cref="Styles"/> to the default value.
        /// </summary>
        protected internal void ResetStyles()
        {
            _sparklineEngine.ResetStyles();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Dispose(true) frees the engine, so the finalizer is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; repeated calls return at once. Managed cleanup is done only when disposing is
        /// true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (_sparklineEngine != null)
                {
                    _sparklineEngine.Invalidated -= _sparklineEngine_Invalidated;
                    _sparklineEngine.Dispose();
                }
            }

            _disposed = true;
        }

        internal RightToLeft RightToLeft
        {
            get { return _sparklineEngine.RightToLeft; }
            set { _sparklineEngine.RightToLeft = value; }
        }

        /// <summary>
        /// Draws into the given rectangle. Grayscale mode changes the engine's colours only for the
        /// duration of this call.
        /// </summary>
        internal void Render(Graphics graphics, Rectangle rectangle, DrawColorMode colorMode = DrawColorMode.Color)
        {
            if (colorMode == DrawColorMode.Grayscale)
            {
                // Snapshot of every current style value, taken before the colours are overwritten,
                // so they can be put back after drawing.
                SparklineTheme styles = new SparklineTheme(new SparklineThemeProvider(_column.Grid));
                Types.CopyObjectProperties(_sparklineEngine.Styles, styles);

                // Only writable Color properties are converted; line weight, bar distance and
                // other non-colour settings keep their values.
                var themeproperties = typeof(SparklineTheme).GetProperties().Where(x => x.CanWrite && x.PropertyType == typeof(Color)).ToList();

                foreach (var modify in themeproperties)
                {
                    // Each colour is read from the live styles and written back as its grayscale
                    // equivalent.
                    var value = RenderUtils.ConvertToGrayscale((Color)modify.GetValue(_sparklineEngine.Styles, null));
                    modify.SetValue(_sparklineEngine.Styles, value, null);
                }

                // If Render throws here, the following restore does not run and the engine keeps
                // the grayscale colours.
                _sparklineEngine.Render(graphics, rectangle);
                // Copies the snapshot back so later colour renders use the user's colours again.
                Types.CopyObjectProperties(styles, _sparklineEngine.Styles);
            }
            else
            {
                _sparklineEngine.Render(graphics, rectangle);
            }
        }

        /// <summary>
        /// Hands the theme object to the engine unchanged.
        /// </summary>
        internal void ThemeChanged(object newTheme)
        {
            _sparklineEngine.ApplyTheme(newTheme);
        }

        /// <summary>
        /// Repaints the column only while its sparkline is shown, so an engine change on a hidden
        /// sparkline causes no redraw.
        /// </summary>
        private void _sparklineEngine_Invalidated(object sender, EventArgs e)
        {
            if (_column.ShowSparkline)
                _column.Invalidate();
        }
    }

    /// <summary>
    /// Represents the collection of styles for sparkline.
    /// </summary>
    public class SparklineStyles
    {
        /// <summary>
        /// The same theme instance the engine uses, so a value set here changes the engine
        /// directly.
        /// </summary>
        private SparklineTheme _sparklineStyles;

        internal SparklineStyles(SparklineTheme sparklineStyles)
        {
            _sparklineStyles = sparklineStyles;
        }

        /// <summary>
        /// Gets or sets the color of the axis.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.AxisColor", "Gets or sets the color of the axis.")]
        public Color AxisColor
        {
            get { return _sparklineStyles.AxisColor; }
            set { _sparklineStyles.AxisColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="AxisColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeAxisColor()
        {
            return _sparklineStyles.ShouldSerializeAxisColor();
        }

        /// <summary>
        /// Resets the <see cref="AxisColor"/> to the default value.
        /// </summary>
        protected void ResetAxisColor()
        {
            _sparklineStyles.ResetAxisColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets the color of the first data point.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.FirstMarkerColor", "Gets or sets the color of the first data point.")]
        public Color FirstMarkerColor
        {
            get { return _sparklineStyles.FirstMarkerColor; }
            set { _sparklineStyles.FirstMarkerColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="FirstMarkerColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeFirstMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeFirstMarkerColor();
        }

        /// <summary>
        /// Resets the <see cref="FirstMarkerColor"/> to the default value.
        /// </summary>
        protected void ResetFirstMarkerColor()
        {
            _sparklineStyles.ResetFirstMarkerColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets the color of the highest data point.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.HighMarkerColor", "Gets or sets the color of the highest data point.")]
        public Color HighMarkerColor
        {
            get { return _sparklineStyles.HighMarkerColor; }
            set { _sparklineStyles.HighMarkerColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="HighMarkerColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeHighMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeHighMarkerColor();
        }

        /// <summary>
        /// Resets the <see cref="HighMarkerColor"/> to the default value.
        /// </summary>
        protected void ResetHighMarkerColor()
        {
            _sparklineStyles.ResetHighMarkerColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets the color of the last data point.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.LastMarkerColor", "Gets or sets the color of the last data point.")]
        public Color LastMarkerColor
        {
            get { return _sparklineStyles.LastMarkerColor; }
            set { _sparklineStyles.LastMarkerColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="LastMarkerColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeLastMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeLastMarkerColor();
        }

        /// <summary>
        /// Resets the <see cref="LastMarkerColor"/> to the default value.
        /// </summary>
        protected void ResetLastMarkerColor()
        {
            _sparklineStyles.ResetLastMarkerColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets a value that specifies the line weight.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.LineWeight", "Gets or sets a value that specifies the line weight.")]
        public double LineWeight
        {
            get { return _sparklineStyles.LineWeight; }
            set { _sparklineStyles.LineWeight = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="LineWeight"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeLineWeight()
        {
            return _sparklineStyles.ShouldSerializeLineWeight();
        }

        /// <summary>
        /// Resets the <see cref="LineWeight"/> to the default value.
        /// </summary>
        protected void ResetLineWeight()
        {
            _sparklineStyles.ResetLineWeight();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets the color of the lowest data point.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.LowMarkerColor", "Gets or sets the color of the lowest data point.")]
        public Color LowMarkerColor
        {
            get { return _sparklineStyles.LowMarkerColor; }
            set { _sparklineStyles.LowMarkerColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="LowMarkerColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeLowMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeLowMarkerColor();
        }

        /// <summary>
        /// Resets the <see cref="LowMarkerColor"/> to the default value.
        /// </summary>
        protected void ResetLowMarkerColor()
        {
            _sparklineStyles.ResetLowMarkerColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets a value that specifies the color of the data markers.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.MarkersColor", "Gets or sets a value that specifies the color of the data markers.")]
        public Color MarkersColor
        {
            get { return _sparklineStyles.MarkersColor; }
            set { _sparklineStyles.MarkersColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="MarkersColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeMarkersColor()
        {
            return _sparklineStyles.ShouldSerializeMarkersColor();
        }

        /// <summary>
        /// Resets the <see cref="MarkersColor"/> to the default value.
        /// </summary>
        protected void ResetMarkersColor()
        {
            _sparklineStyles.ResetMarkersColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets a value that specifies the color of the negative data points.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.NegativeColor", "Gets or sets a value that specifies the color of the negative data points.")]
        public Color NegativeColor
        {
            get { return _sparklineStyles.NegativeColor; }
            set { _sparklineStyles.NegativeColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="NegativeColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeNegativeColor()
        {
            return _sparklineStyles.ShouldSerializeNegativeColor();
        }

        /// <summary>
        /// Resets the <see cref="NegativeColor"/> to the default value.
        /// </summary>
        protected void ResetNegativeColor()
        {
            _sparklineStyles.ResetNegativeColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Gets or sets a value that specifies the color sparkline.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.SeriesColor", "Gets or sets a value that specifies the color sparkline.")]
        public Color SeriesColor
        {
            get { return _sparklineStyles.SeriesColor; }
            set { _sparklineStyles.SeriesColor = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="SeriesColor"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeSeriesColor()
        {
            return _sparklineStyles.ShouldSerializeSeriesColor();
        }

        /// <summary>
        /// Resets the <see cref="SeriesColor"/> to the default value.
        /// </summary>
        protected void ResetSeriesColor()
        {
            _sparklineStyles.ResetSeriesColor();
        }

        #endregion ** ShouldSerializeXXX

        /// <summary>
        /// Specifies the distance between two bars of a bar sparkline.
        /// </summary>
        [C1Category("Appearance"), C1Description("Styles.BarDistance", "Specifies the distance between two bars of a bar sparkline.")]
        public int BarDistance
        {
            get { return _sparklineStyles.BarDistance; }
            set { _sparklineStyles.BarDistance = value; }
        }

        #region ** ShouldSerializeXXX

        /// <summary>
        /// Indicates whether the <see cref="BarDistance"/> should be serialized.
        /// </summary>
        protected bool ShouldSerializeBarDistance()
        {
            return _sparklineStyles.ShouldSerializeBarDistance();
        }

        /// <summary>
        /// Resets the <see cref="BarDistance"/> to the default value.
        /// </summary>
        protected void ResetBarDistance()
        {
            _sparklineStyles.ResetBarDistance();
        }

        #endregion ** ShouldSerializeXXX
    }
}
