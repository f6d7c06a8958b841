using System.ComponentModel;
using System.Drawing.Design;
using DorviRo;


namespace C1.Win.Chart
{
  /// <summary>
  /// Chart options to customize chart behavior and appearance.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ChartOptions
  {
    #region ** fields
    private bool _interpolateNulls = false;
    /// <summary>
    /// Clusters take 70 percent of the available space by default.
    /// </summary>
    private ElementSize _clusterSize = new ElementSize() { SizeType = ElementSizeType.Percentage, Value = 70 };
    private double _bubbleMinSize = 5;
    private double _bubbleMaxSize = 30;
    /// <summary>
    /// Neck width and height are fractions of the plot. A value of 0.2 on a 500-pixel-wide plot
    /// gives a 100-pixel neck.
    /// </summary>
    private double _funnelNeckWidth = 0.2;
    private double _funnelNeckHeight = 0.2;
    private FunnelChartType _funnelType;
    private FlexChart _chart = null;
    #endregion

    #region ** ctor
    /// <summary>
    /// Initializes a new instance of <see cref="T:C1.Win.Chart.ChartOptions"></see> class.
    /// </summary>
    public ChartOptions()
    {
    }

    /// <summary>
    /// Ties the options to a chart so property changes redraw it. Options made with the public
    /// constructor only redraw once Chart is set.
    /// </summary>
    internal ChartOptions(FlexChart chart)
    {
      _chart = chart;
    }
    #endregion

    #region ** properties
    internal FlexChart Chart
    {
      get { return _chart; }
      set { _chart = value; }
    }

    /// <summary>
    /// Gets or sets how to plot null values. When set to false (default), null values 
    /// will disconnect chart lines. When set to true, null values will be interpolated.
    /// </summary>
    [DefaultValue(false)]
    public bool InterpolateNulls
    {
      get { return _interpolateNulls; }
      set
      {
        if (_interpolateNulls != value)
        {
          _interpolateNulls = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the size of cluster.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public ElementSize ClusterSize
    {
      get { return _clusterSize; }
      set
      {
        // Any change in value redraws the chart.
        if (_clusterSize != value)
        {
          _clusterSize = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the bubble min size.
    /// </summary>
    [DefaultValue(5.0)]
    public double BubbleMinSize
    {
      get { return _bubbleMinSize; }
      set
      {
        if (_bubbleMinSize != value)
        {
          _bubbleMinSize = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the bubble max size.
    /// </summary>
    [DefaultValue(30.0)]
    public double BubbleMaxSize
    {
      get { return _bubbleMaxSize; }
      set
      {
        if (_bubbleMaxSize != value)
        {
          _bubbleMaxSize = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the width between of funnel neck as a fraction of plot width. This property is valid only for Funnel chart.
    /// </summary>
    [DefaultValue(0.2)]
    public double FunnelNeckWidth
    {
      get { return _funnelNeckWidth; }
      set
      {
        if (_funnelNeckWidth != value)
        {
          // Out-of-range values are clamped to [0, 1] rather than rejected. For example, 1.5 is
          // stored as 1 and -0.2 as 0.
          if (value < 0)
          {
            _funnelNeckWidth = 0;
          }
          else if (value > 1)
          {
            _funnelNeckWidth = 1;
          }
          else
          {
            _funnelNeckWidth = value;
          }
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets height between of funnel neck as a fraction of plot height. This property is valid only for Funnel chart.
    /// </summary>
    [DefaultValue(0.2)]
    public double FunnelNeckHeight
    {
      get { return _funnelNeckHeight; }
      set
      {
        if (_funnelNeckHeight != value)
        {
          // Clamped the same way as FunnelNeckWidth: below 0 becomes 0, above 1 becomes 1.
          if (value < 0)
          {
            _funnelNeckHeight = 0;
          }
          else if (value > 1)
          {
            _funnelNeckHeight = 1;
          }
          else
          {
            _funnelNeckHeight = value;
          }
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Specifies the type of funnel chart. This property is valid only for Funnel chart.
    /// </summary>
    [DefaultValue(FunnelChartType.Default)]
    public FunnelChartType FunnelType
    {
      get { return _funnelType; }
      set
      {
        if (_funnelType != value)
        {
          _funnelType = value;
          Invalidate();
        }
      }
    }
    #endregion

    #region ** Invalidate
    /// <summary>
    /// Forces a complete refresh of this control and all its children.
    /// </summary>
    protected void Invalidate()
    {
      // With no chart attached this is a no-op, so detached options can be edited freely.
      if (_chart != null)
      {
        _chart.Redraw();
      }
    }
    #endregion
  }
}
