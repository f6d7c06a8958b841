/*
 * ProgressRange maps a completion fraction onto a sub-interval, with NaN bounds marking an empty
 * range, and GenerateData pairs a generated item with its range.
 */
namespace C1.FenleVel
{
  using System.Windows;

  struct ProgressRange
  {
    /// <summary>
    /// Either bound being NaN makes IsEmpty true.
    /// </summary>
    public readonly static ProgressRange Empty = new ProgressRange(double.NaN, double.NaN);

    public readonly static ProgressRange Full = new ProgressRange(0, 1);

    public double Min;

    public double Max;

    public ProgressRange(double min, double max)
    {
      this.Min = min;
      this.Max = max;
    }

    public double ScaleComplete(double complete)
    {
      // For example, Min 0.2, Max 0.6 and complete 0.5 give 0.2 + 0.4 × 0.5 = 0.4; on Empty the
      // result is NaN.
      return this.Min + (this.Max - this.Min) * complete;
    }

    public bool IsEmpty
    {
      get { return double.IsNaN(this.Min) || double.IsNaN(this.Max); }
    }

    public double Delta
    {
      get { return this.Max - this.Min; }
    }
  }

  class GenerateData
  {
    public C1MultiDocumentItem GeneratedItem;

    public ProgressRange ProgressRange;
  }
}
