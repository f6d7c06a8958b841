/*
 * Flags converter for PostValidationInheritFlags, passing that enum type and its string table to
 * the base.
 */
using System.Resources;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
  internal class PostValidationInheritConverter : FlagsConverter
  {
    public PostValidationInheritConverter() :
      base(typeof(PostValidationInheritFlags), GaldaZoStrings.PostValidationInheritTable)
    {
    }
  }
}
