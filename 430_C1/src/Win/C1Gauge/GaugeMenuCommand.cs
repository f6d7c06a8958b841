/*
 * Four menu command values, 0 to 3, with the same members as GridMenuCommand.
 */
namespace C1.Win.C1Gauge
{
  internal enum GaugeMenuCommand
  {
    Reset2 = 0,
    Categorized = 1,
    Alphabetical = 2,
    Help = 3,
  }
}
