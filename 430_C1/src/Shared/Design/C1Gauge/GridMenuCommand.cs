/*
 * Numbers four grid menu commands from 0 to 3.
 */
namespace C1.Shared.Design.C1Gauge
{
  internal enum GridMenuCommand
  {
    Reset2 = 0,
    Categorized = 1,
    Alphabetical = 2,
    Help = 3,
  }
}
