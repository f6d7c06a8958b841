/*
 * Reuses the Office 2003 navigation bar drawing, reapplies the theme for the given style and
 * reports the Classic look.
 */
namespace C1.Win.Command
{
  internal class NavBarRendererClassic: NavBarRendererOffice2003
  {
    public NavBarRendererClassic(VisualStyle style)
      : base(style)
    {
      ResetTheme(style);
    }

    public override LookAndFeelEnum LookAndFeel
    {
      get { return LookAndFeelEnum.Classic; }
    }
  }
}
