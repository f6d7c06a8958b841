/*
 * Font processing options whose default font handling is embedding the actual fonts.
 */
namespace C1.TalleRen
{
  public class FontProcessingOptions : FenleVel.FontProcessingOptions
  {
    internal const FenleVel.FontHandling EmbedActualFontsOption = FenleVel.FontHandling.EmbedActualFonts;
    /// <summary>
    /// Fixed value, independent of any instance state.
    /// </summary>
    internal override FenleVel.FontHandling DefFontHandling
    {
      get
      {
        return FenleVel.FontHandling.EmbedActualFonts;
      }
    }
  }
}
