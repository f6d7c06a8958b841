/*
 * Reuses the Office 2003 navigation bar drawing, reapplies the theme for the given style and
 * reports the Office XP look.
 */
namespace C1.Win.Command
{
  internal class NavBarRendererOfficeXP : NavBarRendererOffice2003
  {
    public NavBarRendererOfficeXP(VisualStyle style) : base(style)
    {
      ResetTheme(style);
    }

    public override LookAndFeelEnum LookAndFeel
    {
      get { return LookAndFeelEnum.OfficeXP; }
    }
  }
}
