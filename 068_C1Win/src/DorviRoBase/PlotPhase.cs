/*
 * Plot stages numbered 0 to 4 in their listed order, from Start to Finish.
 */
namespace C1.Win.DorviRoBase
{
   internal enum PlotPhase : int
   {
      Start = 0,
      Measure = 1,
      Layout = 2,
      Render = 3,
      Finish = 4
   }
}
