/*
 * Theme part identifiers numbered from 1, so the default value of zero matches no member.
 */
namespace C1.Win.XpThemes
{
   internal enum ThemePart : int
   {
      Background = 1,
      Border = 2,
      Text = 3,
      Highlight = 4,
      Accent = 5,
      Foreground = 6
   }
}
