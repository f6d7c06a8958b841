/*
 * Adds one static, settable flag to a partial class.
 */
using DorviRo;
namespace C1.Util.Localization
{
  internal partial class StringTables
  {
    /// <summary>
    /// Static, so one value is shared process-wide; starts false.
    /// </summary>
    internal static bool IsWebChart { get; set; }
  }
}
