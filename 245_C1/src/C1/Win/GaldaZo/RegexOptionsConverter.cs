/*
 * Flags converter for RegexOptionFlags, passing the enum type and its string table to the base.
 */
using System.Resources;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
  internal class RegexOptionsConverter : FlagsConverter
  {
    public RegexOptionsConverter()
      : base(typeof(RegexOptionFlags), GaldaZoStrings.RegexOptionTable)
    {
    }
  }
}
