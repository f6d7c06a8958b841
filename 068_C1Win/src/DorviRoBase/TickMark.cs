/*
 * Tick mark styles numbered 0 to 5, with None as the zero default.
 */
namespace C1.Win.DorviRoBase
{
   internal enum TickMark : int
   {
      None = 0,
      Inside = 1,
      Outside = 2,
      Cross = 3,
      Both = 4,
      Custom = 5
   }
}
