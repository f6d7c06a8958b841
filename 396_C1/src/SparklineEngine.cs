/*
 * Holds a sparkline's state for its owning control: the data source wrapped in SeriesData, the
 * axis and marker flags, the chart type, the layout direction and a theme provider. Changing most
 * settings calls Refresh, which raises Invalidated2 so the owner can repaint. Render then hands
 * the Graphics to the current renderer, which reads the data, flags and theme back from this
 * engine. The chart type picks the renderer, and the engine disposes the SeriesData and the theme
 * provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class SparklineEngine : IDisposable
{

    private bool disposed;
    private object dataSource;
    private SeriesData data;
    private bool showAxis;
    private bool showFirstMarker;
    private bool showHighMarker;
    private bool showLastMarker;
    private bool showLowMarker;
    private bool showAllMarkers;
    private bool showNegativeMarker;
    private C1.Win.Sparkline.SparklineType chartType;
    private SparklineRenderer renderer;
    private SparklineThemeProvider themeProvider;
    private RightToLeft layoutDirection;
    private bool autoRefresh;

    public SparklineEngine(Control owner)
    {
        // AutoRefresh starts on, so assigning DataSource raises Invalidated2 unless an internal
        // caller turns it off first.
        this.AutoRefresh = true;
        this.themeProvider = new SparklineThemeProvider(owner);
        // Any theme property change raises Invalidated2 through OnThemePropertyChanged; Dispose
        // removes this handler before disposing the provider.
        this.themeProvider.PropertyChanged += this.OnThemePropertyChanged;
        // Line drawing is the starting renderer, replaced only when ChartType changes.
        this.renderer = new LineRenderer(this);
    }

    /// <summary>
    /// The finalizer passes false, so it only marks the object disposed and leaves the SeriesData
    /// and the provider alone.
    /// </summary>
    ~SparklineEngine()
    {
        this.Dispose(false);
    }

    public object DataSource
    {
        get { return this.dataSource; }
        set
        {
            // Every assignment, even of the same object, disposes the old SeriesData and builds a
            // new one, passing this engine along with the source.
            this.dataSource = value;
            if ((this.data != null)) {
                this.data.Dispose();
            }
            this.data = new SeriesData(this.dataSource, this);
            if (this.AutoRefresh) {
                this.Refresh();
            }
        }
    }

    public bool ShowAxis
    {
        get { return this.showAxis; }
        set
        {
            // Refresh runs only on a real change, so setting the same value raises no event; the
            // other show flags work the same way.
            if ((this.showAxis != value)) {
                this.showAxis = value;
                this.Refresh();
            }
        }
    }

    public RightToLeft LayoutDirection
    {
        get { return this.layoutDirection; }
        // Unlike the flags, a change of direction does not call Refresh; the new direction shows
        // at the next Render.
        set { this.layoutDirection = value; }
    }

    public bool ShowFirstMarker
    {
        get { return this.showFirstMarker; }
        set
        {
            if ((this.showFirstMarker != value)) {
                this.showFirstMarker = value;
                this.Refresh();
            }
        }
    }

    public bool ShowHighMarker
    {
        get { return this.showHighMarker; }
        set
        {
            if ((this.showHighMarker != value)) {
                this.showHighMarker = value;
                this.Refresh();
            }
        }
    }

    public bool ShowLastMarker
    {
        get { return this.showLastMarker; }
        set
        {
            if ((this.showLastMarker != value)) {
                this.showLastMarker = value;
                this.Refresh();
            }
        }
    }

    public bool ShowLowMarker
    {
        get { return this.showLowMarker; }
        set
        {
            if ((this.showLowMarker != value)) {
                this.showLowMarker = value;
                this.Refresh();
            }
        }
    }

    public bool ShowAllMarkers
    {
        get { return this.showAllMarkers; }
        set
        {
            if ((this.showAllMarkers != value)) {
                this.showAllMarkers = value;
                this.Refresh();
            }
        }
    }

    public bool ShowNegativeMarker
    {
        get { return this.showNegativeMarker; }
        set
        {
            if ((this.showNegativeMarker != value)) {
                this.showNegativeMarker = value;
                this.Refresh();
            }
        }
    }

    public C1.Win.Sparkline.SparklineType ChartType
    {
        get { return this.chartType; }
        set
        {
            if ((this.chartType != value)) {
                this.chartType = value;
                // A value matched by none of the cases keeps the previous renderer, even though
                // chartType has already changed.
                switch (this.chartType)
                {
                    case C1.Win.Sparkline.SparklineType.Line:
                        this.renderer = new LineRenderer(this);
                        break;
                    case C1.Win.Sparkline.SparklineType.Column:
                        this.renderer = new ColumnRenderer(this);
                        break;
                    case C1.Win.Sparkline.SparklineType.WinLoss:
                        this.renderer = new WinLossRenderer(this);
                        break;
                }
                this.Refresh();
            }
        }
    }

    public C1.Win.Sparkline.SparklineTheme Theme
    {
        // The as-cast yields null if the current theme is not a SparklineTheme.
        get { return (this.themeProvider.CurrentTheme as C1.Win.Sparkline.SparklineTheme); }
    }

    protected internal bool IsThemeCustomized()
    {
        return !this.themeProvider.CurrentTheme.IsDefault;
    }

    protected internal void ResetTheme()
    {
        this.themeProvider.CurrentTheme.Reset();
    }

    public event System.EventHandler Invalidated2;

    public void ApplyTheme(object theme)
    {
        this.themeProvider.ApplyTheme(theme);
    }

    public void Dispose()
    {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    public void Render(Graphics graphics, Rectangle bounds)
    {
        // No null check is made here; the constructor always sets a renderer, and ChartType only
        // ever replaces it.
        this.renderer.Draw(graphics, bounds);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated calls return here, so disposing twice does nothing more.
        if (this.disposed) {
            return;
        }
        if (disposing) {
            if (!(this.themeProvider == null)) {
                this.themeProvider.PropertyChanged -= this.OnThemePropertyChanged;
                this.themeProvider.Dispose();
            }
            if ((this.data != null)) {
                this.data.Dispose();
            }
        }
        this.disposed = true;
    }

    internal SeriesData Data
    {
        get { return this.data; }
    }

    internal bool AutoRefresh
    {
        get { return this.autoRefresh; }
        set { this.autoRefresh = value; }
    }

    internal SparklineRenderer Renderer
    {
        get { return this.renderer; }
    }

    internal void Refresh()
    {
        this.OnInvalidated(System.EventArgs.Empty);
    }

    internal void OnInvalidated(System.EventArgs e)
    {
        if (!(this.Invalidated2 == null)) {
            this.Invalidated2(this, e);
        }
    }

    private void OnThemePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        this.Refresh();
    }
}
