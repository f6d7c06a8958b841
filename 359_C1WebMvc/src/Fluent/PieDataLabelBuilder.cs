using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for PieDataLabel.
  /// </summary>
  public class PieDataLabelBuilder
		: DataLabelBaseBuilder<PieDataLabel,PieDataLabelBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the PieDataLabelBuilder class.
		/// </summary>
    /// <param name="obj">Underlying PieDataLabel object.</param>
    public PieDataLabelBuilder(PieDataLabel obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "PieDataLabel.Position"/> and returns self instance.
    /// </summary>
    public PieDataLabelBuilder Position(PieLabelPosition value)
    {
      // This position uses the pie-specific enum, not the LabelPosition used by DataLabelBuilder.
      Object.Position = value;
      return this;
    }
  }
}
