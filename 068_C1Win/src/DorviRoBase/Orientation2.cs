/*
 * Two orientations; Horizontal is zero, so it is the default.
 */
namespace C1.Win.DorviRoBase
{
   internal enum Orientation2 : int
   {
      Horizontal = 0,
      Vertical = 1
   }
}
