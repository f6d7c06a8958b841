/*
 * Flags converter for PreValidationInheritFlags, passing that enum type and its string table to
 * the base.
 */
using System.Resources;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
  internal class PreValidationInheritConverter : FlagsConverter
  {
    public PreValidationInheritConverter() :
      base(typeof(PreValidationInheritFlags), GaldaZoStrings.PreValidationInheritTable)
    {
    }
  }
}
