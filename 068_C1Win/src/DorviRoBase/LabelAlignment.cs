/*
 * Label text alignment choices, with Auto as the zero default.
 */
namespace C1.Win.DorviRoBase
{
   internal enum LabelAlignment : int
   {
      Auto = 0,
      Left = 1,
      Center = 2,
      Right = 3,
      Justify = 4
   }
}
