using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for BoxWhisker.
  /// </summary>
  public class BoxWhiskerBuilder<T>
		: ExtraSeriesBuilder<T,BoxWhisker<T>,BoxWhiskerBuilder<T>>
  	
  {
		/// <summary>
		/// Initializes an instance of the BoxWhiskerBuilder class.
		/// </summary>
    /// <param name="obj">Underlying BoxWhisker object.</param>
    public BoxWhiskerBuilder(BoxWhisker<T> obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.GapWidth"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> GapWidth(float value)
    {
      // Gap and group widths are floats with no range check in this builder; out-of-range values
      // reach the control as given.
      Object.GapWidth = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.GroupWidth"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> GroupWidth(float value)
    {
      Object.GroupWidth = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.MeanLineStyle"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> MeanLineStyle(System.Action<SVGStyleBuilder> build)
    {
      // The style builder edits the existing style object in place, so repeated calls add to the
      // same style instead of replacing it.
      build(new SVGStyleBuilder(Object.MeanLineStyle));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.MeanMarkerStyle"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> MeanMarkerStyle(System.Action<SVGStyleBuilder> build)
    {
      build(new SVGStyleBuilder(Object.MeanMarkerStyle));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.QuartileCalculation"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> QuartileCalculation(QuartileCalculation value)
    {
      // The quartile method is only stored here; the box calculation itself happens elsewhere.
      Object.QuartileCalculation = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.ShowInnerPoints"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> ShowInnerPoints(bool value)
    {
      Object.ShowInnerPoints = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.ShowMeanLine"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> ShowMeanLine(bool value)
    {
      // Mean line and mean marker are separate switches; turning on one does not turn on the
      // other.
      Object.ShowMeanLine = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.ShowMeanMarker"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> ShowMeanMarker(bool value)
    {
      Object.ShowMeanMarker = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BoxWhisker.ShowOutliers"/> and returns self instance.
    /// </summary>
    public BoxWhiskerBuilder<T> ShowOutliers(bool value)
    {
      Object.ShowOutliers = value;
      return this;
    }
  }
}
